using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Resources;
using System.Reflection;

using Xheo.Licensing;
using Helpers;

namespace Pellevio
{
	/// <summary>
	/// Summary description for AboutBox.
	/// </summary>
	internal class AboutForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label label2;
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelLicenseLocation;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelLicenseType;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label labelSerialNumber;
        private System.Windows.Forms.Label labelOrganization;
        private System.Windows.Forms.Label labeUser;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label7;
        
        private System.Windows.Forms.Button okButton;        
        
        /// <summary>
        /// Creates a new instance of the details box (splash screen).
        /// </summary>
        /// <param name="license">The license whose details are shown.</param>
        public AboutForm(Xheo.Licensing.ExtendedLicense license)
        {
            InitializeComponent();
            Initialize(license);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container, and the tooltip registered in it, are released only on explicit
            // disposal; a finalizer call with disposing false leaves them alone.
            if (disposing)
                if (components != null)
                    components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is called from the constructor to initialize the form.
        /// </summary>
        private void InitializeComponent()
        {            
            components = new System.ComponentModel.Container();
            this.labelVersion = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            toolTip = new System.Windows.Forms.ToolTip(components);
            groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelLicenseLocation = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelLicenseType = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.labelOrganization = new System.Windows.Forms.Label();
            this.labeUser = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            okButton = new System.Windows.Forms.Button();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelVersion
            // 
            this.labelVersion.Location = new System.Drawing.Point(8, 8);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(520, 16);
            this.labelVersion.TabIndex = 0;
            this.labelVersion.Text = "BuilderEditor 1.0.3300.0  File version: 1.0.3300.6";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(392, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "Copyright © 2004-2006 John Doe. All rights reserved.";
            // 
            // toolTip
            // 
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.labelLicenseLocation,
            this.label1,
            this.labelLicenseType,
            this.label12,
            this.labelSerialNumber,
            this.labelOrganization,
            this.labeUser,
            this.label6,
            this.label5,
            this.label4});
            this.groupBox1.Location = new System.Drawing.Point(8, 48);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(640, 136);
            this.groupBox1.TabIndex = 48;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "License information";
            // 
            // labelLicenseLocation
            // 
            this.labelLicenseLocation.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.labelLicenseLocation.Location = new System.Drawing.Point(101, 88);
            this.labelLicenseLocation.Name = "labelLicenseLocation";
            this.labelLicenseLocation.Size = new System.Drawing.Size(536, 40);
            this.labelLicenseLocation.TabIndex = 57;
            this.labelLicenseLocation.Text = "F:\\Program Files\\Pellevio\\BuilderEditor\\v1.0\\Demos\\CS\\bin\\BuilderEditor1.0.lic";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 88);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 16);
            this.label1.TabIndex = 56;
            this.label1.Text = "License location:";
            // 
            // labelLicenseType
            // 
            this.labelLicenseType.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.labelLicenseType.Location = new System.Drawing.Point(101, 72);
            this.labelLicenseType.Name = "labelLicenseType";
            this.labelLicenseType.Size = new System.Drawing.Size(536, 16);
            this.labelLicenseType.TabIndex = 55;
            this.labelLicenseType.Text = "Web site license";
            // 
            // label12
            // 
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label12.Location = new System.Drawing.Point(3, 72);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(88, 16);
            this.label12.TabIndex = 54;
            this.label12.Text = "License type:";
            // 
            // labelSerialNumber
            // 
            this.labelSerialNumber.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.labelSerialNumber.Location = new System.Drawing.Point(101, 56);
            this.labelSerialNumber.Name = "labelSerialNumber";
            this.labelSerialNumber.Size = new System.Drawing.Size(536, 16);
            this.labelSerialNumber.TabIndex = 53;
            this.labelSerialNumber.Text = "SERIAL-NUMBER-PLACEHOLDER";
            // 
            // labelOrganization
            // 
            this.labelOrganization.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.labelOrganization.Location = new System.Drawing.Point(101, 40);
            this.labelOrganization.Name = "labelOrganization";
            this.labelOrganization.Size = new System.Drawing.Size(536, 16);
            this.labelOrganization.TabIndex = 52;
            this.labelOrganization.Text = "www.pellevio.example";
            // 
            // labeUser
            // 
            this.labeUser.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.labeUser.Location = new System.Drawing.Point(101, 24);
            this.labeUser.Name = "labeUser";
            this.labeUser.Size = new System.Drawing.Size(536, 16);
            this.labeUser.TabIndex = 51;
            this.labeUser.Text = "John Doe";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label6.Location = new System.Drawing.Point(3, 56);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(88, 16);
            this.label6.TabIndex = 50;
            this.label6.Text = "Serial number:";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label5.Location = new System.Drawing.Point(3, 40);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(88, 16);
            this.label5.TabIndex = 49;
            this.label5.Text = "Organization:";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label4.Location = new System.Drawing.Point(3, 24);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 16);
            this.label4.TabIndex = 48;
            this.label4.Text = "User:";
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.label7.Location = new System.Drawing.Point(8, 192);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(560, 48);
            this.label7.TabIndex = 49;
            this.label7.Text = "WARNING: This computer program is protected by copyright law and international tr" +
                "eaties. Unauthorized duplication or distribution of this program, or any portion" +
                " of it, may result in severe civil or criminal penalties, and will be prosecuted" +
                " to the maximum extent possible under the law.";
            // 
            // button1
            // 
            okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            okButton.Location = new System.Drawing.Point(580, 192);
            okButton.Name = "button1";
            okButton.Size = new System.Drawing.Size(68, 23);
            okButton.TabIndex = 50;
            okButton.Text = "OK";
            // 
            // AboutForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(658, 247);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            okButton,
            this.label7,
            groupBox1,
            this.label2,
            this.labelVersion});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About BuilderEditor";
            groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		private void Initialize(ExtendedLicense license)
		{			
			// Version data comes from the assembly of the licensed type, which need not be the
			// assembly of this form.
			Assembly assembly = license.LicensedType.Assembly;
			object[] attributes2 = assembly.GetCustomAttributes(typeof( AssemblyFileVersionAttribute ), false);
            string assemblyFileVersion = String.Empty;
            if (attributes2.Length > 0)
                assemblyFileVersion = ( (AssemblyFileVersionAttribute) attributes2[0] ).Version;
            labelVersion.Text = "BuilderEditor " + assembly.GetName().Version + "  VersionFile: " + assemblyFileVersion;

			// Mostrar detalles
			labelSerialNumber.Text = StringHelper.OrEmpty( license.SerialNumber );
			// A non-blank absolute user is preferred; otherwise the plain user is shown, with null
			// turned into an empty string.
			labeUser.Text		   = ! StringHelper.IsNullOrBlank( license.AbsoluteUser )? license.AbsoluteUser : StringHelper.OrEmpty ( license.User );
			labelLicenseType.Text  = StringHelper.OrEmpty ( license.Tag );
            // Uses the same choice as for the user: the absolute organization when not blank, else
            // the organization or empty.
            labelOrganization.Text = !StringHelper.IsNullOrBlank(license.AbsoluteOrganization) ? license.AbsoluteOrganization : StringHelper.OrEmpty(license.Organization);
			// OrEmpty keeps this label from being null, so the blank check below decides whether a
			// tooltip is attached.
			labelLicenseLocation.Text = StringHelper.OrEmpty( license.LicensePack.Location );

			// Abilitar Tooltip para las licencias muy extensas o en validacion
            if (!StringHelper.IsNullOrBlank(labelLicenseLocation.Text))
                toolTip.SetToolTip(this.labelLicenseLocation, license.LicensePack.Location);
		}
	}
}
