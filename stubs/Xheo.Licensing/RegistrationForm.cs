// Stand-in for the registration dialog of the third-party Xheo.Licensing library. There is no
// licence server behind it: asking one for a licence always ends in that server's refusal, and no
// serial number is accepted, so it never grants a licence. It uses no network.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Xheo.Licensing
{
	/// <summary>
	/// Asks the user's details, the custom fields and a serial number, and registers them with the
	/// licence servers.
	/// </summary>
	public class RegistrationForm : Form
	{
		private readonly StringCollection _licenseServerUrls = new StringCollection();
		private readonly ArrayList _customFields = new ArrayList();
		/// <summary>
		/// The text box of every field, named after the field, its label text in Tag.
		/// </summary>
		private readonly ArrayList _fields = new ArrayList();
		private FlowLayoutPanel _panel;
		private TextBox _serialNumber;

		public RegistrationForm()
		{
			Text = "Registration";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
		}

		public bool DetailsToggleAvailable { get; set; }
		public bool ShowDetails { get; set; }
		public ExtendedLicense License { get; set; }
		public Type LicensedType { get; set; }
		/// <summary>
		/// Whether Register asks for a licence as well as registering; the servers refuse either way.
		/// </summary>
		public bool GetLicense { get; set; }
		/// <summary>
		/// A mandatory registration cannot be cancelled.
		/// </summary>
		public bool IsMandatory { get; set; }
		public bool SerialNumberIsAllCaps { get; set; }
		public StringCollection LicenseServerUrls { get { return _licenseServerUrls; } }
		public string PrivacyPolicyUrl { get; set; }
		/// <summary>
		/// Comma-separated names of the fields that must be filled.
		/// </summary>
		public string RequiredFields { get; set; }
		public Image LogoBitmap { get; set; }
		/// <summary>
		/// Where a granted licence is saved.
		/// </summary>
		public string SaveLocation { get; set; }
		/// <summary>
		/// Never true: no licence server grants one.
		/// </summary>
		public bool GotLicense { get { return false; } }

		public void AddCustomField(string name, string displayName, CustomFieldType type)
		{
			_customFields.Add(new CustomRegistrationField(name, displayName, type));
		}

		protected override void OnLoad(EventArgs e)
		{
			_panel = new FlowLayoutPanel();
			_panel.FlowDirection = FlowDirection.TopDown;
			_panel.WrapContents = false;
			_panel.AutoSize = true;
			_panel.Padding = new Padding(8);
			if( LogoBitmap != null )
			{
				PictureBox logo = new PictureBox();
				logo.Image = LogoBitmap;
				logo.SizeMode = PictureBoxSizeMode.AutoSize;
				_panel.Controls.Add(logo);
			}

			Label details = NewLabel(string.Format("Licensed type: {0}\nSerial number: {1}\nLicense servers: {2}\nSave license to: {3}",
				LicensedType, License.SerialNumber, string.Join(", ", ToArray(_licenseServerUrls)), SaveLocation));
			details.Visible = ShowDetails;
			if( DetailsToggleAvailable )
			{
				Button toggle = NewButton("Details");
				toggle.Click += delegate { details.Visible = !details.Visible; };
			}
			_panel.Controls.Add(details);

			AddField("User", "Name");
			AddField("Organization", "Organization");
			AddField("Email", "E-mail");
			foreach( CustomRegistrationField field in _customFields )
			{
				AddField(field.Name, field.DisplayName);
			}
			_serialNumber = AddField("SerialNumber", "Serial number");
			if( SerialNumberIsAllCaps )
			{
				_serialNumber.CharacterCasing = CharacterCasing.Upper;
			}

			if( PrivacyPolicyUrl != null )
			{
				LinkLabel privacyPolicy = new LinkLabel();
				privacyPolicy.AutoSize = true;
				privacyPolicy.Text = "Privacy policy: " + PrivacyPolicyUrl;
				privacyPolicy.LinkArea = new LinkArea(privacyPolicy.Text.Length - PrivacyPolicyUrl.Length, PrivacyPolicyUrl.Length);
				privacyPolicy.LinkClicked += OnPrivacyPolicy;
				_panel.Controls.Add(privacyPolicy);
			}

			Button register = NewButton("Register");
			register.Click += OnRegister;
			AcceptButton = register;
			Button cancel = NewButton("Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Visible = !IsMandatory;
			CancelButton = cancel;

			Controls.Add(_panel);
			base.OnLoad(e);
		}

		private static string[] ToArray(StringCollection strings)
		{
			string[] array = new string[strings.Count];
			strings.CopyTo(array, 0);
			return array;
		}

		private Label NewLabel(string text)
		{
			Label label = new Label();
			label.AutoSize = true;
			label.MaximumSize = new Size(480, 0);
			label.Text = text;
			return label;
		}

		private Button NewButton(string text)
		{
			Button button = new Button();
			button.Text = text;
			_panel.Controls.Add(button);
			return button;
		}

		private TextBox AddField(string name, string text)
		{
			_panel.Controls.Add(NewLabel(IsRequired(name) ? text + " *" : text));
			TextBox box = new TextBox();
			box.Name = name;
			box.Tag = text;
			box.Width = 480;
			_panel.Controls.Add(box);
			_fields.Add(box);
			return box;
		}

		private bool IsRequired(string name)
		{
			foreach( string required in (RequiredFields == null ? "" : RequiredFields).Split(',') )
			{
				if( string.Compare(required.Trim(), name, true) == 0 )
				{
					return true;
				}
			}
			return false;
		}

		private void OnPrivacyPolicy(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				Process.Start(PrivacyPolicyUrl);
			}
			catch( Exception ex )
			{
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Checks the required fields, then refuses a typed serial number, or else shows the
		/// licence servers' refusal. The dialog stays open for Cancel.
		/// </summary>
		private void OnRegister(object sender, EventArgs e)
		{
			foreach( TextBox box in _fields )
			{
				if( IsRequired(box.Name) && box.Text.Trim().Length == 0 )
				{
					MessageBox.Show(this, string.Format("Please fill in \"{0}\".", box.Tag), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					box.Focus();
					return;
				}
			}

			if( _serialNumber.Text.Trim().Length > 0 )
			{
				MessageBox.Show(this, string.Format("The serial number '{0}' is not valid.", _serialNumber.Text.Trim()), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			string refusal = "No license server is known for this license.";
			if( _licenseServerUrls.Count > 0 )
			{
				refusal = string.Empty;
				foreach( string url in _licenseServerUrls )
				{
					refusal += string.Format("The license server '{0}' refused to grant a license.\n", url);
				}
			}
			MessageBox.Show(this, refusal, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
