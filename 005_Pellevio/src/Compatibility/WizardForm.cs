using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Forms.Constants;
using App.Forms.Templates;
using ControlConfiguration;
using Helpers;

namespace Compatibility
{
	/// <summary>
	/// The main UI form of the New Control Wizard.
	/// </summary>
	internal class WizardForm : ConfigurationForm
	{
		#region Private Structs and Enums
		private enum WizardAction
		{
			None,
			Back,
			Next,
			Cancel,
			Done
		}

		private struct ButtonDescriptor
		{
			public string Text;
			public WizardAction Action;
			public bool Visible;
			public DialogResult Result;

			public ButtonDescriptor(
				string text, 
				WizardAction action, 
				bool visible,
				DialogResult result
				)
			{
				Text = text;
				Action = action;
				Visible = visible;
				Result = result;
			}
		}
		#endregion // Private Structs and Enums

		#region Winform Components
		private System.Windows.Forms.Panel BtnPanel;
		private System.Windows.Forms.Button BtnNavigate2;
		private System.Windows.Forms.Button BtnNavigate1;
		private System.Windows.Forms.Button BtnNavigate0;		
		private Helpers.SeparatorLabel Separator;
		#endregion // Winform Components

		#region Variables
		/// <summary>
		/// UpdateNavigationButtons indexes this array by position: 0 hidden, 1 Back, 2 Next, 3
		/// Cancel, 4 Done. Reordering the entries changes every button layout.
		/// </summary>
		private ButtonDescriptor[] buttonActions = new ButtonDescriptor[] {
			new ButtonDescriptor(
				string.Empty,
				WizardAction.None,
				false,
				DialogResult.None
				), 
			new ButtonDescriptor(
				"<< Back",
				WizardAction.Back,
				true,
				DialogResult.None
				), 
			new ButtonDescriptor(
				"Next >>",
				WizardAction.Next,
				true,
				DialogResult.None
				), 
			new ButtonDescriptor(
				"Cancel",
				WizardAction.Cancel,
				true,
				DialogResult.Cancel
				), 
			new ButtonDescriptor(
				"Done",
				WizardAction.Done,
				true,
				DialogResult.OK
				)
		};

		private PluginDescriptor[] pageSetups;
		private IRowSource[] wizardPages;

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel pagePanel;
		private System.Windows.Forms.Button btnHelp;
		private bool wizardFinishedFlag = false;
		/// <summary>
		/// -1 means no page has been shown yet. The first transition therefore has no old page to
		/// check or close.
		/// </summary>
		private int currentPageIndex = -1;
		#endregion // Variables

		#region Constructors and Initialization & Intermediary
		/// <summary>
		/// Initializes a new instance of the <see cref="WizardForm" /> class.
		/// </summary>
		/// <param name="pageSetup">The page setup.</param>
		public WizardForm(PluginDescriptor[] pageSetup)
		{
			// Must run before SelectPage, because GetPage reads pagePanel's size and ChangePages
			// adds pages to it.
			InitializeComponent();
			pageSetups = pageSetup;
			// pageSetup must be non-null. An empty array fails on the first GetPage call below.
			wizardPages = new IRowSource[PageCount];
			SelectPage(0);
		}
		#endregion // Constructors and Initialization & Intermediary

		#region Dispose 
		/// <summary>
		/// Releases the unmanaged resources used by the Form and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to releases only unmanaged resources.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion // End Dispose Intermediary

		#region Initialize New Control Wizard Form
		/// <summary>
		/// This form is required by the Windows Form Designer.
		/// </summary>
		private void InitializeComponent()
		{
			this.BtnPanel = new System.Windows.Forms.Panel();
			this.btnHelp = new System.Windows.Forms.Button();
			this.Separator = new Helpers.SeparatorLabel();
			this.BtnNavigate2 = new System.Windows.Forms.Button();
			this.BtnNavigate1 = new System.Windows.Forms.Button();
			this.BtnNavigate0 = new System.Windows.Forms.Button();
			this.pagePanel = new System.Windows.Forms.Panel();
			this.BtnPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// BtnPanel
			// 
			this.BtnPanel.Controls.Add(this.btnHelp);
			this.BtnPanel.Controls.Add(this.Separator);
			this.BtnPanel.Controls.Add(this.BtnNavigate2);
			this.BtnPanel.Controls.Add(this.BtnNavigate1);
			this.BtnPanel.Controls.Add(this.BtnNavigate0);
			this.BtnPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.BtnPanel.Location = new System.Drawing.Point(0, 243);
			this.BtnPanel.Name = "panel1";
			this.BtnPanel.Size = new System.Drawing.Size(472, 48);
			this.BtnPanel.TabIndex = 2;
			// 
			// btnHelp
			// 
			this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnHelp.Location = new System.Drawing.Point(392, 18);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.TabIndex = 20;
			this.btnHelp.Text = "Help";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// Separator
			// 
			this.Separator.Dock = System.Windows.Forms.DockStyle.Top;
			this.Separator.Name = "labelSeparator";
			this.Separator.Size = new System.Drawing.Size(472, 13);
			this.Separator.TabIndex = 19;
			// 
			// BtnNavigate2
			// 
			this.BtnNavigate2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.BtnNavigate2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtnNavigate2.Location = new System.Drawing.Point(312, 18);
			this.BtnNavigate2.Name = "btn2";
			this.BtnNavigate2.TabIndex = 2;
			this.BtnNavigate2.Text = "Cancel";
			this.BtnNavigate2.Click += new System.EventHandler(this.PageActionBtnClick);
			// 
			// BtnNavigate1
			// 
			this.BtnNavigate1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.BtnNavigate1.Location = new System.Drawing.Point(232, 18);
			this.BtnNavigate1.Name = "btn1";
			this.BtnNavigate1.TabIndex = 1;
			this.BtnNavigate1.Text = "Next >>";
			this.BtnNavigate1.Click += new System.EventHandler(this.PageActionBtnClick);
			// 
			// BtnNavigate0
			// 
			this.BtnNavigate0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.BtnNavigate0.Location = new System.Drawing.Point(152, 18);
			this.BtnNavigate0.Name = "btn0";
			this.BtnNavigate0.TabIndex = 0;
			this.BtnNavigate0.Text = "<< Back";
			this.BtnNavigate0.Click += new System.EventHandler(this.PageActionBtnClick);
			// 
			// pagePanel
			// 
			this.pagePanel.AutoScroll = true;
			this.pagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pagePanel.Name = "panelPage";
			this.pagePanel.Size = new System.Drawing.Size(472, 243);
			this.pagePanel.TabIndex = 3;
			// 
			// WizardForm
			// 
			this.AcceptButton = this.BtnNavigate1;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.BtnNavigate2;
			this.ClientSize = new System.Drawing.Size(472, 291);
			this.Controls.AddRange(new Control[] {
													 this.pagePanel,
													 this.BtnPanel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WizardManagerForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "WizardManagerForm";
			this.BtnPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region Accessors
		/// <summary>
		/// Gets the page count.
		/// </summary>
		/// <value>The page count.</value>
		private int PageCount
		{
			get
			{
				return pageSetups.Length;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the next close is cancelled.
		/// </summary>
		/// <value>The close pending flag.</value>
		public bool ClosePending
		{
			// Done sets this when its page fails the check, so the close started by the button's
			// DialogResult.OK is cancelled once.
			get
			{
				return wizardFinishedFlag;
			}
			set
			{
				wizardFinishedFlag = value;
			}
		}

		/// <summary>
		/// Gets the page object.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		public IRowSource GetPage(int index)
		{
			IRowSource page = this.wizardPages[index];
			// If the page doesn't exist then create it.
			if (page == null)
			{
				// Create the page from its descriptor.
				PluginDescriptor setup = pageSetups[index];
				// Each page is created once and cached. PageType must implement IRowSource and
				// derive from Control, and the constructor is chosen to match Arguments.
				page = (IRowSource)Activator.CreateInstance(setup.PageType, setup.Arguments);

				// This is so we know the max page size, because it's different per page.
				Control pageControl = page as Control;
				// When either side is too big, both sides take the page's size. For example, a
				// 500x200 page in a 472x243 panel gives a 500x200 panel.
				if (pageControl.Size.Width > this.pagePanel.Width || pageControl.Size.Height > this.pagePanel.Height)
					SetSize(pageControl.Size);
				
				this.wizardPages[index] = page;
			}
			return page;
		}

		/// <summary>
		/// Gets the selected page index.
		/// Use SelectPage(int) to set.
		/// </summary>
		/// <value>The index of the selected page.</value>
		private int SelectedPageIndex
		{
			get
			{
				return currentPageIndex;
			}
		}
		
		/// <summary>
		/// Selects the page.
		/// </summary>
		/// <param name="index">The index.</param>
		private void SelectPage(int index)
		{
			if (currentPageIndex == index) return;
			// The index changes only if the transition succeeds. A page that fails its check stays
			// selected.
			if (!WizardPageTransition(currentPageIndex, index)) return;
			currentPageIndex = index;
		}
		#endregion // Accessors

		#region Helper Methods
		/// <summary>
		/// Wizard pages transition.
		/// </summary>
		/// <param name="oldIndex">Index of the old.</param>
		/// <param name="newIndex">Index of the new.</param>
		private bool WizardPageTransition(int oldIndex, int newIndex)
		{
			IRowSource oldPage = null;
			if (oldIndex > -1)
				oldPage = GetPage(oldIndex);
			// The new page is created before the old page is checked. It may therefore be
			// constructed even when the move is refused.
			IRowSource newPage = GetPage(newIndex);

			// Only forward moves check the old page and pass its row on. Back skips both.
			if (oldPage != null && newIndex > oldIndex)
			{
				if (!oldPage.MoveNext())
					return false;
				if (newPage != null && oldPage.IsOpen())
					newPage.AddRow(oldPage.ReadRow());
			}

			// Buttons change before the pages do. On a refused move neither changes.
			UpdateNavigationButtons(oldIndex, newIndex);
			ChangePages(oldPage, newPage);

			return true;
		}

		/// <summary>
		/// Changes the pages.
		/// </summary>
		/// <param name="oldPage">The page being left.</param>
		/// <param name="newPage">The page being shown.</param>
		private void ChangePages(IRowSource oldPage, IRowSource newPage)
		{
			// Closed only after its row has been read above.
			if (oldPage != null)
				oldPage.Close();

			Control.ControlCollection controls = this.pagePanel.Controls;
			
			// Add the page to the pagePanel if it hasn't been added yet.
			if (controls.IndexOf((Control)newPage) == -1)
				controls.Add((Control)newPage);

			// Runs on every visit, including returns with Back.
			newPage.Reset();

			// Set the page title.
			this.OnChangePageTitle(newPage.GetTitle());
		}

		/// <summary>
		/// Sets the size of the form.
		/// </summary>
		/// <param name="size">The size.</param>
		private void SetSize(Size size)
		{
			this.pagePanel.Size = new Size(size.Width, size.Height);
			this.Size = new Size(size.Width, size.Height + this.BtnPanel.Height);
		}

		/// <summary>
		/// Updates the navigation buttons.
		/// </summary>
		/// <param name="oldIndex">Index of the old.</param>
		/// <param name="newIndex">Index of the new.</param>
		private void UpdateNavigationButtons(int oldIndex, int newIndex)
		{
			int[] buttonOrder;

			// With 4 pages, moving 0->1 or 3->2 gives Back/Next/Cancel. Moving 1->2 returns early
			// and keeps the current buttons. With one page the first branch wins, so Done never
			// appears.
			if (newIndex == 0) // Start Page
				buttonOrder = new int[]{ 0,2,3 };
			else if (newIndex == (PageCount - 1)) // Finished Page
				buttonOrder = new int[]{ 1,4,3 };
			else if ((oldIndex == 0) || (oldIndex == (PageCount - 1))) // Pre-Start and Post-Finish Pages
			    buttonOrder = new int[]{ 1,2,3 };
			else
				return;

			SetButton(this.BtnNavigate0, this.buttonActions[buttonOrder[0]]);
			SetButton(this.BtnNavigate1, this.buttonActions[buttonOrder[1]]);
			SetButton(this.BtnNavigate2, this.buttonActions[buttonOrder[2]]);
		}

		/// <summary>
		/// Sets the button.
		/// </summary>
		/// <param name="button">The button.</param>
		/// <param name="action">The action.</param>
		private void SetButton(Button button, ButtonDescriptor action)
		{
			button.Text = action.Text;
			button.Visible = action.Visible;
			button.Tag = action.Action;
			// The result closes the modal form after the button's Click handler has run. Done
			// relies on that order.
			this.SetButtonResult(button, action.Result);

			// That way if someone hits escape it corresponds to the 
			// cancel button.
			if (action.Result == DialogResult.Cancel)
				this.CancelButton = button;
		}

		/// <summary>
		/// Actions the button click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void PageActionBtnClick(object sender, EventArgs e)
		{
			// Tag is always set by SetButton, because the constructor's SelectPage(0) fills all
			// three buttons. Cancel has no case here and closes through its DialogResult.
			switch ((WizardAction)((Control)sender).Tag)
			{
				case WizardAction.Back:
					this.SelectPage(this.SelectedPageIndex - 1);
					break;

				case WizardAction.Next:
					this.SelectPage(this.SelectedPageIndex + 1);
					break;

				case WizardAction.Done:
					// Keep the form open while the current page is not valid.
					if (!this.GetPage(this.SelectedPageIndex).MoveNext())
						this.ClosePending = true;
					else
						this.OnFinished(new WizardEventArgs(this));
					break;
			}
		}
		#endregion // Helper Methods

		#region Events
		// tie events to static objects
		private static readonly object WizardFinishEvent = new object();

		/// <summary>
		/// Adds a wizard finish handler.
		/// </summary>
		/// <param name="wfHandler">The wf handler.</param>
		public void AddFinished(ItemEventHandler wfHandler)
		{
			// Handlers are stored in the form's Events list under a static key.
			Events.AddHandler(WizardFinishEvent, wfHandler);
		}

		/// <summary>
		/// Removes the wizard finish handler.
		/// </summary>
		/// <param name="wfHandler">The wf handler.</param>
		public void RemoveFinished(ItemEventHandler wfHandler)
		{
			Events.RemoveHandler(WizardFinishEvent, wfHandler);
		}

		/// <summary>
		/// Called when the wizard finishes.
		/// </summary>
		/// <param name="e">The <see cref="WizardEventArgs"/> instance containing the event data.</param>
		protected virtual void OnFinished(WizardEventArgs e)
		{
			ItemEventHandler handler =
				(ItemEventHandler)Events[WizardFinishEvent];
			if (handler != null)
				handler(this, e);
		}
		#endregion // Events

		#region Abstract form methods
		/// <summary>
		/// Cancels closing once while a close is pending.
		/// </summary>
		/// <param name="e">The <see cref="T:System.ComponentModel.CancelEventArgs"></see> that contains the event data.</param>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (ClosePending == true)
			{
				// Same one-shot cancel as CloseDeferred in the base class, which also runs below.
				e.Cancel = true;
				this.ClosePending = false;
			}
			base.OnClosing(e);
		}
		#endregion // Abstract form methods

		/// <summary>
		/// Called when [change page title].
		/// </summary>
		/// <param name="newTitle">The new title.</param>
		private void OnChangePageTitle(string newTitle)
		{
			this.Text = newTitle;
		}

		/// <summary>
		/// Gets the help topic.
		/// </summary>
		/// <value>The help topic.</value>
		protected override string HelpTopic
		{
			get
			{
				return "/UserGuide/Configuration/AddControlWizard.html";

			}
		}

		/// <summary>
		/// Handles the Click event of the BtnHelp control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void btnHelp_Click (object sender, EventArgs e)
		{
			this.ShowHelp();
		}
	} // End WizardForm Class
}// End Namespace
