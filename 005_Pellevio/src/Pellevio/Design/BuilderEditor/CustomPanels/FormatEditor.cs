namespace Pellevio.Design.BuilderEditor.CustomPanels
{
	using Pellevio.Design.BuilderEditor.CustomPanels.Utils;
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Windows.Forms;

	/// <summary>
	/// Editor page for the colors, fonts and alignment of the control's styles.
	/// </summary>
	internal sealed class FormatEditor : BuilderElementEditor
	{
		#region Inner class - StyleNode

		/// <summary>
		/// Represents a Style node in the panel tree
		/// </summary>
		private class StyleNode : System.Windows.Forms.TreeNode
		{
			#region Constructor

			/// <summary>
			/// styleName is also used as the tree node text. A null style marks a grouping node
			/// with nothing to edit.
			/// </summary>
			public StyleNode(string styleName, Style style) : base(styleName)
			{
				this.styleName = styleName;
				this.originalStyle = style;
			}

			#endregion

			#region Properties Get/Set

			#region Property - Style

			/// <summary>
			/// Gets the original underlying style
			/// </summary>
			public Style Style
			{
				get
				{
					return this.originalStyle;
				}
			}

			#endregion

			#region Property - Dirty

			/// <summary>
			/// Indicates whether this style has been modified.
			/// </summary>
			public bool IsDirty
			{
				get
				{
					return this.isDirty;
				}
			}

			/// <summary>
			/// Sets whether this style has been modified.
			/// </summary>
			public void SetDirty(bool value)
			{
				this.isDirty = value;
			}

			#endregion

			#region Property - State

			/// <summary>
			/// Returns the object model for the UI
			/// </summary>
			public StyleState State
			{
				get
				{
					return this.styleData;
				}
			}

			#endregion

			#region Property - StateLoaded

			/// <summary>
			/// Indicates whether a copy of the original object model has been
			/// successfully created.
			/// </summary>
			public bool IsStateLoaded
			{
				get
				{
					return this.isStateLoaded;
				}
			}

			#endregion

			#region Property - PendingSave

			/// <summary>
			/// Indicates whether this style has been changed in the UI and still
			/// has to be written back to the original style
			/// </summary>
			public bool IsPendingSave
			{
				get
				{
					return this.isPendingSave;
				}
			}

			/// <summary>
			/// Sets whether this style still has to be written back to the original style
			/// </summary>
			public void SetPendingSave(bool value)
			{
				this.isPendingSave = value;
			}

			#endregion

			#endregion

			#region Member Functions for building the StyleState

			/// <summary>
			/// Creates a copy of all the relevant properties it can, to temporary storage
			/// for use with the UI
			/// </summary>
			public void CreateState()
			{
				// This copies the style's values into a working state. The real style is not
				// touched again until ApplyToStyle runs.
				this.styleData = new StyleState(this.originalStyle);
				this.isStateLoaded = true;
			}

			#endregion

			#region Fields

			/// <summary>
			/// Name of this style
			/// </summary>
			private string styleName;
			/// <summary>
			/// The original style instance
			/// </summary>
			private Style originalStyle;
			/// <summary>
			/// The object model for the UI
			/// </summary>
			private StyleState styleData;
			/// <summary>
			/// Indicates whether the style has been modified
			/// </summary>
			private bool isDirty = false;
			/// <summary>
			/// Indicates whether the state has been created
			/// </summary>
			private bool isStateLoaded = false;
			/// <summary>
			/// Indicates whether the state has been changed since the last time
			/// it was written back to the style
			/// </summary>
			private bool isPendingSave = false;

			#endregion

			#region StyleState implementation

			/// <summary>
			/// A class that basically encapsulates a Style object.  This is so that the UI
			/// can be easily managed without modifying the object properties as the user is 
			/// messing with the settings.
			/// </summary>
			public class StyleState
			{
				#region Constructor and local fields

				/// <summary>
				/// Store the style used to initialize this object.
				/// </summary>
				private Style baseStyle;
				
				/// <summary>
				/// Constructor to init the object
				/// </summary>
				/// <param name="style"></param>
				public StyleState(Style style)
				{
					// backup
					this.baseStyle = style;

					// Load properties that all styles have
					FontInfo fontInfo		= style.Font;
					FontUnit fontUnit		= fontInfo.Size;
					this.bold				= fontInfo.Bold;
					this.italic				= fontInfo.Italic;
					this.fontName			= fontInfo.Name;
					this.overline			= fontInfo.Overline;
					this.strikeout			= fontInfo.Strikeout;
					this.underline			= fontInfo.Underline;
					this.fontUnitText		= null;
					if(fontUnit.IsEmpty)
					{
						this.fontSizeIndex = -1;
					}
					else
					{
						// This stores the FontSize enum value, not a combo position.
						// LoadFromStylePad turns it into a combo item, and GetFontUnit maps values
						// 2 to 10 back to the named sizes. Those three places must agree on the
						// same numbering.
						this.fontSizeIndex = (int)fontUnit.Type;
						if(fontUnit.Type == FontSize.AsUnit)
						{
							this.fontUnitText = fontUnit.Unit.ToString();
						}
					}
					// An unset color becomes an empty string here, and FromHtml on an empty string
					// gives Color.Empty again. This lets an unset color survive a load and save
					// without changes.
					this.backColorHtml		= ColorTranslator.ToHtml(style.BackColor);
					this.foreColorHtml		= ColorTranslator.ToHtml(style.ForeColor);

					// Load properties that only a few styles have
					if(style is TableItemStyle)
					{
						TableItemStyle tableStyle = (TableItemStyle)style;
						this.horizontalAlignIndex = (int)tableStyle.HorizontalAlign;
						this.verticalAlignIndex = (int)tableStyle.VerticalAlign;
						// NotSet (0) becomes -1, so LoadFromStylePad fetches no item and the combo
						// stays empty instead of showing an entry.
						if(this.verticalAlignIndex == 0/*not set*/)
						{
							this.verticalAlignIndex = -1/*display as not set*/;
						}
						this.wrapText = tableStyle.Wrap;
					}
					else
					{
						// Every style handled here must be either a TableItemStyle or a
						// TableStyle. Any other Style throws InvalidCastException at this cast.
						this.horizontalAlignIndex = (int)((TableStyle)style).HorizontalAlign;
						this.verticalAlignIndex = -1;
					}

					// set no falue vontrols
					if(this.horizontalAlignIndex == 0/*not set*/)
					{
						// This applies to both style kinds. An unset horizontal alignment loads
						// with no combo item, and ApplyToStyle then writes HorizontalAlign.NotSet
						// back.
						this.horizontalAlignIndex = -1/*display as not set*/;
					}
				}

				#endregion

				#region Member functions for storing back to the Style

				/// <summary>
				/// Copies out the properties to the original Style
				/// </summary>
				public void ApplyToStyle()
				{
					// First process the font properties
					FontInfo fontInfo			= this.baseStyle.Font;
					fontInfo.Bold					= this.bold;
					fontInfo.Italic					= this.italic;
					if(this.fontName != null)
					{
						fontInfo.Name					= this.fontName;
					}
					else
					{
						// A null name is written as an empty string, which clears the font name on
						// the style.
						fontInfo.Name					= string.Empty;
					}
					fontInfo.Overline				= this.overline;
					fontInfo.Strikeout				= this.strikeout;
					fontInfo.Underline				= this.underline;
					fontInfo.Size					= GetFontUnit();

					// Style colors
					this.baseStyle.BackColor		= ColorTranslator.FromHtml(this.backColorHtml);
					this.baseStyle.ForeColor		= ColorTranslator.FromHtml(this.foreColorHtml);

					// Get the EnumValues first
					VerticalAlign vertialAlign = VerticalAlign.NotSet;
					HorizontalAlign horizontalAlign = HorizontalAlign.NotSet;
					if(this.verticalAlignItem != null)
					{
						// The item value is an integer, so its string form is parsed as the
						// numeric value of the enum. A null item leaves the value at NotSet.
						vertialAlign = (VerticalAlign)Enum.Parse(typeof(VerticalAlign), this.verticalAlignItem.Value.ToString());
					}

					if(this.horizontalAlignItem != null)
					{
						horizontalAlign = (HorizontalAlign)Enum.Parse(typeof(HorizontalAlign), this.horizontalAlignItem.Value.ToString());
					}

					if(this.baseStyle is TableItemStyle)
					{
						TableItemStyle tableStyle = (TableItemStyle)this.baseStyle;
						tableStyle.HorizontalAlign = horizontalAlign;
						tableStyle.VerticalAlign = vertialAlign;
						tableStyle.Wrap = this.wrapText;
					}
					else
					{
						// This relies on the same rule as the constructor: a style that is not a
						// TableItemStyle must be a TableStyle, or the cast throws.
						TableStyle tableStyle = (TableStyle)this.baseStyle;
						tableStyle.HorizontalAlign = horizontalAlign;
					}

					
				}
				/// <summary>
				/// Returns a FontUnit by parsing the settings in the UI
				/// </summary>
				/// <returns></returns>
				private FontUnit GetFontUnit()
				{
					// No selected item means the size is cleared to FontUnit.Empty on the style.
					if(this.fontSizeItem == null)
					{
						return FontUnit.Empty;
					}
					else
					{ 
						// Keep this order same as in ComboItems.FontSizeItems
						int fontType = this.fontSizeItem.Value;
						// Values 2 to 10 follow the FontSize enum order (Smaller through XXLarge).
						// Any other value is treated as an explicit unit and built from
						// fontUnitText.
						if(fontType == 2)
						{
							return FontUnit.Smaller;
						}
						else if(fontType == 3)
						{
							return FontUnit.Larger;
						}
						else if(fontType == 4)
						{
							return FontUnit.XXSmall;
						}
						else if(fontType == 5)
						{
							return FontUnit.XSmall;
						}
						else if(fontType == 6)
						{
							return FontUnit.Small;
						}
						else if(fontType == 7)
						{
							return FontUnit.Medium;
						}
						else if(fontType == 8)
						{
							return FontUnit.Large;
						}
						else if(fontType == 9)
						{
							return FontUnit.XLarge;
						}
						else if(fontType == 10)
						{
							return FontUnit.XXLarge;
						}
						else 
						{
							return new FontUnit(this.fontUnitText);
						}
					}
				}
				#endregion

				#region Fields for UI

				/// <summary>
				/// Font Data
				/// </summary>
				public bool bold;
				public bool italic;
				public string fontName;
				public bool overline;
				public bool strikeout;
				public bool underline;

				/// <summary>
				/// Back/Fore Color
				/// </summary>
				public string backColorHtml;
				public string foreColorHtml;

				/// <summary>
				/// Font unit text used when the size is given as a unit
				/// </summary>
				public string fontUnitText;

				/// <summary>
				/// Wrap
				/// </summary>
				public bool wrapText;
		
				#endregion

				#region Fields to track the various models for selection

				/// <summary>
				/// Caches the models for different items selected by the user for easier dealing with
				/// selectedindex inconsistencies.
				/// </summary>
				public int fontSizeIndex;
				public int horizontalAlignIndex;
				public int verticalAlignIndex;

				public ComboItems.ComboItem fontSizeItem = null;
				public ComboItems.ComboItem horizontalAlignItem = null;
				public ComboItems.ComboItem verticalAlignItem = null;

				#endregion
				
			}

			#endregion
		}

		#endregion

		#region Events

		/// <summary>
		/// Styles Tree node was clicked. fires code to save the UI of previously selected
		/// style, and then load the UI with the newly selected one.
		/// </summary>
		private void OnStylesNodeClicked(object sender, TreeViewEventArgs e)
		{
			// Save the previous style if dirty
			if(this.currentStyleNode != null && this.currentStyleNode.State != null && this.currentStyleNode.IsDirty == true )
			{
				// The outgoing node's UI values must be copied into its state before
				// currentStyleNode is replaced, or edits made since the last switch would be lost.
				SaveToStylePad(this.currentStyleNode.State);
				// Only the dirty flag is cleared here. Pending-save stays set, so SaveStyles still
				// writes this node to its style later.
				this.currentStyleNode.SetDirty(false);
			}

			// flip the one specified
			this.currentStyleNode = (StyleNode)e.Node;
			// The "Items" group node has no style. It gets no state, and the editing panel is
			// hidden for it.
			if(this.currentStyleNode.Style != null)
			{
				if(this.currentStyleNode.IsStateLoaded == false)
				{
					this.currentStyleNode.CreateState();
				}
				LoadFromStylePad(this.currentStyleNode.State);

				// Vertical alignment and wrapping exist only on TableItemStyle, so their panel is
				// shown only for those styles.
				panelTableItemStyle.Visible = (this.currentStyleNode.Style as TableItemStyle) != null;
			}
			panelContainer.Visible = this.currentStyleNode.Style != null;		
		}
	
		/// <summary>
		/// Select the first node
		/// </summary>
		/// <param name="e"></param>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated (e);
			if(stylesTree.Nodes.Count > 0)
			{
				// Selecting the first node raises AfterSelect, which loads that style into the
				// controls when the page opens.
				stylesTree.SelectedNode = stylesTree.Nodes[0];
			}
		}

		/// <summary>
		/// Enables or disables the font unit control depending on the selected size
		/// </summary>
		private void OnFontSizeIndexChanged(object sender, EventArgs e)
		{
			// Index 10 is the unit entry of the size combo, and only that entry takes a typed
			// unit.
			this.unitFontControl.Enabled = this.cbxFontSize.SelectedIndex == 10/* unit*/;
			this.OnValueChanged(sender, e);
		}

		/// <summary>
		/// General Purpose Control Changed event handler for all controls in this panel
		/// </summary>
		protected override void OnValueChanged(object sender, EventArgs e)
		{
			// Loading a style into the controls raises the same change events. Without this guard,
			// merely viewing a style would mark it dirty and schedule a save.
			if(this.IsLoading() == false)
			{
				this.SetDirty();
				this.currentStyleNode.SetDirty(true);
				this.currentStyleNode.SetPendingSave(true);
			}
		}

		#endregion

		#region Class setup/loading and editing

		/// <summary>
		/// Cache the current style node
		/// </summary>
		private StyleNode currentStyleNode;

		/// <summary>
		/// InitializeComponent runs after base.SetComponent because the color pickers are built
		/// with this.Component.
		/// </summary>
		public override void SetComponent(System.ComponentModel.IComponent component)
		{
			base.SetComponent (component);
			this.InitializeComponent();
		}
		/// <summary>
		/// Empties out the data in the controls on this panel
		/// </summary>
		private void EmptyControls()
		{
			//
			// Reset the controls to no value modes
			//
			
			// Clear font stuff
			this.cbxFontName.SelectedIndex = -1;
			this.cbxFontSize.SelectedIndex = -1;
			this.unitFontControl.UnitTextValue = null;
			this.unitFontControl.Enabled = false;
			this.checkBold.Checked = false;
			this.checkItalic.Checked = false;
			this.checkUnderline.Checked = false;
			this.checkOverline.Checked = false;
			this.checkStrike.Checked = false;

			// Clear Colors
			this.foreColorControl.TextValue = null;
			this.backgroundColorControl.TextValue = null;

			// General Properties
			this.cbxHorizontalAlign.SelectedIndex = -1;
			this.cbxVerticalAlign.SelectedIndex = -1;
			this.checkAllowWrapping.Checked = false;
		}

		protected override void LoadComponent() 
		{
			// The tree and the combo items are filled only on the first activation, so later
			// activations do not add duplicate nodes or items.
			if(base.FirstActivate == true)
			{
				// Load empty data first
				this.EmptyControls();

				// Setup the tree
				Style[] styles = 
					{
						this.MyStyleComponent.ControlStyle, 
						this.MyStyleComponent.HeaderStyle,
						this.MyStyleComponent.FooterStyle, 
						this.MyStyleComponent.ItemStyle,
						this.MyStyleComponent.ReadOnlyItemStyle,
						this.MyStyleComponent.AddItemStyle,
						this.MyStyleComponent.EditItemStyle,
						this.MyStyleComponent.NoDataStyle,
						this.MyStyleComponent.CommandStyle,
						this.MyStyleComponent.PagerStyle,
						this.MyStyleComponent.ErrorStyle
					};

				// The names must stay in the same order as the styles array. Index i of one labels
				// index i of the other, and the loops below rely on these fixed positions.
				string[] styleNames = 
					{
						"BuilderEditor", "Header", "Footer",
						"Item", "Read-only item", "Add item", "Edit item",
						"NoData", "Command", "Pager", "Error"
					};
				
				// Add some nodes
				for(int i=0; i<=2; i++)
				{
					// These 3 don't have heirarchy
					this.stylesTree.Nodes.Add(new StyleNode(
						styleNames[i], 
						styles[i]));
					
				}

				// This group node sits at position 3 among the top-level nodes. The next loop adds
				// its children through Nodes[3], so the first loop must add exactly three nodes.
				this.stylesTree.Nodes.Add(new StyleNode(
					"Items", 
					null/* No style*/));
	
				// Styles 3 to 6 become children of "Items". SaveStyles walks child nodes, so they
				// are still written back on save.
				for(int i=3; i<=6; i++)
				{
					// these are children the the "Items" node
					this.stylesTree.Nodes[3].Nodes.Add(new StyleNode(
						styleNames[i], 
						styles[i]));
				}

				// remaining 4
				for(int i=7; i<=10; i++)
				{
					// These 4 don't have heirarchy
					this.stylesTree.Nodes.Add(new StyleNode(
						styleNames[i], 
						styles[i]));
				}

				this.cbxFontName.Items.AddRange((object[])ComboItems.FontNamesItems);

				this.cbxFontSize.Items.AddRange((object[])ComboItems.FontSizeItems);

				this.cbxHorizontalAlign.Items.AddRange((object[])ComboItems.HorizontalAlignItems);

				this.cbxVerticalAlign.Items.AddRange((object[])ComboItems.VerticalAlignItems);
			}

		}

		protected override void SaveComponent()
		{
			// Save the site that was displayed last if it is dirty
			if(this.currentStyleNode != null)
			{
				if(this.currentStyleNode.IsDirty == true)
				{
					// The visible style's latest UI values must reach its state before SaveStyles.
					// Otherwise edits made since the last node switch would not be applied.
					SaveToStylePad(this.currentStyleNode.State);
				}
			}

			// Now save all styles that have been loaded
			SaveStyles(this.stylesTree.Nodes);
		}

		/// <summary>
		/// Recursively walks the tree, writing back the styles that were changed
		/// </summary>
		/// <param name="nodes"></param>
		private void SaveStyles(IEnumerable nodes)
		{
			IEnumerator iter = nodes.GetEnumerator();
			while(iter.MoveNext() == true)
			{
				StyleNode node = (StyleNode)iter.Current;
				// Only nodes edited in the UI are written back. Styles never changed keep their
				// original values, and group nodes with no state are skipped.
				if(node.IsPendingSave == true)
				{
					// Ok, the UI changed, so save to the style
					node.State.ApplyToStyle();
					node.SetDirty(false);
					node.SetPendingSave(false);
				}

				// Process all children
				if(node.Nodes.Count > 0)
				{
					// This recursion is what reaches the item styles nested under the "Items"
					// node.
					SaveStyles(node.Nodes);
				}
			}
		}
		#endregion

		#region Loading and Saving controls

		/// <summary>
		/// Loads the selected node's styles into the UI controls.  We use a state model that is a 1:1 with the 
		/// underlying Style objects.  This helps us to manipulate the UI without having to worry about accidentally
		/// changing the style values when the UI is dealing with user input
		/// </summary>
		/// <param name="stylePad"></param>
		private void LoadFromStylePad(StyleNode.StyleState stylePad)
		{
			// Beging loading state
			this.EnterLoadingMode();

			// Clear out the controls of data
			this.EmptyControls();

			///
			/// Setup the controls
			///
			this.foreColorControl.TextValue			= stylePad.foreColorHtml;
			this.backgroundColorControl.TextValue	= stylePad.backColorHtml;
			// set the font name manually since the cbx doesn't support string values not in its list
			if(stylePad.fontName != null && stylePad.fontName.Length > 0)
			{
				// The name is set through Text so that a font not in the list is still shown.
				this.cbxFontName.Text = stylePad.fontName;
			}

			// cbxFontSize (Index is apparently inconsistent from UI to value when displayed)
			if(stylePad.fontSizeIndex > -1)
			{
				// We're doing it this way so that we get the right item back each time
				stylePad.fontSizeItem = ComboItems.FetchComboBoxTextPair(this.cbxFontSize.Items, stylePad.fontSizeIndex);
				// -2 marks the combo item as already fetched. fontSizeIndex only holds the value
				// read from the style. On later visits fontSizeItem holds whatever SaveToStylePad
				// last stored, so fetching from the index again would throw away the user's
				// pending choice.
				stylePad.fontSizeIndex = -2/*Flag as inited*/;
			}
			
			// Set the model.  This sets the selected index
			this.cbxFontSize.SelectedItem = stylePad.fontSizeItem;

			// Now update the UnitFontControl
			if(this.cbxFontSize.SelectedIndex == 10/*unit type*/)
			{
				// The unit text is shown only when the unit entry is selected. Otherwise the unit
				// control stays disabled and empty after EmptyControls.
				this.unitFontControl.UnitTextValue = stylePad.fontUnitText;
				this.unitFontControl.Enabled = true;
			}

			// Set the check boxes for the font settings
			this.checkBold.Checked = stylePad.bold;
			this.checkItalic.Checked = stylePad.italic;
			this.checkUnderline.Checked = stylePad.underline;
			this.checkOverline.Checked = stylePad.overline;
			this.checkStrike.Checked = stylePad.strikeout;
			
			// If this is a table style set up items in there
			if(stylePad.verticalAlignIndex > -1)
			{
				stylePad.verticalAlignItem = ComboItems.FetchComboBoxTextPair(this.cbxVerticalAlign.Items, stylePad.verticalAlignIndex);
				// Same -2 marker as for the font size, so a revisit keeps the vertical alignment
				// item chosen in the UI.
				stylePad.verticalAlignIndex = -2/* free*/;
			}
			this.cbxVerticalAlign.SelectedItem = stylePad.verticalAlignItem;
			if(stylePad.horizontalAlignIndex > -1)
			{
				stylePad.horizontalAlignItem = ComboItems.FetchComboBoxTextPair(this.cbxHorizontalAlign.Items, stylePad.horizontalAlignIndex);
				// Same -2 marker as for the font size, so a revisit keeps the horizontal alignment
				// item chosen in the UI.
				stylePad.horizontalAlignIndex = -2/* free*/;
			}
			this.cbxHorizontalAlign.SelectedItem = stylePad.horizontalAlignItem;
		
			this.checkAllowWrapping.Checked = stylePad.wrapText;
		
			// End Loading state
			this.ExitLoadingMode();
		}
		
		/// <summary>
		/// Stores data from the UI controls back into the style state model
		/// </summary>
		/// <param name="stylePad"></param>
		private void SaveToStylePad(StyleNode.StyleState stylePad)
		{
			///
			/// Get the values from the UI
			///
			stylePad.bold					= this.checkBold.Checked;
			stylePad.italic					= this.checkItalic.Checked;
			stylePad.underline				= this.checkUnderline.Checked;
			stylePad.overline				= this.checkOverline.Checked;
			stylePad.strikeout				= this.checkStrike.Checked;
			stylePad.backColorHtml			= this.backgroundColorControl.TextValue;
			stylePad.foreColorHtml			= this.foreColorControl.TextValue;
			// The selected list entry wins. If nothing is selected, the typed text is used after
			// trimming, so a font not in the list can still be saved.
			stylePad.fontName				= this.cbxFontName.SelectedIndex > -1 ?
				(string)this.cbxFontName.SelectedItem : ((string)this.cbxFontName.Text).Trim();
			stylePad.fontSizeItem			= (ComboItems.ComboItem)this.cbxFontSize.SelectedItem;
			// The unit text is read only when the unit entry is selected. For a named size, the
			// earlier unit text stays in the state unchanged, and GetFontUnit ignores it.
			if(this.cbxFontSize.SelectedIndex == 10/*unit*/)
			{
				stylePad.fontUnitText = this.unitFontControl.UnitTextValue;
			}
			stylePad.verticalAlignItem		= (ComboItems.ComboItem)this.cbxVerticalAlign.SelectedItem;
			stylePad.horizontalAlignItem	= (ComboItems.ComboItem)this.cbxHorizontalAlign.SelectedItem;
			stylePad.wrapText				= this.checkAllowWrapping.Checked;
		}
		#endregion

		#region Designer

		private System.Windows.Forms.Panel panelUp;
		private System.Windows.Forms.TreeView stylesTree;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Panel panelContainer;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Panel panelTableItemStyle;
		private System.Windows.Forms.CheckBox checkAllowWrapping;
		private System.Windows.Forms.Label labelVerAlign;
		private DescriptorComboBox cbxVerticalAlign;
		private DescriptorComboBox cbxHorizontalAlign;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox checkItalic;
		private System.Windows.Forms.CheckBox checkOverline;
		private System.Windows.Forms.CheckBox checkUnderline;
		private System.Windows.Forms.CheckBox checkStrike;
		private System.Windows.Forms.CheckBox checkBold;
		private BorderWidthEditor unitFontControl;
		private DescriptorComboBox cbxFontSize;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox cbxFontName;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.GroupBox groupBox1;
		private ColorPicker backgroundColorControl;
		private System.Windows.Forms.Label label13;
		private ColorPicker foreColorControl;
		private System.Windows.Forms.Label label14;

		protected override string HelpUrl 
		{
			get 
			{
				return "/UserGuide/Properties/FormatTab.html";
			}
		}

		private void InitializeComponent()
		{
			this.panelUp = new System.Windows.Forms.Panel();
			this.stylesTree = new System.Windows.Forms.TreeView();
			this.label9 = new System.Windows.Forms.Label();
			this.panelContainer = new System.Windows.Forms.Panel();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.panelTableItemStyle = new System.Windows.Forms.Panel();
			this.checkAllowWrapping = new System.Windows.Forms.CheckBox();
			this.labelVerAlign = new System.Windows.Forms.Label();
			this.cbxVerticalAlign = new DescriptorComboBox(new ComboItems.ComboItem("(Not set)", 0));
			this.cbxHorizontalAlign = new DescriptorComboBox(new ComboItems.ComboItem("(Not set)", 0));
			this.label10 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.checkItalic = new System.Windows.Forms.CheckBox();
			this.checkOverline = new System.Windows.Forms.CheckBox();
			this.checkUnderline = new System.Windows.Forms.CheckBox();
			this.checkStrike = new System.Windows.Forms.CheckBox();
			this.checkBold = new System.Windows.Forms.CheckBox();
			this.unitFontControl = new Pellevio.Design.BuilderEditor.CustomPanels.Utils.BorderWidthEditor(true, 1);
			this.cbxFontSize = new DescriptorComboBox(new ComboItems.ComboItem("(Not set)", 0));
			this.label11 = new System.Windows.Forms.Label();
			this.cbxFontName = new System.Windows.Forms.ComboBox();
			this.label12 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.backgroundColorControl = new Pellevio.Design.BuilderEditor.CustomPanels.Utils.ColorPicker(this.Component);
			this.label13 = new System.Windows.Forms.Label();
			this.foreColorControl = new Pellevio.Design.BuilderEditor.CustomPanels.Utils.ColorPicker(this.Component);
			this.label14 = new System.Windows.Forms.Label();
			this.panelUp.SuspendLayout();
			this.panelContainer.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.panelTableItemStyle.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelUp
			// 
			this.panelUp.Controls.Add(this.stylesTree);
			this.panelUp.Controls.Add(this.label9);
			this.panelUp.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelUp.Location = new System.Drawing.Point(0, 0);
			this.panelUp.Name = "panelUp";
			this.panelUp.Size = new System.Drawing.Size(488, 135);
			this.panelUp.TabIndex = 0;
			// 
			// stylesTree
			// 
			this.stylesTree.HideSelection = false;
			this.stylesTree.ImageIndex = -1;
			this.stylesTree.Location = new System.Drawing.Point(4, 14);
			this.stylesTree.Name = "stylesTree";
			this.stylesTree.SelectedImageIndex = -1;
			this.stylesTree.Size = new System.Drawing.Size(480, 120);
			this.stylesTree.TabIndex = 0;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(4, 0);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(128, 16);
			this.label9.TabIndex = 2;
			this.label9.Text = "Bui&lderEditor elements:";
			// 
			// panelContainer
			// 
			this.panelContainer.Controls.Add(this.groupBox3);
			this.panelContainer.Controls.Add(this.groupBox2);
			this.panelContainer.Controls.Add(this.groupBox1);
			this.panelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelContainer.Location = new System.Drawing.Point(0, 135);
			this.panelContainer.Name = "panelContainer";
			this.panelContainer.Size = new System.Drawing.Size(488, 223);
			this.panelContainer.TabIndex = 1;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.panelTableItemStyle);
			this.groupBox3.Controls.Add(this.cbxHorizontalAlign);
			this.groupBox3.Controls.Add(this.label10);
			this.groupBox3.Location = new System.Drawing.Point(4, 138);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(480, 78);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Alignment";
			// 
			// panelTableItemStyle
			// 
			this.panelTableItemStyle.Controls.Add(this.checkAllowWrapping);
			this.panelTableItemStyle.Controls.Add(this.labelVerAlign);
			this.panelTableItemStyle.Controls.Add(this.cbxVerticalAlign);
			this.panelTableItemStyle.Location = new System.Drawing.Point(254, 17);
			this.panelTableItemStyle.Name = "panelTableItemStyle";
			this.panelTableItemStyle.Size = new System.Drawing.Size(222, 58);
			this.panelTableItemStyle.TabIndex = 1;
			// 
			// checkAllowWrapping
			// 
			this.checkAllowWrapping.Location = new System.Drawing.Point(0, 41);
			this.checkAllowWrapping.Name = "checkAllowWrapping";
			this.checkAllowWrapping.Size = new System.Drawing.Size(150, 16);
			this.checkAllowWrapping.TabIndex = 1;
			this.checkAllowWrapping.Text = "W&rap text within cell";
			// 
			// labelVerAlign
			// 
			this.labelVerAlign.Location = new System.Drawing.Point(0, 0);
			this.labelVerAlign.Name = "labelVerAlign";
			this.labelVerAlign.Size = new System.Drawing.Size(54, 15);
			this.labelVerAlign.TabIndex = 20;
			this.labelVerAlign.Text = "&Vertical:";
			// 
			// cbxVerticalAlign
			// 
			this.cbxVerticalAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxVerticalAlign.AutoSelect = false;
			this.cbxVerticalAlign.Location = new System.Drawing.Point(0, 16);
			this.cbxVerticalAlign.Name = "cbxVerticalAlign";
			this.cbxVerticalAlign.Size = new System.Drawing.Size(216, 21);
			this.cbxVerticalAlign.TabIndex = 0;
			// 
			// cbxHorizontalAlign
			// 
			this.cbxHorizontalAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxHorizontalAlign.AutoSelect = false;
			this.cbxHorizontalAlign.Location = new System.Drawing.Point(16, 33);
			this.cbxHorizontalAlign.Name = "cbxHorizontalAlign";
			this.cbxHorizontalAlign.Size = new System.Drawing.Size(216, 21);
			this.cbxHorizontalAlign.TabIndex = 0;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(16, 17);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(150, 15);
			this.label10.TabIndex = 21;
			this.label10.Text = "&Horizontal:";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.checkItalic);
			this.groupBox2.Controls.Add(this.checkOverline);
			this.groupBox2.Controls.Add(this.checkUnderline);
			this.groupBox2.Controls.Add(this.checkStrike);
			this.groupBox2.Controls.Add(this.checkBold);
			this.groupBox2.Controls.Add(this.unitFontControl);
			this.groupBox2.Controls.Add(this.cbxFontSize);
			this.groupBox2.Controls.Add(this.label11);
			this.groupBox2.Controls.Add(this.cbxFontName);
			this.groupBox2.Controls.Add(this.label12);
			this.groupBox2.Location = new System.Drawing.Point(4, 59);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(480, 78);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Font";
			// 
			// checkItalic
			// 
			this.checkItalic.Location = new System.Drawing.Point(88, 58);
			this.checkItalic.Name = "checkItalic";
			this.checkItalic.Size = new System.Drawing.Size(56, 16);
			this.checkItalic.TabIndex = 4;
			this.checkItalic.Text = "&Italic";
			// 
			// checkOverline
			// 
			this.checkOverline.Location = new System.Drawing.Point(350, 58);
			this.checkOverline.Name = "checkOverline";
			this.checkOverline.Size = new System.Drawing.Size(72, 16);
			this.checkOverline.TabIndex = 7;
			this.checkOverline.Text = "Ov&erline";
			// 
			// checkUnderline
			// 
			this.checkUnderline.Location = new System.Drawing.Point(160, 58);
			this.checkUnderline.Name = "checkUnderline";
			this.checkUnderline.Size = new System.Drawing.Size(80, 16);
			this.checkUnderline.TabIndex = 5;
			this.checkUnderline.Text = "&Underline";
			// 
			// checkStrike
			// 
			this.checkStrike.Location = new System.Drawing.Point(254, 58);
			this.checkStrike.Name = "checkStrike";
			this.checkStrike.Size = new System.Drawing.Size(80, 16);
			this.checkStrike.TabIndex = 6;
			this.checkStrike.Text = "S&trikeout";
			// 
			// checkBold
			// 
			this.checkBold.Location = new System.Drawing.Point(16, 58);
			this.checkBold.Name = "checkBold";
			this.checkBold.Size = new System.Drawing.Size(56, 16);
			this.checkBold.TabIndex = 3;
			this.checkBold.Text = "Bo&ld";
			// 
			// unitFontControl
			// 
			this.unitFontControl.Location = new System.Drawing.Point(377, 32);
			this.unitFontControl.Name = "unitFontControl";
			this.unitFontControl.Size = new System.Drawing.Size(100, 32);
			this.unitFontControl.TabIndex = 2;
			this.unitFontControl.UnitTextValue = null;
			// 
			// cbxFontSize
			// 
			this.cbxFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxFontSize.AutoSelect = false;
			this.cbxFontSize.Location = new System.Drawing.Point(254, 32);
			this.cbxFontSize.Name = "cbxFontSize";
			this.cbxFontSize.Size = new System.Drawing.Size(120, 21);
			this.cbxFontSize.TabIndex = 1;
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(254, 16);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(58, 16);
			this.label11.TabIndex = 10;
			this.label11.Text = "&Size:";
			// 
			// cbxFontName
			// 
			this.cbxFontName.Location = new System.Drawing.Point(16, 32);
			this.cbxFontName.Name = "cbxFontName";
			this.cbxFontName.Size = new System.Drawing.Size(216, 21);
			this.cbxFontName.TabIndex = 0;
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(16, 16);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(100, 16);
			this.label12.TabIndex = 7;
			this.label12.Text = "&Name:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.backgroundColorControl);
			this.groupBox1.Controls.Add(this.label13);
			this.groupBox1.Controls.Add(this.foreColorControl);
			this.groupBox1.Controls.Add(this.label14);
			this.groupBox1.Location = new System.Drawing.Point(4, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(480, 58);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Color";
			// 
			// backgroundColorControl
			// 
			this.backgroundColorControl.Location = new System.Drawing.Point(254, 32);
			this.backgroundColorControl.Name = "backgroundColorControl";
			this.backgroundColorControl.Size = new System.Drawing.Size(200, 21);
			this.backgroundColorControl.TabIndex = 1;
			this.backgroundColorControl.TextValue = "";
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(254, 16);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(72, 16);
			this.label13.TabIndex = 5;
			this.label13.Text = "&BackColor:";
			// 
			// foreColorControl
			// 
			this.foreColorControl.Location = new System.Drawing.Point(16, 32);
			this.foreColorControl.Name = "foreColorControl";
			this.foreColorControl.Size = new System.Drawing.Size(200, 21);
			this.foreColorControl.TabIndex = 0;
			this.foreColorControl.TextValue = "";
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(16, 16);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(64, 16);
			this.label14.TabIndex = 3;
			this.label14.Text = "Fore&Color:";
			// 
			// Format
			// 
			this.ClientSize = new System.Drawing.Size(488, 358);
			this.Controls.Add(this.panelContainer);
			this.Controls.Add(this.panelUp);
			this.Name = "Format";
			this.Text = "Format";
			this.panelUp.ResumeLayout(false);
			this.panelContainer.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.panelTableItemStyle.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.Icon = new System.Drawing.Icon(GetType(), "FormatPage.ico");
			this.cbxFontSize.SelectedIndexChanged += new EventHandler(this.OnFontSizeIndexChanged);
			this.stylesTree.AfterSelect += new TreeViewEventHandler(this.OnStylesNodeClicked);
			EventHandler cheChHandler = new EventHandler(this.OnValueChanged);
			this.checkAllowWrapping.CheckedChanged += cheChHandler;
			this.checkBold.CheckedChanged += cheChHandler;
			this.checkItalic.CheckedChanged += cheChHandler;
			this.checkOverline.CheckedChanged += cheChHandler;
			this.checkStrike.CheckedChanged += cheChHandler;
			this.checkUnderline.CheckedChanged += cheChHandler;
			this.cbxFontName.SelectedIndexChanged += cheChHandler;
			this.cbxFontName.TextChanged += cheChHandler;
			this.cbxFontSize.SelectedIndexChanged += cheChHandler;
			this.cbxHorizontalAlign.SelectedIndexChanged += cheChHandler;
			this.cbxVerticalAlign.SelectedIndexChanged += cheChHandler;
			this.backgroundColorControl.AddValueChangedDelegate(cheChHandler);
			this.unitFontControl.AddValueChangedDelegate(cheChHandler);
			this.foreColorControl.AddValueChangedDelegate(cheChHandler);
			
			
			this.ResumeLayout(false);

		}
		#endregion
	}
}
