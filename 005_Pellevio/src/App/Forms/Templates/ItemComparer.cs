using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace App.Forms.Templates
{
	/// <summary>
	/// Sorts a ListViewItem
	/// </summary>

    internal class ItemComparer : IComparer
    {
        private int sortColumn = -1;

        public ItemComparer()
        {
            // Sorting starts on the first column, which is the item text.
            this.SortColumn = 0;
        }

        public int Compare(object obj1, object obj2)
        {
            // Case-sensitive invariant comparison of the sort column's text. Every item needs a
            // subitem at SortColumn, or the indexer throws.
            return string.Compare(((ListViewItem)obj1).SubItems[sortColumn].Text, ((ListViewItem)obj2).SubItems[sortColumn].Text, false, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets or sets the column number that is used when comparing.
        /// </summary>
        public int SortColumn
        {
            get
            {
                return this.sortColumn;
            }
            set
            {
                this.sortColumn = value;
            }
        }
    }
}
