using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ControlConfiguration;
using EventHandlers;
using ListViewControls;

namespace App.Forms.Constants
{
	/// <summary>
	/// List view with Add, Remove and Settings buttons.
	/// </summary>
    internal class HtmlAttributeListView : ConfigListView
    {
        private System.Windows.Forms.Panel bottomPanel;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Button removeButton;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button settingsButton;
        private static readonly object addRequestedKey = new object(); 
        private static readonly object settingsRequestedKey = new object(); 
        private static readonly object removeRequestedKey = new object(); 

        /// <summary>
        /// Enumerator that lists available enabled well known commands.
        /// </summary>
        [Flags]
        public enum EditOperations
        {
            /// <summary>
            /// UpdateButtons only recognizes the exact values Add|Edit, Add|Remove and Edit. Any
            /// other combination leaves the buttons as they were.
            /// </summary>
            Add = 0x0001,
            Remove = 0x0002,
            Edit = 0x0004,
        }

        public HtmlAttributeListView()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.settingsButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.ListView.Size = new System.Drawing.Size(424, 288);
            this.ListView.DoubleClick += new System.EventHandler(this.HandleSettingsClick);
            this.ListView.SelectedIndexChanged += new System.EventHandler(this.HandleSelectedIndexChanged);
            // 
            // downPanel
            // 
            this.bottomPanel.Controls.AddRange(new System.Windows.Forms.Control[] {this.settingsButton,
                                                                              this.removeButton,
                                                                              this.addButton});
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 288);
            this.bottomPanel.Name = "downPanel";
            this.bottomPanel.Size = new System.Drawing.Size(424, 32);
            this.bottomPanel.TabIndex = 1;
            // 
            // btnProperties
            // 
            this.settingsButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.settingsButton.Enabled = false;
            this.settingsButton.Location = new System.Drawing.Point(354, 5);
            this.settingsButton.Name = "btnProperties";
            this.settingsButton.Size = new System.Drawing.Size(70, 23);
            this.settingsButton.TabIndex = 2;
            this.settingsButton.Text = "&Settings ...";
            this.settingsButton.Click += new System.EventHandler(this.HandleSettingsClick);
            // 
            // btnRemove
            // 
            this.removeButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.removeButton.Enabled = false;
            this.removeButton.Location = new System.Drawing.Point(278, 5);
            this.removeButton.Name = "btnRemove";
            this.removeButton.Size = new System.Drawing.Size(70, 23);
            this.removeButton.TabIndex = 1;
            this.removeButton.Text = "&Remove";
            this.removeButton.Click += new System.EventHandler(this.HandleRemoveClick);
            // 
            // btnAdd
            // 
            this.addButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.addButton.Location = new System.Drawing.Point(202, 5);
            this.addButton.Name = "btnAdd";
            this.addButton.Size = new System.Drawing.Size(70, 23);
            this.addButton.TabIndex = 0;
            this.addButton.Text = "A&dd ...";
            this.addButton.Click += new System.EventHandler(this.HandleAddClick);
            // 
            // SettingsViewer
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {this.ListView,
                                                                           this.bottomPanel});
            this.Name = "SettingsViewer";
            this.Size = new System.Drawing.Size(424, 320);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Specifies the set of available and enabled commands. 
        /// </summary>
        public void UpdateButtons(EditOperations commands)
        {
            // Gap in pixels between adjacent buttons.
            int indent = 6;
            System.Drawing.Point point;

            if (commands == (EditOperations.Add | EditOperations.Edit))
            {
                point = this.addButton.Location;
                // Add goes just left of Settings, which keeps its designer position. With a width
                // of 424 and two 70-pixel buttons, X = 424 - 6 - 70 - 70 = 278, leaving a 6-pixel
                // gap before Settings at 354.
                point.X = this.Width - indent - this.addButton.Width - this.settingsButton.Width;
                this.addButton.Location = point;
            
                this.addButton.Visible = true;
                this.settingsButton.Visible = true;
                this.removeButton.Visible = false;            
            }
            else if (commands == (EditOperations.Add | EditOperations.Remove))
            {
                point = this.removeButton.Location;
                // Remove moves to the right edge and Add sits one gap to its left. With a width of
                // 424: Remove at 354, Add at 354 - 6 - 70 = 278.
                point.X = this.Width - this.removeButton.Width;
                this.removeButton.Location = point;

                point = this.addButton.Location;
                point.X = this.removeButton.Location.X - indent - this.addButton.Width;
                this.addButton.Location = point;

                this.addButton.Visible = true;
                this.removeButton.Visible = true;
                this.settingsButton.Visible = false;            
            }
            else if (commands == EditOperations.Edit)
            {
                // Only Settings is shown, at its designer position.
                this.addButton.Visible = false;
                this.removeButton.Visible = false;
                this.settingsButton.Visible = true;
            }
        }



        /// <summary>
        /// Occurs when the user selects the Add button.
        /// </summary>
        private void HandleAddClick(object sender, EventArgs e)
        {
            this.OnAddRequested(EventArgs.Empty);
        }

        /// <summary>
        /// Sets the text of the Add button and resizes the button to fit.
        /// </summary>
        public void SetAddButtonText(string s)
        {
            this.addButton.Text = s;
            // The text is assigned even when null; only the measuring is skipped.
            if (s == null) return;
            
            Graphics g = this.addButton.CreateGraphics();
            SizeF sf = g.MeasureString(s, this.addButton.Font);
            // Width is the measured text plus 10 pixels of padding, truncated. A measured 41.7
            // gives 51.
            addButton.Width = (int)sf.Width + 10;
            // The Graphics object comes from CreateGraphics and is disposed once the measurement
            // is done.
            g.Dispose();
        }



        /// <summary>
        /// Occurs when the user double-clicks an item or selects the Settings button.
        /// </summary>
        private void HandleSettingsClick(object sender, EventArgs e)
        {
            // Reads the first selected item, so it relies on a selection existing whenever the
            // Settings button or a double-click fires it.
            this.OnSettingsRequested(new ItemActionEventArgs(this.ListView.SelectedItems[0]));
        }

        /// <summary>
        /// Occurs when the user selects the Remove button.
        /// </summary>
        private void HandleRemoveClick(object sender, System.EventArgs e)
        {
            // Relies on a selected item. Remove is enabled only while one exists.
            this.OnRemoveRequested(new ItemActionEventArgs(this.ListView.SelectedItems[0]));
        }

        /// <summary>
        /// Adds an array of <see cref="ListViewItem"/> to the view.
        /// </summary>
        public override void AddItems(ListViewItem[] items)
        {
            // Adding items does not change the selection, so the buttons turn on again at the next
            // selection change.
            base.AddItems (items);

            //Disable buttons to prevent execution of valid commands with non-existent items in the list.
            // Items are added when the user starts, before the items are checked.
            this.settingsButton.Enabled = false;
            this.removeButton.Enabled = false;
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event and updates the buttons.
        /// </summary>
        protected override void HandleSelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs before the base handler, so the buttons follow the selection even when the base
            // returns early on an empty selection or while events are suppressed.
            bool IsValid = (this.ListView.SelectedIndices.Count > 0);
            this.removeButton.Enabled = IsValid;
            this.settingsButton.Enabled = IsValid;

            base.HandleSelectedIndexChanged(sender, e);
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Occurs when the Add button is selected.
        /// </summary>
        public void AddAddRequestedHandler(EventHandler e)
        {
            this.Events.AddHandler(addRequestedKey, e);
        }

        /// <summary>
        /// Occurs when the Add button is selected.
        /// </summary>
        public void RemoveAddRequestedHandler(EventHandler e)
        {
            this.Events.RemoveHandler(addRequestedKey, e);
        }

        /// <summary>
        /// Raises the Add event.
        /// </summary>
        private void OnAddRequested(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[addRequestedKey];
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Occurs when the Settings button is selected.
        /// </summary>
        public void AddSettingsRequestedHandler(CommandEventHandler e)
        {
            this.Events.AddHandler(settingsRequestedKey, e);
        }

        /// <summary>
        /// Occurs when the Settings button is selected.
        /// </summary>
        public void RemoveSettingsRequestedHandler(CommandEventHandler e)
        {
            this.Events.RemoveHandler(settingsRequestedKey, e);
        }

        /// <summary>
        /// Raises the Settings event.
        /// </summary>
        private void OnSettingsRequested(ItemActionEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)this.Events[settingsRequestedKey];
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Occurs when the Remove button is selected.
        /// </summary>
        public void AddRemoveRequestedHandler(CommandEventHandler e)
        {
            this.Events.AddHandler(removeRequestedKey, e);
        }

        /// <summary>
        /// Occurs when the Remove button is selected.
        /// </summary>
        public void RemoveRemoveRequestedHandler(CommandEventHandler e)
        {
            this.Events.RemoveHandler(removeRequestedKey, e);
        }

        /// <summary>
        /// Raises the Remove event.
        /// </summary>
        private void OnRemoveRequested(ItemActionEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)this.Events[removeRequestedKey];
            if (handler != null) handler(this, e);
        }

        #endregion

    }
}
