using System;
using System.Collections;
using System.Web;
using Pellevio.BuilderEditor;

namespace Pellevio.Data
{
    #region DataExecute

    /// <summary>
    /// Base of the objects a page hands to BuilderEditor.DataSourceObject: the control selects its
    /// record and writes its changes through them. The select parameters are read from the current
    /// request by name.
    /// </summary>
    public abstract class DataExecute : IDataExecute
    {
        private string[] selectParameterNames = new string[0];
        private bool allowNullSelectParameters = true;

        public string[] SelectParameterNames
        {
            get { return selectParameterNames; }
            set { selectParameterNames = (value == null) ? new string[0] : value; }
        }

        /// <summary>
        /// When false, a select parameter missing from the request stops the select with an
        /// HttpException.
        /// </summary>
        public bool AllowNullSelectParameters
        {
            get { return allowNullSelectParameters; }
            set { allowNullSelectParameters = value; }
        }

        /// <summary>
        /// Takes each of SelectParameterNames from the current request (query string, form,
        /// cookies or server variables); a missing one gives null.
        /// </summary>
        public virtual IIndexedDictionary GetSelectParameterValues()
        {
            IndexedDictionary values = new IndexedDictionary();
            foreach (string name in SelectParameterNames)
            {
                string value = HttpContext.Current.Request[name];
                if (value == null && !AllowNullSelectParameters)
                    throw new HttpException(string.Format("The select parameter '{0}' has no value.", name));
                values.Add(name, value);
            }
            return values;
        }

        public abstract IEnumerable ExecuteSelect(IIndexedDictionary selectParameters);

        public abstract int ExecuteDelete(IIndexedDictionary keys, IIndexedDictionary values);

        public abstract int ExecuteUpdate(IIndexedDictionary keys, IIndexedDictionary values, IIndexedDictionary oldValues);

        public abstract int ExecuteInsert(IIndexedDictionary values);
    }
    #endregion
}
