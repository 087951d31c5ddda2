using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using ControlConfiguration;

namespace App.Forms.Templates
{
	/// <summary>
	/// The base class from which all configuration dialogs derive.
	/// </summary>
	internal class ConfigurationForm : Form
	{
		/// <summary>
		/// Help requests do nothing while this is null.
		/// </summary>
		private IHelpService helpService = null;

		private readonly ConfigurationForm parentConfigForm;

		// When set, the next attempt to close the form is cancelled.
		private bool formClosedPreviously = false;

		/// <summary>
		/// Filled from Helpers.Help.Name on the first ShowHelp call and reused after that.
		/// </summary>
		private string helpFile = null;

		/// <summary>
		/// The result each closing button gives the form once its Click handlers have run.
		/// </summary>
		private readonly Hashtable buttonResults = new Hashtable();

		#region Constructors and Initializers
		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationForm" /> class.
		/// </summary>
		public ConfigurationForm()
		{
			// Don't have a parent configuration form.
			parentConfigForm = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationForm" /> class.
		/// </summary>
		/// <param name="parentConfigurationForm">The parent form of this configuration dialog.</param>
		public ConfigurationForm(ConfigurationForm parentConfigurationForm)
		{
			// Set the parent form.
			parentConfigForm = parentConfigurationForm;
		}
		#endregion // Constructors and Initializers

		protected override void OnLoad(EventArgs e)
		{
			this.DeferButtonResults(this);
			// Centering happens before base.OnLoad raises Load, so Load handlers already see the
			// final position.
			CenterToParent();
			base.OnLoad(e);
		}

		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			ShowHelp();
			base.OnHelpRequested(hevent);
		}

		#region Properties		
		/// <summary>
		/// Gets or sets the <see cref="IHelpService" />
		/// to be used for displaying context-sensitive help.
		/// </summary>
		/// <value>The helpService.</value>
		public IHelpService HelpService
		{
			get
			{
				return helpService;
			}
			set
			{
				helpService = value;
			}
		}

		/// <summary>
		/// Gets the topic to view help for within the help file.
		/// </summary>
		/// <value>The help topic.</value>
		protected virtual string HelpTopic
		{
			get
			{
				return string.Empty;
			}
		}
		#endregion // Properties

		/// <summary>
		/// Displays help for this screen.
		/// </summary>
		protected void ShowHelp()
		{
			if (null == helpService) return;
			if (null == helpFile) helpFile = global::Helpers.Help.Name;
			// The ms-its form addresses a topic inside a compiled help file. The wizard's topic
			// gives "ms-its:" + helpFile + "::/UserGuide/Configuration/AddControlWizard.html".
			helpService.ShowHelpFromUrl("ms-its:" + helpFile + "::" + HelpTopic);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// This cancels exactly one close. base.OnClosing still runs afterwards, so Closing
			// handlers see e.Cancel already set.
			if (CloseDeferred)
			{
				e.Cancel = true;
				// Reset CloseDeferred so other buttons can attempt
				// programmatically closing the form.
				CloseDeferred = false;
			}
			base.OnClosing(e);
		}

		#region Helper Methods
		/// <summary>
		/// Mono closes a modal form as soon as a button with a DialogResult is clicked, before the
		/// button's Click handlers run, so a handler could not keep the form open. Each such button
		/// of the form hands its result over only after its handlers have run, as under .NET.
		/// </summary>
		private void DeferButtonResults(Control parent)
		{
			foreach (Control control in parent.Controls)
			{
				Button button = control as Button;
				if (button != null && button.DialogResult != DialogResult.None)
					this.SetButtonResult(button, button.DialogResult);
				this.DeferButtonResults(control);
			}
		}

		/// <summary>
		/// Sets the result that a button gives the form after its Click handlers have run.
		/// </summary>
		protected void SetButtonResult(Button button, DialogResult result)
		{
			button.DialogResult = DialogResult.None;
			if (!this.buttonResults.Contains(button))
			{
				button.Click += new EventHandler(this.ApplyButtonResult);
				this.buttonResults[button] = DialogResult.None;
			}
			// A button can change its result while it is being clicked (the wizard's Next turns
			// into Done); the new result counts from its next click, as under .NET.
			if (this.IsHandleCreated)
				this.BeginInvoke(new MethodInvoker(delegate { this.buttonResults[button] = result; }));
			else
				this.buttonResults[button] = result;
		}

		private void ApplyButtonResult(object sender, EventArgs e)
		{
			DialogResult result = (DialogResult)this.buttonResults[sender];
			if (result != DialogResult.None)
				this.DialogResult = result;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the next close is cancelled.
		/// </summary>
		/// <value><c>true</c> if the next close is cancelled; otherwise, <c>false</c>.</value>
		protected bool CloseDeferred
		{
			get { return formClosedPreviously; }
			set { formClosedPreviously = value; }
		}

		/// <summary>
		/// Gets the parent configuration form.
		/// </summary>
		/// <value>The parent configuration form.</value>
		public new virtual ConfigurationForm ParentForm
		{
			get
			{
				return parentConfigForm;
			}
		}

		/// <summary>
		/// Gets the root settings.
		/// </summary>
		/// <value>The root settings.</value>
		public virtual ConfigDatabase GetRootSettings
		{
			get
			{
				// Each form asks its parent in turn. The top form returns null unless a subclass
				// overrides this.
				if (this.ParentForm != null)
					return this.ParentForm.GetRootSettings;
				return null;
			}
		}

		/// <summary>
		/// Selects & focuses on the passed text field.
		/// </summary>
		/// <param name="textBox">The text box.</param>
		protected void SelectAllAndFocus(TextBox textBox)
		{
			textBox.SelectAll();
			textBox.Focus();
		}

		/// <summary>
		/// Gets whether the configuration cannot be saved. The root form, which owns the
		/// configuration file, decides; the other forms ask their parent.
		/// </summary>
		protected virtual bool IsReadOnly()
		{
			return this.ParentForm != null && this.ParentForm.IsReadOnly();
		}

		/// <summary>
		/// Gets a value indicating whether the form is closing through its OK button, whose handler
		/// has already saved the changes.
		/// </summary>
		protected bool ExecuteGlobalConfigurationOkDialog
		{
			get { return this.DialogResult == DialogResult.OK; }
		}
		#endregion // Helper Methods
	} // End ConfigurationForm Class
}// End Namespace
