// Example host, a stand-in for the Visual Studio designer: it does the host's part in opening the
// design-time editors of the BuilderEditor control, which in Visual Studio the control's designer
// does through its verbs (Mono cannot run that designer: its ControlDesigner is unimplemented).
// Usage: DesignerHost.exe                   the configuration editor
//        DesignerHost.exe builder [PAGE]    the property builder, on the page titled PAGE
//        DesignerHost.exe about             About
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DesignerHost
{
	internal static class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			Pellevio.BuilderEditor.BuilderEditor control = new Pellevio.BuilderEditor.BuilderEditor();
			HostContainer host = new HostContainer();
			host.Add(control, "BuilderEditor1");
			string verb = (args.Length > 0) ? args[0] : string.Empty;
			if (verb == "builder")
			{
				OpenPropertyBuilder(control, (args.Length > 1) ? args[1] : null);
				PrintProperties(control, string.Empty);
			}
			else if (verb == "about")
				control.GetType().Assembly.GetType("Pellevio.Design.BuilderEditor.BuilderEditorDesigner", true)
					.GetMethod("ShowAbout", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { control });
			else
				OpenConfiguration(control);
		}

		/// <summary>
		/// Opens the control's component editor, as the designer's verb does, in the stand-in for
		/// the framework's ComponentEditorForm; page names the page shown first.
		/// </summary>
		private static void OpenPropertyBuilder(IComponent control, string page)
		{
			ComponentEditor editor = (ComponentEditor)TypeDescriptor.GetEditor(control, typeof(ComponentEditor));
			BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
			Type[] pageTypes = (Type[])typeof(WindowsFormsComponentEditor).GetMethod("GetComponentEditorPages", flags).Invoke(editor, null);
			int index = (int)typeof(WindowsFormsComponentEditor).GetMethod("GetInitialComponentEditorPageIndex", flags).Invoke(editor, null);
			using (ComponentEditorForm form = new ComponentEditorForm(control, pageTypes))
			{
				for (int i = 0; i < pageTypes.Length; i++)
					if (string.Equals(form.PageTitle(i), page, StringComparison.OrdinalIgnoreCase))
						index = i;
				form.ShowForm(index);
			}
		}

		/// <summary>
		/// Prints the properties that the page would persist on the control's tag, such as
		/// CellPadding=4 or HeaderStyle-Font-Bold=True.
		/// </summary>
		private static void PrintProperties(object component, string prefix)
		{
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(component))
			{
				if (property.SerializationVisibility == DesignerSerializationVisibility.Hidden)
					continue;
				object value = property.GetValue(component);
				if (value is System.Web.UI.WebControls.Style || value is System.Web.UI.WebControls.FontInfo)
					PrintProperties(value, prefix + property.Name + "-");
				else if (property.SerializationVisibility == DesignerSerializationVisibility.Visible && value != null
					&& !(value is System.Web.UI.ITemplate) && property.ShouldSerializeValue(component))
				{
					string text = property.Converter.ConvertToInvariantString(value);
					if (text.Length > 0)
						Console.WriteLine(prefix + property.Name + "=" + text);
				}
			}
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
