namespace EventHandlers
{
	/// <summary>
	/// Specifies a custom property as either a static value or as an expression.
	/// </summary>
	internal struct ExpressionEntry
	{

		/// <summary>
		/// True when value holds a Bind or Eval expression rather than a literal. A default
		/// instance has a null name and value.
		/// </summary>
		private bool isExpression;
		private string value;
		private string name;

		/// <summary>
		/// Creates a new <c>ExpressionEntry</c> instance of the specified type, with the given name and value.
		/// </summary>
		public ExpressionEntry(string name, bool isExpression, string value)
		{
			this.name = name;
			this.isExpression = isExpression;
			this.value = value;
		}

		/// <summary>
		/// True if custom property is Bind or Eval otherwise False.
		/// </summary>
		public bool IsExpression
		{
			get
			{
				return this.isExpression;
			}
		}

		/// <summary>
		/// Gets the initial value of the property.
		/// </summary>
		public string Value
		{
			get
			{
				return this.value;
			}
		}

		/// <summary>
		/// Gets the name of the property.
		/// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
		}
	}
}
