using System;
using System.Windows.Forms.Design;
using Pellevio.Design.BuilderEditor.CustomPanels;

namespace Pellevio.Design.BuilderEditor
{
	/// <summary>
	/// The property builder of the BuilderEditor control: its Rows, Format and Borders pages.
	/// </summary>
	internal class BuilderEditorComponentEditor : WindowsFormsComponentEditor
	{
		protected override Type[] GetComponentEditorPages()
		{
			return new Type[] { typeof(RowsPanel), typeof(FormatEditor), typeof(BordersTab) };
		}
	}
}
