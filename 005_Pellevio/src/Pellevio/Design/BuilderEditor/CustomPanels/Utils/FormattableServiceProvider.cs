using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Pellevio.Design.BuilderEditor.CustomPanels.Utils
{
	/// <summary>
	/// The services of the control's site, with an editor service of its own: a type editor opened
	/// from a property builder page shows its dialog over the page rather than in a property grid.
	/// </summary>
	internal class FormattableServiceProvider : IServiceProvider, IWindowsFormsEditorService
	{
		private readonly IServiceProvider serviceProvider;
		private Form dropDownForm;

		public FormattableServiceProvider(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
		}

		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
				return this;
			return this.serviceProvider.GetService(serviceType);
		}

		public DialogResult ShowDialog(Form dialog)
		{
			return dialog.ShowDialog();
		}

		/// <summary>
		/// Shows the editor's drop-down control in a small window until CloseDropDown.
		/// </summary>
		public void DropDownControl(Control control)
		{
			using (this.dropDownForm = new Form())
			{
				this.dropDownForm.FormBorderStyle = FormBorderStyle.None;
				this.dropDownForm.StartPosition = FormStartPosition.Manual;
				this.dropDownForm.Location = Cursor.Position;
				this.dropDownForm.ClientSize = control.Size;
				this.dropDownForm.Controls.Add(control);
				this.dropDownForm.ShowDialog();
				this.dropDownForm.Controls.Remove(control);
			}
			this.dropDownForm = null;
		}

		public void CloseDropDown()
		{
			if (this.dropDownForm != null)
				this.dropDownForm.Close();
		}
	}
}
