using System;
using System.Windows.Forms;

namespace Pellevio.Design.BuilderEditor.CustomPanels.Utils
{
	/// <summary>
	/// A text box that takes digits only, and a leading minus sign when negative values are allowed.
	/// </summary>
	internal class NumericTextBox : TextBox
	{
		private bool allowNegativeValues = true;

		public bool AllowNegativeValues
		{
			get { return this.allowNegativeValues; }
			set { this.allowNegativeValues = value; }
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			char c = e.KeyChar;
			bool minus = c == '-' && this.allowNegativeValues && this.SelectionStart == 0 && this.Text.IndexOf('-') < 0;
			if (!char.IsDigit(c) && !char.IsControl(c) && !minus)
				e.Handled = true;
			base.OnKeyPress(e);
		}
	}
}
