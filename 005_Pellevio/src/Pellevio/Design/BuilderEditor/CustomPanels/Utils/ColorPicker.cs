using System;
using System.ComponentModel;
using System.Web.UI.Design;
using System.Windows.Forms;

namespace Pellevio.Design.BuilderEditor.CustomPanels.Utils
{
	/// <summary>
	/// A colour in its HTML form (a name or #RRGGBB), typed or chosen with the designer's colour
	/// builder.
	/// </summary>
	internal class ColorPicker : UserControl
	{
		private readonly IComponent component;
		private readonly TextBox txtColor = new TextBox();
		private readonly Button btnPick = new Button();

		/// <param name="component">The edited control, for which the colour builder is opened.</param>
		public ColorPicker(IComponent component)
		{
			this.component = component;
			this.btnPick.Text = "...";
			this.btnPick.Dock = DockStyle.Right;
			this.btnPick.Width = 24;
			this.btnPick.Click += new EventHandler(this.btnPick_Click);
			this.txtColor.Dock = DockStyle.Fill;
			this.Controls.Add(this.txtColor);
			this.Controls.Add(this.btnPick);
		}

		/// <summary>
		/// The colour's HTML form; empty when none is set.
		/// </summary>
		public string TextValue
		{
			get { return this.txtColor.Text.Trim(); }
			set { this.txtColor.Text = (value == null) ? string.Empty : value; }
		}

		/// <summary>
		/// The handler is called whenever the colour changes.
		/// </summary>
		public void AddValueChangedDelegate(EventHandler handler)
		{
			this.txtColor.TextChanged += handler;
		}

		private void btnPick_Click(object sender, EventArgs e)
		{
			string color = ColorBuilder.BuildColor(this.component, this, this.TextValue);
			// Null when the builder is cancelled.
			if (color != null)
				this.TextValue = color;
		}
	}
}
