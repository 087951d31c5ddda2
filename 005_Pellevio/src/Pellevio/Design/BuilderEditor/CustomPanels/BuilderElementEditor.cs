using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Pellevio.BuilderEditor;

namespace Pellevio.Design.BuilderEditor.CustomPanels
{
	/// <summary>
	/// Base of the property builder's pages: the edited BuilderEditor, its designer, the page's
	/// help topic and the notice that a setting of the page changed.
	/// </summary>
	internal abstract class BuilderElementEditor : ComponentEditorPage
	{
		/// <summary>
		/// Panel's own CreateParams, called past ComponentEditorPage's: Mono leaves that one
		/// unimplemented (it throws, even from the constructor). The page has no border either way.
		/// </summary>
		private static readonly Func<Panel, CreateParams> panelCreateParams = GetPanelCreateParams();

		private static Func<Panel, CreateParams> GetPanelCreateParams()
		{
			MethodInfo getter = typeof(Panel).GetProperty("CreateParams", BindingFlags.Instance | BindingFlags.NonPublic).GetGetMethod(true);
			DynamicMethod method = new DynamicMethod("PanelCreateParams", typeof(CreateParams), new Type[] { typeof(Panel) }, typeof(BuilderElementEditor), true);
			ILGenerator il = method.GetILGenerator();
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Call, getter);
			il.Emit(OpCodes.Ret);
			return (Func<Panel, CreateParams>)method.CreateDelegate(typeof(Func<Panel, CreateParams>));
		}

		protected override CreateParams CreateParams
		{
			get { return panelCreateParams(this); }
		}

		#region The edited control

		/// <summary>
		/// The edited control, as the Rows page takes it.
		/// </summary>
		protected BaseBuilderEditor BuilderEditor
		{
			get { return (BaseBuilderEditor)this.Component; }
		}

		/// <summary>
		/// The edited control, with the table properties the Borders page sets.
		/// </summary>
		protected global::Pellevio.BuilderEditor.BuilderEditor ControlBuilder
		{
			get { return (global::Pellevio.BuilderEditor.BuilderEditor)this.Component; }
		}

		/// <summary>
		/// The edited control, with the styles the Format page sets.
		/// </summary>
		protected global::Pellevio.BuilderEditor.BuilderEditor MyStyleComponent
		{
			get { return this.ControlBuilder; }
		}

		/// <summary>
		/// The control's designer, from the designer host the control is sited in.
		/// </summary>
		protected BuilderEditorDesigner Designer
		{
			get
			{
				IDesignerHost host = (IDesignerHost)this.Component.Site.GetService(typeof(IDesignerHost));
				return (BuilderEditorDesigner)host.GetDesigner(this.Component);
			}
		}

		#endregion

		#region Activation, changes and help

		/// <summary>
		/// Loads the component on the first activation and after a reload, then shows the page.
		/// FirstActivate stays true while the page loads (Mono's ComponentEditorPage clears it
		/// before loading and loads on every activation), so the pages fill their lists once.
		/// </summary>
		public override void Activate()
		{
			if (this.LoadRequired)
			{
				this.EnterLoadingMode();
				this.LoadComponent();
				this.ExitLoadingMode();
				this.LoadRequired = false;
			}
			this.Visible = true;
			this.FirstActivate = false;
		}

		/// <summary>
		/// Tells the page site that the page has changes to apply; changes made while the page
		/// loads do not count.
		/// </summary>
		protected override void SetDirty()
		{
			if (!this.IsLoading() && this.PageSite != null)
				this.PageSite.SetDirty();
		}

		/// <summary>
		/// Handler of the page's editing controls: a setting changed.
		/// </summary>
		protected virtual void OnValueChanged(object sender, EventArgs e)
		{
			this.SetDirty();
		}

		/// <summary>
		/// Topic of the page in the help file.
		/// </summary>
		protected virtual string HelpUrl
		{
			get { return string.Empty; }
		}

		public override bool SupportsHelp()
		{
			return this.HelpUrl.Length > 0;
		}

		/// <summary>
		/// Shows the page's topic through the help service of the control's site.
		/// </summary>
		public override void ShowHelp()
		{
			IHelpService helpService = (IHelpService)this.Component.Site.GetService(typeof(IHelpService));
			if (helpService != null)
				helpService.ShowHelpFromUrl("ms-its:" + global::Helpers.Help.Name + "::" + this.HelpUrl);
		}

		#endregion
	}
}
