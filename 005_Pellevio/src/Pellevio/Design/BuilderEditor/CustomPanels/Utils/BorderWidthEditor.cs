using System;
using System.Globalization;
using System.Windows.Forms;

namespace Pellevio.Design.BuilderEditor.CustomPanels.Utils
{
	/// <summary>
	/// A length: a number and its unit (px, pt, pc, mm, cm, in, em, ex or %).
	/// </summary>
	internal class BorderWidthEditor : UserControl
	{
		private static readonly string[] units = { "px", "pt", "pc", "mm", "cm", "in", "em", "ex", "%" };

		private readonly int defaultUnit;
		private readonly TextBox txtValue = new TextBox();
		private readonly ComboBox cbxUnit = new ComboBox();

		/// <param name="allowPercentValues">Whether % is one of the units.</param>
		/// <param name="defaultUnit">Index of the unit shown for an empty value: 0 px, 1 pt and so on.</param>
		public BorderWidthEditor(bool allowPercentValues, int defaultUnit)
		{
			this.defaultUnit = defaultUnit;
			this.cbxUnit.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbxUnit.Items.AddRange(units);
			if (!allowPercentValues)
				this.cbxUnit.Items.Remove("%");
			this.cbxUnit.SelectedIndex = defaultUnit;
			this.cbxUnit.Dock = DockStyle.Right;
			this.cbxUnit.Width = 48;
			this.txtValue.Dock = DockStyle.Fill;
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.cbxUnit);
		}

		/// <summary>
		/// The length as Unit.Parse reads it, such as "2px"; null when no number is given.
		/// </summary>
		public string UnitTextValue
		{
			get
			{
				string number = this.txtValue.Text.Trim();
				return (number.Length == 0) ? null : number + this.cbxUnit.SelectedItem;
			}
			set
			{
				System.Web.UI.WebControls.Unit unit = (value == null) ? System.Web.UI.WebControls.Unit.Empty : System.Web.UI.WebControls.Unit.Parse(value, CultureInfo.InvariantCulture);
				if (unit.IsEmpty)
				{
					this.txtValue.Text = string.Empty;
					this.cbxUnit.SelectedIndex = this.defaultUnit;
					return;
				}
				this.txtValue.Text = unit.Value.ToString(CultureInfo.InvariantCulture);
				string suffix = unit.ToString(CultureInfo.InvariantCulture).Substring(this.txtValue.Text.Length);
				this.cbxUnit.SelectedItem = suffix;
			}
		}

		/// <summary>
		/// The handler is called whenever the number or the unit changes.
		/// </summary>
		public void AddValueChangedDelegate(EventHandler handler)
		{
			this.txtValue.TextChanged += handler;
			this.cbxUnit.SelectedIndexChanged += handler;
		}
	}
}
