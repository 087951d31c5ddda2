/*
 * Application class whose lifecycle handlers are all empty, so application start, session,
 * request, authentication, error and end events do nothing.
 */
using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web;
using System.Web.SessionState;

namespace BuilderEditorDemos
{
	public class Global : System.Web.HttpApplication
	{

		/// <summary>
		/// The constructor only creates the components container.
		/// </summary>
		public Global()
		{
			InitializeComponent();
		}

		//Required by the Web Form Designer
		private IContainer components;

		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			// 
			//Global
			// 
			this.components = new System.ComponentModel.Container();
		}

		public void Application_Start(Object sender, EventArgs e)
		{
		}

		public void Session_Start(Object sender, EventArgs e)
		{
		}

		public void Application_BeginRequest(Object sender, EventArgs e)
		{
		}

		public void Application_AuthenticateRequest(Object sender, EventArgs e)
		{
		}

		public void Application_Error(Object sender, EventArgs e)
		{
		}

		public void Session_End(Object sender, EventArgs e)
		{
		}

		public void Application_End(Object sender, EventArgs e)
		{
		}
	}

}
