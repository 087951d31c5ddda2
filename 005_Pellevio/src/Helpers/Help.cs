namespace Helpers
{
	/// <summary>
	/// The compiled help of the design-time editors.
	/// </summary>
	internal sealed class Help
	{
		/// <summary>
		/// File name of the compiled help file, whose topics the help service shows.
		/// </summary>
		public const string Name = "Pellevio.BuilderEditor.chm";

		private Help()
		{
		}
	}
}
