using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pellevio.BuilderEditor;
using BuilderEditorDemos.Data;

namespace BuilderEditorDemos
{
	/// <summary>
	/// Summary description for ExtractingControlValueValidation.
	/// </summary>
	public class ExtractingControlValueValidation : System.Web.UI.Page
	{
        protected Pellevio.BuilderEditor.BuilderEditor BuilderEditor1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

	
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            this.BuilderEditor1.ExtractingControlValue += new Pellevio.BuilderEditor.BuilderEditorExtractControlValueEventHandler(this.BuilderEditor1_ExtractingControlValue);
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion

        private void BuilderEditor1_ExtractingControlValue(object sender, Pellevio.BuilderEditor.BuilderEditorExtractControlValueEventArgs e)
        {
            // Only fields that do not accept null are checked.
            if(!e.AllowNullValues)
            {
                // Null, empty and whitespace-only values all count as missing. For example, "   "
                // trims to an empty string and gets the message.
                if(e.Value == null || e.Value.ToString().Trim() == string.Empty)
                {
                    e.ErrorMessage = string.Format("The field name '{0}' is required.", e.FieldName);
                    e.ShowErrorMessage = true;
                }
            }
        }
	}
}
