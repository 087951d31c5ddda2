using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace InstallationActions
{
    /// <summary>
    /// Progress shown while the installer works. The installer shows it modal on a thread of its
    /// own and calls SetStatus and Hide from its own thread, so both are carried over to the
    /// form's thread; a Hide that comes before the form is shown closes it as soon as it shows.
    /// </summary>
    public class StatusForm : Form
    {
        #region Member Variables
        private ProgressBar progressBar;
        private Label lblStatus;
        private Container components = null;

        private readonly object _sync = new object();
        private int _percent = 0;
        private string _text = String.Empty;
        private bool _hideRequested = false;
        #endregion

        #region Constructors
        public StatusForm()
        {
            // Required for Windows Form Designer support
            this.InitializeComponent();
        }
        #endregion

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
            this.lblStatus = new Label();
            this.progressBar = new ProgressBar();

            this.SuspendLayout();

            // lblStatus
            this.lblStatus.Location = new Point(8, 8);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(344, 16);
            this.lblStatus.TabIndex = 0;

            // progressBar
            this.progressBar.Location = new Point(8, 30);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(344, 20);
            this.progressBar.TabIndex = 1;

            // StatusForm
            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(360, 60);
            this.Controls.AddRange(new Control[] { this.lblStatus, this.progressBar });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StatusForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "BuilderEditor installation";
            this.ResumeLayout(false);
        }

        #region Status
        /// <summary>
        /// Shows the percentage in the progress bar and the text above it; may be called from any
        /// thread.
        /// </summary>
        public void SetStatus(int percent, string text)
        {
            lock (_sync)
            {
                _percent = percent;
                _text = text;
                // not shown yet: OnShown puts the latest status on screen
                if (!this.IsHandleCreated)
                    return;
            }
            this.BeginInvoke(new MethodInvoker(this.ShowStatus));
        }

        /// <summary>
        /// Closes the form, which ends its ShowDialog; may be called from any thread, also before
        /// the form has been shown.
        /// </summary>
        public new void Hide()
        {
            lock (_sync)
            {
                _hideRequested = true;
                // not shown yet: OnShown closes it
                if (!this.IsHandleCreated)
                    return;
            }
            this.BeginInvoke(new MethodInvoker(this.Close));
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.ShowStatus();
            bool hideRequested;
            lock (_sync)
                hideRequested = _hideRequested;
            if (hideRequested)
                this.Close();
        }

        private void ShowStatus()
        {
            lock (_sync)
            {
                this.progressBar.Value = _percent;
                this.lblStatus.Text = _text;
            }
        }
        #endregion
    }
}
