// Example host, a stand-in for the Visual Studio designer: it does the host's part in opening the
// design-time editors of the BuilderEditor control, which in Visual Studio the control's designer
// does through its verbs.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace DesignerHost
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Pellevio.BuilderEditor.BuilderEditor control = new Pellevio.BuilderEditor.BuilderEditor();
			HostContainer host = new HostContainer();
			host.Add(control, "BuilderEditor1");
			OpenConfiguration(control);
		}

		/// <summary>
		/// Opens the configuration editor on the control, as the designer's verb does.
		/// </summary>
		private static void OpenConfiguration(IComponent control)
		{
			Type editor = control.GetType().Assembly.GetType("App.Forms.Constants.BuilderEditorConfigForm", true);
			using (Form form = (Form)Activator.CreateInstance(editor, new object[] { control }))
			{
				form.ShowDialog();
			}
		}
	}

	/// <summary>
	/// Sites the components added to it and hands them the host's services.
	/// </summary>
	internal class HostContainer : Container
	{
		private readonly HelpService helpService = new HelpService();

		protected override object GetService(Type service)
		{
			return service == typeof(IHelpService) ? this.helpService : base.GetService(service);
		}
	}

	/// <summary>
	/// The host's help service: prints the topic it is asked to show.
	/// </summary>
	internal class HelpService : IHelpService
	{
		public void ShowHelpFromUrl(string helpUrl)
		{
			Console.WriteLine("Help: " + helpUrl);
		}

		public void ShowHelpFromKeyword(string helpKeyword)
		{
			throw new NotImplementedException();
		}

		public void AddContextAttribute(string name, string value, HelpKeywordType keywordType)
		{
			throw new NotImplementedException();
		}

		public void ClearContextAttributes()
		{
			throw new NotImplementedException();
		}

		public IHelpService CreateLocalContext(HelpContextType contextType)
		{
			throw new NotImplementedException();
		}

		public void RemoveContextAttribute(string name, string value)
		{
			throw new NotImplementedException();
		}

		public void RemoveLocalContext(IHelpService localContext)
		{
			throw new NotImplementedException();
		}
	}
}
