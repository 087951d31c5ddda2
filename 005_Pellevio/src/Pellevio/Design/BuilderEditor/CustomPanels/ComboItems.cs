using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pellevio.Design.BuilderEditor.CustomPanels
{
	/// <summary>
	/// The items of the property builder's drop-down lists: a text shown for an enum value.
	/// </summary>
	internal sealed class ComboItems
	{
		/// <summary>
		/// An item of a drop-down list: its text and the value it stands for.
		/// </summary>
		internal class ComboItem
		{
			private readonly string text;
			private readonly int value;

			public ComboItem(string text, int value)
			{
				this.text = text;
				this.value = value;
			}

			public int Value
			{
				get { return this.value; }
			}

			public override string ToString()
			{
				return this.text;
			}
		}

		private ComboItems()
		{
		}

		/// <summary>
		/// The grid lines of a table, GridLines.None at index 3.
		/// </summary>
		public static object[] GetAll()
		{
			return new object[]
				{
					new ComboItem("Horizontal", 1), new ComboItem("Vertical", 2),
					new ComboItem("Both", 3), new ComboItem("None", 0)
				};
		}

		/// <summary>
		/// The item of the list that stands for the value, or null.
		/// </summary>
		public static ComboItem FetchComboBoxTextPair(ComboBox.ObjectCollection items, int value)
		{
			foreach (object item in items)
			{
				ComboItem pair = item as ComboItem;
				if (pair != null && pair.Value == value)
					return pair;
			}
			return null;
		}

		/// <summary>
		/// The names of the fonts installed.
		/// </summary>
		public static object[] FontNamesItems
		{
			get
			{
				FontFamily[] families = FontFamily.Families;
				object[] names = new object[families.Length];
				for (int i = 0; i < families.Length; i++)
					names[i] = families[i].Name;
				return names;
			}
		}

		/// <summary>
		/// The named font sizes, values of FontSize from Smaller (2) to XXLarge (10), then the entry
		/// for a size given as a unit (FontSize.AsUnit).
		/// </summary>
		public static object[] FontSizeItems
		{
			get
			{
				return new object[]
					{
						new ComboItem("Smaller", 2), new ComboItem("Larger", 3), new ComboItem("XX-Small", 4),
						new ComboItem("X-Small", 5), new ComboItem("Small", 6), new ComboItem("Medium", 7),
						new ComboItem("Large", 8), new ComboItem("X-Large", 9), new ComboItem("XX-Large", 10),
						new ComboItem("Custom unit", 1)
					};
			}
		}

		/// <summary>
		/// Values of HorizontalAlign.
		/// </summary>
		public static object[] HorizontalAlignItems
		{
			get
			{
				return new object[]
					{
						new ComboItem("Left", 1), new ComboItem("Center", 2),
						new ComboItem("Right", 3), new ComboItem("Justify", 4)
					};
			}
		}

		/// <summary>
		/// Values of VerticalAlign.
		/// </summary>
		public static object[] VerticalAlignItems
		{
			get
			{
				return new object[] { new ComboItem("Top", 1), new ComboItem("Middle", 2), new ComboItem("Bottom", 3) };
			}
		}
	}
}
