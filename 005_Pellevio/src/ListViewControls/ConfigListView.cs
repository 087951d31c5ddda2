using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using App.Forms.Templates;
using Compatibility;
using EventHandlers;
using Helpers;

namespace ListViewControls
{
    /// <summary>
    /// List view with sortable columns and item selection notifications.
    /// </summary>
    internal class ConfigListView : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;
        /// <summary>
        /// Protected so a subclass can size the list and hook its own handlers. The subclass's
        /// HandleSelectedIndexChanged override is also reached through the handler wired here,
        /// because the method is virtual.
        /// </summary>
        protected ListView ListView;
        private ItemComparer comparer;
        private ListViewItem lastItem;
        /// <summary>
        /// True while this class changes the selection itself. HandleSelectedIndexChanged then
        /// returns early, so that change raises no notification of its own.
        /// </summary>
        private bool suppressEvents;

        /// <summary>
        /// Structure to hold the text and width of a Column Header.
        /// </summary>
        internal struct ColumnDefinition
        {
            public ColumnDefinition(string text, int width)
            {
                this.Text = text;
                this.Width = width;
            }

            public int Width;
            public string Text;
        }

        
        // Local var to contain the column definition for the supported controls
        private ColumnDefinition[] columns;
        // When true  indicates that we must resize at add so we added to the control
        private bool autoResize = false;

        /// <summary>
        /// Initializes a new instance of the <c>ConfigListView</c> class.
        /// </summary>
        public ConfigListView()
        {
            // This call is required by the Windows.Forms Designer.
            this.InitializeComponent();

            // Setup for sorting capability
            this.comparer = new ItemComparer();
            // Sorting is Ascending from InitializeComponent, so the comparer sorts as soon as
            // items are added. It starts on column 0 until a header is clicked.
            this.ListView.ListViewItemSorter = this.comparer;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ListView = new ListView();
            this.SuspendLayout();

            //
            // listView
            //
            this.ListView.AllowColumnReorder = true;
            this.ListView.Dock = DockStyle.Fill;
            this.ListView.HideSelection = false;
            this.ListView.MultiSelect = false;
            this.ListView.Name = "listView";
            this.ListView.Size = new System.Drawing.Size(312, 168);
            this.ListView.Sorting = SortOrder.Ascending;
            this.ListView.TabIndex = 1;
            this.ListView.View = View.Details;
            this.ListView.KeyPress += new KeyPressEventHandler(this.HandleKeyPress);
            this.ListView.ColumnClick += new ColumnClickEventHandler(this.HandleColumnClick);
            this.ListView.SelectedIndexChanged += new EventHandler(this.HandleSelectedIndexChanged);
            this.ListView.ItemCheck += new ItemCheckEventHandler(this.HandleItemCheck);

            //
            // BaseViewer
            //
            this.Controls.AddRange(new Control[] {this.ListView});
            this.Name = "BaseViewer";
            this.Size = new System.Drawing.Size(312, 168);
            this.ResumeLayout(false);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether a check box is displayed next to each item in the control.
        /// </summary>
        public bool CheckBoxes
        {
            get
            {
                return this.ListView.CheckBoxes;
            }
            set
            {
                this.ListView.CheckBoxes = value;
            }
        }

        /// <summary>
        /// Sets whether the items are kept sorted by the clicked column, or stay in the order they
        /// were added.
        /// </summary>
        public bool AllowSort
        {
            set
            {
                this.ListView.ListViewItemSorter = value ? this.comparer : null;
                this.ListView.Sorting = value ? SortOrder.Ascending : SortOrder.None;
            }
        }

        /// <summary>
        /// Gets the number of items in the control.
        /// </summary>
        public int ItemCount
        {
            get
            {
                return this.ListView.Items.Count;
            }
        }

        /// <summary>
        /// Gets the selected item in the control.
        /// </summary>
        public ListViewItem SelectedItem
        {
            get
            {
                ListView.SelectedListViewItemCollection items = this.ListView.SelectedItems;
                // Returns null when nothing is selected. MultiSelect is off, so there is at most
                // one selected item.
                return items.Count > 0 ? items[0] : null;
            }
        }

        #endregion

        /// <summary>
        /// Retrieves the specified item.
        /// </summary>
        /// <returns>An item from the list.</returns>
        public ListViewItem GetItem(int index)
        {
            return this.ListView.Items[index];
        }


        /// <summary>
        /// Adds the column headers to the list.
        /// </summary>
        /// <param name="items">The column definitions.</param>
        public void SetColumns(ColumnDefinition[] items)
        {
            // The headers replace any earlier ones. A width of -1 sizes a column to
            // its longest item and -2 to its header text. One such column sets autoResize, and
            // later adds then recompute the widths.
            ColumnHeader[] headers = new ColumnHeader[items.Length];
            for (int i=0; i < items.Length; i++)
            {
                headers[i] = new ColumnHeader();
                headers[i].Text = items[i].Text;
                headers[i].Width = items[i].Width;
                // If Column = -1 or -2 set the local var
                if ((items[i].Width == -1) || (items[i].Width == -2)) 
                    this.autoResize = true;
            }
            this.ListView.Columns.Clear();
            this.ListView.Columns.AddRange(headers);
            // The definitions are kept so ResizeColumns can reapply the original widths by
            // position. ResizeColumns relies on this array matching the headers one to one.
            this.columns = items;
        }

        /// <summary>
        /// Resize columns width to original value.
        /// </summary>
        public void ResizeColumns()
        {
            ColumnHeader column;
            for (int i=0; i < this.ListView.Columns.Count; i++)
            {
                column = this.ListView.Columns[i];
                // Assigning -1 or -2 again makes the ListView measure the current content. A fixed
                // width is simply restored.
                column.Width = this.columns[i].Width;
            }
        }

        /// <summary>
        /// Removes all items from the list.
        /// </summary>
        public void ClearItems()
        {
            this.ListView.Items.Clear();
        }

        /// <summary>
        /// Add Item to the ViewbleList
        /// </summary>
        /// <param name="datas">An string array of informations</param>
        /// <returns>A <see cref="ListViewItem"/> valid</returns>
        public ListViewItem AddItem(string[] datas)
        {
            ListViewItem newItem = new ListViewItem(datas);
            this.ListView.Items.Add(newItem);
            // Resizing runs after the items are in the list, so auto-sized columns fit the new
            // text.
            if (this.autoResize) 
                this.ResizeColumns();
            return newItem;
        }

        /// <summary>
        /// Adds an array of <see cref="ListViewItem"/> to the view
        /// </summary>
        public virtual void AddItems(ListViewItem[] items)
        {
            this.ListView.Items.AddRange(items);
            if (this.autoResize) 
                this.ResizeColumns();
        }

        #region Public Methods

        
        /// <summary>
        /// Occurs when the selected item in the view changes.
        /// </summary>
        private static readonly object selectedIndexChangedKey = new object();
        
        /// <summary>
        /// Adds an event handler for this event.
        /// </summary>
        public void AddSelectedIndexChangedHandler(EventHandler e)
        {
            // The static key keeps these handlers apart from the others in the component's shared
            // Events list.
            this.Events.AddHandler(selectedIndexChangedKey, e);
        }
        
        /// <summary>
        /// Removes an event handler for this event.
        /// </summary>
        public void RemoveSelectedIndexChangedHandler(EventHandler e)
        {
            this.Events.RemoveHandler(selectedIndexChangedKey, e);
        }

        /// <summary>
        /// Raises the SelectedIndexChanged event.
        /// </summary>
        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[selectedIndexChangedKey];
            if (handler != null) 
                handler(this, e);
        }

        private static readonly object currentItemChangedKey = new object();

        /// <summary>
        /// Adds an event handler for this event.
        /// </summary>
        public void AddCurrentItemChangedHandler(DataEventHandler e)
        {
            this.Events.AddHandler(currentItemChangedKey, e);
        }
        
        /// <summary>
        /// Removes an event handler for this event.
        /// </summary>
        public void RemoveCurrentItemChangedHandler(DataEventHandler e)
        {
            this.Events.RemoveHandler(currentItemChangedKey, e);
        }

        /// <summary>
        /// Raises the CurrentItemChanged event.
        /// </summary>
        protected virtual void OnCurrentItemChanged(SelectionChangedEventArgs e)
        {
            DataEventHandler handler = (DataEventHandler)this.Events[currentItemChangedKey];
            if (handler != null) 
                handler(this, e);
        }

        #endregion

        #region Event Handling Methods

        
        /// <summary>
        /// Handles SelectedIndexChanged for the list.
        /// </summary>
        protected virtual void HandleSelectedIndexChanged(object sender, EventArgs e)
        {
            // Quit if there are no selected elements or if we are currently responding to another event.
            if (this.ListView.SelectedItems.Count == 0 || this.suppressEvents) 
                return;

            // Plain listeners hear about the change first, and then the richer CurrentItemChanged
            // event fires. Here item.Checked is the item's present check state.
            ListViewItem item = this.ListView.SelectedItems[0];
            this.OnSelectedIndexChanged(EventArgs.Empty);
            this.RaiseCurrentItemChanged(item, item.Checked, ControlEvent.SelectedIndexChanged); 
        }
        
        /// <summary>
        /// Handles ItemCheck for the list.
        /// </summary>
        private void HandleItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Suppress the next SelectedIndexChanged event, because we are explicitly going to
            // set the selection here.
            this.suppressEvents = true;
            // Selecting the item raises SelectedIndexChanged at once. suppressEvents makes that
            // raise nothing, so this check yields a single notification tagged ItemCheck.
            ListViewItem item = this.ListView.Items[e.Index];
            item.Selected = true;
            this.suppressEvents = false;

            // ItemCheck fires before the item's state changes, so the new state comes from
            // e.NewValue and not from item.Checked.
            this.RaiseCurrentItemChanged(item, (e.NewValue == CheckState.Checked), ControlEvent.ItemCheck);

        }

        /// <summary>
        /// Shared code block for SelectedIndexChanged and ItemCheck.
        /// </summary>
        private void RaiseCurrentItemChanged(ListViewItem item, bool isChecked, ControlEvent sourceEvent)
        {
            this.OnCurrentItemChanged(new SelectionChangedEventArgs(this.lastItem, item, isChecked, sourceEvent));
            // lastItem is null at first and after ClearSelection, so the first notification
            // reports no previous item.
            this.lastItem = item;
        }

        private void HandleColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Sorting is always ascending. Clicking the same header again re-sorts in the same
            // order.
            this.comparer.SortColumn = e.Column;
            this.ListView.Sort();
        }

        private void HandleKeyPress(object sender, KeyPressEventArgs e)
        {
            // If user presses letter we select the first element with that. 
            if (char.IsLetter(e.KeyChar))
            {
                ListViewItem lvi;
                for (int i=0; i < this.ListView.Items.Count; i++)
                {
                    lvi = this.ListView.Items[i];
                    // Compares the first character by exact char value, so case matters: pressing
                    // 'a' does not match "Apple". The first match from the top is selected, and
                    // repeated presses do not cycle. Selecting raises SelectedIndexChanged as
                    // usual.
                    if (lvi.Text.Length > 0 && lvi.Text[0].CompareTo(e.KeyChar) == 0)
                    {
                        lvi.Selected = true;
                        break;
                    }
                }
            }
        }

        #endregion

        #region EnsureVisible
        public void EnsureItemVisible(int index)
        {
            // The index must be within 0..ItemCount-1.
            this.ListView.EnsureVisible(index);
        }

        /// <summary>
        /// Scrolls the first item into view, if there is one.
        /// </summary>
        public void EnsureFirst()
        {
            if (this.ItemCount > 0)
                this.EnsureItemVisible(0);
        }

        public void SelectItemByText(string key)
        {
            ListViewItem item;
            for (int i=0; i < this.ItemCount; i ++)
            {
                item = this.GetItem(i);
                // Case-sensitive match on the item text, and only the first match is selected.
                // This selection is not suppressed, so listeners are notified.
                if (string.Compare(item.Text, key, false, CultureInfo.InvariantCulture) == 0)
                {
                    item.Selected = true;
                    break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Clears the selection.
        /// </summary>
        public void ClearSelection()
        {
            // Deselecting here raises no notifications. Resetting lastItem makes the next
            // notification report a null previous item.
            this.suppressEvents = true;
            foreach (ListViewItem item in this.ListView.SelectedItems)
                item.Selected = false;
            this.lastItem = null;
            this.suppressEvents = false;
        }

    }
}
