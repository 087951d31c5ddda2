/*
 * Shows a tabbed dialog for editing a configuration data set with five lists: assemblies,
 * controls, constants, mappings and format templates. Row events on the data tables mark the
 * matching tab's list as stale and the form as dirty. A stale list is rebuilt from its table only
 * when its tab is selected or when an edit handler asks for a refresh. Add, edit and delete
 * actions open child dialogs or change rows directly, and some of them accept or reject table
 * changes at once. Ok first checks that each non-validator control has an edit property, then
 * writes the data set as XML to the path it was loaded from; closing with unsaved changes asks
 * whether to save.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using App.Forms.Templates;
using Compatibility;
using Components;
using ControlConfiguration;
using EventHandlers;
using Helpers;
using ListViewControls;
using Pellevio;

namespace App.Forms.Constants
{
	/// <summary>
	/// Represent the builder class editor configuration form.
	/// </summary>
	/// <remarks>This class represent the main component of the builder class
	/// configuration editor. Will admint child forms, as modal or non modal forms, to allow
	/// specific configuration process.</remarks>
	internal class BuilderEditorConfigForm : ConfigurationForm
	{
		#region Tab pages index

		/// <summary>
		/// Enumeration with indexes for tab pages of tab control.
		/// </summary>
		private enum ConfigTab
		{
			/// <summary>
			/// Each value must equal the position of its page in tabSheetControl's Controls
			/// collection, because SelectedIndex is cast to this enum and also used to index
			/// viewersWithChangesPending. InitializeComponent adds the pages in this same order;
			/// reordering either side sends reloads and help topics to the wrong tab.
			/// </summary>
			Assembly = 0,
			Control = 1,
			Constants = 2,
			Mapping = 3,
			FormatTemplate = 4
		}

		#endregion

		/// <summary>
		/// Designer-created controls. Only the five viewers, the tab control and the buttons are
		/// used outside InitializeComponent.
		/// </summary>
		private Button btnOk;
		private Button btnCancel;
		private Button btnHelp;
		private TabPage tabMappings;
		private System.ComponentModel.Container components = null;
		private TabControl tabSheetControl;
		private TabPage tabAssemblies;
		private TabPage tabControls;
		/// <summary>
		/// Owner component whose Site supplies the help service in GetHelpService.
		/// </summary>
		private IComponent component;
		
		/// <summary>
		/// Data set for the whole dialog. Child dialogs receive this form, or one of its tables,
		/// and change the rows in place.
		/// </summary>
		internal readonly ConfigDatabase configStore;
		/// <summary>
		/// Filled by Utility.GetConfiguration; btnOk_Click writes to it and IsReadOnly checks its
		/// attributes.
		/// </summary>
		private string configurationPath;

		/// <summary>
		/// Cached wizard pages, built on first read of Plugins. AddControlWizard_Finished reads
		/// this field directly and so depends on Plugins having been read first.
		/// </summary>
		private PluginDescriptor[] plugins;
		/// <summary>
		/// One flag per tab, indexed by the ConfigTab value. A true flag makes
		/// tabSheetControl_SelectedIndexChanged rebuild that tab's list.
		/// </summary>
		private bool[] viewersWithChangesPending;

		private TabPage tabFormatTemplates;
		private IHelpService helpService;
		private Panel panelUp;
		private Panel panelDown;
		private Panel panelAssemblies;
		private HtmlAttributeListView assembliesViewer;
		private Label label4;
		private Label label3;
		private Panel panelControls;
		private Label label5;
		private Label label6;
		private HtmlAttributeListView controlsViewer;
		private Panel panelMappings;
		private Label label7;
		private Label labelMappings;
		private HtmlAttributeListView mappingsViewer;
		private Panel panelFormatTemplates;
		private Label label9;
		private Label label2;
		private HtmlAttributeListView formatTemplatesViewer;
		private TabPage tabConstants;
		/// <summary>
		/// True once any watched table has an added, changed or deleted row since the last save. It
		/// drives the save prompt in OnClosing and the write in btnOk_Click.
		/// </summary>
		private bool isDirty;
		/// <summary>
		/// Column layouts shared by every instance, filled once by the static constructor.
		/// </summary>
		private static readonly ConfigListView.ColumnDefinition[] constantColumns;
		private static readonly ConfigListView.ColumnDefinition[] mappingColumns;
		private static readonly ConfigListView.ColumnDefinition[] assemblyColumns;
		private static readonly ConfigListView.ColumnDefinition[] formatTemplateColumns;
		private static readonly ConfigListView.ColumnDefinition[] controlColumns;
		private Panel panelConstants;
		private HtmlAttributeListView constantsViewer;
		private Label label10;
		private Label label11;
		private SettingsWrapper settings;

		/// <summary>
		/// Set up the column definitions of every list.
		/// </summary>
		static BuilderEditorConfigForm()
		{
			// Mapping rows show the type name and then one column each for the add, edit,
			// read-only and validator control. GetMappingItems must return texts in this same
			// order.
			mappingColumns = new ConfigListView.ColumnDefinition[]
			{
				new ConfigListView.ColumnDefinition("Type", 110),
				new ConfigListView.ColumnDefinition("Add control", 110),
				new ConfigListView.ColumnDefinition("Edit control", 110),
				new ConfigListView.ColumnDefinition("Read-only control", 110),
				new ConfigListView.ColumnDefinition("Validator control", -2)
			};
			assemblyColumns = new ConfigListView.ColumnDefinition[]
			{
				new ConfigListView.ColumnDefinition("Assembly name", -2)
			};
			formatTemplateColumns = new ConfigListView.ColumnDefinition[]
			{
				new ConfigListView.ColumnDefinition("Template ID", -2)
			};
			controlColumns = new ConfigListView.ColumnDefinition[]
			{
				new ConfigListView.ColumnDefinition("Control ID", 150),
				new ConfigListView.ColumnDefinition("Type", -2)
			};
			constantColumns = new ConfigListView.ColumnDefinition[]
			{
				new ConfigListView.ColumnDefinition("Constant ID", 150),
				new ConfigListView.ColumnDefinition("Value", -2),
				new ConfigListView.ColumnDefinition("Is expression", -2)
			};
		}

		/// <summary>
		/// Initialize a new configuration form. 
		/// </summary>
		/// <param name="component">Owner component.</param>
		public BuilderEditorConfigForm(IComponent component)
		{
			// The flag starts false, and the bulk load below is committed before any handler is
			// attached.
			isDirty = false;
			this.component = component;

			// Get configuration path and Configuration DataSet object from configuration path.
			this.configStore = Utility.GetConfiguration(out this.configurationPath);

			// Instantiate and setup configuration form
			this.InitializeComponent();

			// The tab control's layout is suspended until the viewers are set up and resumed at
			// the end.
			tabSheetControl.SuspendLayout();

			// Columns must be set before any LoadViewer call adds items to these lists.
			this.assembliesViewer.SetColumns(assemblyColumns);
			this.controlsViewer.SetColumns(controlColumns);
			this.constantsViewer.SetColumns(constantColumns);
			this.mappingsViewer.SetColumns(mappingColumns);
			this.formatTemplatesViewer.SetColumns(formatTemplateColumns);
			
			// Only editing is offered for assemblies, and InitializeComponent wires only a
			// settings handler for this viewer. Assemblies are added by the control wizard and
			// removed together with their last control.
			this.assembliesViewer.UpdateButtons(HtmlAttributeListView.EditOperations.Edit);
			
			// After configuration no changes reside and need to be accepted.
			this.configStore.AcceptChanges();

			// Every tab starts stale, so each list is filled the first time its tab is shown.
			this.viewersWithChangesPending = new bool[] { true, true, true, true, true, true };

			// Setup DataSet events.
			DataTable table = this.configStore.Assembly;
			// Handlers are attached after AcceptChanges, so the commit of the initial load does
			// not reach them. RowDeleted is wired too, because a deleted row raises RowDeleted and
			// not RowChanged.
			table.RowChanged += new DataRowChangeEventHandler(this.Assembly_RowChanged);
			table.RowDeleted += new DataRowChangeEventHandler(this.Assembly_RowChanged);

			table = this.configStore.Mapping;
			table.RowDeleted += new DataRowChangeEventHandler(this.Mapping_RowChanged);
			table.RowChanged += new DataRowChangeEventHandler(this.Mapping_RowChanged);

			table = this.configStore.Control;
			table.RowDeleted += new DataRowChangeEventHandler(this.Control_RowChanged);
			table.RowChanged += new DataRowChangeEventHandler(this.Control_RowChanged);

			table = this.configStore.Constant;
			table.RowDeleted += new DataRowChangeEventHandler(this.Constant_RowChanged);
			table.RowChanged += new DataRowChangeEventHandler(this.Constant_RowChanged);

			table = this.configStore.FormatTemplate;
			table.RowChanged += new DataRowChangeEventHandler(this.FormatTemplate_RowChanged);
			table.RowDeleted += new DataRowChangeEventHandler(this.FormatTemplate_RowChanged);

			// Property and attribute rows have no tab of their own, so their handlers only set
			// isDirty.
			table = this.configStore.Property;
			table.RowChanged += new DataRowChangeEventHandler(this.PropertyRelation_RowChanged);
			table.RowDeleted += new DataRowChangeEventHandler(this.PropertyRelation_RowChanged);

			table = this.configStore.Attribute;
			table.RowChanged += new DataRowChangeEventHandler(this.AttributeRelation_RowChanged);
			table.RowDeleted += new DataRowChangeEventHandler(this.AttributeRelation_RowChanged);

			// GetHelpService caches the service, so child dialogs opened later get the same
			// instance.
			this.HelpService = this.GetHelpService();

			tabSheetControl.ResumeLayout(false);
		}

		/// <summary>
		/// Event handler to indicate assembly settings has changed.
		/// </summary>
		private void Assembly_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			// The filter skips other actions such as Commit and Rollback. The AcceptChanges and
			// RejectChanges calls in the delete and wizard paths therefore do not make a tab stale
			// or the form dirty by themselves.
			if (e.Action == DataRowAction.Add || 
				e.Action == DataRowAction.Change || 
				e.Action == DataRowAction.Delete)
			{
				// SetViewerLoadChange both marks the tab for reload and sets isDirty.
				this.SetViewerLoadChange(ConfigTab.Assembly);
			}
		}

		/// <summary>
		/// Event handler to indicate mapping settings has changed.
		/// </summary>
		private void Mapping_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Add || 
				e.Action == DataRowAction.Change || 
				e.Action == DataRowAction.Delete)
			{
				this.SetViewerLoadChange(ConfigTab.Mapping);
			}
		}

		/// <summary>
		/// Event handler to indicate format templates settings has changed.
		/// </summary>
		private void FormatTemplate_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Add || 
				e.Action == DataRowAction.Change || 
				e.Action == DataRowAction.Delete)
			{
				this.SetViewerLoadChange(ConfigTab.FormatTemplate);
			}
		}

		/// <summary>
		/// Event handler to indicate control settings has changed.
		/// </summary>
		private void Control_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Add || 
				e.Action == DataRowAction.Change || 
				e.Action == DataRowAction.Delete)
			{
				this.SetViewerLoadChange(ConfigTab.Control);
			}
		}

		/// <summary>
		/// Event handler to indicate constants settings has changed.
		/// </summary>
		private void Constant_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Add || 
				e.Action == DataRowAction.Change || 
				e.Action == DataRowAction.Delete)
			{
				this.SetViewerLoadChange(ConfigTab.Constants);
			}
		}

		/// <summary>
		/// Event handler to indicate property settings has changed.
		/// </summary>
		private void PropertyRelation_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			// This handler does not check e.Action, so every row event on the property table marks
			// the form dirty, commits and rollbacks included.
			this.isDirty = true;
		}

		/// <summary>
		/// Event handler to indicate attributes settings has changed.
		/// </summary>
		private void AttributeRelation_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			// Like the property handler, any event on the attribute table sets the flag, whatever
			// its action.
			this.isDirty = true;
		}

		/// <summary>
		/// Mark the viewer of a tab to be reloaded and the configuration as changed.
		/// </summary>
		/// <param name="tab">Tab whose viewer must be reloaded.</param>
		private void SetViewerLoadChange(ConfigTab tab)
		{
			// The cast works because the ConfigTab values run from 0 to 4 and the array has at
			// least that many entries.
			this.viewersWithChangesPending[(int)tab] = true;
			this.isDirty = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container stays null unless the designer creates one, hence the
			// check.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Check if there is isDirty and ask to save.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			// CloseDeferred is checked so the prompt is not shown again once a save failure or a
			// check has already asked to keep the dialog open.
			if (this.isDirty && !this.CloseDeferred)
			{
				// The prompt offers Yes, No and Cancel. No falls through the switch and lets the
				// form close without writing anything.
				DialogResult result = MessageBox.Show(
					this, 
					BuilderEditorResources.GetString("MSG_SAVE_CHANGES"), 
					BuilderEditorResources.GetString("CAPTION_BUILDEREDITOR_CONFIGURATION"), 
					MessageBoxButtons.YesNoCancel, 
					MessageBoxIcon.Question);

				// The prompt's result only decides whether to save or to defer the close. The
				// close itself is settled by base.OnClosing, which is called after this switch.
				switch (result)
				{
					case DialogResult.Yes:
						// Yes runs the same path as the Ok button, which can itself set
						// CloseDeferred when the controls check fails or the file cannot be written.
						this.btnOk_Click(null, EventArgs.Empty);
						break;
					// Cancel keeps the dialog open with the unsaved changes still in memory.
					case DialogResult.Cancel:
						this.CloseDeferred = true;
						break;
				}
			}
			base.OnClosing(e);
		}

		private void InitializeComponent()
		{
			this.panelDown = new Panel();
			this.btnHelp = new Button();
			this.btnCancel = new Button();
			this.btnOk = new Button();
			this.panelUp = new Panel();
			this.tabSheetControl = new TabControl();
			this.tabAssemblies = new TabPage();
			this.panelAssemblies = new Panel();
			this.assembliesViewer = new HtmlAttributeListView();
			this.label4 = new Label();
			this.label3 = new Label();
			this.tabControls = new TabPage();
			this.panelControls = new Panel();
			this.label5 = new Label();
			this.label6 = new Label();
			this.controlsViewer = new HtmlAttributeListView();
			this.tabConstants = new TabPage();
			this.panelConstants = new Panel();
			this.constantsViewer = new HtmlAttributeListView();
			this.label10 = new Label();
			this.label11 = new Label();
			this.tabMappings = new TabPage();
			this.panelMappings = new Panel();
			this.label7 = new Label();
			this.labelMappings = new Label();
			this.mappingsViewer = new HtmlAttributeListView();
			this.tabFormatTemplates = new TabPage();
			this.panelFormatTemplates = new Panel();
			this.label9 = new Label();
			this.label2 = new Label();
			this.formatTemplatesViewer = new HtmlAttributeListView();
			this.panelDown.SuspendLayout();
			this.panelUp.SuspendLayout();
			this.tabSheetControl.SuspendLayout();
			this.tabAssemblies.SuspendLayout();
			this.panelAssemblies.SuspendLayout();
			this.tabControls.SuspendLayout();
			this.panelControls.SuspendLayout();
			this.tabConstants.SuspendLayout();
			this.panelConstants.SuspendLayout();
			this.tabMappings.SuspendLayout();
			this.panelMappings.SuspendLayout();
			this.tabFormatTemplates.SuspendLayout();
			this.panelFormatTemplates.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelDown
			// 
			this.panelDown.Controls.Add(this.btnHelp);
			this.panelDown.Controls.Add(this.btnCancel);
			this.panelDown.Controls.Add(this.btnOk);
			this.panelDown.Dock = DockStyle.Bottom;
			this.panelDown.Location = new System.Drawing.Point(0, 319);
			this.panelDown.Name = "panelDown";
			this.panelDown.Size = new System.Drawing.Size(514, 40);
			this.panelDown.TabIndex = 1;
			// 
			// btnHelp
			// 
			this.btnHelp.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnHelp.Location = new System.Drawing.Point(434, 8);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.TabIndex = 2;
			this.btnHelp.Text = "Help";
			this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(354, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOk
			// 
			this.btnOk.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(274, 8);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "Ok";
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			// 
			// panelUp
			// 
			this.panelUp.Controls.Add(this.tabSheetControl);
			this.panelUp.Dock = DockStyle.Fill;
			this.panelUp.Location = new System.Drawing.Point(0, 0);
			this.panelUp.Name = "panelUp";
			this.panelUp.Size = new System.Drawing.Size(514, 319);
			this.panelUp.TabIndex = 2;
			// 
			// tabSheetControl
			// 
			this.tabSheetControl.Controls.Add(this.tabAssemblies);
			this.tabSheetControl.Controls.Add(this.tabControls);
			this.tabSheetControl.Controls.Add(this.tabConstants);
			this.tabSheetControl.Controls.Add(this.tabMappings);
			this.tabSheetControl.Controls.Add(this.tabFormatTemplates);
			this.tabSheetControl.Dock = DockStyle.Fill;
			this.tabSheetControl.Location = new System.Drawing.Point(0, 0);
			this.tabSheetControl.Name = "tabSheetControl";
			this.tabSheetControl.SelectedIndex = 0;
			this.tabSheetControl.Size = new System.Drawing.Size(514, 319);
			this.tabSheetControl.TabIndex = 1;
			this.tabSheetControl.SelectedIndexChanged += new EventHandler(this.tabSheetControl_SelectedIndexChanged);
			// 
			// tabAssemblies
			// 
			this.tabAssemblies.Controls.Add(this.panelAssemblies);
			this.tabAssemblies.Location = new System.Drawing.Point(4, 22);
			this.tabAssemblies.Name = "tabAssemblies";
			this.tabAssemblies.Size = new System.Drawing.Size(506, 293);
			this.tabAssemblies.TabIndex = 2;
			this.tabAssemblies.Text = "Assemblies";
			// 
			// panelAssemblies
			// 
			this.panelAssemblies.Controls.Add(this.assembliesViewer);
			this.panelAssemblies.Controls.Add(this.label4);
			this.panelAssemblies.Controls.Add(this.label3);
			this.panelAssemblies.Dock = DockStyle.Fill;
			this.panelAssemblies.Location = new System.Drawing.Point(0, 0);
			this.panelAssemblies.Name = "panelAssemblies";
			this.panelAssemblies.Size = new System.Drawing.Size(506, 293);
			this.panelAssemblies.TabIndex = 3;
			// 
			// assembliesViewer
			// 
			this.assembliesViewer.Location = new System.Drawing.Point(9, 46);
			this.assembliesViewer.Name = "assembliesViewer";
			this.assembliesViewer.Size = new System.Drawing.Size(488, 240);
			this.assembliesViewer.TabIndex = 5;
			this.assembliesViewer.AddSettingsRequestedHandler(new CommandEventHandler(this.AssembliesViewer_ClickingAction));
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.label4.Location = new System.Drawing.Point(9, 6);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(344, 16);
			this.label4.TabIndex = 3;
			this.label4.Text = "Use the following list to change the assemblies settings.";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(9, 30);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(128, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "&Assemblies list:";
			// 
			// tabControls
			// 
			this.tabControls.Controls.Add(this.panelControls);
			this.tabControls.Location = new System.Drawing.Point(4, 22);
			this.tabControls.Name = "tabControls";
			this.tabControls.Size = new System.Drawing.Size(506, 293);
			this.tabControls.TabIndex = 3;
			this.tabControls.Text = "Controls";
			// 
			// panelControls
			// 
			this.panelControls.Controls.Add(this.label5);
			this.panelControls.Controls.Add(this.label6);
			this.panelControls.Controls.Add(this.controlsViewer);
			this.panelControls.Dock = DockStyle.Fill;
			this.panelControls.Location = new System.Drawing.Point(0, 0);
			this.panelControls.Name = "panelControls";
			this.panelControls.Size = new System.Drawing.Size(506, 293);
			this.panelControls.TabIndex = 3;
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.label5.Location = new System.Drawing.Point(9, 6);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(415, 13);
			this.label5.TabIndex = 3;
			this.label5.Text = "Use the following list to change the controls settings.";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(9, 30);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(128, 16);
			this.label6.TabIndex = 4;
			this.label6.Text = "&Controls list:";
			// 
			// controlsViewer
			// 
			this.controlsViewer.Location = new System.Drawing.Point(9, 46);
			this.controlsViewer.Name = "controlsViewer";
			this.controlsViewer.Size = new System.Drawing.Size(488, 240);
			this.controlsViewer.TabIndex = 5;
			this.controlsViewer.AddAddRequestedHandler(new EventHandler(this.ControlsViewer_AddingAction));
			this.controlsViewer.AddSettingsRequestedHandler(new CommandEventHandler(this.ControlsViewer_ClickingAction));
			this.controlsViewer.AddRemoveRequestedHandler(new CommandEventHandler(this.ControlsViewer_DeletingAction));
			// 
			// tabConstants
			// 
			this.tabConstants.Controls.Add(this.panelConstants);
			this.tabConstants.Location = new Point(4, 22);
			this.tabConstants.Name = "tabConstants";
			this.tabConstants.Size = new Size(506, 293);
			this.tabConstants.TabIndex = 5;
			this.tabConstants.Text = "Constants";
			// 
			// panelConstants
			// 
			this.panelConstants.Controls.Add(this.constantsViewer);
			this.panelConstants.Controls.Add(this.label10);
			this.panelConstants.Controls.Add(this.label11);
			this.panelConstants.Dock = DockStyle.Fill;
			this.panelConstants.Location = new Point(0, 0);
			this.panelConstants.Name = "panelConstants";
			this.panelConstants.Size = new Size(506, 293);
			this.panelConstants.TabIndex = 0;
			// 
			// constantsViewer
			// 
			this.constantsViewer.Location = new Point(9, 46);
			this.constantsViewer.Name = "constantsViewer";
			this.constantsViewer.Size = new Size(488, 240);
			this.constantsViewer.TabIndex = 35;
			this.constantsViewer.AddAddRequestedHandler(new EventHandler(this.Constant_AddingAction));
			this.constantsViewer.AddSettingsRequestedHandler(new CommandEventHandler(this.Constant_ClickingAction));
			this.constantsViewer.AddRemoveRequestedHandler(new CommandEventHandler(this.Constant_DeletingAction));
			// 
			// label10
			// 
			this.label10.Location = new Point(9, 30);
			this.label10.Name = "label10";
			this.label10.Size = new Size(117, 16);
			this.label10.TabIndex = 34;
			this.label10.Text = "&Constants list:";
			// 
			// label11
			// 
			this.label11.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label11.Location = new Point(9, 6);
			this.label11.Name = "label11";
			this.label11.Size = new Size(317, 16);
			this.label11.TabIndex = 33;
			this.label11.Text = "Use the following list to change the constants settings.";
			// 
			// tabMappings
			// 
			this.tabMappings.Controls.Add(this.panelMappings);
			this.tabMappings.Location = new Point(4, 22);
			this.tabMappings.Name = "tabMappings";
			this.tabMappings.Size = new Size(506, 293);
			this.tabMappings.TabIndex = 0;
			this.tabMappings.Text = "Mappings";
			// 
			// panelMappings
			// 
			this.panelMappings.Controls.Add(this.label7);
			this.panelMappings.Controls.Add(this.labelMappings);
			this.panelMappings.Controls.Add(this.mappingsViewer);
			this.panelMappings.Dock = DockStyle.Fill;
			this.panelMappings.Location = new Point(0, 0);
			this.panelMappings.Name = "panelMappings";
			this.panelMappings.Size = new Size(506, 293);
			this.panelMappings.TabIndex = 3;
			// 
			// label7
			// 
			this.label7.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label7.Location = new Point(9, 6);
			this.label7.Name = "label7";
			this.label7.Size = new Size(432, 16);
			this.label7.TabIndex = 3;
			this.label7.Text = "Use the following list to change the mappings settings.";
			// 
			// labelMappings
			// 
			this.labelMappings.Location = new Point(9, 30);
			this.labelMappings.Name = "labelMappings";
			this.labelMappings.Size = new Size(88, 16);
			this.labelMappings.TabIndex = 4;
			this.labelMappings.Text = "&Mappings list:";
			// 
			// mappingsViewer
			// 
			this.mappingsViewer.Location = new Point(9, 46);
			this.mappingsViewer.Name = "mappingsViewer";
			this.mappingsViewer.Size = new Size(488, 240);
			this.mappingsViewer.TabIndex = 5;
			this.mappingsViewer.AddAddRequestedHandler(new EventHandler(this.MappingsViewer_AddingAction));
			this.mappingsViewer.AddSettingsRequestedHandler(new CommandEventHandler(this.MappingsViewer_ClickingAction));
			this.mappingsViewer.AddRemoveRequestedHandler(new CommandEventHandler(this.MappingsViewer_DeletingAction));
			// 
			// tabFormatTemplates
			// 
			this.tabFormatTemplates.Controls.Add(this.panelFormatTemplates);
			this.tabFormatTemplates.Location = new Point(4, 22);
			this.tabFormatTemplates.Name = "tabFormatTemplates";
			this.tabFormatTemplates.Size = new Size(506, 293);
			this.tabFormatTemplates.TabIndex = 4;
			this.tabFormatTemplates.Text = "Format templates";
			// 
			// panelFormatTemplates
			// 
			this.panelFormatTemplates.Controls.Add(this.label9);
			this.panelFormatTemplates.Controls.Add(this.label2);
			this.panelFormatTemplates.Controls.Add(this.formatTemplatesViewer);
			this.panelFormatTemplates.Dock = DockStyle.Fill;
			this.panelFormatTemplates.Location = new Point(0, 0);
			this.panelFormatTemplates.Name = "panelFormatTemplates";
			this.panelFormatTemplates.Size = new Size(506, 293);
			this.panelFormatTemplates.TabIndex = 0;
			// 
			// label9
			// 
			this.label9.BackColor = SystemColors.Control;
			this.label9.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label9.Location = new Point(9, 6);
			this.label9.Name = "label9";
			this.label9.Size = new Size(448, 13);
			this.label9.TabIndex = 3;
			this.label9.Text = "Use the following list to change the format templates settings.";
			// 
			// label2
			// 
			this.label2.Location = new Point(9, 30);
			this.label2.Name = "label2";
			this.label2.Size = new Size(208, 16);
			this.label2.TabIndex = 4;
			this.label2.Text = "&Format templates list:";
			// 
			// formatTemplatesViewer
			// 
			this.formatTemplatesViewer.Location = new Point(9, 46);
			this.formatTemplatesViewer.Name = "formatTemplatesViewer";
			this.formatTemplatesViewer.Size = new Size(488, 240);
			this.formatTemplatesViewer.TabIndex = 5;
			this.formatTemplatesViewer.AddAddRequestedHandler(new EventHandler(this.FormatTemplatesViewer_AddingAction));
			this.formatTemplatesViewer.AddSettingsRequestedHandler(new CommandEventHandler(this.FormatTemplatesViewer_ClickingAction));
			this.formatTemplatesViewer.AddRemoveRequestedHandler(new CommandEventHandler(this.FormatTemplatesViewer_DeletingAction));
			// 
			// BuilderEditorConfigForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(514, 359);
			this.Controls.Add(this.panelUp);
			this.Controls.Add(this.panelDown);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.IsMdiContainer = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BuilderEditorConfigForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "BuilderEditor Configuration";
			this.panelDown.ResumeLayout(false);
			this.panelUp.ResumeLayout(false);
			this.tabSheetControl.ResumeLayout(false);
			this.tabAssemblies.ResumeLayout(false);
			this.panelAssemblies.ResumeLayout(false);
			this.tabControls.ResumeLayout(false);
			this.panelControls.ResumeLayout(false);
			this.tabConstants.ResumeLayout(false);
			this.panelConstants.ResumeLayout(false);
			this.tabMappings.ResumeLayout(false);
			this.panelMappings.ResumeLayout(false);
			this.tabFormatTemplates.ResumeLayout(false);
			this.panelFormatTemplates.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Show a child form modally, passing it an optional value first.
		/// </summary>
		/// <param name="receiver">Child form.</param>
		/// <param name="value">Value passed to the form. Optional.</param>
		private void ShowModalForm(IStringReceiver receiver, string value)
		{
			// A null value leaves the child form in its add state. Any other value is handed over
			// before the form is shown, so the form opens already on the item being edited.
			if (value != null) receiver.Receive(value);

			// Only an OK result refreshes the current tab. The refresh has effect only if a row
			// event has marked that tab stale.
			if (((Form)receiver).ShowDialog() == DialogResult.OK)
			{
				this.tabSheetControl_SelectedIndexChanged(null, EventArgs.Empty);
			}
		}

		#region Mappings operations

		/// <summary>
		/// Begin mapping configuration.
		/// </summary>
		/// <param name="currentMappingName">Mapping name to be edit.</param>
		private void EditMapping(string currentMappingName)
		{
			// The mapping dialog gets this form, not a single table, and reaches the data through
			// it.
			AddMappingForm dialog = new AddMappingForm(this);
			
			this.ShowModalForm(dialog, currentMappingName);

			// This second refresh runs whatever the dialog returned. It also picks up rows that
			// were changed before the user cancelled.
			this.tabSheetControl_SelectedIndexChanged(null, EventArgs.Empty);
		}

		/// <summary>
		/// Event handler to add configuration of mapping.
		/// </summary>
		private void MappingsViewer_AddingAction(object sender, EventArgs e)
		{
			// The add is refused when the mapping table already holds exactly 19 rows. Any other
			// count opens the dialog in add mode.
			if (this.configStore.Mapping.Count == 19)
			{
				MessageBox.Show(
					this,
					BuilderEditorResources.GetString("MSG_ALL_MAPPINGS_ALREADY_REGISTERED"),
					BuilderEditorResources.GetString("CAPTION_BUILDEREDITOR_CONFIGURATION"), 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Information);
			}
			else
			{	
				this.EditMapping(null);
			}
		}

		/// <summary>
		/// Event handler to to edit configuration of mapping.
		/// </summary>
		private void MappingsViewer_ClickingAction(object sender, ItemActionEventArgs e)
		{
			// The clicked item's first column holds the type name, which is the key looked up
			// here. FindByTypeName is expected to find a row for every listed item.
			ConfigDatabase.ControlDetailRow mapping = 
				this.configStore.Mapping.FindByTypeName(e.Item.Text);

			// The edit passes the row's own TypeName, so the dialog opens on the existing mapping.
			this.EditMapping(mapping.TypeName);

			// Checks if there is only one element.
			if (null == this.mappingsViewer.SelectedItem) this.mappingsViewer.SelectItemByText(mapping.TypeName);
		}

		/// <summary>
		/// Event handler to to delete configuration of mapping.
		/// </summary>
		private void MappingsViewer_DeletingAction(object sender, ItemActionEventArgs e)
		{
			// The row is removed only after the user answers Yes. Rows.Remove takes it out of the
			// table at once, without a pending delete state.
			DialogResult result = MessageBox.Show(
				this, 
				BuilderEditorResources.GetString("MSG_DELETE_MAPPING_CONFIRMATION"), 
				BuilderEditorResources.GetString("CAPTION_BUILDEREDITOR_CONFIGURATION"), 
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.Question);

			if (result == DialogResult.Yes)
			{
				// The row is found from the viewer's current selection and not from e.Item, so a
				// selection must exist when the remove action fires.
				this.configStore.Mapping.Rows.Remove(
					this.configStore.Mapping.FindByTypeName(this.mappingsViewer.SelectedItem.SubItems[0].Text));

				this.tabSheetControl_SelectedIndexChanged(null, EventArgs.Empty);
			}
		}

		#endregion Mappings operations

		#region Assemblies settings

		/// <summary>
		/// Event handler to edit the settings of an assembly.
		/// </summary>
		private void AssembliesViewer_ClickingAction(object sender, ItemActionEventArgs e)
		{
			// Single quotes in the name are doubled so that the filter literal stays valid; a name
			// such as ab'c becomes the filter FullName = 'ab''c'. The code takes rows[0], so the
			// listed name must match a row.
			DataRow[] rows = this.configStore.Assembly.Select(
				string.Format("FullName = '{0}'", e.Item.Text.Replace("'", "''")));
			ConfigDatabase.AssemblyEntry assembly = (ConfigDatabase.AssemblyEntry)rows[0];

			AssemblySettingsForm dialog = new AssemblySettingsForm(this, assembly);
			// The dialog shares this form's cached help service.
			dialog.HelpService = this.GetHelpService();

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				this.tabSheetControl_SelectedIndexChanged(null, EventArgs.Empty);
				// Reselects the edited assembly, because the reload may have cleared the
				// selection.
				this.assembliesViewer.SelectItemByText(assembly.FullName);
			}
		}

		#endregion Assemblies settings

		#region Format templates settings

		/// <summary>
		/// Edit format template configuration.
		/// </summary>
		/// <param name="templateId">Format template identifier. Optional.</param>
		private void EditFormatTemplate(string templateId)
		{
			// The format template dialog is given only the FormatTemplate table, and it writes its
			// rows there.
			FormatTemplateEditForm dialog = new FormatTemplateEditForm(this.configStore.FormatTemplate);
			this.ShowModalForm(dialog, templateId);
		}

		/// <summary>
		/// Event handler to add a format template.
		/// </summary>
		private void FormatTemplatesViewer_AddingAction(object sender, EventArgs e)
		{
			this.EditFormatTemplate(null);
		}

		/// <summary>
		/// Event handler to edit a format template.
		/// </summary>
		private void FormatTemplatesViewer_ClickingAction(object sender, ItemActionEventArgs e)
		{
			// The clicked text is the template ID, which is the table's lookup key.
			ConfigDatabase.FormatTemplateEntry template = 
				this.configStore.FormatTemplate.FindByID(e.Item.Text);

			this.EditFormatTemplate(template.ID);

			// Checks if there is only one element.
			if (null == this.formatTemplatesViewer.SelectedItem) this.formatTemplatesViewer.SelectItemByText(template.ID);
		}

		/// <summary>
		/// Event handler to delete a format template.
		/// </summary>
		private void FormatTemplatesViewer_DeletingAction(object sender, ItemActionEventArgs e)
		{
			DialogResult result = MessageBox.Show(
				this, 
				BuilderEditorResources.GetString("MSG_DELETE_FORMATTEMPLATE_CONFIRMATION"), 
				BuilderEditorResources.GetString("CAPTION_BUILDEREDITOR_CONFIGURATION"), 
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.Question);

			if (result == DialogResult.Yes)
			{
				// Rows.Remove takes the row out of the table directly. The RowDeleted handler then
				// marks this tab for reload before the refresh below.
				this.configStore.FormatTemplate.Rows.Remove(
					this.configStore.FormatTemplate.FindByID(this.formatTemplatesViewer.SelectedItem.SubItems[0].Text));

				this.tabSheetControl_SelectedIndexChanged(null, EventArgs.Empty);
			}
		}

		#endregion Format templates settings

		#region Constants settings

		/// <summary>
		/// Edit constant configuration.
		/// </summary>
		/// <param name="constant">Constant reference. Optional.</param>
		private void EditConstant(ConfigDatabase.ConstantEntry constant)
		{
			ConstantEditForm dialog;
			// With no row the dialog opens in add mode; with a row it edits that constant.
			if (constant == null) dialog = new ConstantEditForm(this);
			else dialog = new ConstantEditForm(this, constant);

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				this.tabSheetControl_SelectedIndexChanged(null, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Event handler to indicate load request comming from constants viewer.
		/// </summary>
		private void Constant_AddingAction(object sender, EventArgs e)
		{
			this.EditConstant(null);
		}

		/// <summary>
		/// Event handler to indicate load request comming from constants viewer
		/// </summary>
		private void Constant_ClickingAction(object sender, ItemActionEventArgs e)
		{
			ConfigDatabase.ConstantEntry constant = 
				this.configStore.Constant.FindByName(e.Item.Text);
			
			// The constant row is looked up before the dialog opens. The reselect below therefore
			// uses the name held by this row object after the edit.
			this.EditConstant(constant);
			
			// Checks if there is only one element.
			if (null == this.constantsViewer.SelectedItem) this.constantsViewer.SelectItemByText(constant.Name);
		}

		/// <summary>
		/// Event handler to indicate deletion of constant settings.
		/// </summary>
		private void Constant_DeletingAction(object sender, ItemActionEventArgs e)
		{
			// The constant is located from the viewer's selected item, so a selection must exist
			// when delete is requested.
			ConfigDatabase.ConstantEntry constant = 
				this.configStore.Constant.FindByName(this.constantsViewer.SelectedItem.SubItems[0].Text);

			// Child property and attribute rows that refer to this constant are gathered here so
			// the user can see what the delete reaches.
			ConfigDatabase.ConstantProperty[] properties = constant.GetPropertyRows();
			ConfigDatabase.ConstantAttribute[] attributes = constant.GetAttributeRows();

			string constantProperties = string.Empty;

			// When the constant has no properties and no attributes, the confirmation is shown on
			// its own.
			if (properties.Length > 0 || attributes.Length > 0)
			{
				// Each line has the form " * name - assembly." and the lines are joined with
				// newlines. For example, two properties and no attributes give a two-line
				// properties block, then a blank line, then the confirmation text.
				string[] propertiesInfos = new string[properties.Length];
				int i = 0;

				foreach (ConfigDatabase.ConstantProperty property in properties)
				{
					propertiesInfos[i] = string.Concat (" * ", property.PropertyName, " - ", property.AssemblyFullName, ".");
					i += 1;
				}

				string[] attributesInfos = new string[attributes.Length];
				i = 0;

				foreach (ConfigDatabase.ConstantAttribute attribute in attributes)
				{
					attributesInfos[i] = string.Concat (" * ", attribute.AttributeName, " - ", attribute.AssemblyFullName, ".");
					i += 1;
				}
	
				if (propertiesInfos.Length > 0)
				{
					constantProperties = BuilderEditorResources.GetString("MSG_DELETE_CONSTANT_PROPERTIES", new object[] { string.Join("\n", propertiesInfos) }) + "\n\n";
				}

				if (attributesInfos.Length > 0)
				{
					constantProperties = constantProperties + BuilderEditorResources.GetString("MSG_DELETE_CONSTANT_ATTRIBUTES", new object[] { string.Join("\n", attributesInfos) }) + "\n\n";
				}
			}

			constantProperties += BuilderEditorResources.GetString("MSG_DELETE_CONSTANT_CONFIRMATION");

			DialogResult result = MessageBox.Show(
				this, 
				constantProperties, 
				BuilderEditorResources.GetString("CAPTION_BUILDEREDITOR_CONFIGURATION"), 
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.Question);

			if (result == DialogResult.Yes)
			{
				// The delete is committed at once with AcceptChanges on the Constant table. If it
				// throws, RejectChanges restores the row, and the exception is rethrown to the
				// caller.
				try
				{
					constant.Delete();
					this.configStore.Constant.AcceptChanges();
				}
				catch
				{
					this.configStore.Constant.RejectChanges();
					throw;
				}
				// Reached only when the delete was committed, because a failure rethrows before
				// this line.
				this.tabSheetControl_SelectedIndexChanged(null, EventArgs.Empty);
			}
		}
		#endregion Constants settings

		#region Viewers loading

		/// <summary>
		/// Reload the viewer of the selected tab when its data has changed.
		/// </summary>
		private void tabSheetControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedIndex is -1 when no tab is selected, and there is then no viewer to load.
			int index = this.tabSheetControl.SelectedIndex;
			if (index == -1) return;

			// The edit handlers call this method with a null sender to refresh the visible tab. A
			// tab that is not visible keeps its flag and is rebuilt when it is next selected.
			if (this.viewersWithChangesPending[index])
			{
				// Each ConfigTab value pairs a viewer with its table; LoadViewer then casts the
				// rows using the same index.
				switch ((ConfigTab)index)
				{
					case ConfigTab.Assembly:
						this.LoadViewer(this.assembliesViewer, this.configStore.Assembly, index);
						break;
					case ConfigTab.Control:
						this.LoadViewer(this.controlsViewer, this.configStore.Control, index);
						break;
					case ConfigTab.Constants:
						this.LoadViewer(this.constantsViewer, this.configStore.Constant, index);
						break;
					case ConfigTab.FormatTemplate:
						this.LoadViewer(this.formatTemplatesViewer, this.configStore.FormatTemplate, index);
						break;
					case ConfigTab.Mapping:
						this.LoadViewer(this.mappingsViewer, this.configStore.Mapping, index);
						break;
				}
			}
		}

		/// <summary>
		/// Fill a viewer with the rows of a configuration table.
		/// </summary>
		/// <param name="viewer">Viewer to fill.</param>
		/// <param name="table">Table with the rows to show.</param>
		/// <param name="index">Index of the tab that holds the viewer.</param>
		private void LoadViewer(ConfigListView viewer, DataTable table, int index)
		{
			// The list is cleared first, so a reload replaces its items and never appends to them.
			viewer.ClearItems();

			// One item is built per table row, in table order. An empty table leaves the list
			// empty.
			int count = table.Rows.Count;
			ListViewItem[] items = new ListViewItem[count];

			for (int i = 0; i < count; i++)
			{
				// The index picks which typed row class to cast to. A table passed with the wrong
				// index would fail at the cast.
				switch ((ConfigTab)index)
				{
					case ConfigTab.Assembly:
						ConfigDatabase.AssemblyEntry assembly = (ConfigDatabase.AssemblyEntry)table.Rows[i];
						items[i] = new ListViewItem(new string[] { assembly.FullName });
						break;
					case ConfigTab.Control:
						ConfigDatabase.ControlEntry control = (ConfigDatabase.ControlEntry)table.Rows[i];
						items[i] = new ListViewItem(new string[] { control.FullName, control.TypeName });
						break;
					case ConfigTab.Constants:
						ConfigDatabase.ConstantEntry constant = (ConfigDatabase.ConstantEntry)table.Rows[i];
						// The flag is shown as the text Yes or No in the third column.
						string isExpression = constant.IsExpression ? "Yes" : "No";
						items[i] = new ListViewItem(new string[] { constant.Name, constant.Value, isExpression });
						break;
					case ConfigTab.FormatTemplate:
						ConfigDatabase.FormatTemplateEntry template = (ConfigDatabase.FormatTemplateEntry)table.Rows[i];
						items[i] = new ListViewItem(new string[] { template.ID });
						break;
					case ConfigTab.Mapping:
						ConfigDatabase.ControlDetailRow mapping = (ConfigDatabase.ControlDetailRow)table.Rows[i];
						// Mapping rows take five column texts from GetMappingItems.
						items[i] = new ListViewItem(this.GetMappingItems(mapping));
						break;
				}
			}

			viewer.AddItems(items);
			// Clearing the flag only after AddItems means a failed load leaves the tab marked for
			// reload.
			this.viewersWithChangesPending[index] = false;
		}

		/// <summary>
		/// Build the column texts of a mapping row.
		/// </summary>
		/// <param name="mapping">Mapping row.</param>
		/// <returns>Texts for the mapping columns.</returns>
		private string[] GetMappingItems(ConfigDatabase.ControlDetailRow mapping)
		{
			// Five texts are built, one per mapping column. A control that is not set stays null,
			// so its cell shows no text.
			string[] items = new string[5];
			items[0] = mapping.TypeName;
			// The Is...Null checks come first because reading a typed column that holds DBNull
			// would throw.
			items[1] = mapping.IsAddControlNull() ? null : mapping.AddControl;
			items[2] = mapping.IsEditControlNull() ? null : mapping.EditControl;
			items[3] = mapping.IsReadOnlyControlNull() ? null : mapping.ReadOnlyControl;
			items[4] = mapping.IsValidatorControlNull() ? null : mapping.ValidatorControl;
			return items;
		}

		#endregion Viewers loading

		#region Controls settings

		/// <summary>
		/// Pages of the add control wizard.
		/// </summary>
		private PluginDescriptor[] Plugins
		{
			get
			{
				// The pages are built once and then reused by every wizard opened from this form.
				// Each page gets the table it works on: the first gets Assembly, the last gets
				// Control.
				if (this.plugins == null)
				{
					this.plugins = new PluginDescriptor[]
					{
						new PluginDescriptor(typeof(AssemblyPickPage), new object[] { this.configStore.Assembly }),
						new PluginDescriptor(typeof(ControlListPage), new object[0]),
						new PluginDescriptor(typeof(ControlIdPage), new object[] { this.configStore.Control })
					};
				}
				return this.plugins;
			}
		}

		/// <summary>
		/// Register the assembly and controls chosen in the add control wizard.
		/// </summary>
		private void AddControlWizard_Finished(object sender, WizardEventArgs e)
		{
			// The last page's ReadRow gives the result. With three pages that is index 2, the
			// control ID page, which returns the assembly and a collection of control names
			// grouped by key.
			object[] result = e.Wizard.GetPage(this.plugins.Length - 1).ReadRow();
			Assembly assembly = (Assembly)result[0];
			NameValueCollection controlTypes = (NameValueCollection)result[1];

			ConfigDatabase.AssemblyEntry assemblyRow = null;
			// The quote doubling is the same as in AssembliesViewer_ClickingAction. An existing
			// row for this assembly is reused, so a second wizard run on the same assembly adds no
			// duplicate assembly row.
			DataRow[] rows = this.configStore.Assembly.Select(
				string.Concat("FullName = '", assembly.FullName.Replace("'", "''"), "'"));
			if (rows != null && rows.Length > 0) assemblyRow = (ConfigDatabase.AssemblyEntry)rows[0];

			try
			{
				// The assembly is added only when the lookup found none. Its code base is stored
				// so that it can be reloaded later.
				if (assemblyRow == null) assemblyRow = this.configStore.Assembly.AddAssemblyRow(assembly.FullName, assembly.CodeBase);

				// Each key in the collection can hold several values, and each value becomes one
				// control row tied to that key and to the assembly row. A key with two values
				// gives two control rows.
				for (int i = 0; i < controlTypes.Count; i++)
				{
					string[] values = controlTypes.GetValues(i);
					string key = controlTypes.Keys[i];
					for (int j = 0; j < values.Length; j++)
					{
						this.configStore.Control.AddControlRow(values[j], key, assemblyRow, string.Empty);
					}
				}

				// Both tables are committed as soon as the rows are added. Their RowChanged events
				// have already marked the Assembly and Control tabs stale and the form dirty.
				this.configStore.Control.AcceptChanges();
				this.configStore.Assembly.AcceptChanges();
			}
			catch (System.Exception ex)
			{
				// Rolling back both tables undoes a new assembly row together with any controls
				// added before the failure; ClosePending lets the user change the choice and try
				// again.
				this.configStore.Control.RejectChanges();
				this.configStore.Assembly.RejectChanges();
				e.Wizard.ClosePending = true;
				MessageBox.Show(
					this,
					BuilderEditorResources.GetString("MSG_COMMIT_ADD_CONTROL_WIZARD_EXCEPTION", new object[] { ex.Message }),
					BuilderEditorResources.GetString("CAPTION_BUILDEREDITOR_CONFIGURATION"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Event handler to add controls through the add control wizard.
		/// </summary>
		private void ControlsViewer_AddingAction(object sender, EventArgs e)
		{
			// Reading Plugins here builds the page cache that AddControlWizard_Finished later
			// reads.
			WizardForm wizard = new WizardForm(this.Plugins);
			// The wizard raises this handler on finish, before ShowDialog returns. The handler can
			// set ClosePending to keep the wizard open after a failed commit.
			wizard.AddFinished(new ItemEventHandler(this.AddControlWizard_Finished));
			wizard.HelpService = this.GetHelpService();

			if (wizard.ShowDialog() == DialogResult.OK)
			{
				this.tabSheetControl_SelectedIndexChanged(null, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Event handler to edit the settings of a control.
		/// </summary>
		private void ControlsViewer_ClickingAction(object sender, ItemActionEventArgs e)
		{
			// A control row is looked up by the full name shown in the first column. Its parent
			// assembly row gives the code base and name used for loading.
			ConfigDatabase.ControlEntry control = this.configStore.Control.FindByFullName(e.Item.Text);
			ConfigDatabase.AssemblyEntry assemblyRow = control.AssemblyRow;
			Assembly assembly;
			bool loadedFromCodeBase;
			Type controlType;

			try
			{
				// Either load failure ends the action with a message, before any settings dialog
				// opens.
				assembly = AssemblyLoader.LoadAssembly(assemblyRow.CodeBase, assemblyRow.FullName, out loadedFromCodeBase);
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(
					this,
					BuilderEditorResources.GetString("MSG_ASSEMBLY_NOT_LOADED", new object[] { ex.Message }),
					BuilderEditorResources.GetString("CAPTION_BUILDEREDITOR_CONFIGURATION"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return;
			}

			try
			{
				// The true argument makes GetType throw when the type is missing instead of
				// returning null, so the catch below handles both failures in one place.
				controlType = assembly.GetType(control.TypeName, true);
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(
					this,
					BuilderEditorResources.GetString(
						"MSG_TYPE_NOT_LOADED_FROM_ASSEMBLY",
						new object[] { control.TypeName, assemblyRow.FullName, assemblyRow.CodeBase, ex.Message }),
					BuilderEditorResources.GetString("CAPTION_BUILDEREDITOR_CONFIGURATION"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return;
			}

			ControlSettingsForm dialog = new ControlSettingsForm(this, control, controlType);
			dialog.HelpService = this.GetHelpService();

			// The dirty state before the dialog opens is remembered. Row events raised while the
			// dialog was open can set the flag even if the dialog is then cancelled.
			bool wasDirty = this.isDirty;

			// On OK the list is refreshed and the edited control reselected. On any other result,
			// a flag that was clean before the dialog is set back to clean.
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				this.tabSheetControl_SelectedIndexChanged(null, EventArgs.Empty);
				this.controlsViewer.SelectItemByText(control.FullName);
			}
			else if (!wasDirty && this.isDirty)
			{
				this.isDirty = false;
			}
		}

		/// <summary>
		/// Event handler to indicate deletion of control settings.
		/// </summary>
		private void ControlsViewer_DeletingAction(object sender, ItemActionEventArgs e)
		{
			// The selected item is captured before the message box opens, and it is this item's
			// text that names the control deleted after Yes.
			ListViewItem item = this.controlsViewer.SelectedItem;

			DialogResult result = MessageBox.Show(
				this,
				BuilderEditorResources.GetString("MSG_DELETE_CONTROL_CONFIRMATION"),
				BuilderEditorResources.GetString("CAPTION_BUILDEREDITOR_CONFIGURATION"),
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question);

			if (result == DialogResult.Yes)
			{
				ConfigDatabase.ControlEntry control = this.configStore.Control.FindByFullName(item.Text);
				ConfigDatabase.ControlEntry[] controls = control.AssemblyRow.GetControlRows();
				ConfigDatabase.AssemblyEntry assembly = control.AssemblyRow;
				
				// Checks if depending assembly has just one control = delete assembly [control].
				bool deleteAssembly = controls != null && controls.Length == 1;

				try
				{
					// Clear the mappings that use the control.
					ConfigDatabase.ControlDetailRow[] mappings = control.GetAddControlRows();
					// Every mapping that points to this control in any of its four roles has that
					// column set to null. No mapping row is left pointing at a deleted control.
					foreach (ConfigDatabase.ControlDetailRow row in mappings) row.SetAddControlNull();

					mappings = control.GetEditControlRows();
					foreach (ConfigDatabase.ControlDetailRow row in mappings) row.SetEditControlNull();

					mappings = control.GetReadOnlyControlRows();
					foreach (ConfigDatabase.ControlDetailRow row in mappings) row.SetReadOnlyControlNull();
						
					mappings = control.GetValidatorControlRows();
					foreach (ConfigDatabase.ControlDetailRow row in mappings) row.SetValidatorControlNull();
					
					// The control is deleted only after the mapping references to it have been
					// cleared.
					control.Delete();

					// Delete the assembly when the control was its only one.
					if (deleteAssembly) assembly.Delete();

					// Accepting removes deleted rows from the tables, the assembly's among them,
					// so that no list meets a deleted row.
					this.configStore.Mapping.AcceptChanges();
					this.configStore.Control.AcceptChanges();
					this.configStore.Assembly.AcceptChanges();
					this.tabSheetControl_SelectedIndexChanged(null, EventArgs.Empty);
				}
				catch (System.Exception ex)
				{
					// On failure the tables go back to their last accepted state, which undoes
					// the nulled mappings and the deletes together.
					this.configStore.Mapping.RejectChanges();
					this.configStore.Control.RejectChanges();
					this.configStore.Assembly.RejectChanges();
					MessageBox.Show(
						this,
						BuilderEditorResources.GetString("MSG_SAVE_EXCEPTION", new object[] { ex.Message }),
						BuilderEditorResources.GetString("CAPTION_BUILDEREDITOR_CONFIGURATION"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
			}
		}

		#endregion Controls settings

		#region Events management

		/// <summary>
		/// Save configuration information.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			// The controls check runs first. When it fails nothing is written, the dialog is kept
			// open, and the Controls tab is shown.
			if (!this.CheckControlsDefined())
			{
				this.CloseDeferred = true;
			}
			else if (this.isDirty)
			{
				// Only a dirty form is written. A clean form closes with OK and the file is left
				// untouched.
				try
				{
					// The whole data set is written, not just the tables that changed.
					this.configStore.WriteXml(configurationPath);
					// The flag is cleared only after WriteXml returns, so a failed write leaves
					// the changes marked unsaved.
					this.isDirty = false;
				}
				catch (System.Exception ex)
				{
					this.CloseDeferred = true;
					// The original exception is kept as the inner exception, and CloseDeferred is
					// set before throwing so the dialog does not close.
					throw new System.Exception(BuilderEditorResources.GetString("EX_CONFIGURATION_FILE_NOT_SAVED", new object[] { ex.Message }), ex);
				}
			}
		}

		/// <summary>
		/// Check that every control that needs a property value has one.
		/// </summary>
		private bool CheckControlsDefined()
		{	
			int count = this.configStore.Control.Rows.Count;
			// With no control rows there is nothing to check, and the settings map is never built.
			if (count == 0) return true;

			ArrayList wrongControlsName = new ArrayList(count);

			string controlNameToSelect = string.Empty;

			// The map comes from Settings, which is created over configStore on first use. A
			// control fails the check when it is not a validator subclass and its edit property is
			// null or blank. For example, of controls A with a blank property, B a validator and C
			// with a property, only A is listed.
			foreach (ControlInfo control in ((IDictionary)this.Settings.BuildControlMap()).Values)
			{
				if (!control.IsBaseValidatorSubclass() && StringHelper.IsNullOrBlank(control.EditProperty))
				{
					// The first failing control is remembered so that it can be selected after the
					// message.
					if (controlNameToSelect == string.Empty) controlNameToSelect = control.ControlId;
					wrongControlsName.Add(" * " + control.ControlId);
				}
			}

			// An empty list means every control passed, so the caller may go on to save.
			if (wrongControlsName.Count == 0) return true;

			string[] wrongControlsNames = new String[wrongControlsName.Count];
			wrongControlsName.CopyTo(wrongControlsNames);

			string wrongControls = String.Join("\n", wrongControlsNames);

			MessageBox.Show(
				BuilderEditorResources.GetString(
				"MSG_CONTROLS_WITHOUT_PROPERTY_VALUE", 
				new object[] { wrongControls }),
				BuilderEditorResources.GetString("CAPTION_ROWS_TAB"),
				MessageBoxButtons.OK,
				MessageBoxIcon.Information);

			// Setting SelectedIndex to the Controls tab raises SelectedIndexChanged, which reloads
			// that list if it is stale before the item is selected.
			this.tabSheetControl.SelectedIndex = (int)ConfigTab.Control;
			this.controlsViewer.SelectItemByText(controlNameToSelect);
			return false;
		}

		/// <summary>
		/// Help page of the selected tab.
		/// </summary>
		protected override string HelpTopic
		{
			get
			{
				// Each tab has its own help page.
				switch ((ConfigTab)this.tabSheetControl.SelectedIndex)
				{
					case ConfigTab.Assembly:
						return "/UserGuide/Configuration/AssembliesTab.html";
					case ConfigTab.Control:
						return "/UserGuide/Configuration/ControlsTab.html";
					case ConfigTab.Constants:
						return "/UserGuide/Configuration/ConstantsTab.html";
					case ConfigTab.Mapping:
						return "/UserGuide/Configuration/MappingsTab.html";
					case ConfigTab.FormatTemplate:
						return "/UserGuide/Configuration/FormatTemplatesTab.html";
				}
				// Returned when SelectedIndex matches no tab, for example -1.
				return "/UserGuide/Configuration/Overview.html";
			}
		}
		
		/// <summary>
		/// Get the help service of the owner component site.
		/// </summary>
		private System.ComponentModel.Design.IHelpService GetHelpService()
		{
			// The service is fetched once from the owner component's site and then cached. The
			// code expects component.Site to be non-null.
			if (this.helpService == null)
			{
				ISite site = this.component.Site;
				this.helpService = (IHelpService)site.GetService(typeof(IHelpService));
			}
			return this.helpService;
		}

		/// <summary>
		/// Show the help of the selected tab.
		/// </summary>
		private void btnHelp_Click(object sender, EventArgs e)
		{
			this.ShowHelp();
		}

		#endregion Events management

		protected override void OnLoad(EventArgs e)
		{
			// The dialog opens on the Controls tab and not on the first tab. The index change
			// loads that tab's list through the SelectedIndexChanged handler.
			this.tabSheetControl.SelectedIndex = (int)ConfigTab.Control;
			base.OnLoad (e);
		}

		#region Class utilitity methods

		/// <summary>
		/// Configuration data being edited.
		/// </summary>
		public override ConfigDatabase GetRootSettings
		{
			get
			{
				// Returns the same store that the child dialogs edit and btnOk_Click saves.
				return this.configStore;
			}
		}

		/// <summary>
		/// The configuration cannot be saved when its file is read-only.
		/// </summary>
		protected override bool IsReadOnly()
		{
			// Returns true when the ReadOnly bit is set in the configuration file's attributes.
			// GetAttributes throws if the path does not exist.
			return (System.IO.File.GetAttributes(this.configurationPath) & System.IO.FileAttributes.ReadOnly) != 0;
		}

		/// <summary>
		/// Settings built over the configuration, created on first use.
		/// </summary>
		public SettingsWrapper Settings
		{
			get
			{
				// Created once over configStore and then reused by every later call, including
				// each CheckControlsDefined run.
				if (this.settings == null)
					this.settings = new SettingsWrapper (configStore);
			
				return this.settings;
			}
		}
		#endregion Class utilitity methods
	}
}
