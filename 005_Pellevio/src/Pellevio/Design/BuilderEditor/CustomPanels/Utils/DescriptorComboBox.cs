using System;
using System.Windows.Forms;

namespace Pellevio.Design.BuilderEditor.CustomPanels.Utils
{
	/// <summary>
	/// A drop-down list of descriptors whose first item stands for no value, such as "(None)".
	/// </summary>
	internal class DescriptorComboBox : ComboBox
	{
		private readonly object noneItem;
		private bool autoSelect = true;
		private bool clickUpdatesData = true;

		public DescriptorComboBox(object noneItem)
		{
			this.noneItem = noneItem;
			this.Items.Add(noneItem);
		}

		/// <summary>
		/// When true (the default), clearing the selection (or selecting null) selects the item
		/// for no value; when false the list shows nothing.
		/// </summary>
		public bool AutoSelect
		{
			get { return this.autoSelect; }
			set { this.autoSelect = value; }
		}

		public override int SelectedIndex
		{
			get { return base.SelectedIndex; }
			set { base.SelectedIndex = (value == -1 && this.autoSelect) ? this.Items.IndexOf(this.noneItem) : value; }
		}

		/// <summary>
		/// Sets whether the value changes only by a click or key in the list (false), or also when
		/// the mouse wheel turns over it (true, the default).
		/// </summary>
		public void ClickUpdatesData(bool value)
		{
			this.clickUpdatesData = value;
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (this.clickUpdatesData)
			{
				base.OnMouseWheel(e);
				return;
			}
			HandledMouseEventArgs handled = e as HandledMouseEventArgs;
			if (handled != null)
				handled.Handled = true;
		}

		/// <summary>
		/// True when an item other than the one for no value is selected.
		/// </summary>
		public bool HasSelectedItem()
		{
			return this.SelectedItem != null && this.SelectedItem != this.noneItem;
		}
	}
}
