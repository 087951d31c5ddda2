using System;
using System.Windows.Forms;
using Compatibility;

namespace EventHandlers
{
	/// <summary>
	/// Specifies the data for the current item changed event.
	/// </summary>
    internal class SelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The item from the previous notification of the same list. It is null on the first
        /// notification and after ClearSelection, and it can be the same item as CurrentItem.
        /// </summary>
        private ListViewItem lastItem;
        private ListViewItem currentItem;
        /// <summary>
        /// For ItemCheck this is the new state, which the item itself does not yet hold. For a
        /// selection change it is the item's current state.
        /// </summary>
        private bool isChecked;
        private ControlEvent sourceEvent;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.EventArgs"/> class with the specified item.
        /// </summary>
        public SelectionChangedEventArgs(ListViewItem lastItem, ListViewItem currentItem, bool isChecked, ControlEvent sourceEvent)
        {
            this.lastItem = lastItem;
            this.currentItem = currentItem;
            this.isChecked = isChecked;
            this.sourceEvent = sourceEvent;
        }

        /// <summary>
        /// Gets the previously selected <see cref="T:System.Windows.Forms.ListViewItem"/>.
        /// </summary>
        public ListViewItem LastItem
        {
            get
            {
                return this.lastItem;
            }
        }

        /// <summary>
        /// Gets the currently selected <see cref="T:System.Windows.Forms.ListViewItem"/>.
        /// </summary>
        public ListViewItem CurrentItem
        {
            get
            {
                return this.currentItem;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the item is checked.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }
        }

        /// <summary>
        /// Tells a handler whether a selection change or a check box click caused the notification.
        /// </summary>
        public ControlEvent SourceEvent
        {
            get
            {
                return this.sourceEvent;
            }
        }
    }
}
