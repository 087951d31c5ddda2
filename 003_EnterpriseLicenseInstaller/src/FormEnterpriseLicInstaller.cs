namespace EnterpriseLicenseInstaller
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Modal dialog. OK and Cancel close it with their DialogResult, so the caller only reads the
    /// value ShowDialog returns.
    /// </summary>
    public class FormEnterpriseLicInstaller : Form
    {
        private Button btnBrowse;
        private Button btnCancel;
        private LabelSeparator label2;
        private Button btnOk;


        private Label label1;
        private TextBox txtLicenseLocation;


        private Container components = null;

        public FormEnterpriseLicInstaller()
        {
            // Required for Windows Form Designer support
            this.InitializeComponent();
        }

        /// <summary>
        /// disposing of resources being used
        /// </summary>
        /// <param name="disposing">if true, all resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.txtLicenseLocation = new TextBox();
            this.btnBrowse = new Button();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.label2 = new LabelSeparator();
            this.label1 = new Label();

            this.SuspendLayout();

            // txtLicenseLocation
            this.txtLicenseLocation.Location = new Point(5, 22);
            this.txtLicenseLocation.Name = "txtLicenseLocation";
            this.txtLicenseLocation.Size = new System.Drawing.Size(371, 20);
            this.txtLicenseLocation.TabIndex = 1;
            this.txtLicenseLocation.Text = "";
            this.txtLicenseLocation.TextChanged += new EventHandler(this.OnLicenseLocChanged);

            // btnBrowse
            this.btnBrowse.Location = new System.Drawing.Point(384, 22);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new EventHandler(this.OnBrowseClick);

            // btnOk
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Enabled = false;
            this.btnOk.Location = new System.Drawing.Point(316, 59);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(68, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";

            // btnCancel
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(391, 59);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(68, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";

            // label2
            this.label2.Location = new System.Drawing.Point(7, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(451, 8);
            this.label2.TabIndex = 5;
            this.label2.Text = "label2";

            // label1
            this.label1.Location = new System.Drawing.Point(4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(144, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = "Enterprise license location:";

            // FormEnterpriseLicInstaller
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(464, 85);
            this.Controls.AddRange(new Control[] { this.label1, this.label2, this.btnOk, this.btnCancel, this.btnBrowse, this.txtLicenseLocation });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEnterpriseLicInstaller";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Enterprise License Installer";
            this.ResumeLayout(false);
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "lic files (*.lic)|*.lic";
            fileDialog.FilterIndex = 1;
            fileDialog.RestoreDirectory = true;

            // A cancelled file dialog leaves the existing text unchanged.
            if (fileDialog.ShowDialog(this) == DialogResult.OK)
                this.txtLicenseLocation.Text = fileDialog.FileName;
        }

        private void OnLicenseLocChanged(object sender, EventArgs e)
        {
            // OK stays enabled only while the box holds something other than whitespace. Whether
            // the file exists is checked after the dialog closes.
            this.btnOk.Enabled = (this.txtLicenseLocation.Text.Trim().Length > 0);
        }

        /// <summary>
        /// Returns the text exactly as typed, without trimming. The caller uses it as the source
        /// path.
        /// </summary>
        public string LicenseLocation
        {
            get { return this.txtLicenseLocation.Text; }
        }

    }
}
