/*
 * Backs the "Add control wizard": three Panel pages implement IRowSource, a dialog lists
 * registered identifiers, and a settings class and a converter support designer property editing.
 * Each page checks its input in MoveNext, returning false after showing a message, and hands its
 * result out through ReadRow as an object array. The shapes match from step to step. The assembly
 * page yields an assembly and its control types. The list page reads those in AddRow and yields
 * the assembly and the checked type names. The ID page reads those in AddRow and yields the
 * assembly and a name-to-ID map. IsOpen reports whether the page's selection changed.
 */
using System;
using System.Reflection;
using System.Text;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Pellevio.BuilderEditor
{
	/// <summary>
	/// Each property is stored in ViewState under its own name, and an absent key stands for the
	/// default. ExpandableObjectConverter lets a property grid expand this object in place.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class StatusSettings : Settings
	{
		[Category("Appearance")]
		[DefaultValue("")]
		[Description("Default status message for an inserted record.")]
		[NotifyParentProperty(true)]
		public string InsertedText
		{
			get
			{
				object obj = ViewState["InsertedText"];
				// A missing entry reads as the empty string, which matches DefaultValue("").
				return (obj == null) ? string.Empty : ((string)obj);
			}
			set
			{
				// Ordinal, case-sensitive comparison, so assigning the current text writes nothing
				// and an unset property stays absent. Assigning null while the value is empty does
				// store null, because null compares below ""; it still reads back as "".
				if (string.Compare(value, InsertedText, false) != 0)
				{
					ViewState["InsertedText"] = value;
				}
			}
		}
        
		[Description("Default status message for an updated record.")]
		[Category("Appearance")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string UpdatedText
		{
			get
			{
				object obj = ViewState["UpdatedText"];
				return (obj == null) ? string.Empty : ((string)obj);
			}
			set
			{
				if (string.Compare(value, UpdatedText, false) != 0)
				{
					ViewState["UpdatedText"] = value;
				}
			}
		}
        
		[NotifyParentProperty(true)]
		[Category("Appearance")]
		[Description("Default status message for a deleted record.")]
		[DefaultValue("")]
		public string DeletedText
		{
			get
			{
				object obj = ViewState["DeletedText"];
				return (obj == null) ? string.Empty : ((string)obj);
			}
			set
			{
				if (string.Compare(value, DeletedText, false) != 0)
				{
					ViewState["DeletedText"] = value;
				}
			}
		}
        
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Category("Behavior")]
		[Description("Whether to show the status section.")]
		public bool Visible
		{
			get
			{
				object obj = ViewState["Visible"];
				// Only an explicitly stored false hides the section; an absent key means visible.
				return obj == null || (bool)obj;
			}
			set
			{
				// Unlike the text setters, this always writes, even when the value is unchanged.
				ViewState["Visible"] = value;
			}
		}
	}

	/// <summary>
	/// Converts between a comma-separated string and a string array, for editing arrays as one line
	/// of text.
	/// </summary>
	public class StringArrayConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			bool result;
			if (sourceType == typeof(string))
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (!(value is string))
			{
				throw base.GetConvertFromException(value);
			}
			// An empty string gives a zero-length array; Split would instead give one empty entry.
			if ((value as string).Length == 0)
			{
				return new string[0];
			}
			char[] s = "," .ToCharArray();
			// Entries are trimmed but empty ones are kept, so " a, b ,,c" becomes
			// ["a","b","","c"].
			string[] src = (value as string).Split(s);
			for (int i = 0; i < src.Length; i++)
			{
				src[i] = src[i].Trim();
			}
			return src;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType != typeof(string))
			{
				throw base.GetConvertToException(value, destinationType);
			}
			// Null becomes "", which ConvertFrom turns back into an empty array.
			if (value == null)
			{
				return string.Empty;
			}
			// Joins with a bare comma, so trimmed entries round-trip unchanged.
			return string.Join(",", (string[])value);
		}
	}
}
namespace ListViewControls
{
	/// <summary>
	/// Third wizard page: asks for one or more comma-separated IDs per chosen control and checks
	/// them against registered names and against each other.
	/// </summary>
	internal class ControlIdPage : Panel, App.Forms.Templates.IRowSource
	{
		private Label instructionLabel;
		private LinkLabel showIdsLink;
		private ControlConfiguration.ConfigDatabase.ControlsDataTable controlsTable;
		/// <summary>
		/// Lazily filled, sorted cache of registered FullName values; see GetRegisteredIds.
		/// </summary>
		private string[] registeredIds;
		private Assembly assembly;
		/// <summary>
		/// Keyed by control name (label text). NameValueCollection keeps several IDs under one key.
		/// </summary>
		private NameValueCollection controlIds;
		/// <summary>
		/// Alternating pairs: even index is a TextBox, the following odd index is the Label holding
		/// that control's name.
		/// </summary>
		private Control[] inputControls;

		private void InitializeComponent()
		{
			this.instructionLabel = new Label();
			this.showIdsLink = new LinkLabel();
			base.SuspendLayout();
			this.instructionLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.instructionLabel.Location = new Point(16, 8);
			this.instructionLabel.Name = "label1";
			this.instructionLabel.Size = new Size(312, 16);
			this.instructionLabel.TabIndex = 0;
			this.instructionLabel.Text = "Specify a unique identifier for each control to be added.";
			this.showIdsLink.Location = new Point(16, 240);
			this.showIdsLink.Name = "linkShowIDs";
			this.showIdsLink.Size = new Size(152, 16);
			this.showIdsLink.TabIndex = 3;
			this.showIdsLink.TabStop = true;
			this.showIdsLink.Text = "Show registered controls";
			this.showIdsLink.Click += new EventHandler(this.OnShowIdsClick);
			this.AutoScroll = true;
			this.Controls.AddRange(new Control[] { this.showIdsLink, this.instructionLabel });
			this.Dock = DockStyle.Fill;
			this.Size = new Size(472, 243);
			this.Text = "ControlIDListForm";
			base.ResumeLayout(false);
		}

		public ControlIdPage(ControlConfiguration.ConfigDatabase.ControlsDataTable controlsDataTable)
		{
			this.InitializeComponent();
			this.controlsTable = controlsDataTable;
			this.controlIds = new NameValueCollection();
		}

		/// <summary>
		/// Checks every ID in order: blank, then already used (registered or earlier in this pass),
		/// then containing a space or semicolon. It stops at the first failure, selects the bad
		/// text and returns false. It relies on AddRow having filled inputControls.
		/// </summary>
		bool App.Forms.Templates.IRowSource.MoveNext()
		{
			string[] registered = this.GetRegisteredIds();
			ArrayList usedIds = new ArrayList();
			char[] anyOf = new char[]
			{
				' ',
				';'
			};
			// Rebuilt from scratch on every attempt, so IDs from an earlier attempt never linger.
			this.controlIds.Clear();
			for (int i = 0; i < this.inputControls.Length; i += 2)
			{
				TextBox textBox = this.inputControls[i] as TextBox;
				Label label = this.inputControls[i + 1] as Label;
				string text = textBox.Text;
				// Entries are not trimmed. In "a, b" the second entry is " b", which passes the
				// first two checks and is then rejected as containing white space.
				string[] ids = text.Split(new char[]
				{
					','
				});
				for (int j = 0; j < ids.Length; j++)
				{
					string id = ids[j];
					// Lowercased copy used for duplicates within this pass, so "Grid" and "grid"
					// in different boxes clash.
					string value = id.ToLower(CultureInfo.InvariantCulture);
					if (Helpers.StringHelper.IsNullOrBlank(id))
					{
						MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_EMPTY_STRING_NOT_ALLOWED"), Pellevio.BuilderEditorResources.GetString("CAPTION_ADD_CONTROL_WIZARD"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
						if (id.Length == 0)
						{
							// For a zero-length entry the caret goes where the entry would be:
							// after the previous entry and its comma. For "a,,b" with j=1 that is
							// 0+1+1 = 2, between the two commas.
							if (j == 0)
							{
								textBox.SelectionStart = 0;
							}
							else
							{
								textBox.SelectionStart = text.IndexOf(ids[j - 1]) + ids[j - 1].Length + 1;
							}
						}
						else
						{
							// A non-empty blank entry, such as spaces, is selected whole.
							textBox.Select(text.IndexOf(id), id.Length);
						}
						textBox.Focus();
						bool result = false;
						return result;
					}
					// Registered names are matched case-insensitively by IndexOfId; IDs from this
					// pass are matched through their lowercased copies.
					if (this.IndexOfId(registered, id) > -1 || usedIds.Contains(value))
					{
						MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_ID_ALREADY_REGISTERED", new object[]
						{
							id
						}), Pellevio.BuilderEditorResources.GetString("CAPTION_ADD_CONTROL_WIZARD"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
						textBox.Select(text.IndexOf(id), id.Length);
						textBox.Focus();
						bool result = false;
						return result;
					}
					// Recorded before the character check, but that check returns false anyway, so
					// the order has no effect on a successful pass.
					usedIds.Add(value);
					int invalidIndex = id.IndexOfAny(anyOf);
					if (invalidIndex > -1)
					{
						string message = Pellevio.BuilderEditorResources.GetString("MSG_INVALID_CHAR", new object[]
						{
							id[invalidIndex]
						});
						// anyOf[0] is the space, which gets its own message; a semicolon gets the
						// generic message naming the character.
						if (id[invalidIndex] == anyOf[0])
						{
							message = Pellevio.BuilderEditorResources.GetString("MSG_WHITE_SPACES_NOT_ALLOWED");
						}
						MessageBox.Show(this, message, Pellevio.BuilderEditorResources.GetString("CAPTION_ADD_CONTROL_WIZARD"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
						textBox.Select(text.IndexOf(id), id.Length);
						textBox.Focus();
						bool result = false;
						return result;
					}
				}
				// Reached only when every ID in this box passed, so the map never holds a partly
				// valid box.
				for (int k = 0; k < ids.Length; k++)
				{
					string id = ids[k];
					this.controlIds.Add(label.Text, id);
				}
			}
			return true;
		}

		/// <summary>
		/// Linear, culture-invariant, case-insensitive search; returns the position or -1. It does
		/// not use the sort order.
		/// </summary>
		private int IndexOfId(string[] controlIDsList, string name)
		{
			for (int i = 0; i < controlIDsList.Length; i++)
			{
				if (string.Compare(name, controlIDsList[i], true, CultureInfo.InvariantCulture) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Expects arguments[0] to be the assembly and arguments[1] a string[] of control names.
		/// Earlier pairs are removed and disposed so that revisiting this step rebuilds the rows.
		/// </summary>
		void App.Forms.Templates.IRowSource.AddRow(object[] arguments)
		{
			this.assembly = (Assembly)arguments[0];
			this.controlIds.Clear();
			base.SuspendLayout();
			if (this.inputControls != null)
			{
				for (int i = 0; i < this.inputControls.Length; i++)
				{
					base.Controls.Remove(this.inputControls[i]);
					this.inputControls[i].Dispose();
				}
			}
			string[] controlNames = (string[])arguments[1];
			int count = controlNames.Length;
			// All labels share one width, taken from the longest name by character count, measured
			// in the instruction label's font, plus 10 px.
			string longestName = string.Empty;
			for (int i = 0; i < count; i++)
			{
				if (controlNames[i].Length > longestName.Length)
				{
					longestName = controlNames[i];
				}
			}
			Graphics graphics = this.instructionLabel.CreateGraphics();
			SizeF textSize = graphics.MeasureString(longestName, this.instructionLabel.Font);
			int width = (int)textSize.Width + 10;
			int height = (int)textSize.Height;
			graphics.Dispose();
			// With the label at (16,8) and height 16, rows start at top 34, left 26 and are 25 px
			// apart (34, 59, …). Each label sits 155 px right of its text box and is lowered by 20
			// minus the text height.
			int top = this.instructionLabel.Location.Y + this.instructionLabel.Size.Height + 10;
			int left = this.instructionLabel.Location.X + 10;
			this.inputControls = new Control[2 * count];
			for (int i = 0; i < count; i++)
			{
				TextBox textBox = new TextBox();
				textBox.Size = new Size(150, 20);
				textBox.Location = new Point(left, top);
				// The text box gets tab index 2i and its label 2i+1; the link follows at 2*count.
				textBox.TabIndex = 2 * i;
				Label label = new Label();
				label.Text = controlNames[i];
				label.Size = new Size(width, 20);
				label.Location = new Point(left + 150 + 5, top + 20 - height);
				label.TabIndex = 2 * i + 1;
				this.inputControls[2 * i] = textBox;
				this.inputControls[2 * i + 1] = label;
				top += 25;
			}
			// Moved below the last row, back to x = 16 in line with the instruction label.
			this.showIdsLink.Location = new Point(left - 10, top + 10);
			this.showIdsLink.TabIndex = 2 * count;
			base.Controls.AddRange(this.inputControls);
			base.ResumeLayout(true);
		}

		object[] App.Forms.Templates.IRowSource.ReadRow()
		{
			// Holds the result of the last MoveNext, including its partial fill if that call
			// failed.
			return new object[]
			{
				this.assembly,
				this.controlIds
			};
		}

		/// <summary>
		/// Built on the first call from controlsTable and sorted. Later changes to the table are
		/// not picked up.
		/// </summary>
		private string[] GetRegisteredIds()
		{
			if (this.registeredIds == null)
			{
				int count = this.controlsTable.Count;
				this.registeredIds = new string[count];
				for (int i = 0; i < count; i++)
				{
					this.registeredIds[i] = this.controlsTable[i].FullName;
				}
				Array.Sort(this.registeredIds);
			}
			return this.registeredIds;
		}

		private void OnShowIdsClick(object sender, EventArgs e)
		{
			EventHandlers.IdentifiersListForm form = new EventHandlers.IdentifiersListForm(this.GetRegisteredIds());
			// Shown modally, then disposed once it closes.
			form.ShowDialog();
			form.Dispose();
		}

		void App.Forms.Templates.IRowSource.Reset()
		{
			base.Visible = true;
			// Focuses the first text box when rows exist; before any AddRow there is nothing to
			// focus.
			if (this.inputControls != null && this.inputControls.Length > 0)
			{
				this.inputControls[0].Focus();
			}
		}

		void App.Forms.Templates.IRowSource.Close()
		{
			base.Visible = false;
		}

		string App.Forms.Templates.IRowSource.GetTitle()
		{
			return "Add control wizard [Step 3/3]";
		}

		bool App.Forms.Templates.IRowSource.IsOpen()
		{
			// Always true here; the other pages report whether their selection changed.
			return true;
		}
	}
}
namespace App.Forms.Templates
{
	/// <summary>
	/// Second wizard page: lists the full type names of the given control types as check boxes and
	/// records which are checked.
	/// </summary>
	internal class ControlListPage : Panel, IRowSource
	{
		private CheckedListBox controlsListBox;
		private Label instructionLabel;
		private Assembly assembly;
		private Type[] controlTypes;
		/// <summary>
		/// Set when the checked names differ from the previous MoveNext; nothing in this class
		/// clears it.
		/// </summary>
		private bool selectionChanged;
		private string[] selectedControls;

		public ControlListPage()
		{
			this.InitializeComponent();
			this.selectedControls = new string[0];
		}

		private void InitializeComponent()
		{
			this.controlsListBox = new CheckedListBox();
			this.instructionLabel = new Label();
			base.SuspendLayout();
			this.controlsListBox.CheckOnClick = true;
			this.controlsListBox.Location = new Point(16, 24);
			this.controlsListBox.Name = "controlsListBox";
			this.controlsListBox.Size = new Size(453, 214);
			this.controlsListBox.TabIndex = 0;
			this.instructionLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.instructionLabel.Location = new Point(16, 8);
			this.instructionLabel.Name = "label1";
			this.instructionLabel.Size = new Size(208, 16);
			this.instructionLabel.TabIndex = 1;
			this.instructionLabel.Text = "Select the controls to be added.";
			this.Controls.AddRange(new Control[]
			{
				this.instructionLabel,
				this.controlsListBox
			});
			this.Dock = DockStyle.Fill;
			this.Size = new Size(472, 243);
			this.Text = "ControlListForm";
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Needs at least one checked item. The names are compared position by position and
		/// case-sensitively with the last stored selection: ["A","B"] followed by ["A","C"], or by
		/// a different count, marks a change.
		/// </summary>
		bool IRowSource.MoveNext()
		{
			CheckedListBox.CheckedItemCollection checkedItems = this.controlsListBox.CheckedItems;
			int count = checkedItems.Count;
			bool result;
			if (count == 0)
			{
				MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_SELECT_CONTROLS"), Pellevio.BuilderEditorResources.GetString("CAPTION_ADD_CONTROL_WIZARD"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				result = false;
			}
			else
			{
				string[] selected = new string[count];
				for (int i = 0; i < count; i++)
				{
					selected[i] = (string)checkedItems[i];
				}
				if (this.selectedControls.Length == selected.Length)
				{
					for (int j = 0; j < count; j++)
					{
						if (string.Compare(this.selectedControls[j], selected[j], false, CultureInfo.InvariantCulture) != 0)
						{
							this.selectionChanged = true;
							break;
						}
					}
				}
				else
				{
					this.selectionChanged = true;
				}
				this.selectedControls = selected;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Expects the assembly and a Type[]; a null assembly throws.
		/// </summary>
		void IRowSource.AddRow(object[] arguments)
		{
			Assembly newAssembly = (Assembly)arguments[0];
			if (newAssembly == null)
			{
				throw new ArgumentNullException("parameters[0]");
			}
			// The same assembly keeps the current items and check marks, so going back and forward
			// preserves the user's choices.
			if (newAssembly == this.assembly)
			{
				return;
			}
			Type[] types = (Type[])arguments[1];
			int count = types.Length;
			string[] typeNames = new string[count];
			for (int i = 0; i < count; i++)
			{
				typeNames[i] = types[i].FullName;
			}
			// Replacing the items clears all check marks. selectedControls is kept, so the next
			// MoveNext compares against the old names.
			this.controlsListBox.Items.Clear();
			this.controlsListBox.Items.AddRange(typeNames);
			this.assembly = newAssembly;
			this.controlTypes = types;
		}

		object[] IRowSource.ReadRow()
		{
			// The string[] of checked names is what ControlIdPage.AddRow reads as arguments[1].
			return new object[]
			{
				this.assembly,
				this.selectedControls
			};
		}

		void IRowSource.Reset()
		{
			base.Visible = true;
		}

		void IRowSource.Close()
		{
			base.Visible = false;
		}

		string IRowSource.GetTitle()
		{
			return "Add control wizard [Step 2/3]";
		}

		bool IRowSource.IsOpen()
		{
			return this.selectionChanged;
		}
	}
}
namespace EventHandlers {
    /// <summary>
    /// Modal dialog listing identifiers in one column, closed by its Cancel button.
    /// </summary>
    internal class IdentifiersListForm : Form {
        private ColumnHeader idColumn;
        private ListView idListView;
        private Panel buttonPanel;
        private Button closeButton;
        private Container components = null;

        /// <summary>
        /// Disposes the component container when present; it stays null in this class.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.idListView = new ListView();
            this.idColumn = new ColumnHeader();
            this.buttonPanel = new Panel();
            this.closeButton = new Button();
            this.buttonPanel.SuspendLayout();
            base.SuspendLayout();
            this.idListView.Columns.AddRange(new ColumnHeader[]
                                         {
                                             this.idColumn
                                         });
            this.idListView.Dock = DockStyle.Fill;
            this.idListView.MultiSelect = false;
            this.idListView.Name = "list";
            this.idListView.Size = new Size(336, 301);
            this.idListView.TabIndex = 2;
            this.idListView.View = View.Details;
            this.idColumn.Text = "Control ID";
            this.idColumn.Width = 24;
            this.buttonPanel.Controls.AddRange(new Control[]
                                          {
                                              this.closeButton
                                          });
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Location = new Point(0, 269);
            this.buttonPanel.Name = "panel1";
            this.buttonPanel.Size = new Size(336, 32);
            this.buttonPanel.TabIndex = 4;
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.closeButton.Location = new Point(258, 5);
            this.closeButton.Name = "btnClose";
            this.closeButton.TabIndex = 4;
            this.closeButton.Text = "Close";
            this.AutoScaleBaseSize = new Size(5, 13);
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(336, 301);
            this.Controls.AddRange(new Control[]
                                       {
                                           this.buttonPanel,
                                           this.idListView
                                       });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IdentifiersListForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Registered controls";
            this.buttonPanel.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        public IdentifiersListForm(string[] identifiersList) {
            this.InitializeComponent();
            // -2 asks the ListView to size the column automatically, overriding the width of 24
            // set in the designer code.
            this.idListView.Columns[0].Width = -2;
            int count = identifiersList.Length;
            // An empty array shows a single placeholder row instead of an empty list.
            if (count == 0) {
                this.idListView.Items.Add(new ListViewItem("No identifiers have been registered."));
                return;
            }
            ListViewItem[] items = new ListViewItem[count];
            for (int i = 0; i < count; i++) {
                items[i] = new ListViewItem(identifiersList[i]);
            }
            // BeginUpdate/EndUpdate keep the list from repainting while the items are added.
            this.idListView.BeginUpdate();
            this.idListView.Items.AddRange(items);
            this.idListView.EndUpdate();
        }
    }
}
namespace ControlConfiguration {
    /// <summary>
    /// Pairs a page type with the argument array meant for it.
    /// </summary>
    internal struct PluginDescriptor {
        public Type PageType;
        public object[] Arguments;

        public PluginDescriptor(Type pageType, object[] args) {
            this.PageType = pageType;
            this.Arguments = args;
        }
    }
}
namespace App.Forms.Constants {
    /// <summary>
    /// First wizard page: the user picks a registered assembly or a file path, and the page loads
    /// the assembly and collects its control types.
    /// </summary>
    internal class AssemblyPickPage : Panel, App.Forms.Templates.IRowSource {
        private Label instructionLabel;
        private Button browseButton;
        private TextBox assemblyFileTextBox;
        private ListBox assemblyListBox;
        private RadioButton newAssemblyRadio;
        private RadioButton chooseAssemblyRadio;
        private OpenFileDialog openFileDialog;
        private global::ControlConfiguration.ConfigDatabase.AssembliesDataTable assembliesTable;
        private Assembly assembly;
        private Type[] controlTypes;
        private bool selectionChanged;
        /// <summary>
        /// Baselines captured in ReadRow; MoveNext compares against them to set selectionChanged.
        /// </summary>
        private int lastSelectedIndex;
        private string lastAssemblyFile;

        private void InitializeComponent() {
            this.chooseAssemblyRadio = new RadioButton();
            this.newAssemblyRadio = new RadioButton();
            this.assemblyListBox = new ListBox();
            this.assemblyFileTextBox = new TextBox();
            this.browseButton = new Button();
            this.instructionLabel = new Label();
            base.SuspendLayout();
            this.chooseAssemblyRadio.Location = new Point(16, 33);
            this.chooseAssemblyRadio.Name = "rbChooseAssembly";
            this.chooseAssemblyRadio.Size = new Size(136, 16);
            this.chooseAssemblyRadio.TabIndex = 0;
            this.chooseAssemblyRadio.Text = "Available assemblies:";
            this.chooseAssemblyRadio.CheckedChanged += new EventHandler(this.OnAssemblySourceChanged);
            this.newAssemblyRadio.Location = new Point(16, 192);
            this.newAssemblyRadio.Name = "rbNewAssembly";
            this.newAssemblyRadio.Size = new Size(56, 16);
            this.newAssemblyRadio.TabIndex = 1;
            this.newAssemblyRadio.Text = "Other";
            this.newAssemblyRadio.CheckedChanged += new EventHandler(this.OnAssemblySourceChanged);
            this.assemblyListBox.HorizontalScrollbar = true;
            this.assemblyListBox.Location = new Point(32, 49);
            this.assemblyListBox.Name = "assemblyListBox";
            this.assemblyListBox.Size = new Size(358, 134);
            this.assemblyListBox.Sorted = true;
            this.assemblyListBox.TabIndex = 3;
            this.assemblyFileTextBox.Location = new Point(32, 208);
            this.assemblyFileTextBox.Name = "txtAssemblyFile";
            this.assemblyFileTextBox.Size = new Size(358, 20);
            this.assemblyFileTextBox.TabIndex = 4;
            this.assemblyFileTextBox.Text = "";
            this.browseButton.Location = new Point(395, 206);
            this.browseButton.Name = "btnBrowse";
            this.browseButton.Size = new Size(74, 24);
            this.browseButton.TabIndex = 18;
            this.browseButton.Text = "Browse ...";
            this.browseButton.Click += new EventHandler(this.OnBrowseClick);
            this.instructionLabel.Location = new Point(16, 8);
            this.instructionLabel.Name = "label2";
            this.instructionLabel.Size = new Size(340, 16);
            this.instructionLabel.TabIndex = 19;
            this.instructionLabel.Text = "Select the assembly file that contains the controls to be added.";
            this.Controls.AddRange(new Control[]
                                       {
                                           this.instructionLabel,
                                           this.browseButton,
                                           this.assemblyFileTextBox,
                                           this.assemblyListBox,
                                           this.newAssemblyRadio,
                                           this.chooseAssemblyRadio
                                       });
            this.Size = new Size(472, 243);
            this.Text = "PickAssemblyForm";
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Fills the list with registered FullName values. The list is sorted, so indexes refer to
        /// the sorted order. With no registered assemblies, "Other" is forced on and the list
        /// option disabled. A baseline of -1 makes the first pick count as a change.
        /// </summary>
        public AssemblyPickPage(global::ControlConfiguration.ConfigDatabase.AssembliesDataTable assembliesDataTable) {
            this.InitializeComponent();
            this.openFileDialog = new OpenFileDialog();
            this.openFileDialog.Filter = "Executable files (*.dll; *.exe)|*.dll;*.exe|All files (*.*)|*.*";
            this.openFileDialog.DefaultExt = "dll";
            this.assembliesTable = assembliesDataTable;
            int count = this.assembliesTable.Count;
            string[] assemblyNames = new string[count];
            for (int i = 0; i < count; i++) {
                assemblyNames[i] = this.assembliesTable[i].FullName;
            }
            this.assemblyListBox.Items.AddRange(assemblyNames);
            if (count == 0) {
                this.newAssemblyRadio.Checked = true;
                this.chooseAssemblyRadio.Enabled = false;
            } else {
                this.chooseAssemblyRadio.Checked = true;
            }
            this.lastAssemblyFile = string.Empty;
            this.lastSelectedIndex = -1;
        }

        /// <summary>
        /// Both radio buttons raise this, keeping only the chosen source's inputs enabled.
        /// </summary>
        private void OnAssemblySourceChanged(object sender, EventArgs e) {
            this.assemblyListBox.Enabled = this.chooseAssemblyRadio.Checked;
            this.assemblyFileTextBox.Enabled = this.newAssemblyRadio.Checked;
            this.browseButton.Enabled = this.newAssemblyRadio.Checked;
        }

        private void OnBrowseClick(object sender, EventArgs e) {
            if (this.openFileDialog.ShowDialog() == DialogResult.OK) {
                this.assemblyFileTextBox.Text = this.openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Gets either a list name or a trimmed file path. A path that is already registered
        /// redirects the user to its list entry and returns false. The page then loads the assembly
        /// and accepts it only when GetControlTypes reports status -1.
        /// </summary>
        bool App.Forms.Templates.IRowSource.MoveNext() {
            string assemblyName = string.Empty;
            string assemblyFile = string.Empty;
            if (this.chooseAssemblyRadio.Checked) {
                int selectedIndex = this.assemblyListBox.SelectedIndex;
                if (selectedIndex == -1) {
                    MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_SELECT_ASSEMBLY"), Pellevio.BuilderEditorResources.GetString("CAPTION_ADD_CONTROL_WIZARD"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                assemblyName = (string)this.assemblyListBox.SelectedItem;
                if (selectedIndex != this.lastSelectedIndex) {
                    this.selectionChanged = true;
                }
            } else {
                if (this.newAssemblyRadio.Checked) {
                    assemblyFile = this.assemblyFileTextBox.Text.Trim();
                    if (assemblyFile.Length == 0) {
                        MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_SPECIFY_ASSEMBLY_LOCATION"), Pellevio.BuilderEditorResources.GetString("CAPTION_ADD_CONTROL_WIZARD"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.assemblyFileTextBox.Select();
                        return false;
                    }
                    int itemIndex;
                    if (this.IsAssemblyRegistered(assemblyFile, out itemIndex)) {
                        MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_ASSEMBLY_ALREADY_REGISTERED"), Pellevio.BuilderEditorResources.GetString("CAPTION_ADD_CONTROL_WIZARD"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        this.chooseAssemblyRadio.Checked = true;
                        this.assemblyListBox.SelectedIndex = itemIndex;
                        return false;
                    }
                    if (string.Compare(assemblyFile, this.lastAssemblyFile, false, CultureInfo.InvariantCulture) != 0) {
                        this.selectionChanged = true;
                    }
                }
            }
            try {
                bool reload;
                // When reload is set, loading again by FullName with no file is tried. If that
                // fails, the first result is kept.
                this.assembly = Helpers.AssemblyLoader.LoadAssembly(assemblyFile, assemblyName, out reload);
                if (reload) {
                    try {
                        Assembly loadedAssembly = Helpers.AssemblyLoader.LoadAssembly(string.Empty, this.assembly.FullName, out reload);
                        this.assembly = loadedAssembly;
                    } catch {
                    }
                }
            } catch (Exception ex) {
                MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_ASSEMBLY_NOT_LOADED", new object[]
                                                                              {
                                                                                  ex.Message
                                                                              }), Pellevio.BuilderEditorResources.GetString("CAPTION_ADD_CONTROL_WIZARD"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            int status;
            this.controlTypes = Helpers.AssemblyLoader.GetControlTypes(this.assembly, out status);
            // Status 0 and 1 have their own messages; any other value other than -1 returns false
            // without a message.
            if (status != -1) {
                if (status == 0) {
                    MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_ASSEMBLY_WITH_NO_EXPORTED_CONTROLS"), Pellevio.BuilderEditorResources.GetString("CAPTION_ADD_CONTROL_WIZARD"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                } else {
                    if (status == 1) {
                        MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_ASSEMBLY_WITH_NO_DERIVED_CONTROLS"), Pellevio.BuilderEditorResources.GetString("CAPTION_ADD_CONTROL_WIZARD"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                return false;
            }
            return true;
        }

        object[] App.Forms.Templates.IRowSource.ReadRow() {
            // Records the current choice as the baseline for the next change check.
            this.lastSelectedIndex = this.assemblyListBox.SelectedIndex;
            this.lastAssemblyFile = this.assemblyFileTextBox.Text;
            return new object[]
                       {
                           this.assembly,
                           this.controlTypes
                       };
        }

        /// <summary>
        /// Looks up CodeBase through a DataTable filter, with quotes doubled so "a'b.dll" becomes
        /// CodeBase = 'a''b.dll'. It returns true only if the matching row's FullName is also found
        /// in the list box, giving its index.
        /// </summary>
        private bool IsAssemblyRegistered(string path, out int itemIndex) {
            DataRow[] rows = this.assembliesTable.Select(string.Format("CodeBase = '{0}'", path.Replace("'", "''")));
            itemIndex = -1;
            if (rows != null && rows.Length > 0) {
                itemIndex = this.assemblyListBox.FindStringExact(((global::ControlConfiguration.ConfigDatabase.AssemblyEntry)rows[0]).FullName);
            }
            return itemIndex > -1;
        }

        /// <summary>
        /// This page reads no arguments; its data comes from the constructor's table and the user's
        /// input.
        /// </summary>
        void App.Forms.Templates.IRowSource.AddRow(object[] arguments) {
        }

        void App.Forms.Templates.IRowSource.Reset() {
            base.Visible = true;
        }

        void App.Forms.Templates.IRowSource.Close() {
            base.Visible = false;
        }

        string App.Forms.Templates.IRowSource.GetTitle() {
            return "Add control wizard [Step 1/3]";
        }

        bool App.Forms.Templates.IRowSource.IsOpen() {
            // Once set, selectionChanged stays true.
            return this.selectionChanged;
        }
    }
}
