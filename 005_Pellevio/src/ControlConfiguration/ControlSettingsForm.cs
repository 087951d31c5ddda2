/*
 * Edits one control entry of the configuration database: its ID, its control property name, which
 * typed properties it sets, and a free list of HTML attributes. The constructor turns constants
 * into predefined values, lists the browsable string-convertible properties with the stored ones
 * checked, and loads the stored attributes. For each list, a ControlBinding copies the selected
 * item into the editor controls and builds an updated item back when the selection moves or Ok is
 * pressed. Ok validates everything, then writes the rows and accepts the changes, rolling back if
 * an exception occurs. Setting CloseDeferred keeps the dialog open after a failed check.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web.UI.WebControls;
using System.Globalization;
using App.Forms.Constants;
using App.Forms.Templates;
using Compatibility;
using EventHandlers;
using Helpers;
using ListViewControls;

using STR = Pellevio.BuilderEditorResources;

namespace ControlConfiguration
{
	internal partial class ControlSettingsForm : ConfigurationForm
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtControlId;
		private System.Windows.Forms.Panel panelDown;
		private System.Windows.Forms.Panel panelUp;
		private System.Windows.Forms.Panel panelMiddle;
		private System.Windows.Forms.TabPage tabPageProperties;
		private ConfigListView		listPropertiesViewer;
		private System.Windows.Forms.GroupBox groupSettings;
		private PropertyValueComboBox cbxPropertyValue;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TabPage tabPageHtmlAttributes;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label6;
		private PropertyValueComboBox	cbxAttValue;
		private System.Windows.Forms.TextBox txtAttName;
		private System.Windows.Forms.CheckBox checkAttIsExpression;
		private HtmlAttributeListView listHtmlAttViewer;
		private System.Windows.Forms.TabControl tabPagesControl;
		private System.Windows.Forms.GroupBox groupAttributeSettings;
		private System.Windows.Forms.CheckBox checkIsExpression;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Slot positions match the error index returned by PropertyItem.ValidateValue: 0 is the
		/// name, 1 the value, 2 the expression flag. The property array's name slot is null because
		/// property names come from the type, not from a text box.
		/// </summary>
		private readonly Control[] propertyEditors	= null;
		private readonly Control[] htmlAttEditors	= null;
		private ControlBinding	propertyViewerEditor;
		private ControlBinding	htmlAttViewerEditor;
		private readonly Type		controlType;
		/// <summary>
		/// Set by any edit; btnOk_Click does nothing when it is false, and OnClosing asks to save
		/// when it is true.
		/// </summary>
		private bool				hasChanges;
		private readonly ConfigDatabase.ControlEntry	controlRow;
		private PredefinedProperty[] builderPredefinedPropertyItems;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtControlPropertyValue;

		/// <summary>
		/// Lazily filled by GetProperties with every property of the control type, unfiltered, for
		/// checking the control property path.
		/// </summary>
		private PropertyDescriptorCollection propertyCollection = null;
		private bool suspendEvent		= false;
		/// <summary>
		/// Both lists share these columns, which SetListViewerItem fills from each item's
		/// PropertyItem.
		/// </summary>
		private static readonly ConfigListView.ColumnDefinition[] columns = new ConfigListView.ColumnDefinition[]{
			new ConfigListView.ColumnDefinition("Name",120),
			new ConfigListView.ColumnDefinition("Value",-2),
			new ConfigListView.ColumnDefinition("Is expression",-2)
		};

		private readonly bool	isValidationControl;

		public ControlSettingsForm(ConfigurationForm parentConfigForm, ConfigDatabase.ControlEntry controlRow, Type controlType):base(parentConfigForm)
		{
			this.controlType = controlType;
			this.builderPredefinedPropertyItems = this.LoadPredefinedProperties();
			
			this.InitializeComponent();
			// The editor arrays can only be built after InitializeComponent has created the
			// controls they hold.
			this.propertyEditors = new Control[]{null,cbxPropertyValue,checkIsExpression};
			this.htmlAttEditors = new Control[]{txtAttName,cbxAttValue,checkAttIsExpression};
			this.propertyViewerEditor = new ControlBinding(propertyEditors);
			this.htmlAttViewerEditor = new ControlBinding(htmlAttEditors);
			this.propertyViewerEditor.AddValueChanged(new EventHandler(this.ViewerEditor_ChangingSubItem));
			this.htmlAttViewerEditor.AddValueChanged(new EventHandler(this.ViewerEditor_ChangingSubItem));
			cbxPropertyValue.SetControlType(controlType);
			cbxPropertyValue.SetPredefinedProperties(this.builderPredefinedPropertyItems);
			cbxAttValue.SetControlType(controlType);
			cbxAttValue.SetPredefinedProperties(this.builderPredefinedPropertyItems);
			
			// Must be assigned before FillEditors and LoadControlProperties, which both read the
			// entry's stored rows.
			this.controlRow = controlRow;
			listPropertiesViewer.SetColumns(columns);
			listHtmlAttViewer.SetColumns(columns);
			this.FillEditors(this.GetPropertyDescriptors(controlType));
			this.LoadControlProperties();
			
			// The attribute combo gets the predefined values once here; only the property combo is
			// rebuilt when the selection changes.
			cbxAttValue.Items.AddRange(this.builderPredefinedPropertyItems);
			this.txtControlId.Text = this.controlRow.FullName;
			this.txtControlPropertyValue.Text = this.controlRow.ControlPropertyName;

			// Setting the two text boxes above fires their TextChanged handlers, which mark the
			// form changed; the reset below clears that so a freshly opened dialog counts as
			// unchanged.
			this.isValidationControl = this.IsValidationControl(controlType);
			this.SetWhenPropertiesChanged(false);
			this.CloseDeferred = false;
		}

		/// <summary>
		/// Builds one PredefinedProperty per Constant row, plus the two tokens
		/// "[CONTROL_TO_VALIDATE]" and "[FIELDNAME]", sorted by ID. With 3 rows the array holds 5
		/// entries.
		/// </summary>
		private PredefinedProperty[] LoadPredefinedProperties()
		{
			ConfigDatabase.ConstantEntry row;
			ConfigDatabase.ConstantsDataTable crow	= base.GetRootSettings.Constant;
			int count			= crow.Rows.Count;
			PredefinedProperty[] predefProps
				= new PredefinedProperty[count + 2];
			string[] predefinedProperties = new string[count + 2];

			for( int property = 0; property < count; property++)
				predefinedProperties[property] = ((ConfigDatabase.ConstantEntry) crow.Rows[property]).Name;
			predefinedProperties[count]		= "[CONTROL_TO_VALIDATE]";
			predefinedProperties[count+1]	= "[FIELDNAME]";

			// Sorting mixes the two tokens in among the constant names, so each slot is checked by
			// its text afterwards.
			Array.Sort(predefinedProperties);

			for(int property = 0; property < predefinedProperties.Length; property ++)
			{
				// [CONTROL_TO_VALIDATE] applies only to string properties of BaseValidator types,
				// [FIELDNAME] to string properties of any control, and constants to every property
				// and control.
				if(predefinedProperties[property] == "[CONTROL_TO_VALIDATE]")
					predefProps[property]
						= new PredefinedProperty("[CONTROL_TO_VALIDATE]","[CONTROL_TO_VALIDATE]", false, new Type[]{typeof(string)},new Type[]{typeof(BaseValidator)});
				else if(predefinedProperties[property] == "[FIELDNAME]")
					predefProps[property]
						= new PredefinedProperty("[FIELDNAME]","[FIELDNAME]", false, new Type[]{typeof(string)}, new Type[]{});
				else
				{
					row = crow.FindByName(predefinedProperties[property]);
					predefProps[property]
						= new PredefinedProperty(row.Name,row.Name,row.IsExpression,new Type[]{},new Type[]{});
				}
			}
			return predefProps;
		}

		/// <summary>
		/// Keeps only browsable properties whose converter accepts a string, since values are
		/// entered, stored and validated as text.
		/// </summary>
		private PropertyDescriptorCollection GetPropertyDescriptors(Type controlType)
		{
			PropertyDescriptorCollection props
				= TypeDescriptor.GetProperties(controlType,new Attribute[]{new BrowsableAttribute(true)});
			PropertyDescriptorCollection rprops		= new PropertyDescriptorCollection(new PropertyDescriptor[]{});
			Type stringType					= typeof(string);

			for(int propIndex = 0;propIndex < props.Count;propIndex ++)
			{
				PropertyDescriptor prop	= props[propIndex];
				if(prop.Converter.CanConvertFrom(stringType))
					rprops.Add(prop);
			}
			return rprops;
		}

		/// <summary>
		/// Adds one list item per property. Items whose name matches a stored row, ignoring case,
		/// are checked and show that row's literal value, or its expression when the literal is
		/// null.
		/// </summary>
		private void FillEditors(PropertyDescriptorCollection propList)
		{
			ConfigDatabase.ConstantProperty[] pcoll	= controlRow.GetConstantPropertyRows();
			ConfigDatabase.ConstantProperty row;
			int attCount;
			int size						= pcoll.Length;
			string[] existingAtts			= new string[size];
			for (int att=0; att<size; att++)
				existingAtts[att]			= pcoll[att].PropertyName.ToLower(CultureInfo.InvariantCulture);
			ListViewItem[] controlItems		= new ListViewItem[propList.Count];
			for (int item=0; item<propList.Count; item++)
			{
				PropertyDescriptor prop		= propList[item];
				string name					= prop.Name;
				// The comparison ignores case: a stored row named "text" matches the property
				// "Text".
				attCount					= Array.IndexOf(existingAtts,name.ToLower(CultureInfo.InvariantCulture));
				ListViewItem li				= new ListViewItem(new string[]{name,string.Empty,string.Empty,string.Empty});

				// Unset properties still carry their descriptor, so the value combo can be rebuilt
				// for them when they are selected.
				if(attCount == -1)
					li.Tag				= new PropertyItem(name,string.Empty,string.Empty,false,prop);
				else
				{
					row							= pcoll[attCount];
					string displayText			= string.Empty;
					if(!row.IsPropertyValueStringNull())
						displayText				= row.PropertyValue;
					else if(!row.IsExpressionStringNull())
						displayText				= row.Expression;
					
					li.Tag						= new PropertyItem(name,displayText,displayText,row.IsExpression,prop);
					li.Checked					= true;
					this.SetListViewerItem(li);
				}
				controlItems[item]	= li;
			}
			this.listPropertiesViewer.AddItems(controlItems);
		}

		/// <summary>
		/// Attribute items carry no property descriptor, so ValidateValue never runs a type
		/// conversion on them.
		/// </summary>
		private void LoadControlProperties()
		{
			ConfigDatabase.ConstantAttribute[] col	= controlRow.GetHtmlAttAsItems();
			ConfigDatabase.ConstantAttribute row;
			PropertyItem cpitem;
			ListViewItem item;
			string valueToPresent;
			int size						= col.Length;
			ListViewItem[] listItems		= new ListViewItem[size];
			for (int findex=0; findex<size; findex++)
			{
				row							= col[findex];
				item						= new ListViewItem(new string[]{row.AttributeName,string.Empty,string.Empty,string.Empty});
				
				valueToPresent				= string.Empty;
				if(!row.IsAttributeValueNull())
					valueToPresent			= row.AttributeValue;
				else if(!row.IsAttributeExpressionValueNull())
					valueToPresent			= row.AttributeExpressionValue;
				cpitem						= new PropertyItem(row.AttributeName,valueToPresent,valueToPresent,row.IsExpression,null);
				item.Tag					= cpitem;
				listItems[findex]			= item;
				this.SetListViewerItem(item);
			}
			this.listHtmlAttViewer.AddItems(listItems);
			this.listHtmlAttViewer.UpdateButtons(HtmlAttributeListView.EditOperations.Add | HtmlAttributeListView.EditOperations.Remove);
		}

		/// <summary>
		/// Looks up the type with BaseValidator's full name in the control's own assembly first,
		/// falling back to the referenced BaseValidator type, and checks whether the control
		/// derives from the type found.
		/// </summary>
		private bool IsValidationControl(Type controlType)
		{
			Type kclass		= controlType.Assembly.GetType(typeof(BaseValidator).FullName);
			if (kclass == null)
				kclass	= typeof(BaseValidator);
			return controlType.IsSubclassOf(kclass);
		}


		#region "Components construction"

		private void InitializeComponent()
		{
			this.panelDown = new System.Windows.Forms.Panel();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.panelUp = new System.Windows.Forms.Panel();
			this.txtControlPropertyValue = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtControlId = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panelMiddle = new System.Windows.Forms.Panel();
			this.tabPagesControl = new System.Windows.Forms.TabControl();
			this.tabPageProperties = new System.Windows.Forms.TabPage();
			this.listPropertiesViewer = new ConfigListView();
			this.groupSettings = new System.Windows.Forms.GroupBox();
			this.checkIsExpression = new System.Windows.Forms.CheckBox();
			this.cbxPropertyValue = new PropertyValueComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tabPageHtmlAttributes = new System.Windows.Forms.TabPage();
			this.listHtmlAttViewer = new HtmlAttributeListView();
			this.groupAttributeSettings = new System.Windows.Forms.GroupBox();
			this.checkAttIsExpression = new System.Windows.Forms.CheckBox();
			this.txtAttName = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.cbxAttValue = new PropertyValueComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.panelDown.SuspendLayout();
			this.panelUp.SuspendLayout();
			this.panelMiddle.SuspendLayout();
			this.tabPagesControl.SuspendLayout();
			this.tabPageProperties.SuspendLayout();
			this.groupSettings.SuspendLayout();
			this.tabPageHtmlAttributes.SuspendLayout();
			this.groupAttributeSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelDown
			// 
			this.panelDown.Controls.Add(this.btnHelp);
			this.panelDown.Controls.Add(this.btnCancel);
			this.panelDown.Controls.Add(this.btnOk);
			this.panelDown.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelDown.Location = new System.Drawing.Point(0, 396);
			this.panelDown.Name = "panelDown";
			this.panelDown.Size = new System.Drawing.Size(498, 35);
			this.panelDown.TabIndex = 4;
			// 
			// btnHelp
			// 
			this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnHelp.Location = new System.Drawing.Point(418, 6);
			this.btnHelp.Name = "button1";
			this.btnHelp.TabIndex = 2;
			this.btnHelp.Text = "Help";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(338, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(259, 6);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "Ok";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// panelUp
			// 
			this.panelUp.Controls.Add(this.txtControlPropertyValue);
			this.panelUp.Controls.Add(this.label5);
			this.panelUp.Controls.Add(this.label4);
			this.panelUp.Controls.Add(this.txtControlId);
			this.panelUp.Controls.Add(this.label1);
			this.panelUp.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelUp.Name = "panelUp";
			this.panelUp.Size = new System.Drawing.Size(498, 72);
			this.panelUp.TabIndex = 0;
			// 
			// txtControlPropertyValue
			// 
			this.txtControlPropertyValue.Location = new System.Drawing.Point(248, 22);
			this.txtControlPropertyValue.Name = "txtControlPropertyValue";
			this.txtControlPropertyValue.Size = new System.Drawing.Size(216, 20);
			this.txtControlPropertyValue.TabIndex = 4;
			this.txtControlPropertyValue.Text = "";
			this.txtControlPropertyValue.TextChanged += new System.EventHandler(this.txtControlPropertyValue_TextChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(248, 6);
			this.label5.Name = "label6";
			this.label5.Size = new System.Drawing.Size(128, 14);
			this.label5.TabIndex = 3;
			this.label5.Text = "C&ontrol property value:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(3, 53);
			this.label4.Name = "label3";
			this.label4.Size = new System.Drawing.Size(437, 16);
			this.label4.TabIndex = 2;
			this.label4.Text = "Use the following tabs to specify the properties and HTML attributes to be genera" +
				"ted.";
			// 
			// txtControlId
			// 
			this.txtControlId.Location = new System.Drawing.Point(4, 22);
			this.txtControlId.Name = "txtControlId";
			this.txtControlId.Size = new System.Drawing.Size(186, 20);
			this.txtControlId.TabIndex = 1;
			this.txtControlId.Text = "";
			this.txtControlId.TextChanged += new System.EventHandler(this.txtControlId_TextChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(3, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 14);
			this.label1.TabIndex = 0;
			this.label1.Text = "&Control ID:";
			// 
			// panelMiddle
			// 
			this.panelMiddle.Controls.Add(this.tabPagesControl);
			this.panelMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMiddle.Location = new System.Drawing.Point(0, 72);
			this.panelMiddle.Name = "panelMiddle";
			this.panelMiddle.Size = new System.Drawing.Size(498, 324);
			this.panelMiddle.TabIndex = 1;
			// 
			// tabPagesControl
			// 
			this.tabPagesControl.Controls.Add(this.tabPageProperties);
			this.tabPagesControl.Controls.Add(this.tabPageHtmlAttributes);
			this.tabPagesControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabPagesControl.Name = "tabPagesControl";
			this.tabPagesControl.SelectedIndex = 0;
			this.tabPagesControl.Size = new System.Drawing.Size(498, 324);
			this.tabPagesControl.TabIndex = 17;
			// 
			// tabPageProperties
			// 
			this.tabPageProperties.Controls.Add(this.listPropertiesViewer);
			this.tabPageProperties.Controls.Add(this.groupSettings);
			this.tabPageProperties.Location = new System.Drawing.Point(4, 22);
			this.tabPageProperties.Name = "tabPageProperties";
			this.tabPageProperties.Size = new System.Drawing.Size(490, 298);
			this.tabPageProperties.TabIndex = 0;
			this.tabPageProperties.Text = "Properties";
			// 
			// listPropertiesViewer
			// 
			this.listPropertiesViewer.AllowSort = true;
			this.listPropertiesViewer.CheckBoxes = true;
			this.listPropertiesViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listPropertiesViewer.Name = "listPropertiesViewer";
			this.listPropertiesViewer.Size = new System.Drawing.Size(490, 234);
			this.listPropertiesViewer.TabIndex = 0;
			// 
			// groupSettings
			// 
			this.groupSettings.Controls.Add(this.checkIsExpression);
			this.groupSettings.Controls.Add(this.cbxPropertyValue);
			this.groupSettings.Controls.Add(this.label2);
			this.groupSettings.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.groupSettings.Enabled = false;
			this.groupSettings.Location = new System.Drawing.Point(0, 234);
			this.groupSettings.Name = "groupSettings";
			this.groupSettings.Size = new System.Drawing.Size(490, 64);
			this.groupSettings.TabIndex = 2;
			this.groupSettings.TabStop = false;
			this.groupSettings.Text = "Property settings";
			// 
			// checkIsExpression
			// 
			this.checkIsExpression.Location = new System.Drawing.Point(95, 42);
			this.checkIsExpression.Name = "checkIsExpression";
			this.checkIsExpression.Size = new System.Drawing.Size(104, 16);
			this.checkIsExpression.TabIndex = 5;
			this.checkIsExpression.Text = "&Is expression";
			// 
			// cbxPropertyValue
			// 
			this.cbxPropertyValue.Location = new System.Drawing.Point(95, 16);
			this.cbxPropertyValue.Name = "cbxPropertyValue";
			this.cbxPropertyValue.Size = new System.Drawing.Size(369, 21);
			this.cbxPropertyValue.Sorted = true;
			this.cbxPropertyValue.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "&Property value:";
			// 
			// tabPageHtmlAttributes
			// 
			this.tabPageHtmlAttributes.Controls.Add(this.listHtmlAttViewer);
			this.tabPageHtmlAttributes.Controls.Add(this.groupAttributeSettings);
			this.tabPageHtmlAttributes.Location = new System.Drawing.Point(4, 22);
			this.tabPageHtmlAttributes.Name = "tabPageHtmlAttributes";
			this.tabPageHtmlAttributes.Size = new System.Drawing.Size(490, 298);
			this.tabPageHtmlAttributes.TabIndex = 1;
			this.tabPageHtmlAttributes.Text = "HTML attributes";
			this.tabPageHtmlAttributes.Visible = false;
			// 
			// listHtmlAttViewer
			// 
			this.listHtmlAttViewer.AllowSort = false;
			this.listHtmlAttViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listHtmlAttViewer.Name = "listHtmlAttViewer";
			this.listHtmlAttViewer.Size = new System.Drawing.Size(490, 215);
			this.listHtmlAttViewer.TabIndex = 4;
			this.listHtmlAttViewer.AddAddRequestedHandler(new System.EventHandler(this.btnAddHtmlAtt_Click));
			this.listHtmlAttViewer.AddRemoveRequestedHandler(new EventHandlers.CommandEventHandler(this.btnDeleteHtmlAtt_Click));
			// 
			// groupAttributeSettings
			// 
			this.groupAttributeSettings.Controls.Add(this.checkAttIsExpression);
			this.groupAttributeSettings.Controls.Add(this.txtAttName);
			this.groupAttributeSettings.Controls.Add(this.label6);
			this.groupAttributeSettings.Controls.Add(this.cbxAttValue);
			this.groupAttributeSettings.Controls.Add(this.label3);
			this.groupAttributeSettings.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.groupAttributeSettings.Enabled = false;
			this.groupAttributeSettings.Location = new System.Drawing.Point(0, 215);
			this.groupAttributeSettings.Name = "groupAttributeSettings";
			this.groupAttributeSettings.Size = new System.Drawing.Size(490, 83);
			this.groupAttributeSettings.TabIndex = 13;
			this.groupAttributeSettings.TabStop = false;
			this.groupAttributeSettings.Text = "HTML attribute settings";
			// 
			// checkAttIsExpression
			// 
			this.checkAttIsExpression.Location = new System.Drawing.Point(128, 64);
			this.checkAttIsExpression.Name = "checkAttIsExpression";
			this.checkAttIsExpression.Size = new System.Drawing.Size(104, 16);
			this.checkAttIsExpression.TabIndex = 7;
			this.checkAttIsExpression.Text = "&Is expression";
			// 
			// txtAttName
			// 
			this.txtAttName.Location = new System.Drawing.Point(128, 16);
			this.txtAttName.Name = "txtAttName";
			this.txtAttName.Size = new System.Drawing.Size(208, 20);
			this.txtAttName.TabIndex = 1;
			this.txtAttName.Text = "";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(16, 20);
			this.label6.Name = "label8";
			this.label6.Size = new System.Drawing.Size(120, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "&HTML attribute name:";
			// 
			// cbxAttValue
			// 
			this.cbxAttValue.Location = new System.Drawing.Point(128, 40);
			this.cbxAttValue.Name = "cbxAttValue";
			this.cbxAttValue.Size = new System.Drawing.Size(345, 21);
			this.cbxAttValue.Sorted = true;
			this.cbxAttValue.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 44);
			this.label3.Name = "label7";
			this.label3.Size = new System.Drawing.Size(128, 16);
			this.label3.TabIndex = 2;
			this.label3.Text = "H&TML attribute value:";
			// 
			// ControlSettingsForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(498, 431);
			this.Controls.Add(this.panelMiddle);
			this.Controls.Add(this.panelUp);
			this.Controls.Add(this.panelDown);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ControlSettingsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Control settings";
			this.panelDown.ResumeLayout(false);
			this.panelUp.ResumeLayout(false);
			this.panelMiddle.ResumeLayout(false);
			this.tabPagesControl.ResumeLayout(false);
			this.tabPageProperties.ResumeLayout(false);
			this.groupSettings.ResumeLayout(false);
			this.tabPageHtmlAttributes.ResumeLayout(false);
			this.groupAttributeSettings.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The selection handlers are attached only after both lists have been reset, so the
		/// initial deselection never reaches Viewer_ChangedSelectedItem.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			ListViewItem focus	= this.listPropertiesViewer.SelectedItem;
			if (focus != null)
				focus.Selected = false;
			focus				= this.listHtmlAttViewer.SelectedItem;
			if (focus != null)
				focus.Selected = false;
			this.listHtmlAttViewer.EnsureFirst();
			this.listPropertiesViewer.EnsureFirst();
			this.listHtmlAttViewer.AddCurrentItemChangedHandler(new DataEventHandler(this.Viewer_ChangedSelectedItem));
			this.listPropertiesViewer.AddCurrentItemChangedHandler(new DataEventHandler(this.Viewer_ChangedSelectedItem));
			// Validation controls get no control property name; IsValidControlProperty accepts any
			// value for them.
			this.txtControlPropertyValue.Enabled = !this.isValidationControl;
			base.OnLoad (e);
		}

		#endregion

		#region Event handlers
		/// <summary>
		/// Handles a selection or check change in whichever list belongs to the active tab. Before
		/// the new item is shown, editor changes are written back into the previously selected
		/// item, because edits only reach a list item at this point or when Ok is pressed.
		/// </summary>
		private void Viewer_ChangedSelectedItem(object sender, SelectionChangedEventArgs e)
		{
			if (this.suspendEvent)
				return;
			ControlBinding newViewerEditor		= null;
			bool buttonCreate					= false;
			ConfigListView listTo			= null;

			switch(this.tabPagesControl.SelectedIndex)
			{
				case 0:
					// Property settings can be edited only for checked items; ticking or clearing
					// a check box counts as a change, but merely selecting an item does not.
					this.groupSettings.Enabled		= e.IsChecked;
					if(e.SourceEvent == ControlEvent.ItemCheck)
						this.SetWhenPropertiesChanged(true);
					buttonCreate					= true;
					newViewerEditor					= this.propertyViewerEditor;
					listTo					= this.listPropertiesViewer;
				break;
				
				case 1:
					this.groupAttributeSettings.Enabled		= true;
					newViewerEditor					= this.htmlAttViewerEditor;
					listTo					= this.listHtmlAttViewer;
				break;
			}

			if(e.CurrentItem != e.LastItem)
			{
				if (e.LastItem != null && newViewerEditor.IsChanged())
				{
					this.SaveListViewer(e.LastItem,newViewerEditor);
					this.SetListViewerItem(e.LastItem);
					newViewerEditor.ClearChanged();
				}

				// The value combo is rebuilt for the new property's type before DisplayItem, so
				// DisplayItem looks for the value among the items that fit that property.
				if(buttonCreate)
					this.cbxPropertyValue.SetControlType(((PropertyItem) e.CurrentItem.Tag).GetPropertyDescriptor());

				newViewerEditor.DisplayItem((PropertyItem) e.CurrentItem.Tag);
			}
		}

		/// <summary>
		/// PropertyItem is a struct, so the built copy has to be stored back into Tag.
		/// </summary>
		private void SaveListViewer(ListViewItem item, ControlBinding viewerEditor)
		{
			PropertyItem cp			= viewerEditor.BuildItem((PropertyItem) item.Tag);
			item.Tag				= cp;
		}

		/// <summary>
		/// Column 1 shows DisplayName, which for a constant is its name rather than the stored
		/// value.
		/// </summary>
		private void SetListViewerItem(ListViewItem item)
		{
			ListViewItem.ListViewSubItemCollection subItems	= item.SubItems;
			PropertyItem controlProp						= (PropertyItem) item.Tag;
			subItems[0].Text								= controlProp.Name;
			subItems[1].Text								= controlProp.DisplayName;
			subItems[2].Text								= controlProp.IsExpression?"Yes":"No";
		}

		/// <summary>
		/// A whitespace check comes first. An ID equal to the current one without regard to case is
		/// accepted, so only a change in case skips the duplicate lookup. Any other new ID must not
		/// already exist in the controls table.
		/// </summary>
		private bool IsValidId(string id)
		{
			string thisId					= this.controlRow.FullName;
			if(id.IndexOf(" ") > -1) 
			{
				MessageBox.Show(this,STR.GetString("MSG_WHITE_SPACES_NOT_ALLOWED"),STR.GetString("CAPTION_CONTROL_SETTINGS"),MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
			
			if(string.Compare(thisId,id,false,CultureInfo.InvariantCulture) == 0)
				return true;
			else if(string.Compare(thisId,id,true,CultureInfo.InvariantCulture) != 0)
			{
				if(this.GetRootSettings.Control.FindByFullName(id) != null)
				{
					MessageBox.Show(this,STR.GetString("MSG_ID_ALREADY_REGISTERED",new object[]{id}),STR.GetString("CAPTION_CONTROL_SETTINGS"),MessageBoxButtons.OK,MessageBoxIcon.Error);
					return false;
				}
			}
			return true;
		}

		private PropertyDescriptorCollection GetProperties()
		{
			if(this.propertyCollection == null)
				this.propertyCollection			= TypeDescriptor.GetProperties(this.controlType);
			return this.propertyCollection;
		}

		/// <summary>
		/// Accepts a dotted path: for "Font.Name", "Font" must be a property of the control type
		/// and "Name" a property of Font's type. A blank value or one containing a space is
		/// rejected first.
		/// </summary>
		private bool IsValidControlProperty(string newPropertyValue)
		{
			if(this.isValidationControl)
				return true;
			if(StringHelper.IsNullOrBlank(newPropertyValue) || newPropertyValue.IndexOf(" ") > -1)
			{
				MessageBox.Show(this,STR.GetString("MSG_WHITE_SPACES_NOT_ALLOWED"),STR.GetString("CAPTION_CONTROL_SETTINGS"),MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
			string[] sep		= newPropertyValue.Split('.');
			PropertyDescriptor pd
				= this.GetProperties()[sep[0]];
			if (pd == null)
			{
				MessageBox.Show(this,STR.GetString("EX_PROPERTY_NOT_FOUND",new object[]{this.controlType.ToString(),newPropertyValue}),STR.GetString("CAPTION_CONTROL_SETTINGS"),MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
			if(sep.Length == 1)
				return true;

			return this.IsValidSubProperty(StringHelper.Tail(sep),pd);
		}

		/// <summary>
		/// Resolves the first segment against the parent property's type and recurses on
		/// StringHelper.Tail of the segments; an empty array ends the recursion as valid.
		/// </summary>
		private bool IsValidSubProperty(string[] indexes, PropertyDescriptor parentProp)
		{
			if (indexes.Length == 0)
				return true;

			PropertyDescriptor pd		= TypeDescriptor.GetProperties(parentProp.PropertyType)[indexes[0]];
			if (pd == null)
			{
				MessageBox.Show(this,STR.GetString("EX_PROPERTY_NOT_FOUND",new object[]{parentProp.PropertyType.ToString(),indexes[0]}),STR.GetString("CAPTION_CONTROL_SETTINGS"),MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
			return this.IsValidSubProperty(StringHelper.Tail(indexes),pd);
		}

		/// <summary>
		/// index serves both as the tab to switch to and as the mode: with 0 (properties),
		/// unchecked items are skipped; with 1 (attributes), every item is checked. On the first
		/// failure, the message is shown, the failing editor is selected and focused, and false is
		/// returned.
		/// </summary>
		private bool IsValidSubItem(ConfigListView viewer, Control[] editors, int index)
		{
			ListViewItem itemm;
			System.Windows.Forms.TextBox tb;
			ComboBox cb;
			string message;
			PropertyItem cpi;
			Exception ex;
			int err;
			string name;
			ConfigDatabase.ConstantsDataTable tableCol	= base.GetRootSettings.Constant;
			ConfigDatabase.ConstantEntry row;

			for(int item = 0; item < viewer.ItemCount; item++)
			{
				itemm						= viewer.GetItem(item);

				if(!itemm.Checked && index == 0)
					continue;
				cpi							= (PropertyItem) itemm.Tag;
				name						= cpi.DisplayName;
				// A predefined ID is validated through the value of its Constant row, not the
				// ID text itself.
				row							= tableCol.FindByName(cpi.DisplayName);
				if(row != null)
					name					= row.Value;
				err							= cpi.ValidateValue(out ex, name);
				// -1 means valid; any other value indexes the editors array.
				if(err == -1)
					continue;
				// A null exception means a blank name or value failed, not a type conversion.
				message						= (ex == null)?
					STR.GetString("MSG_EMPTY_STRING_NOT_ALLOWED"):ex.Message;
				
				MessageBox.Show(this,message,STR.GetString("CAPTION_CONTROL_SETTINGS"),MessageBoxButtons.OK,MessageBoxIcon.Error);
				tb						= editors[err] as System.Windows.Forms.TextBox;
				if (tb != null)
					tb.Select(0,tb.Text.Length);
				cb						= editors[err] as System.Windows.Forms.ComboBox;
				if(cb != null)
					cb.Select(0,cb.Text.Length);

				this.tabPagesControl.SelectedIndex	= index;
				itemm.Selected			= true;
				editors[err].Focus();
				viewer.EnsureItemVisible(item);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Compares trimmed, lowercased names, so "Class" and " class" count as duplicates; the
		/// second one is selected and the name box focused.
		/// </summary>
		private bool IsHtmlAttNamesValid()
		{
			ArrayList attNames			= new ArrayList();
			ListViewItem item;
			string name;

			for (int findex=0; findex < this.listHtmlAttViewer.ItemCount; findex++)
			{
				item					= this.listHtmlAttViewer.GetItem(findex);
				name					= ((PropertyItem) item.Tag).Name.Trim();
				if(attNames.IndexOf(name.ToLower(CultureInfo.InvariantCulture)) > -1)
				{
					MessageBox.Show(this,STR.GetString("MSG_DUPLICATED_NAME"),STR.GetString("CAPTION_CONTROL_SETTINGS"),MessageBoxButtons.OK,MessageBoxIcon.Error);
					this.txtAttName.Select(0,this.txtAttName.Text.Length);
					this.txtAttName.Focus();
					this.tabPagesControl.SelectedIndex	= 1;
					item.Selected							= true;
					this.listHtmlAttViewer.EnsureItemVisible(findex);
					return false;
				}
				attNames.Add(name.ToLower(CultureInfo.InvariantCulture));
			}
			return true;
		}

		/// <summary>
		/// For each list item: unchecked with a stored row deletes that row, checked with a stored
		/// row updates it, and checked without one adds a new row. Stored rows that match no list
		/// item are left untouched.
		/// </summary>
		private void SavePropertiesSettings()
		{
			ConfigDatabase.ConstantProperty rowAdded;
			ConfigDatabase.PropertyTable tableCol	= base.GetRootSettings.Property;
			ConfigDatabase.ConstantProperty[] values	= this.controlRow.GetConstantPropertyRows();
			int size						= values.Length;
			string[] existingIds			= new string[size];
			for (int createValues=0;createValues<size;createValues++)
				existingIds[createValues]	= values[createValues].PropertyName.ToLower(CultureInfo.InvariantCulture);
			
			PropertyItem controlProp;
			ListViewItem item;
			ConfigDatabase.ConstantProperty row;
			int index;
			for( int item_index = 0; item_index < this.listPropertiesViewer.ItemCount; item_index ++)
			{
				item						= this.listPropertiesViewer.GetItem(item_index);
				controlProp					= (PropertyItem) item.Tag;
				index						= Array.IndexOf(existingIds,controlProp.Name.ToLower(CultureInfo.InvariantCulture));
				if (!item.Checked)
				{
					if (index > -1)
						values[index].Delete();
					continue;
				}
				else if (index > -1)
				{
					row							= values[index];
					this.SetPropertySetting(row,controlProp);
					continue;
				}
				rowAdded						= (ConfigDatabase.ConstantProperty) this.GetRootSettings.Property.NewRow();
				this.SetPropertySetting(rowAdded,controlProp);
				tableCol.AddPropertyRow(rowAdded);
			}
		}

		/// <summary>
		/// A value that names a Constant row is stored as a link to that row. Any other text
		/// is stored as the expression string, and the literal field is set to null.
		/// </summary>
		private void SetPropertySetting(ConfigDatabase.ConstantProperty modifedProperty, PropertyItem controlProperty)
		{
			modifedProperty.PropertyName			= controlProperty.Name;
			ConfigDatabase.ConstantEntry cir			= this.GetRootSettings.Constant.FindByName(controlProperty.DisplayName);
			if (cir != null)
			{
				modifedProperty.ControlValue		= cir;
				modifedProperty.SetExpressionStringNull();
			}
			else
			{
				modifedProperty.SetPropertyValueStringNull();
				modifedProperty.Expression			= controlProperty.ValueToStore;
			}
			modifedProperty.IsExpression			= controlProperty.IsExpression;
			modifedProperty.Control					= this.controlRow;
		}


		#region "Saving html attributes"

		/// <summary>
		/// Every stored attribute row starts out marked for deletion, and the mark is cleared when
		/// a list item matches it by name, ignoring case. Renaming "title" to "alt" therefore adds
		/// a new "alt" row and deletes the old "title" row.
		/// </summary>
		private void SaveHtmlAtt()
		{
			ConfigDatabase.ConstantAttribute[] values	= this.controlRow.GetHtmlAttAsItems();
			int size						= values.Length;
			string[] existingValues			= new string[size];
			bool[] processedBefore			= new bool[size];
			for (int attIndex=0;attIndex<size;attIndex++)
			{
				existingValues[attIndex]	= values[attIndex].AttributeName.ToLower(CultureInfo.InvariantCulture);
				processedBefore[attIndex]	= true;
			}
			PropertyItem controlProp;
			ListViewItem attItem;
			ConfigDatabase.ConstantAttribute row;
			int index;
			for (int findex=0; findex < this.listHtmlAttViewer.ItemCount; findex++)
			{
				attItem						= this.listHtmlAttViewer.GetItem(findex);
				controlProp					= (PropertyItem) attItem.Tag;
				index						= Array.IndexOf(existingValues,controlProp.Name.ToLower(CultureInfo.InvariantCulture));
				if(index > -1)
				{
					row						= values[index];
					this.SetHtmlAtt(row, controlProp);
					processedBefore[index]	= false;
				}
				else
				{
					row							= (ConfigDatabase.ConstantAttribute) base.GetRootSettings.Attribute.NewRow();
					this.SetHtmlAtt(row, controlProp);
					base.GetRootSettings.Attribute.AddAttributeRow(row);
				}
			}
			for (int check=0;check<processedBefore.Length;check++)
				if (processedBefore[check])
					values[check].Delete();
		}

		/// <summary>
		/// Mirrors SetPropertySetting for the attribute columns: a constant name is linked, and
		/// other text is stored as the expression value.
		/// </summary>
		private void SetHtmlAtt(ConfigDatabase.ConstantAttribute modifedProperty, PropertyItem controlProperty)
		{
			modifedProperty.AttributeName					= controlProperty.Name;
			ConfigDatabase.ConstantEntry cir					= this.GetRootSettings.Constant.FindByName(controlProperty.DisplayName);
			if (cir != null)
			{
				modifedProperty.ControlValue				= cir;
				modifedProperty.SetAttributeExpressionValueNull();
			}
			else
			{
				modifedProperty.SetAttributeValueNull();
				modifedProperty.AttributeExpressionValue	= controlProperty.ValueToStore;
			}
			modifedProperty.IsExpression					= controlProperty.IsExpression;
			modifedProperty.Control							= controlRow;
		}
		#endregion
		#endregion

		#region  Event handlers
		/// <summary>
		/// Checks run in order: ID, control property, property items, attribute items, duplicate
		/// attribute names. Any failure sets CloseDeferred and returns before anything is written.
		/// With no changes, the dialog closes at once.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			this.CloseDeferred = false;
			if(!this.hasChanges)
				return;
			string controlIdValue				= this.txtControlId.Text.Trim();
			if(!this.IsValidId(controlIdValue))
			{
				this.CloseDeferred = true;
				this.txtControlId.Select(0,this.txtControlId.Text.Length);
				this.txtControlId.Focus();
				return;
			}

			string contorlPropertyValue			= this.txtControlPropertyValue.Text.Trim();
			if(!this.IsValidControlProperty(contorlPropertyValue))
			{
				this.CloseDeferred = true;
				this.txtControlPropertyValue.Select(0,this.txtControlPropertyValue.Text.Length);
				this.txtControlPropertyValue.Focus();
				return;
			}
			
			//properties
			ListViewItem focustItem				= this.listPropertiesViewer.SelectedItem;
			// Pending edits of the selected item are flushed first, so validation sees what is
			// shown in the editors.
			if(focustItem != null && this.propertyViewerEditor.IsChanged())
			{
				this.SaveListViewer(focustItem,this.propertyViewerEditor);
				this.SetListViewerItem(focustItem);
				this.propertyViewerEditor.ClearChanged();
			}

			//check for errors
			if(!this.IsValidSubItem(this.listPropertiesViewer,this.propertyEditors,0))
			{
				this.CloseDeferred = true;
				return;
			}

			//htmlAtt
			focustItem							= this.listHtmlAttViewer.SelectedItem;
			if(focustItem != null && this.htmlAttViewerEditor.IsChanged())
			{
				this.SaveListViewer(focustItem,this.htmlAttViewerEditor);
				this.SetListViewerItem(focustItem);
				this.htmlAttViewerEditor.ClearChanged();
			}
			if(!this.IsValidSubItem(this.listHtmlAttViewer, this.htmlAttEditors, 1) || !this.IsHtmlAttNamesValid())
			{
				this.CloseDeferred = true;
				return;
			}
			try
			{
				// The case-sensitive comparison writes the ID and property name even when only
				// their case changed.
				if(string.Compare(this.controlRow.FullName,controlIdValue,false,CultureInfo.InvariantCulture) != 0 || string.Compare(this.controlRow.ControlPropertyName,contorlPropertyValue,false,CultureInfo.InvariantCulture) != 0)
				{
					this.controlRow.FullName		= controlIdValue;
					this.controlRow.ControlPropertyName		= contorlPropertyValue;
					this.controlRow.AcceptChanges();
				}
				
				this.SavePropertiesSettings();
				this.SaveHtmlAtt();
				// Accepting the table changes commits the new, updated and deleted rows; on any
				// exception the pending changes are rejected and the exception propagates.
				this.GetRootSettings.Constant.AcceptChanges();
				this.GetRootSettings.Property.AcceptChanges();
				this.GetRootSettings.Attribute.AcceptChanges();
				this.SetWhenPropertiesChanged(false);
			}
			catch
			{
				this.RollbackChanges(false);
				throw;
			}
		}

		/// <summary>
		/// Every new attribute starts as "NewAttribute" with an empty value; adding two without
		/// renaming one is caught as a duplicate when Ok is pressed.
		/// </summary>
		private void btnAddHtmlAtt_Click(object sender, System.EventArgs e)
		{
			ListViewItem item				= this.listHtmlAttViewer.AddItem(new string[]{"NewAttribute",string.Empty,string.Empty,string.Empty});
			item.Tag						= new PropertyItem("NewAttribute",string.Empty,string.Empty,false,null);
			item.Selected					= true;
			this.txtAttName.Select();
			this.SetWhenPropertiesChanged(true);
		}

		/// <summary>
		/// After a confirmed removal, the item now at the same index is selected, or the previous
		/// one if the last item was removed. Removing index 2 of three items selects index 1. An
		/// emptied list disables the editors and blanks them.
		/// </summary>
		private void btnDeleteHtmlAtt_Click(object sender, ItemActionEventArgs e)
		{
			ListViewItem itemToDelete	= this.listHtmlAttViewer.SelectedItem;
			if (itemToDelete == null)
				return;
			int focusIndex = itemToDelete.Index;
			if (MessageBox.Show(this.ParentForm,STR.GetString("MSG_DELETE_HTMLATTRIBUTE_CONFIRMATION"),STR.GetString("CAPTION_CONTROL_SETTINGS"),MessageBoxButtons.YesNo,MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			itemToDelete.Remove();
			if (this.listHtmlAttViewer.ItemCount == 0)
			{
				this.groupAttributeSettings.Enabled	= false;
				htmlAttViewerEditor.DisplayItem(new PropertyItem(string.Empty,string.Empty,string.Empty,false,null));
			}
			else
			{
				focusIndex	=	(focusIndex <= this.listHtmlAttViewer.ItemCount - 1)?focusIndex:focusIndex - 1;
				this.listHtmlAttViewer.GetItem(focusIndex).Selected = true;
			}
			this.SetWhenPropertiesChanged(true);
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
		}

		private void ViewerEditor_ChangingSubItem(object sender, System.EventArgs e)
		{
			this.hasChanges = true;
		}

		/// <summary>
		/// Sets the change flag; it can enable Ok but never disables it.
		/// </summary>
		private void SetWhenPropertiesChanged(bool disableButtonOk)
		{
			this.hasChanges		= disableButtonOk;
			if(this.hasChanges && !this.btnOk.Enabled)
				this.btnOk.Enabled	= disableButtonOk;
		}

		protected override string HelpTopic
		{
			get { return "/UserGuide/Configuration/ControlSettings.html"; }
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			this.ShowHelp();
		}

		private void txtControlPropertyValue_TextChanged(object sender, System.EventArgs e)
		{
			this.SetWhenPropertiesChanged(true);
		}

		private void txtControlId_TextChanged(object sender, System.EventArgs e)
		{
			this.SetWhenPropertiesChanged(true);
			// Ok stays enabled only while the trimmed ID is not empty, overriding the enable done
			// just above.
			this.btnOk.Enabled					= this.txtControlId.Text.Trim().Length > 0;
		}

		/// <summary>
		/// Rejects pending changes on the control row and on the property and attribute tables; the
		/// change flag is cleared only when closingForm is true.
		/// </summary>
		private void RollbackChanges(bool closingForm)
		{
			this.controlRow.RejectChanges();
			this.GetRootSettings.Property.RejectChanges();
			this.GetRootSettings.Attribute.RejectChanges();
			if (closingForm)
				this.SetWhenPropertiesChanged (false);
		}
		#endregion

		/// <summary>
		/// When there are unsaved edits, Yes runs the Ok logic, which can itself keep the dialog
		/// open on a failed check; Cancel keeps it open. No closes without writing, since rows are
		/// only changed in btnOk_Click.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if(this.hasChanges && !base.ExecuteGlobalConfigurationOkDialog)
			{
				switch(MessageBox.Show(this,STR.GetString("MSG_SAVE_CHANGES"),STR.GetString("CAPTION_CONTROL_SETTINGS"),MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question))
				{
					case DialogResult.Yes:
						this.btnOk_Click(null,EventArgs.Empty);
						break;
					case DialogResult.Cancel:
						this.CloseDeferred = true;
						break;
				}
			}
			base.OnClosing (e);
		}

		/// <summary>
		/// Links an optional name text box, a value combo and an expression check box to one
		/// PropertyItem. It raises ValueChanged and sets a changed flag on user edits, but not
		/// while DisplayItem is loading an item.
		/// </summary>
		internal class ControlBinding : Component
		{
			private System.Windows.Forms.TextBox nameEditor;
			private System.Windows.Forms.ComboBox valueEditor;
			private System.Windows.Forms.CheckBox expressionEditor;
			private bool changed;
			private bool suspendEvents = false;
			private static readonly object valueChangedKey = new object();

			public ControlBinding(Control[] controls)
			{
				// A null or non-TextBox first control leaves nameEditor null, so names then come
				// from the item itself; the value and expression controls are required.
				this.nameEditor			= controls[0] as System.Windows.Forms.TextBox;
				this.valueEditor		= controls[1] as System.Windows.Forms.ComboBox;
				this.expressionEditor	= controls[2] as System.Windows.Forms.CheckBox;
				this.valueEditor.SelectedIndexChanged += new EventHandler(this.valueEditor_SelectedIndexChanged);
				this.valueEditor.TextChanged += new EventHandler(this.valueEditor_TextChanged);
				this.expressionEditor.CheckedChanged += new EventHandler(this.expressionEditor_CheckedChanged);
				if (this.nameEditor != null)
					this.nameEditor.TextChanged += new EventHandler(this.nameEditor_TextChanged);
			}

			/// <summary>
			/// Picking a predefined entry forces the check box to that entry's expression flag and
			/// locks it.
			/// </summary>
			private void valueEditor_SelectedIndexChanged(object sender, EventArgs e)
			{
				PredefinedProperty selected = (PredefinedProperty) this.valueEditor.SelectedItem;
				if (selected != null)
				{
					this.expressionEditor.Checked	= selected.IsExpression();
					this.expressionEditor.Enabled	= false;
				}
				else
				{
					this.expressionEditor.Checked	= false;
					this.expressionEditor.Enabled	= true;
				}
				this.RaiseValueChanged(EventArgs.Empty);
			}

			/// <summary>
			/// Typing free text unlocks the check box and clears it if a predefined entry had
			/// locked it.
			/// </summary>
			private void valueEditor_TextChanged(object sender, EventArgs e)
			{
				this.RaiseValueChanged(EventArgs.Empty);
				if (this.expressionEditor.Enabled)
					return;
				this.expressionEditor.Checked	= false;
				this.expressionEditor.Enabled	= true;
			}

			private void expressionEditor_CheckedChanged(object sender, EventArgs e)
			{
				this.RaiseValueChanged(EventArgs.Empty);
			}

			private void nameEditor_TextChanged(object sender, EventArgs e)
			{
				this.RaiseValueChanged(EventArgs.Empty);
			}

			/// <summary>
			/// Returns the selected entry, or else the entry whose display name equals the trimmed
			/// text, ignoring case, so typing "[fieldname]" resolves to [FIELDNAME].
			/// </summary>
			private PredefinedProperty FindPredefinedProperty()
			{
				if (this.valueEditor.SelectedIndex != -1)
					return (PredefinedProperty) this.valueEditor.SelectedItem;

				ComboBox.ObjectCollection items	= this.valueEditor.Items;
				string text						= this.valueEditor.Text.Trim();
				PredefinedProperty candidate;
				for (int index = 0; index < items.Count; index++)
				{
					candidate = (PredefinedProperty) items[index];
					if (string.Compare(candidate.GetDisplayName(), text, true, CultureInfo.InvariantCulture) == 0)
						return candidate;
				}
				return null;
			}

			public void DisplayItem(PropertyItem item)
			{
				this.suspendEvents	= true;
				this.changed		= false;
				if (this.nameEditor != null)
					this.nameEditor.Text = item.Name;
				// A probe entry is used because PredefinedProperty.Equals compares display names
				// only, case-sensitively.
				this.valueEditor.SelectedIndex = this.valueEditor.Items.IndexOf(new PredefinedProperty(item.DisplayName, string.Empty, false, new Type[0], new Type[0]));
				if (this.valueEditor.SelectedIndex == -1)
				{
					this.valueEditor.Text			= item.DisplayName;
					this.expressionEditor.Enabled	= true;
				}
				else
					this.expressionEditor.Enabled	= false;
				// The check box takes the item's flag even when a predefined entry has locked it.
				this.expressionEditor.Checked	= item.IsExpression;
				this.suspendEvents	= false;
			}

			/// <summary>
			/// A matched predefined entry supplies the display name, stored value and expression
			/// flag; otherwise the trimmed text is both display and stored value, with the check
			/// box state. The original property descriptor is carried over.
			/// </summary>
			public PropertyItem BuildItem(PropertyItem item)
			{
				string name = this.nameEditor != null ? this.nameEditor.Text : item.Name;
				PredefinedProperty selected = this.FindPredefinedProperty();
				if (selected != null)
					return new PropertyItem(name, selected.GetDisplayName(), selected.GetValueToStore(), selected.IsExpression(), item.GetPropertyDescriptor());
				string text = this.valueEditor.Text.Trim();
				return new PropertyItem(name, text, text, this.expressionEditor.Checked, item.GetPropertyDescriptor());
			}

			public void AddValueChanged(EventHandler handler)
			{
				base.Events.AddHandler(valueChangedKey, handler);
			}

			public void RemoveValueChanged(EventHandler handler)
			{
				base.Events.RemoveHandler(valueChangedKey, handler);
			}

			/// <summary>
			/// Marks the binding changed even when no handler is attached; does nothing while
			/// DisplayItem runs.
			/// </summary>
			protected virtual void RaiseValueChanged(EventArgs e)
			{
				if (this.suspendEvents)
					return;
				this.changed = true;
				EventHandler handler = (EventHandler) base.Events[valueChangedKey];
				if (handler != null)
					handler(this, e);
			}

			public bool IsChanged()
			{
				return this.changed;
			}

			public void ClearChanged()
			{
				this.changed = false;
			}
		}

		/// <summary>
		/// Holds one row of either list. Being a struct, every change produces a new copy that must
		/// be put back into the list item's Tag.
		/// </summary>
		public struct PropertyItem
		{
			public string ValueToStore;
			public bool IsExpression;
			public string DisplayName;
			public string Name;
			private PropertyDescriptor propertyDescriptor;

			public PropertyItem(string name, string displayName, string valueToStore, bool isExpression, PropertyDescriptor propDesc)
			{
				this.Name				= name;
				this.ValueToStore		= valueToStore;
				this.IsExpression		= isExpression;
				this.DisplayName		= displayName;
				this.propertyDescriptor	= propDesc;
			}

			public PropertyDescriptor GetPropertyDescriptor()
			{
				return this.propertyDescriptor;
			}

			/// <summary>
			/// Returns 0 for a blank name, 1 for a blank display value or a failed conversion, and
			/// -1 when valid. The value to convert is passed in so callers can substitute a
			/// constant's value. Expressions and items without a descriptor skip the conversion;
			/// for example, "abc" for a non-expression Int32 property returns 1 with the
			/// converter's exception.
			/// </summary>
			public int ValidateValue(out Exception error, string value)
			{
				error = null;
				if (StringHelper.IsNullOrBlank(this.Name))
					return 0;
				if (StringHelper.IsNullOrBlank(this.DisplayName))
					return 1;
				int result = -1;
				try
				{
					if (!this.IsExpression && this.propertyDescriptor != null)
						this.propertyDescriptor.Converter.ConvertFromString(null, CultureInfo.InvariantCulture, value);
				}
				catch (Exception ex)
				{
					error	= ex;
					result	= 1;
				}
				return result;
			}
		}

		/// <summary>
		/// A value offered in the combo boxes, restricted to property types and control types
		/// through two type lists. ToString supplies the text shown in the combo box.
		/// </summary>
		internal class PredefinedProperty
		{
			private string displayName;
			private string valueToStore;
			private bool isExpression;
			private Type[] applyToTypes;
			private Type[] applyToObjects;

			public PredefinedProperty(string displayName, string valueToStore, bool isExpression, Type[] applyToTypes, Type[] applyToObjects)
			{
				this.displayName	= displayName;
				this.valueToStore	= valueToStore;
				this.isExpression	= isExpression;
				this.applyToTypes	= applyToTypes;
				this.applyToObjects	= applyToObjects;
			}

			public string GetDisplayName()
			{
				return this.displayName;
			}

			public string GetValueToStore()
			{
				return this.valueToStore;
			}

			public bool IsExpression()
			{
				return this.isExpression;
			}

			public bool AppliesTo(Type propertyType, Type objectType)
			{
				return this.MatchesAny(propertyType, this.applyToTypes) && this.MatchesAny(objectType, this.applyToObjects);
			}

			/// <summary>
			/// An empty list matches any type; otherwise the type must equal an entry or derive
			/// from it. A RequiredFieldValidator matches an entry of BaseValidator, while a TextBox
			/// does not.
			/// </summary>
			private bool MatchesAny(Type type, Type[] types)
			{
				int count = types.Length;
				if (count == 0)
					return true;
				for (int index = 0; index < count; index++)
					if (types[index] == type || type.IsSubclassOf(types[index]))
						return true;
				return false;
			}

			public override string ToString()
			{
				return this.displayName;
			}

			/// <summary>
			/// Equality uses only the display name, compared case-sensitively; stored value, flag
			/// and type lists are ignored.
			/// </summary>
			public override bool Equals(object obj)
			{
				PredefinedProperty other = obj as PredefinedProperty;
				if (other == null)
					return false;
				return string.Compare(this.displayName, other.GetDisplayName(), false, CultureInfo.InvariantCulture) == 0;
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
		}
	}
}
