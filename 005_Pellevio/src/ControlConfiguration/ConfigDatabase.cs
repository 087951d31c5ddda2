using System;
using System.Collections;
using System.Data;

namespace ControlConfiguration
{
	/// <summary>
	/// The configuration store of the design-time editors, kept in the configuration file: the
	/// registered assemblies and their controls, the constants, the type-to-control mappings, the
	/// format templates, and the property values and HTML attributes set on each control.
	/// </summary>
	internal class ConfigDatabase : DataSet
	{
		private readonly AssembliesDataTable assemblies = new AssembliesDataTable();
		private readonly ControlsDataTable controls = new ControlsDataTable();
		private readonly ConstantsDataTable constants = new ConstantsDataTable();
		private readonly MappingTable mappings = new MappingTable();
		private readonly FormatTemplatesDataTable formatTemplates = new FormatTemplatesDataTable();
		private readonly PropertyTable properties = new PropertyTable();
		private readonly AttributeTable attributes = new AttributeTable();

		public ConfigDatabase()
		{
			this.DataSetName = "BuilderEditorConfiguration";
			// The tables must be in this dataset before the relations below are added between
			// them.
			this.Tables.AddRange(new DataTable[] { this.assemblies, this.controls, this.constants, this.mappings, this.formatTemplates, this.properties, this.attributes });
			// Deleting or renaming a parent row cascades to the rows that point at it.
			this.AddRelation("Assembly_Control", this.assemblies, "AssemblyID", this.controls, "AssemblyID");
			// Each mapping column holds a control's FullName or DBNull; while constraints are on,
			// a non-null value that names no control is refused.
			this.AddRelation("Control_AddControl", this.controls, "FullName", this.mappings, "AddControl");
			this.AddRelation("Control_EditControl", this.controls, "FullName", this.mappings, "EditControl");
			this.AddRelation("Control_ReadOnlyControl", this.controls, "FullName", this.mappings, "ReadOnlyControl");
			this.AddRelation("Control_ValidatorControl", this.controls, "FullName", this.mappings, "ValidatorControl");
			// ControlID holds the control's FullName, not a separate ID.
			this.AddRelation("Control_Property", this.controls, "FullName", this.properties, "ControlID");
			this.AddRelation("Control_Attribute", this.controls, "FullName", this.attributes, "ControlID");
			// A non-null PropertyValue must name a constant, which is why a literal value goes in
			// Expression instead; the same holds for AttributeValue and AttributeExpressionValue.
			this.AddRelation("Constant_Property", this.constants, "Name", this.properties, "PropertyValue");
			this.AddRelation("Constant_Attribute", this.constants, "Name", this.attributes, "AttributeValue");
		}

		private void AddRelation(string name, DataTable parent, string parentColumn, DataTable child, string childColumn)
		{
			// Adds a unique constraint on the parent column and a foreign key on the child; every
			// parent column used here is already its table's primary key.
			this.Relations.Add(name, parent.Columns[parentColumn], child.Columns[childColumn]);
		}

		public AssembliesDataTable Assembly
		{
			get { return this.assemblies; }
		}

		public ControlsDataTable Control
		{
			get { return this.controls; }
		}

		public ConstantsDataTable Constant
		{
			get { return this.constants; }
		}

		public MappingTable Mapping
		{
			get { return this.mappings; }
		}

		public FormatTemplatesDataTable FormatTemplate
		{
			get { return this.formatTemplates; }
		}

		public PropertyTable Property
		{
			get { return this.properties; }
		}

		public AttributeTable Attribute
		{
			get { return this.attributes; }
		}

		#region Tables

		/// <summary>
		/// Base of the tables: typed rows by position, their count, enumeration and lookup by key.
		/// </summary>
		internal abstract class ConfigTable<TRow> : DataTable, IEnumerable where TRow : DataRow
		{
			protected ConfigTable(string tableName) : base(tableName)
			{
			}

			protected void AddColumns(Type type, params string[] names)
			{
				foreach (string name in names)
					this.Columns.Add(name, type);
			}

			/// <summary>
			/// Counts rows marked Deleted too, until AcceptChanges removes them; reading a field of
			/// such a row through the indexer throws.
			/// </summary>
			public int Count
			{
				get { return this.Rows.Count; }
			}

			public TRow this[int index]
			{
				get { return (TRow)this.Rows[index]; }
			}

			/// <summary>
			/// Yields DataRow objects, each a TRow, since every derived table creates TRow in
			/// NewRowFromBuilder.
			/// </summary>
			public IEnumerator GetEnumerator()
			{
				return this.Rows.GetEnumerator();
			}

			/// <summary>
			/// Finds a row by its key column; null when there is none.
			/// </summary>
			protected TRow Find(string key)
			{
				// Needs the table's one-column primary key; Property and Attribute have no key and
				// expose no lookup.
				return (TRow)this.Rows.Find(key);
			}

			/// <summary>
			/// Each derived table must also override NewRowFromBuilder to create a TRow; the casts
			/// to TRow rely on it.
			/// </summary>
			protected override Type GetRowType()
			{
				return typeof(TRow);
			}
		}

		internal class AssembliesDataTable : ConfigTable<AssemblyEntry>
		{
			public AssembliesDataTable() : base("Assembly")
			{
				DataColumn id = this.Columns.Add("AssemblyID", typeof(int));
				// IDs are given out when NewRow is called: in an empty table the first row gets 1,
				// the next 2, and so on.
				id.AutoIncrement = true;
				id.AutoIncrementSeed = 1;
				this.AddColumns(typeof(string), "FullName", "CodeBase");
				// A row made by NewRow starts with an empty CodeBase rather than DBNull, so the
				// string cast in AssemblyEntry.CodeBase holds.
				this.Columns["CodeBase"].DefaultValue = string.Empty;
				this.PrimaryKey = new DataColumn[] { id };
			}

			public AssemblyEntry AddAssemblyRow(string fullName, string codeBase)
			{
				AssemblyEntry row = (AssemblyEntry)this.NewRow();
				row.FullName = fullName;
				row.CodeBase = codeBase;
				this.Rows.Add(row);
				return row;
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new AssemblyEntry(builder);
			}
		}

		internal class ControlsDataTable : ConfigTable<ControlEntry>
		{
			public ControlsDataTable() : base("Control")
			{
				this.AddColumns(typeof(string), "FullName", "TypeName", "ControlPropertyName");
				this.Columns.Add("AssemblyID", typeof(int));
				this.Columns["ControlPropertyName"].DefaultValue = string.Empty;
				// The control ID is the key: adding a second control with the same ID throws a
				// ConstraintException.
				this.PrimaryKey = new DataColumn[] { this.Columns["FullName"] };
			}

			/// <summary>
			/// Adds a control of the assembly under its ID, with the property that holds its value.
			/// </summary>
			public ControlEntry AddControlRow(string controlId, string typeName, AssemblyEntry assembly, string valueProperty)
			{
				ControlEntry row = (ControlEntry)this.NewRow();
				row.FullName = controlId;
				// Set by column name, as the TypeName property has no setter.
				row["TypeName"] = typeName;
				// assembly must not be null; the link is by ID value, and the foreign key needs an
				// Assembly row with that ID in this dataset.
				row["AssemblyID"] = assembly.AssemblyID;
				row.ControlPropertyName = valueProperty;
				this.Rows.Add(row);
				return row;
			}

			public ControlEntry FindByFullName(string controlId)
			{
				return this.Find(controlId);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ControlEntry(builder);
			}
		}

		internal class ConstantsDataTable : ConfigTable<ConstantEntry>
		{
			public ConstantsDataTable() : base("Constant")
			{
				this.AddColumns(typeof(string), "Name", "Value");
				// IsExpression has no default and stays DBNull until set; the bool cast in
				// ConstantEntry.IsExpression fails on DBNull.
				this.AddColumns(typeof(bool), "IsExpression");
				this.PrimaryKey = new DataColumn[] { this.Columns["Name"] };
			}

			/// <summary>
			/// A detached row to fill in; it joins the table only through AddConstantEntry, and
			/// Name must be set first.
			/// </summary>
			public ConstantEntry NewConstantEntry()
			{
				return (ConstantEntry)this.NewRow();
			}

			public void AddConstantEntry(ConstantEntry row)
			{
				this.Rows.Add(row);
			}

			public ConstantEntry FindByName(string name)
			{
				return this.Find(name);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ConstantEntry(builder);
			}
		}

		internal class MappingTable : ConfigTable<ControlDetailRow>
		{
			public MappingTable() : base("Mapping")
			{
				// TypeName is the key; the four control columns may be DBNull, for no control.
				this.AddColumns(typeof(string), "TypeName", "AddControl", "EditControl", "ReadOnlyControl", "ValidatorControl");
				this.PrimaryKey = new DataColumn[] { this.Columns["TypeName"] };
			}

			public ControlDetailRow FindByTypeName(string typeName)
			{
				return this.Find(typeName);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ControlDetailRow(builder);
			}
		}

		internal class FormatTemplatesDataTable : ConfigTable<FormatTemplateEntry>
		{
			public FormatTemplatesDataTable() : base("FormatTemplate")
			{
				this.AddColumns(typeof(string), "ID", "TableAttributes", "RowAttributes", "TitleAttributes", "ControlAttributes", "ValidatorAttributes", "RequiredFieldAttributes");
				this.AddColumns(typeof(bool), "GenerateRequiredFieldText", "UseExternalControl");
				// GenerateRequiredFieldText has no default, unlike UseExternalControl.
				this.Columns["UseExternalControl"].DefaultValue = false;
				this.PrimaryKey = new DataColumn[] { this.Columns["ID"] };
			}

			public FormatTemplateEntry AddFormatTemplateEntry(string id, string tableAttributes, string rowAttributes, string titleAttributes, string controlAttributes, string validatorAttributes, string requiredFieldAttributes, bool generateRequiredFieldText)
			{
				FormatTemplateEntry row = (FormatTemplateEntry)this.NewRow();
				// Values go in column order: ID, the six attribute columns,
				// GenerateRequiredFieldText, then UseExternalControl, which is always false here.
				// A column added to the constructor needs its value in this list at the same
				// place.
				row.ItemArray = new object[] { id, tableAttributes, rowAttributes, titleAttributes, controlAttributes, validatorAttributes, requiredFieldAttributes, generateRequiredFieldText, false };
				this.Rows.Add(row);
				return row;
			}

			public FormatTemplateEntry FindByID(string id)
			{
				return this.Find(id);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new FormatTemplateEntry(builder);
			}
		}

		internal class PropertyTable : ConfigTable<ConstantProperty>
		{
			public PropertyTable() : base("Property")
			{
				this.AddColumns(typeof(string), "ControlID", "PropertyName", "PropertyValue", "Expression");
				// No primary key: a control may have the same property more than once, and rows
				// are reached only through their relations.
				this.AddColumns(typeof(bool), "IsExpression");
			}

			/// <summary>
			/// The row must come from this table's NewRow and not be added yet; Rows.Add throws
			/// otherwise.
			/// </summary>
			public void AddPropertyRow(ConstantProperty row)
			{
				this.Rows.Add(row);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ConstantProperty(builder);
			}
		}

		internal class AttributeTable : ConfigTable<ConstantAttribute>
		{
			public AttributeTable() : base("Attribute")
			{
				this.AddColumns(typeof(string), "ControlID", "AttributeName", "AttributeValue", "AttributeExpressionValue");
				this.AddColumns(typeof(bool), "IsExpression");
			}

			public void AddAttributeRow(ConstantAttribute row)
			{
				this.Rows.Add(row);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ConstantAttribute(builder);
			}
		}

		#endregion

		#region Rows

		/// <summary>
		/// A registered assembly.
		/// </summary>
		internal class AssemblyEntry : DataRow
		{
			internal AssemblyEntry(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>
			/// No setter: the auto-increment column gives the value.
			/// </summary>
			public int AssemblyID
			{
				get { return (int)this["AssemblyID"]; }
			}

			public string FullName
			{
				get { return (string)this["FullName"]; }
				set { this["FullName"] = value; }
			}

			/// <summary>
			/// Location the assembly is loaded from; empty for one loaded by its full name.
			/// </summary>
			public string CodeBase
			{
				get { return (string)this["CodeBase"]; }
				set { this["CodeBase"] = value; }
			}

			public ControlEntry[] GetControlRows()
			{
				// An empty array when the assembly has no controls.
				return (ControlEntry[])ToArray(this.GetChildRows("Assembly_Control"), typeof(ControlEntry));
			}
		}

		/// <summary>
		/// A registered control: its ID, its type in the assembly and the property that holds its value.
		/// </summary>
		internal class ControlEntry : DataRow
		{
			internal ControlEntry(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>
			/// The control ID.
			/// </summary>
			public string FullName
			{
				get { return (string)this["FullName"]; }
				set { this["FullName"] = value; }
			}

			public string TypeName
			{
				get { return (string)this["TypeName"]; }
			}

			public string ControlPropertyName
			{
				get { return (string)this["ControlPropertyName"]; }
				set { this["ControlPropertyName"] = value; }
			}

			public AssemblyEntry AssemblyRow
			{
				// Null when AssemblyID is DBNull or names no assembly.
				get { return (AssemblyEntry)this.GetParentRow("Assembly_Control"); }
			}

			public ControlDetailRow[] GetAddControlRows()
			{
				return (ControlDetailRow[])ToArray(this.GetChildRows("Control_AddControl"), typeof(ControlDetailRow));
			}

			public ControlDetailRow[] GetEditControlRows()
			{
				return (ControlDetailRow[])ToArray(this.GetChildRows("Control_EditControl"), typeof(ControlDetailRow));
			}

			public ControlDetailRow[] GetReadOnlyControlRows()
			{
				return (ControlDetailRow[])ToArray(this.GetChildRows("Control_ReadOnlyControl"), typeof(ControlDetailRow));
			}

			public ControlDetailRow[] GetValidatorControlRows()
			{
				return (ControlDetailRow[])ToArray(this.GetChildRows("Control_ValidatorControl"), typeof(ControlDetailRow));
			}

			public ConstantProperty[] GetConstantPropertyRows()
			{
				return (ConstantProperty[])ToArray(this.GetChildRows("Control_Property"), typeof(ConstantProperty));
			}

			public ConstantAttribute[] GetHtmlAttAsItems()
			{
				return (ConstantAttribute[])ToArray(this.GetChildRows("Control_Attribute"), typeof(ConstantAttribute));
			}
		}

		/// <summary>
		/// A named value that property values and HTML attributes can refer to.
		/// </summary>
		internal class ConstantEntry : DataRow
		{
			internal ConstantEntry(DataRowBuilder builder) : base(builder)
			{
			}

			public string Name
			{
				get { return (string)this["Name"]; }
				set { this["Name"] = value; }
			}

			public string Value
			{
				get { return (string)this["Value"]; }
				set { this["Value"] = value; }
			}

			public bool IsExpression
			{
				get { return (bool)this["IsExpression"]; }
				set { this["IsExpression"] = value; }
			}

			public ConstantProperty[] GetPropertyRows()
			{
				return (ConstantProperty[])ToArray(this.GetChildRows("Constant_Property"), typeof(ConstantProperty));
			}

			public ConstantAttribute[] GetAttributeRows()
			{
				return (ConstantAttribute[])ToArray(this.GetChildRows("Constant_Attribute"), typeof(ConstantAttribute));
			}
		}

		/// <summary>
		/// The controls that add, edit, show and validate a value of one type; each is a control ID or null.
		/// </summary>
		internal class ControlDetailRow : DataRow
		{
			internal ControlDetailRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string TypeName
			{
				get { return (string)this["TypeName"]; }
				set { this["TypeName"] = value; }
			}

			/// <summary>
			/// Reading a DBNull column fails on the string cast; check the matching IsXNull method
			/// first.
			/// </summary>
			public string AddControl
			{
				get { return (string)this["AddControl"]; }
				set { this["AddControl"] = value; }
			}

			public string EditControl
			{
				get { return (string)this["EditControl"]; }
				set { this["EditControl"] = value; }
			}

			public string ReadOnlyControl
			{
				get { return (string)this["ReadOnlyControl"]; }
				set { this["ReadOnlyControl"] = value; }
			}

			public string ValidatorControl
			{
				get { return (string)this["ValidatorControl"]; }
				set { this["ValidatorControl"] = value; }
			}

			public bool IsAddControlNull() { return this.IsNull("AddControl"); }
			public bool IsEditControlNull() { return this.IsNull("EditControl"); }
			public bool IsReadOnlyControlNull() { return this.IsNull("ReadOnlyControl"); }
			public bool IsValidatorControlNull() { return this.IsNull("ValidatorControl"); }
			public void SetAddControlNull() { this["AddControl"] = DBNull.Value; }
			public void SetEditControlNull() { this["EditControl"] = DBNull.Value; }
			public void SetReadOnlyControlNull() { this["ReadOnlyControl"] = DBNull.Value; }
			public void SetValidatorControlNull() { this["ValidatorControl"] = DBNull.Value; }
		}

		/// <summary>
		/// HTML attributes that lay out the table, rows, titles, controls and validators of a form.
		/// </summary>
		internal class FormatTemplateEntry : DataRow
		{
			internal FormatTemplateEntry(DataRowBuilder builder) : base(builder)
			{
			}

			public string ID
			{
				get { return (string)this["ID"]; }
				set { this["ID"] = value; }
			}

			/// <summary>
			/// As in ControlDetailRow, check the IsXNull method before reading an attribute column
			/// that may be DBNull.
			/// </summary>
			public string TableAttributes
			{
				get { return (string)this["TableAttributes"]; }
				set { this["TableAttributes"] = value; }
			}

			public string RowAttributes
			{
				get { return (string)this["RowAttributes"]; }
				set { this["RowAttributes"] = value; }
			}

			public string TitleAttributes
			{
				get { return (string)this["TitleAttributes"]; }
				set { this["TitleAttributes"] = value; }
			}

			public string ControlAttributes
			{
				get { return (string)this["ControlAttributes"]; }
				set { this["ControlAttributes"] = value; }
			}

			public string ValidatorAttributes
			{
				get { return (string)this["ValidatorAttributes"]; }
				set { this["ValidatorAttributes"] = value; }
			}

			public string RequiredFieldAttributes
			{
				get { return (string)this["RequiredFieldAttributes"]; }
				set { this["RequiredFieldAttributes"] = value; }
			}

			public bool GenerateRequiredFieldText
			{
				get { return (bool)this["GenerateRequiredFieldText"]; }
				set { this["GenerateRequiredFieldText"] = value; }
			}

			public bool UseExternalControl
			{
				// No setter; AddFormatTemplateEntry always stores false here.
				get { return (bool)this["UseExternalControl"]; }
			}

			public bool IsTableAttributesNull() { return this.IsNull("TableAttributes"); }
			public bool IsRowAttributesNull() { return this.IsNull("RowAttributes"); }
			public bool IsTitleAttributesNull() { return this.IsNull("TitleAttributes"); }
			public bool IsControlAttributesNull() { return this.IsNull("ControlAttributes"); }
			public bool IsValidatorAttributesNull() { return this.IsNull("ValidatorAttributes"); }
			public bool IsRequiredFieldAttributesNull() { return this.IsNull("RequiredFieldAttributes"); }
			public bool IsGenerateRequiredFieldTextNull() { return this.IsNull("GenerateRequiredFieldText"); }
			public void SetTableAttributesNull() { this["TableAttributes"] = DBNull.Value; }
			public void SetRowAttributesNull() { this["RowAttributes"] = DBNull.Value; }
			public void SetTitleAttributesNull() { this["TitleAttributes"] = DBNull.Value; }
			public void SetControlAttributesNull() { this["ControlAttributes"] = DBNull.Value; }
			public void SetValidatorAttributesNull() { this["ValidatorAttributes"] = DBNull.Value; }
			public void SetRequiredFieldAttributesNull() { this["RequiredFieldAttributes"] = DBNull.Value; }
		}

		/// <summary>
		/// A property value set on a control: a constant (PropertyValue) or a literal (Expression).
		/// </summary>
		internal class ConstantProperty : DataRow
		{
			internal ConstantProperty(DataRowBuilder builder) : base(builder)
			{
			}

			public string PropertyName
			{
				get { return (string)this["PropertyName"]; }
				set { this["PropertyName"] = value; }
			}

			/// <summary>
			/// Full name of the assembly of the control the property belongs to.
			/// </summary>
			public string AssemblyFullName
			{
				// Throws a NullReferenceException when the row is linked to no control, or the
				// control to no assembly.
				get { return ((ControlEntry)this.GetParentRow("Control_Property")).AssemblyRow.FullName; }
			}

			public bool IsExpression
			{
				get { return (bool)this["IsExpression"]; }
				set { this["IsExpression"] = value; }
			}

			/// <summary>
			/// Name of the constant used as the value.
			/// </summary>
			public string PropertyValue
			{
				// No setter: ControlValue writes the constant's Name here through the
				// Constant_Property relation.
				get { return (string)this["PropertyValue"]; }
			}

			public string Expression
			{
				get { return (string)this["Expression"]; }
				set { this["Expression"] = value; }
			}

			public ConstantEntry ControlValue
			{
				// The constant must be a row of this dataset's Constant table; SetParentRow copies
				// its Name into PropertyValue.
				set { this.SetParentRow(value, this.Table.DataSet.Relations["Constant_Property"]); }
			}

			public ControlEntry Control
			{
				// Copies the control's FullName into ControlID.
				set { this.SetParentRow(value, this.Table.DataSet.Relations["Control_Property"]); }
			}

			public bool IsPropertyValueStringNull() { return this.IsNull("PropertyValue"); }
			public bool IsExpressionStringNull() { return this.IsNull("Expression"); }
			public void SetPropertyValueStringNull() { this["PropertyValue"] = DBNull.Value; }
			public void SetExpressionStringNull() { this["Expression"] = DBNull.Value; }
		}

		/// <summary>
		/// An HTML attribute set on a control: a constant (AttributeValue) or a literal
		/// (AttributeExpressionValue).
		/// </summary>
		internal class ConstantAttribute : DataRow
		{
			internal ConstantAttribute(DataRowBuilder builder) : base(builder)
			{
			}

			public string AttributeName
			{
				get { return (string)this["AttributeName"]; }
				set { this["AttributeName"] = value; }
			}

			/// <summary>
			/// Full name of the assembly of the control the attribute belongs to.
			/// </summary>
			public string AssemblyFullName
			{
				get { return ((ControlEntry)this.GetParentRow("Control_Attribute")).AssemblyRow.FullName; }
			}

			public bool IsExpression
			{
				get { return (bool)this["IsExpression"]; }
				set { this["IsExpression"] = value; }
			}

			/// <summary>
			/// Name of the constant used as the value.
			/// </summary>
			public string AttributeValue
			{
				// No setter: ControlValue writes the constant's Name here through the
				// Constant_Attribute relation.
				get { return (string)this["AttributeValue"]; }
			}

			public string AttributeExpressionValue
			{
				get { return (string)this["AttributeExpressionValue"]; }
				set { this["AttributeExpressionValue"] = value; }
			}

			public ConstantEntry ControlValue
			{
				set { this.SetParentRow(value, this.Table.DataSet.Relations["Constant_Attribute"]); }
			}

			public ControlEntry Control
			{
				set { this.SetParentRow(value, this.Table.DataSet.Relations["Control_Attribute"]); }
			}

			public bool IsAttributeValueNull() { return this.IsNull("AttributeValue"); }
			public bool IsAttributeExpressionValueNull() { return this.IsNull("AttributeExpressionValue"); }
			public void SetAttributeValueNull() { this["AttributeValue"] = DBNull.Value; }
			public void SetAttributeExpressionValueNull() { this["AttributeExpressionValue"] = DBNull.Value; }
		}

		#endregion

		/// <summary>
		/// Copies related rows into an array of their row class.
		/// </summary>
		private static Array ToArray(DataRow[] rows, Type rowType)
		{
			// Array of the row class, so the caller's cast to ControlEntry[] and the like holds;
			// three rows give a length-3 array, none an empty one. CopyTo throws an
			// InvalidCastException if a row is not of rowType.
			Array typed = Array.CreateInstance(rowType, rows.Length);
			rows.CopyTo(typed, 0);
			return typed;
		}
	}
}
