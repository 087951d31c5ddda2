using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using App.Forms.Constants;
using Pellevio.Design.BuilderEditor.CustomPanels.Utils;
using Xheo.Licensing;

namespace Pellevio.Design.BuilderEditor
{
	/// <summary>
	/// Designer of the BuilderEditor control. Its verbs open the property builder, the
	/// configuration editor and About; the Rows page reads the control's table and templates
	/// through it.
	/// </summary>
	internal class BuilderEditorDesigner : ControlDesigner
	{
		private DesignerVerbCollection verbs;
		private ColumnInfo[] columns;

		public override DesignerVerbCollection Verbs
		{
			get
			{
				if (this.verbs == null)
					this.verbs = new DesignerVerbCollection(new DesignerVerb[]
						{
							new DesignerVerb("Property Builder...", new EventHandler(this.OnPropertyBuilder)),
							new DesignerVerb("Configuration...", new EventHandler(this.OnConfiguration)),
							new DesignerVerb("About...", new EventHandler(this.OnAbout))
						});
				return this.verbs;
			}
		}

		#region Verbs

		/// <summary>
		/// Opens the control's component editor: the Rows, Format and Borders pages.
		/// </summary>
		private void OnPropertyBuilder(object sender, EventArgs e)
		{
			ComponentEditor editor = (ComponentEditor)TypeDescriptor.GetEditor(this.Component, typeof(ComponentEditor));
			editor.EditComponent(this.Component);
		}

		private void OnConfiguration(object sender, EventArgs e)
		{
			using (BuilderEditorConfigForm form = new BuilderEditorConfigForm(this.Component))
				form.ShowDialog();
		}

		private void OnAbout(object sender, EventArgs e)
		{
			ShowAbout(this.Component);
		}

		/// <summary>
		/// Shows the version and the licence that the licence provider grants the control; when
		/// it grants none, its refusal.
		/// </summary>
		internal static void ShowAbout(IComponent component)
		{
			ExtendedLicense license;
			try
			{
				license = (ExtendedLicense)LicenseManager.Validate(component.GetType(), component);
			}
			catch (LicenseException ex)
			{
				MessageBox.Show(ex.Message, "About BuilderEditor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			using (license)
			using (AboutForm form = new AboutForm(license))
				form.ShowDialog();
		}

		#endregion

		#region Property values

		/// <summary>
		/// A value the designer keeps for the control in an attribute of its tag, such as the ID
		/// of the format template of its rows; null when it has none.
		/// </summary>
		public string GetPropertyValueString(string name)
		{
			return ((IAttributeAccessor)this.Component).GetAttribute(name);
		}

		public void SetPropertyValue(string name, string value)
		{
			((IAttributeAccessor)this.Component).SetAttribute(name, value);
		}

		public void RemovePropertyValue(string name)
		{
			((WebControl)this.Component).Attributes.Remove(name);
		}

		#endregion

		#region Table

		/// <summary>
		/// True when the control's DataSource is bound at design time to a data set of the page,
		/// by an expression such as dsCustomers1 or dsCustomers1.Customers.
		/// </summary>
		public bool IsDataBounded()
		{
			return this.GetDataSourceBinding() != null;
		}

		private string[] GetDataSourceBinding()
		{
			DataBinding binding = ((IDataBindingsAccessor)this.Component).DataBindings["DataSource"];
			return (binding == null) ? null : binding.Expression.Trim().Split(new char[] { '.' }, 2);
		}

		/// <summary>
		/// The table of the bound data set named after the dot, else its first table; null when
		/// there is none.
		/// </summary>
		private DataTable GetDataTable()
		{
			string[] names = this.GetDataSourceBinding();
			if (names == null)
				return null;
			IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));
			DataSet dataSet = host.Container.Components[names[0].Trim()] as DataSet;
			if (dataSet == null)
				return null;
			if (names.Length > 1)
				return dataSet.Tables[names[1].Trim()];
			return (dataSet.Tables.Count > 0) ? dataSet.Tables[0] : null;
		}

		/// <summary>
		/// Name of the table the control edits; empty when it is not bound to one.
		/// </summary>
		public string GetTableName()
		{
			DataTable table = this.GetDataTable();
			return (table == null) ? string.Empty : table.TableName;
		}

		/// <summary>
		/// Reads the columns of the table.
		/// </summary>
		public void LoadSchema()
		{
			DataTable table = this.GetDataTable();
			this.columns = null;
			if (table == null)
				return;
			this.columns = new ColumnInfo[table.Columns.Count];
			for (int i = 0; i < this.columns.Length; i++)
			{
				DataColumn column = table.Columns[i];
				this.columns[i] = new ColumnInfo(column.ColumnName, column.DataType, column.AllowDBNull);
			}
		}

		/// <summary>
		/// The columns LoadSchema read; null when the control is bound to no table.
		/// </summary>
		public ColumnInfo[] GetColumns()
		{
			return this.columns;
		}

		/// <summary>
		/// Reads the columns again; false when the control is bound to no table.
		/// </summary>
		public bool RefreshSchema()
		{
			this.LoadSchema();
			return this.columns != null;
		}

		#endregion

		#region Templates

		/// <summary>
		/// The markup of a template of the control; null when it has none.
		/// </summary>
		public string GetTemplateText(ITemplate template)
		{
			if (template == null)
				return null;
			return ControlPersister.PersistTemplate(template, (IDesignerHost)this.GetService(typeof(IDesignerHost)));
		}

		public ITemplate ParseTemplate(string text)
		{
			return ControlParser.ParseTemplate((IDesignerHost)this.GetService(typeof(IDesignerHost)), text);
		}

		#endregion
	}
}
