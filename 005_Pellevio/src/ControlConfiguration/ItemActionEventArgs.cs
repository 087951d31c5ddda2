using System;
using System.Windows.Forms;

namespace ControlConfiguration
{
    /// <summary>
    /// Provides data for the item command events.
    /// </summary>
    internal class ItemActionEventArgs : EventArgs
    {

        /// <summary>
        /// The item a Settings or Remove request applies to, taken from the list's selection at the
        /// moment of the click.
        /// </summary>
        private ListViewItem item;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.EventArgs"/> class with the specified item.
        /// </summary>
        public ItemActionEventArgs(ListViewItem item)
        {
            this.item = item;
        }

        /// <summary>
        /// Gets a value indicating the <see cref="T:System.Windows.Forms.ListViewItem"/>.
        /// </summary>
        public ListViewItem Item
        {
            get
            {
                return this.item;
            }
        }
    }
}
