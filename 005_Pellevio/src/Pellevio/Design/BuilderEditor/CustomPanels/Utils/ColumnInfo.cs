using System;

namespace Pellevio.Design.BuilderEditor.CustomPanels.Utils
{
	/// <summary>
	/// A column of the table the control edits, as the designer reads it from the data source.
	/// </summary>
	internal class ColumnInfo
	{
		private readonly string name;
		private readonly Type dataType;
		private readonly bool allowNull;

		public ColumnInfo(string name, Type dataType, bool allowNull)
		{
			this.name = name;
			this.dataType = dataType;
			this.allowNull = allowNull;
		}

		public string Name
		{
			get { return this.name; }
		}

		public Type DataType
		{
			get { return this.dataType; }
		}

		public bool AllowNull
		{
			get { return this.allowNull; }
		}

		public override string ToString()
		{
			return this.name;
		}
	}
}
