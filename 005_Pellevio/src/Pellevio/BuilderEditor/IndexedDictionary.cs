using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Pellevio.BuilderEditor
{
    #region IndexedDictionary

    /// <summary>
    /// A dictionary that keeps its entries in insertion order, so they can also be reached by
    /// position. Reading a key that is not there gives null.
    /// </summary>
    [Serializable]
    public class IndexedDictionary : OrderedDictionary, IIndexedDictionary
    {
        public IndexedDictionary()
        {
        }

        public IndexedDictionary(int capacity) : base(capacity)
        {
        }

        protected IndexedDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
    #endregion
}
