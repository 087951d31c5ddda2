/*
 * A property-page panel that edits a control builder's cell padding, cell spacing, grid lines,
 * border color and border width. SetComponent stores the component and then builds the child
 * editors, whose change events all go to OnValueChanged. LoadComponent fills the editors from
 * ControlBuilder once, on first activation. SaveComponent writes each value back; a value that
 * fails to parse is not saved, and its editor is reset to the builder's current value.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI.WebControls;
using System.Drawing;

namespace Pellevio.Design.BuilderEditor.CustomPanels
{
	internal sealed class BordersTab : BuilderElementEditor
	{
		/// <summary>
		/// Initializes the Panel with the currently selected designer control for edit
		/// </summary>
		/// <param name="component"></param>
		public override void SetComponent(IComponent component)
		{
			base.SetComponent(component);

            // InitializeComponent passes this.Component to the ColorPicker, so it must follow the
            // base call.
            this.InitializeComponent();
		}

        private void ClearEdits()
        {
            txtCellPadding.Text     = String.Empty;
            txtCellSpacing.Text     = String.Empty;
            borderColorControl.TextValue      = String.Empty;
            borderWidthControl.UnitTextValue      = String.Empty;
        }

		#region Base Properties

        protected override string HelpUrl { get { return "/UserGuide/Properties/BordersTab.html"; } }

		#endregion

		#region Load and Save methods

		protected override void LoadComponent()
		{
			// Loading only on first activation keeps user edits from being overwritten and stops
			// AddRange from adding the grid-line items again on later activations.
			if (base.FirstActivate)
			{
                ClearEdits();

                // cell spacing
                int value = ControlBuilder.CellSpacing;
                // -1 means the property is unset, so the box stays blank.
                if (value != -1) 
                    txtCellSpacing.Text = value.ToString();

                // cell padding
                value = ControlBuilder.CellPadding;
                if (value != -1) 
                    txtCellPadding.Text = value.ToString();

                // border color
                borderColorControl.TextValue      = ColorTranslator.ToHtml(ControlBuilder.BorderColor);
                
                // Items must be added before selecting. None is chosen by fixed position 3 in the
                // list; any other value is looked up by its integer enum value.
                cbxGridLines.Items.AddRange(ComboItems.GetAll());
                // grid lines
                if(ControlBuilder.GridLines == GridLines.None)
                    cbxGridLines.SelectedIndex = 3;
                else
                    cbxGridLines.SelectedItem       = ComboItems.FetchComboBoxTextPair(this.cbxGridLines.Items, 
                                                                            (int)ControlBuilder.GridLines);

                // border width
                borderWidthControl.UnitTextValue      = ControlBuilder.BorderWidth.ToString();
			}
		}

		#region Utility Methods

		/// <summary>
		/// Returns -1 for blank text (unset), the parsed value for valid text, or -2 on a parse
		/// failure after restoring the box to defVal. For example, " " gives -1, "12" gives 12, and
		/// "abc" with defVal 5 sets the box to "5" and returns -2.
		/// </summary>
		private int GetIntVal(System.Windows.Forms.TextBox txtBox, int defVal)
		{
			try
			{
				string textbox = txtBox.Text.Trim();
				return (textbox == String.Empty)? -1 : int.Parse(textbox, CultureInfo.InvariantCulture);
			}
			catch
			{
				txtBox.Text = (defVal == -1)? String.Empty : defVal.ToString();

				return -2;
			}
		}

		#endregion

		protected override void SaveComponent()
		{
			// CellPadding
			int value = GetIntVal(txtCellPadding, ControlBuilder.CellPadding);
			// -2 marks bad input, so the builder keeps its value; a blank box writes -1 and clears
			// the property.
			if(value != -2)
                ControlBuilder.CellPadding = value;
	
			// CellSpacing
			value = GetIntVal(txtCellSpacing, ControlBuilder.CellSpacing);
			if(value != -2)
                ControlBuilder.CellSpacing = value;

			// GridLines
            ControlBuilder.GridLines = (GridLines)Enum.Parse(typeof(GridLines), 
                ((ComboItems.ComboItem)cbxGridLines.SelectedItem).Value.ToString());

			// BorderColor
			try
			{
				// An invalid HTML color throws, and the catch resets the box to the builder's
				// color without changing it.
				ControlBuilder.BorderColor = ColorTranslator.FromHtml(borderColorControl.TextValue);
			}
			catch
			{
				borderColorControl.TextValue = ColorTranslator.ToHtml(ControlBuilder.BorderColor);
			}

			// Width
			try
			{
				Unit unitValue = Unit.Empty;
				string s = borderWidthControl.UnitTextValue;
				// Null text leaves Unit.Empty, which clears the width. Text that Unit.Parse
				// rejects throws into the catch, which restores the box from the builder.
				if(s != null)
					unitValue = Unit.Parse(s);

				ControlBuilder.BorderWidth = unitValue;

			}
			catch
			{
				borderWidthControl.UnitTextValue = ControlBuilder.BorderWidth.ToString();
			}
		}

		#endregion

		#region Component Designer generated code
        
        /// <summary> 
        ///	Required method for Designer support - do not modify 
        ///	the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.borderGroup = new System.Windows.Forms.GroupBox();
            this.txtCellSpacing = new Pellevio.Design.BuilderEditor.CustomPanels.Utils.NumericTextBox();
            this.cellSpacingLabel = new System.Windows.Forms.Label();
            this.txtCellPadding = new Pellevio.Design.BuilderEditor.CustomPanels.Utils.NumericTextBox();
            this.labelPadding = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.borderColorControl = new Pellevio.Design.BuilderEditor.CustomPanels.Utils.ColorPicker(this.Component);
            this.labelBorderColor = new System.Windows.Forms.Label();
            this.labelGridLines = new System.Windows.Forms.Label();
            this.cbxGridLines = new System.Windows.Forms.ComboBox();
            this.labelBorderWidth = new System.Windows.Forms.Label();
            this.borderWidthControl = new Pellevio.Design.BuilderEditor.CustomPanels.Utils.BorderWidthEditor(false, 0);
            this.borderGroup.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // borderGroup
            // 
            this.borderGroup.Controls.Add(this.txtCellSpacing);
            this.borderGroup.Controls.Add(this.cellSpacingLabel);
            this.borderGroup.Controls.Add(this.txtCellPadding);
            this.borderGroup.Controls.Add(this.labelPadding);
            this.borderGroup.Location = new System.Drawing.Point(0, 58);
            this.borderGroup.Name = "groupBox6";
            this.borderGroup.Size = new System.Drawing.Size(456, 58);
            this.borderGroup.TabIndex = 6;
            this.borderGroup.TabStop = false;
            this.borderGroup.Text = "Cells";
            // 
            // txtCellSpacing
            // 
            this.txtCellSpacing.AllowNegativeValues = false;
            this.txtCellSpacing.Location = new System.Drawing.Point(110, 32);
            this.txtCellSpacing.Name = "txtCellSpacing";
            this.txtCellSpacing.Size = new System.Drawing.Size(64, 20);
            this.txtCellSpacing.TabIndex = 1;
            this.txtCellSpacing.Text = "";
            // 
            // cellSpacingLabel
            // 
            this.cellSpacingLabel.Location = new System.Drawing.Point(110, 16);
            this.cellSpacingLabel.Name = "label3";
            this.cellSpacingLabel.Size = new System.Drawing.Size(58, 16);
            this.cellSpacingLabel.TabIndex = 5;
            this.cellSpacingLabel.Text = "Sp&acing:";
            // 
            // txtCellPadding
            // 
            this.txtCellPadding.AllowNegativeValues = false;
            this.txtCellPadding.Location = new System.Drawing.Point(16, 32);
            this.txtCellPadding.Name = "txtCellPadding";
            this.txtCellPadding.Size = new System.Drawing.Size(64, 20);
            this.txtCellPadding.TabIndex = 0;
            this.txtCellPadding.Text = "";
            // 
            // labelPadding
            // 
            this.labelPadding.Location = new System.Drawing.Point(16, 16);
            this.labelPadding.Name = "labelPadding";
            this.labelPadding.Size = new System.Drawing.Size(76, 16);
            this.labelPadding.TabIndex = 3;
            this.labelPadding.Text = "&Padding:";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.borderColorControl);
            this.groupBox4.Controls.Add(this.labelBorderColor);
            this.groupBox4.Controls.Add(this.labelGridLines);
            this.groupBox4.Controls.Add(this.cbxGridLines);
            this.groupBox4.Controls.Add(this.labelBorderWidth);
            this.groupBox4.Controls.Add(this.borderWidthControl);
            this.groupBox4.Location = new System.Drawing.Point(0, 0);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(456, 58);
            this.groupBox4.TabIndex = 5;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Borders";
            // 
            // borderColorControl
            // 
            this.borderColorControl.Location = new System.Drawing.Point(164, 31);
            this.borderColorControl.Name = "borderColorControl";
            this.borderColorControl.Size = new System.Drawing.Size(168, 24);
            this.borderColorControl.TabIndex = 1;
            this.borderColorControl.TextValue = "";
            // 
            // labelBorderColor
            // 
            this.labelBorderColor.Location = new System.Drawing.Point(164, 15);
            this.labelBorderColor.Name = "labelBorderColor";
            this.labelBorderColor.Size = new System.Drawing.Size(100, 16);
            this.labelBorderColor.TabIndex = 15;
            this.labelBorderColor.Text = "&Color:";
            // 
            // labelGridLines
            // 
            this.labelGridLines.Location = new System.Drawing.Point(16, 15);
            this.labelGridLines.Name = "labelGridLines";
            this.labelGridLines.Size = new System.Drawing.Size(100, 16);
            this.labelGridLines.TabIndex = 13;
            this.labelGridLines.Text = "&Grid lines:";
            // 
            // cbxGridLines
            // 
            this.cbxGridLines.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGridLines.ItemHeight = 13;
            this.cbxGridLines.Location = new System.Drawing.Point(16, 31);
            this.cbxGridLines.Name = "cbxGridLines";
            this.cbxGridLines.Size = new System.Drawing.Size(136, 21);
            this.cbxGridLines.TabIndex = 0;
            // 
            // labelBorderWidth
            // 
            this.labelBorderWidth.Location = new System.Drawing.Point(342, 15);
            this.labelBorderWidth.Name = "labelBorderWidth";
            this.labelBorderWidth.Size = new System.Drawing.Size(100, 16);
            this.labelBorderWidth.TabIndex = 16;
            this.labelBorderWidth.Text = "&Width:";
            // 
            // borderWidthControl
            // 
            this.borderWidthControl.Location = new System.Drawing.Point(342, 31);
            this.borderWidthControl.Name = "borderWidthControl";
            this.borderWidthControl.Size = new System.Drawing.Size(108, 24);
            this.borderWidthControl.TabIndex = 2;
            this.borderWidthControl.UnitTextValue = null;
            // 
            // BordersTab
            // 
            this.ClientSize = new System.Drawing.Size(456, 118);
            this.Controls.Add(this.borderGroup);
            this.Controls.Add(this.groupBox4);
            this.Text = "Borders";
            this.Name = "Borders";
            this.borderGroup.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.Icon = new System.Drawing.Icon(this.GetType(), "BordersPage.ico");
            EventHandler h = new EventHandler(this.OnValueChanged);
            this.txtCellPadding.TextChanged += h;
            this.txtCellSpacing.TextChanged += h;
            this.cbxGridLines.SelectedIndexChanged += h;
            this.borderWidthControl.AddValueChangedDelegate(h);
            this.borderColorControl.AddValueChangedDelegate(h);
            this.ResumeLayout(false);
        }

		#endregion
		
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label labelBorderWidth;
        private System.Windows.Forms.Label labelBorderColor;
        /// <summary>
        /// ColorPicker and BorderWidthEditor expose their values as strings and take change
        /// handlers through AddValueChangedDelegate rather than events.
        /// </summary>
        private Pellevio.Design.BuilderEditor.CustomPanels.Utils.ColorPicker borderColorControl;
        private System.Windows.Forms.Label labelGridLines;
        private System.Windows.Forms.ComboBox cbxGridLines;
        private System.Windows.Forms.Label labelPadding;
        private Pellevio.Design.BuilderEditor.CustomPanels.Utils.NumericTextBox txtCellPadding;
        private System.Windows.Forms.Label cellSpacingLabel;
        private Pellevio.Design.BuilderEditor.CustomPanels.Utils.NumericTextBox txtCellSpacing;
        private System.Windows.Forms.GroupBox borderGroup;
        private Pellevio.Design.BuilderEditor.CustomPanels.Utils.BorderWidthEditor borderWidthControl;
    }
}
