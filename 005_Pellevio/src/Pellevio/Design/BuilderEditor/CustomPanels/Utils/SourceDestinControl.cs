using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Web.UI;
using System.Windows.Forms;
using Compatibility;
using Helpers;
using ListViewControls;
using Pellevio.BuilderEditor;
using Control = System.Web.UI.Control;

namespace Pellevio.Design.BuilderEditor.CustomPanels.Utils
{
	/// <summary>
	/// The fields of the Rows page: the table's columns not yet used on the left, the fields of
	/// the control (its rows) on the right, with buttons to add, remove and order them. The
	/// settings the page edits are set on the selected fields.
	/// </summary>
	internal class SourceDestinControl : System.Windows.Forms.UserControl
	{
		#region Nested types

		public delegate void SelectedItemHandler(object sender, SelectedItemEventArgs e);

		/// <summary>
		/// The fields selected in the list.
		/// </summary>
		public class SelectedItemEventArgs : EventArgs
		{
			public readonly FieldDescriptor[] Items;

			public SelectedItemEventArgs(FieldDescriptor[] items)
			{
				this.Items = items;
			}
		}

		/// <summary>
		/// A field of the record while the Rows page edits it: the row's settings, the configured
		/// controls that add, edit, show and validate it, and the controls and cell attributes
		/// read from the item templates. It builds its own row of each template.
		/// </summary>
		public class FieldDescriptor
		{
			public delegate void CreateControlHandler(object sender, CreateControlEventArgs e);

			public delegate void PersistControlHandler(object sender, PersistControlEventArgs e);

			/// <summary>
			/// Asks for the control of a template: Control is the one to keep (null for a new one)
			/// and is set to the control to use.
			/// </summary>
			public class CreateControlEventArgs : EventArgs
			{
				private Control control;
				public readonly Type ControlType;
				public readonly IDictionary FormattedValues;
				public readonly string ControlId;
				public readonly bool Refresh;

				/// <param name="formattedValues">Placeholders of the configured property values and what replaces them.</param>
				/// <param name="controlId">ID of the control in the configuration.</param>
				/// <param name="refresh">Whether a kept control gets the configured properties again.</param>
				public CreateControlEventArgs(Control control, Type controlType, IDictionary formattedValues, string controlId, bool refresh)
				{
					this.control = control;
					this.ControlType = controlType;
					this.FormattedValues = formattedValues;
					this.ControlId = controlId;
					this.Refresh = refresh;
				}

				public Control Control
				{
					get { return this.control; }
					set { this.control = value; }
				}
			}

			/// <summary>
			/// Asks for the markup of a control of a template.
			/// </summary>
			public class PersistControlEventArgs : EventArgs
			{
				public readonly Control Control;
				private string html;

				public PersistControlEventArgs(Control control)
				{
					this.Control = control;
				}

				public string Html
				{
					get { return this.html; }
					set { this.html = value; }
				}
			}

			/// <summary>
			/// Attributes of the cells of the field's row in one template, as read from it.
			/// </summary>
			public class TemplateSegment
			{
				public string TitleAttributes = string.Empty;
				public string ControlAttributes = string.Empty;
				public string ValidatorAttributes = string.Empty;
			}

			/// <summary>
			/// The controls of the field's rows in the templates.
			/// </summary>
			public class TemplateControls
			{
				public Control AddControl;
				public Control EditControl;
				public Control ReadOnlyControl;
				public Control AddValidator;
				public Control EditValidator;
				public readonly TemplateSegment AddSegment = new TemplateSegment();
				public readonly TemplateSegment EditSegment = new TemplateSegment();
				public readonly TemplateSegment ReadOnlySegment = new TemplateSegment();
			}

			private string fieldName = string.Empty;
			private TypeCode fieldType = TypeCode.String;
			private bool allowNull = true;
			private string validationExpression = string.Empty;
			private string expressionErrorMessage = string.Empty;
			private string nullValueErrorMessage = string.Empty;
			private string initialValue = string.Empty;
			private string title;
			private readonly bool isNew;
			private ControlInfo addControl;
			private ControlInfo editControl;
			private ControlInfo readOnlyControl;
			private ControlInfo validatorControl;
			private readonly TemplateControls controls = new TemplateControls();
			private CreateControlHandler createControl;
			private PersistControlHandler persistControl;

			/// <summary>
			/// A field with nothing set, shown when no single field is selected.
			/// </summary>
			public FieldDescriptor()
			{
				this.title = string.Empty;
			}

			/// <summary>
			/// A field of the control's rows; its title is read from the templates.
			/// </summary>
			public FieldDescriptor(string fieldName)
			{
				this.fieldName = fieldName;
			}

			/// <summary>
			/// A field added on the page, with the controls the configuration maps its type to.
			/// </summary>
			public FieldDescriptor(string fieldName, Type type, bool allowNull, SettingsWrapper settings) : this(fieldName)
			{
				this.isNew = true;
				this.title = fieldName;
				this.fieldType = Type.GetTypeCode(type);
				this.allowNull = allowNull;
				ControlSet set = settings.GetControlSet(type.FullName);
				this.addControl = set.AddControl;
				this.editControl = set.EditControl;
				this.readOnlyControl = set.ReadOnlyControl;
				this.validatorControl = set.ValidatorControl;
			}

			#region Properties

			public string FieldName
			{
				get { return this.fieldName; }
				set { this.fieldName = value; }
			}

			public TypeCode FieldType
			{
				get { return this.fieldType; }
				set { this.fieldType = value; }
			}

			public bool AllowNull
			{
				get { return this.allowNull; }
				set { this.allowNull = value; }
			}

			public string ValidationExpression
			{
				get { return this.validationExpression; }
				set { this.validationExpression = value; }
			}

			public string ExpressionErrorMessage
			{
				get { return this.expressionErrorMessage; }
				set { this.expressionErrorMessage = value; }
			}

			public string NullValueErrorMessage
			{
				get { return this.nullValueErrorMessage; }
				set { this.nullValueErrorMessage = value; }
			}

			public string InitialValue
			{
				get { return this.initialValue; }
				set { this.initialValue = value; }
			}

			/// <summary>
			/// Text of the row's first cell.
			/// </summary>
			public string Title
			{
				get { return this.title; }
				set { this.title = value; }
			}

			/// <summary>
			/// True for a field added on the page: its rows always take the format template.
			/// </summary>
			public bool IsNew
			{
				get { return this.isNew; }
			}

			public ControlInfo AddControl
			{
				get { return this.addControl; }
				set { this.addControl = value; }
			}

			public ControlInfo EditControl
			{
				get { return this.editControl; }
				set { this.editControl = value; }
			}

			public ControlInfo ReadOnlyControl
			{
				get { return this.readOnlyControl; }
				set { this.readOnlyControl = value; }
			}

			public ControlInfo ValidatorControl
			{
				get { return this.validatorControl; }
				set { this.validatorControl = value; }
			}

			public TemplateControls Controls
			{
				get { return this.controls; }
			}

			public override string ToString()
			{
				return this.fieldName;
			}

			#endregion

			#region Template building

			public void RegisterHandler(CreateControlHandler handler)
			{
				this.createControl += handler;
			}

			public void RegisterHandler(PersistControlHandler handler)
			{
				this.persistControl += handler;
			}

			public void UnregisterHandler(CreateControlHandler handler)
			{
				this.createControl -= handler;
			}

			public void UnregisterHandler(PersistControlHandler handler)
			{
				this.persistControl -= handler;
			}

			/// <summary>
			/// The field's row of a template: title, control and, in a template with validators,
			/// the validator's cell. Empty when the field has no control in that template.
			/// </summary>
			/// <param name="applyFormat">Cells take the format's attributes; else those read from the template.</param>
			/// <param name="hasValidators">Some field of the template has a validator, so each row has a validator cell.</param>
			/// <param name="force">Controls are made again: new ones, or with refreshOnly the kept ones with their configured properties.</param>
			/// <param name="requiresValidation">The template checks its values: required fields show the format's marker.</param>
			public string BuildTemplate(RowsPanel.TemplateKind kind, ValidationRow format, bool applyFormat,
				bool hasValidators, bool force, bool refreshOnly, bool requiresValidation)
			{
				bool validated = kind != RowsPanel.TemplateKind.ReadOnly;
				ControlInfo info = (kind == RowsPanel.TemplateKind.Add) ? this.addControl
					: (kind == RowsPanel.TemplateKind.Edit) ? this.editControl : this.readOnlyControl;
				if (info == null)
					return string.Empty;
				TemplateSegment segment = (kind == RowsPanel.TemplateKind.Add) ? this.controls.AddSegment
					: (kind == RowsPanel.TemplateKind.Edit) ? this.controls.EditSegment : this.controls.ReadOnlySegment;

				HybridDictionary values = new HybridDictionary();
				values["[VALIDATION_EXPRESSION]"] = this.validationExpression;
				values["[ERROR_MESSAGE]"] = this.expressionErrorMessage;
				values["[CONTROL_TO_VALIDATE]"] = string.Empty;
				values["[FIELDNAME]"] = this.fieldName;

				Control control = (kind == RowsPanel.TemplateKind.Add) ? this.controls.AddControl
					: (kind == RowsPanel.TemplateKind.Edit) ? this.controls.EditControl : this.controls.ReadOnlyControl;
				control = this.CreateControl(control, info, values, force, refreshOnly, kind != RowsPanel.TemplateKind.Add);
				if (kind == RowsPanel.TemplateKind.Add)
					this.controls.AddControl = control;
				else if (kind == RowsPanel.TemplateKind.Edit)
					this.controls.EditControl = control;
				else
					this.controls.ReadOnlyControl = control;

				string title = StringHelper.IsNullOrBlank(this.title) ? this.fieldName : this.title;
				if (validated && requiresValidation && !this.allowNull && format.RequiredFieldText.Length > 0)
					title += " " + format.RequiredFieldText;

				StringBuilder row = new StringBuilder();
				row.AppendFormat("<tr{0}>", Attributes(format.Row));
				row.AppendFormat("<td{0}>{1}</td>", Attributes(applyFormat ? format.ColumnFirst : segment.TitleAttributes), title);
				row.AppendFormat("<td{0}>{1}</td>", Attributes(applyFormat ? format.ColumnSecond : segment.ControlAttributes), this.PersistControl(control));
				if (validated && hasValidators)
				{
					string validatorHtml = string.Empty;
					if (this.validatorControl != null)
					{
						values["[CONTROL_TO_VALIDATE]"] = control.ID;
						Control validator = this.CreateControl(
							(kind == RowsPanel.TemplateKind.Add) ? this.controls.AddValidator : this.controls.EditValidator,
							this.validatorControl, values, force, refreshOnly, false);
						if (kind == RowsPanel.TemplateKind.Add)
							this.controls.AddValidator = validator;
						else
							this.controls.EditValidator = validator;
						validatorHtml = this.PersistControl(validator);
					}
					row.AppendFormat("<td{0}>{1}</td>", Attributes(applyFormat ? format.ColumnThird : segment.ValidatorAttributes), validatorHtml);
				}
				row.Append("</tr>");
				return row.ToString();
			}

			/// <summary>
			/// The control of a cell: the one read from the template, unless it is of another type
			/// than the configured one or the controls are made again, else a new one. New and
			/// refreshed controls that show the value get it bound to the field.
			/// </summary>
			private Control CreateControl(Control control, ControlInfo info, IDictionary values, bool force,
				bool refreshOnly, bool bindValue)
			{
				if (control != null && ((force && !refreshOnly) || control.GetType() != info.ControlType))
					control = null;
				bool created = control == null;
				CreateControlEventArgs e = new CreateControlEventArgs(control, info.ControlType, values, info.ControlId, force && refreshOnly);
				if (this.createControl != null)
					this.createControl(this, e);
				if (bindValue && (created || e.Refresh))
					this.BindValue(e.Control, info.EditProperty);
				return e.Control;
			}

			/// <summary>
			/// Binds the control's value property to the field of the record.
			/// </summary>
			private void BindValue(Control control, string propertyName)
			{
				PropertyDescriptor property = TypeDescriptor.GetProperties(control).Find(propertyName, false);
				if (property == null)
					return;
				string expression = string.Format(CultureInfo.InvariantCulture, "Eval(\"{0}\")", this.fieldName);
				DataBindingCollection bindings = ((IDataBindingsAccessor)control).DataBindings;
				DataBinding binding = bindings[property.Name];
				if (binding == null)
					bindings.Add(new DataBinding(property.Name, property.PropertyType, expression));
				else
					binding.Expression = expression;
			}

			private string PersistControl(Control control)
			{
				PersistControlEventArgs e = new PersistControlEventArgs(control);
				if (this.persistControl != null)
					this.persistControl(this, e);
				return StringHelper.OrEmpty(e.Html);
			}

			private static string Attributes(string attributes)
			{
				attributes = StringHelper.OrEmpty(attributes).Trim();
				return (attributes.Length == 0) ? string.Empty : " " + attributes;
			}

			#endregion
		}

		#endregion

		private readonly SettingsWrapper settings;
		private ColumnInfo[] columns = new ColumnInfo[0];
		private bool updating;

		private readonly ListBox lstColumns = new ListBox();
		private readonly TextBox txtNewField = new TextBox();
		private readonly ListBox lstFields = new ListBox();
		private readonly Button btnAdd = new Button();
		private readonly Button btnRemove = new Button();
		private readonly Button btnUp = new Button();
		private readonly Button btnDown = new Button();

		private EventHandler rowPropertyFocused;
		private SelectedItemHandler itemSelected;
		private EventHandler selectionCountChanged;
		private EventHandler itemsMoved;
		private EventHandler itemsChanged;

		/// <param name="settings">The configuration, which gives the controls of a new field's type.</param>
		/// <param name="serviceProvider">The control's site.</param>
		/// <param name="builderEditor">The edited control.</param>
		public SourceDestinControl(SettingsWrapper settings, IServiceProvider serviceProvider, BaseBuilderEditor builderEditor)
		{
			this.settings = settings;
			this.lstColumns.SelectionMode = SelectionMode.MultiExtended;
			this.lstColumns.IntegralHeight = false;
			this.lstColumns.SetBounds(0, 0, 170, 97);
			this.txtNewField.SetBounds(0, 101, 170, 20);
			this.lstFields.SelectionMode = SelectionMode.MultiExtended;
			this.lstFields.IntegralHeight = false;
			this.lstFields.SetBounds(216, 0, 180, 121);
			PlaceButton(this.btnAdd, ">", 176, 30);
			PlaceButton(this.btnRemove, "<", 176, 60);
			PlaceButton(this.btnUp, "Up", 402, 30);
			PlaceButton(this.btnDown, "Dn", 402, 60);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lstColumns, this.txtNewField, this.btnAdd, this.btnRemove, this.lstFields, this.btnUp, this.btnDown });

			this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
			this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
			this.btnUp.Click += new EventHandler(this.btnMove_Click);
			this.btnDown.Click += new EventHandler(this.btnMove_Click);
			this.lstFields.SelectedIndexChanged += new EventHandler(this.lstFields_SelectedIndexChanged);
		}

		private static void PlaceButton(Button button, string text, int x, int y)
		{
			button.Text = text;
			button.SetBounds(x, y, 34, 23);
		}

		#region Events

		/// <summary>
		/// Raised when the fields change (added, removed or moved): the page has changes.
		/// </summary>
		public void AddRowPropertyFocused(EventHandler handler)
		{
			this.rowPropertyFocused += handler;
		}

		/// <summary>
		/// Raised when the selection of fields changes, with the selected fields.
		/// </summary>
		public void AddItemSelected(SelectedItemHandler handler)
		{
			this.itemSelected += handler;
		}

		/// <summary>
		/// Raised when fields are removed.
		/// </summary>
		public void AddSelectionCountChanged(EventHandler handler)
		{
			this.selectionCountChanged += handler;
		}

		/// <summary>
		/// Raised after the selection moves: other fields are selected or the selected ones moved.
		/// </summary>
		public void AddItemsMoved(EventHandler handler)
		{
			this.itemsMoved += handler;
		}

		/// <summary>
		/// Raised when fields are added.
		/// </summary>
		public void AddItemsChanged(EventHandler handler)
		{
			this.itemsChanged += handler;
		}

		private static void Raise(EventHandler handler, object sender)
		{
			if (handler != null)
				handler(sender, EventArgs.Empty);
		}

		#endregion

		#region Fields

		/// <summary>
		/// Number of fields.
		/// </summary>
		public int Count
		{
			get { return this.lstFields.Items.Count; }
		}

		public void Clear()
		{
			this.columns = new ColumnInfo[0];
			this.lstColumns.Items.Clear();
			this.lstFields.Items.Clear();
		}

		/// <summary>
		/// The columns of the table the fields are chosen from.
		/// </summary>
		public void SetColumns(ColumnInfo[] columns)
		{
			this.columns = columns;
		}

		/// <summary>
		/// Shows the control's fields, and the columns not used by them. A field renamed as a
		/// repeat of another (RowsPanel.RemoveFieldMarker) is left out, so saving drops it. A field
		/// that is no column can be typed in when the control is not bound to a table.
		/// </summary>
		public void LoadFields(IIndexedDictionary rows, bool databound)
		{
			this.updating = true;
			this.lstFields.Items.Clear();
			foreach (FieldDescriptor field in rows.Values)
				if (!field.FieldName.StartsWith(RowsPanel.RemoveFieldMarker))
					this.lstFields.Items.Add(field);
			this.lstColumns.Items.Clear();
			foreach (ColumnInfo column in this.columns)
				if (this.FindField(column.Name) == null)
					this.lstColumns.Items.Add(column);
			this.txtNewField.Enabled = !databound;
			this.updating = false;
		}

		public FieldDescriptor[] GetFields()
		{
			FieldDescriptor[] fields = new FieldDescriptor[this.lstFields.Items.Count];
			this.lstFields.Items.CopyTo(fields, 0);
			return fields;
		}

		public bool AtLeastOneSelectedItem()
		{
			return this.lstFields.SelectedItems.Count > 0;
		}

		private FieldDescriptor FindField(string name)
		{
			foreach (FieldDescriptor field in this.lstFields.Items)
				if (String.Compare(field.FieldName, name, true, CultureInfo.InvariantCulture) == 0)
					return field;
			return null;
		}

		private FieldDescriptor[] GetSelectedFields()
		{
			FieldDescriptor[] fields = new FieldDescriptor[this.lstFields.SelectedItems.Count];
			this.lstFields.SelectedItems.CopyTo(fields, 0);
			return fields;
		}

		private void SelectFields(ICollection fields)
		{
			this.updating = true;
			this.lstFields.ClearSelected();
			foreach (FieldDescriptor field in fields)
				this.lstFields.SetSelected(this.lstFields.Items.IndexOf(field), true);
			this.updating = false;
			this.lstFields_SelectedIndexChanged(this, EventArgs.Empty);
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			ArrayList added = new ArrayList();
			foreach (ColumnInfo column in new ArrayList(this.lstColumns.SelectedItems))
			{
				added.Add(new FieldDescriptor(column.Name, column.DataType, column.AllowNull, this.settings));
				this.lstColumns.Items.Remove(column);
			}
			string name = this.txtNewField.Text.Trim();
			if (this.txtNewField.Enabled && name.Length > 0 && this.FindField(name) == null)
				added.Add(new FieldDescriptor(name, typeof(string), true, this.settings));
			this.txtNewField.Text = string.Empty;
			if (added.Count == 0)
				return;
			foreach (FieldDescriptor field in added)
				this.lstFields.Items.Add(field);
			Raise(this.itemsChanged, this);
			this.SelectFields(added);
			Raise(this.rowPropertyFocused, this);
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			FieldDescriptor[] removed = this.GetSelectedFields();
			if (removed.Length == 0)
				return;
			this.updating = true;
			foreach (FieldDescriptor field in removed)
			{
				this.lstFields.Items.Remove(field);
				foreach (ColumnInfo column in this.columns)
					if (column.Name == field.FieldName)
						this.lstColumns.Items.Add(column);
			}
			this.updating = false;
			Raise(this.selectionCountChanged, this);
			Raise(this.rowPropertyFocused, this);
		}

		private void btnMove_Click(object sender, EventArgs e)
		{
			FieldDescriptor[] selected = this.GetSelectedFields();
			if (selected.Length == 0)
				return;
			int step = (sender == this.btnUp) ? -1 : 1;
			int first = this.lstFields.Items.IndexOf(selected[0]);
			int last = this.lstFields.Items.IndexOf(selected[selected.Length - 1]);
			if (first + step < 0 || last + step >= this.lstFields.Items.Count)
				return;
			this.updating = true;
			// The field next to the selection goes to the other side of it.
			object passed = this.lstFields.Items[(step < 0) ? first - 1 : last + 1];
			this.lstFields.Items.Remove(passed);
			this.lstFields.Items.Insert((step < 0) ? last : first, passed);
			this.updating = false;
			this.SelectFields(selected);
			Raise(this.rowPropertyFocused, this);
		}

		private void lstFields_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.updating)
				return;
			if (this.itemSelected != null)
				this.itemSelected(this, new SelectedItemEventArgs(this.GetSelectedFields()));
			Raise(this.itemsMoved, this);
		}

		#endregion

		#region Settings of the selected fields

		private delegate void FieldSetter(FieldDescriptor field);

		private void SetOnSelected(FieldSetter set)
		{
			foreach (FieldDescriptor field in this.GetSelectedFields())
				set(field);
		}

		public void SetTitle(string title)
		{
			this.SetOnSelected(delegate(FieldDescriptor field) { field.Title = title; });
		}

		public void SetEditControl(ControlInfo control)
		{
			this.SetOnSelected(delegate(FieldDescriptor field) { field.EditControl = control; });
		}

		public void SetAddControl(ControlInfo control)
		{
			this.SetOnSelected(delegate(FieldDescriptor field) { field.AddControl = control; });
		}

		public void SetReadOnlyControl(ControlInfo control)
		{
			this.SetOnSelected(delegate(FieldDescriptor field) { field.ReadOnlyControl = control; });
		}

		public void SetValidatorControl(ControlInfo control)
		{
			this.SetOnSelected(delegate(FieldDescriptor field) { field.ValidatorControl = control; });
		}

		public void SetAllowNull(bool allowNull)
		{
			this.SetOnSelected(delegate(FieldDescriptor field) { field.AllowNull = allowNull; });
		}

		public void SetNullValueErrorMessage(string message)
		{
			this.SetOnSelected(delegate(FieldDescriptor field) { field.NullValueErrorMessage = message; });
		}

		public void SetExpressionErrorMessage(string message)
		{
			this.SetOnSelected(delegate(FieldDescriptor field) { field.ExpressionErrorMessage = message; });
		}

		public void SetValidationExpression(string expression)
		{
			this.SetOnSelected(delegate(FieldDescriptor field) { field.ValidationExpression = expression; });
		}

		public void SetInitialValue(string value)
		{
			this.SetOnSelected(delegate(FieldDescriptor field) { field.InitialValue = value; });
		}

		#endregion
	}
}
