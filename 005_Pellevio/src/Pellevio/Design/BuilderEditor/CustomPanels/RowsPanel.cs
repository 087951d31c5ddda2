/*
 * Lets the user map a data source's fields to add, edit, read-only and validator controls, and
 * rebuilds the three HTML table templates that hold those controls. Loading reads column schema
 * (cached per table name), turns the editor's rows into field descriptors, and has each template
 * builder parse its stored template and copy titles, controls and cell attributes back onto those
 * descriptors. Saving passes the same descriptor array to the edit, add and read-only builders in
 * turn. Each builder asks every field for its row HTML, and the field creates and persists
 * controls through handlers the builder registers. The resulting table text is HTML-decoded and
 * parsed into a template, and rows with at least one chosen control are written back to the
 * editor. SetComponent must run first, because it creates the settings object, the column cache
 * and the UI that later calls use.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Globalization;
using Pellevio.Design.BuilderEditor.CustomPanels.Utils;
using Pellevio.BuilderEditor;
using Helpers;
using App.Forms.Constants;
using Compatibility;
using ListViewControls;
using FormatTemplate = Compatibility.ValidatorDefinition;
using RowFormat = Compatibility.ValidationRow;
using HtmlProperty = EventHandlers.ExpressionEntry;
using EventHandlers;
using Control = System.Web.UI.Control;
using AttributeCollection = System.Web.UI.AttributeCollection;

namespace Pellevio.Design.BuilderEditor.CustomPanels
{
	/// <summary>
	/// Keeps one builder per template kind plus a column cache keyed by table name; the builders
	/// are recreated whenever the loaded table changes or the schema is refreshed.
	/// </summary>
	internal class RowsPanel : BuilderElementEditor
	{
		#region Nested classes.

		/// <summary>
		/// Works in two directions: FillTable reads a parsed template table into field descriptors,
		/// and BuildTemplate writes descriptors back out as table HTML. Subclasses choose the
		/// template kind, the column count, which editor rows take part, and how each cell maps to
		/// controls. HTML rows are paired with editor rows by position, counting only the rows that
		/// ShouldIncludeRow accepts.
		/// </summary>
		public abstract class TemplateBuilderBase
		{
			// HTML code corresponding to this template.
			private HtmlTable		_htmlTable;
			
			// The owner of this template builder.
			private readonly BaseBuilderEditor _builderEditor;

			// Creates and registers the controls of the template.
			private ControlInstantiator	_instantiator;

			// Object that provides access to configuration parameters of the editor.
			private readonly SettingsWrapper _beConfigManager;

			/// <summary>
			/// Shared buffer for control markup; OnPersistControl copies its text out and empties
			/// it after every control.
			/// </summary>
			private StringWriter	_persistWriter;
			/// <summary>
			/// Fetched once from the owner's site on first use, then reused.
			/// </summary>
			private IDesignerHost	_designerHost;
			/// <summary>
			/// Single writer reused by RenderAttributes, which empties its buffer after each call.
			/// </summary>
			private HtmlTextWriter	_htmlWriter;

			#region Abstract members.

			/// <summary>
			/// Passed to FieldDescriptor.BuildTemplate so each field knows which row shape to
			/// produce.
			/// </summary>
			protected abstract TemplateKind GetTemplateKind();

			// Number of columns in model row.
			protected abstract int GetColumnCount();

			// Name of the template built by this class.
			public abstract string GetTemplateName();

			/// <summary>
			/// Reads the second cell of a model row, the one holding the data control.
			/// </summary>
			protected abstract void PopulateControls(
				HtmlTableCell tableCell, BuilderEditorRow row, SourceDestinControl.FieldDescriptor field);

			// If display the value exactly as the user html code is..
			protected abstract bool UsesTextValue();

			/// <summary>
			/// When true, every row is built with validator markup in mind; BuildTemplate evaluates
			/// it once for the whole field set.
			/// </summary>
			protected abstract bool HasValidatorControls(SourceDestinControl.FieldDescriptor[] fields);

			/// <summary>
			/// Also evaluated once per build and passed to each field's BuildTemplate.
			/// </summary>
			protected abstract bool RequiresValidation(SourceDestinControl.FieldDescriptor[] fields);

			/// <summary>
			/// Decides whether BuildTemplate appends runat=server to the outer table tag when it is
			/// not already present.
			/// </summary>
			protected abstract bool AddsRunatServer();

			#endregion

			// Constructor.
			public TemplateBuilderBase(string htmlCode, BaseBuilderEditor baseBuilderEditor, SettingsWrapper beConfigManager)
			{
				// The owner has to be stored before parsing, because ParseTemplateTable reaches
				// the designer host through _builderEditor.Site.
				this._builderEditor = baseBuilderEditor;
				this._beConfigManager = beConfigManager;

				// Parse HTML code.
				this._htmlTable = ParseTemplateTable(htmlCode);
			}

			#region Properties.

			/// <summary>
			/// Created on first use and kept for the builder's lifetime, so every persisted control
			/// goes through the same StringBuilder.
			/// </summary>
			private StringWriter PersistWriter
			{
				get
				{
					if (_persistWriter==null)
					{
						StringBuilder sb = new StringBuilder();
						_persistWriter = new StringWriter(sb);
					}
					return _persistWriter;
				}
			}

			/// <summary>
			/// The HtmlTextWriter wraps a StringWriter so RenderAttributes can read the rendered
			/// text back through InnerWriter.
			/// </summary>
			private HtmlTextWriter HtmlWriter
			{
				get
				{
					if (_htmlWriter==null)
					{
						// HTML text writer to be used to serialize attributes
						StringBuilder sb			= new StringBuilder();
						StringWriter  sw			= new StringWriter(sb);
						_htmlWriter					= new HtmlTextWriter(sw);
					}
					return _htmlWriter;
				}
			}

			/// <summary>
			/// Cached after the first lookup so that parsing and persisting share one host.
			/// </summary>
			private IDesignerHost DesignerHost
			{
				get
				{
					if (_designerHost==null)
						_designerHost = (IDesignerHost)_builderEditor.Site.GetService(typeof(IDesignerHost));
					return _designerHost;
				}
			}

			protected SettingsWrapper ConfigManager
			{
				get { return _beConfigManager; }
			}

			/// <summary>
			/// {0} takes the attribute text and {1} the concatenated rows; for example attributes `
			/// border="0"` and rows "&lt;tr&gt;…&lt;/tr&gt;" give "&lt;table
			/// border="0"&gt;&lt;tr&gt;…&lt;/tr&gt;&lt;/table&gt;".
			/// </summary>
			private string OuterTemplate
			{
				get { return "<table {0}>{1}</table>"; }
			}

			#endregion
			
			/// <summary>
			/// Default keeps every row; FillTable advances its HTML row index only for rows this
			/// accepts, so an override changes which HTML row each editor row reads.
			/// </summary>
			protected virtual bool ShouldIncludeRow(BuilderEditorRow row)
			{
				return true;
			}

			// Reads the title of the row from the first cell, if the row has no title yet.
			protected virtual void ConfigureCell(
				HtmlTableCell tableCell, BuilderEditorRow row, SourceDestinControl.FieldDescriptor field)
			{
				// A title already set on the field is kept; the cell is only read for blank
				// titles.
				if (!StringHelper.IsNullOrBlank(field.Title)) return;

				// Read-only templates take the trimmed cell text as it is; the other kinds strip a
				// marker span first.
				if (this.UsesTextValue())
					field.Title = (tableCell.InnerText==null)?
						string.Empty:tableCell.InnerText.Trim();
				else
				{
					// A blank or null cell text gives an empty title rather than leaving the title
					// null.
					if (StringHelper.IsNullOrBlank(tableCell.InnerText)) 
					{
						field.Title = string.Empty;
					}
					else
					{
						// Matches a span whose only content is a single asterisk, in any case.
						// "Name <span class=x>*</span>" becomes "Name".
						Regex varRegex	= new Regex("<span[^>]*>\\*</span>",RegexOptions.IgnoreCase);
						Match varMatch  = varRegex.Match(tableCell.InnerText);
						if (varMatch.Success)
						{
							// Replace removes every such span, not only the first match found
							// above.
							field.Title = varRegex.Replace(
								tableCell.InnerText,string.Empty).Trim();
						}
						else
							field.Title = tableCell.InnerText.Trim();
					}
				}
			}

			// Reads the cells of a model row.
			protected virtual void ConfigureCells(
				HtmlTableCellCollection tableCells, BuilderEditorRow row, SourceDestinControl.FieldDescriptor field)
			{
				// Only the first two cells are handled here; ValidatedTemplateBuilder reads a
				// third cell for the validator.
				int countCells = tableCells.Count;

				if (countCells>0)
					ConfigureCell(tableCells[0],row, field);

				if (countCells>1)
					PopulateControls(tableCells[1], row, field);
			}

			// Reads the HTML code of this template into the given fields.
			public void FillTable( IDictionary htmlValues)
			{
				// Verification of nulls cannot be done during the construction of the class.
				if (this._htmlTable==null) 
					return;

				// An empty parsed table leaves all fields as they were.
				int htmlRowsCount	= this._htmlTable.Rows.Count;
				if (htmlRowsCount==0) 
					return;

				// Index into the HTML rows; it moves only with editor rows that pass
				// ShouldIncludeRow.
				int iRowProps = 0;

				// Example: editor rows A, B, C where B is excluded pairs A with HTML row 0 and C
				// with HTML row 1. With only one HTML row, C is never read.
				foreach(BuilderEditorRow builderEditorRow in this._builderEditor.Rows) 
				{
					if (!this.ShouldIncludeRow(builderEditorRow)) 
						continue;

					// Extra editor rows beyond the HTML rows are left unfilled.
					if (iRowProps>=htmlRowsCount)
						break;

					HtmlTableCellCollection tableCells = this._htmlTable.Rows[iRowProps].Cells;
					// The shared descriptor map is keyed by field name, so every builder writes
					// into the same descriptor for a given row.
					SourceDestinControl.FieldDescriptor field = (SourceDestinControl.FieldDescriptor)htmlValues[builderEditorRow.FieldName];
					
					// A row with no descriptor or no cells is skipped but still consumes its HTML
					// row, so the pairing of later rows is unchanged.
					if ((tableCells.Count>0) && (field!=null))
						ConfigureCells(tableCells, builderEditorRow, field);

					iRowProps ++;
				}
			}
			
			// Builds the HTML code of this template for the given fields.
			public virtual string BuildTemplate(SourceDestinControl.FieldDescriptor[] fields, FormatTemplate format,
												bool applyFormat, bool force, bool refreshOnly)
			{
				// No rows needed.
				if (fields.Length==0) return string.Empty;

				// Return value
				string htmlTable = string.Empty;
		
				// The format's table attributes are used only when applyFormat is true; otherwise
				// they are replaced below by the parsed table's own attributes.
				string outerFormat			= format.Table;
				RowFormat rowFormat			= format.Row;

				// Reuses one instantiator per builder. Its control list is sized for the worst
				// case, e.g. 4 fields × 3 columns = 12, and must be set up before any AddControl
				// call.
				ControlInstantiator instantiator = GetControlInstantiator();
				instantiator.InitializeControlList(fields.Length * this.GetColumnCount());
			
				// Both handlers route back to this builder, so a field creates and persists
				// controls through this builder's instantiator and designer host.
				SourceDestinControl.FieldDescriptor.CreateControlHandler createHandler =
					new SourceDestinControl.FieldDescriptor.CreateControlHandler(this.OnCreateControl);
				SourceDestinControl.FieldDescriptor.PersistControlHandler persistHandler =
					new SourceDestinControl.FieldDescriptor.PersistControlHandler(this.OnPersistControl);

				// Computed over all fields at once and passed unchanged to every row.
				bool hasValidators		= HasValidatorControls(fields);
				bool requiresValidation	= RequiresValidation(fields);

				try
				{
					for(int i=0;i<fields.Length;i++) 
					{
						SourceDestinControl.FieldDescriptor field = fields[i];
	
						// The same descriptors are passed to all three builders in turn during a
						// save, so each builder attaches its handlers only for the length of one
						// field's build.
						field.RegisterHandler(createHandler);
						field.RegisterHandler(persistHandler);

						// New fields are always formatted, even when the caller asked to keep
						// existing formatting.
						bool rowApplyFormat = applyFormat;
						if(field.IsNew)
							rowApplyFormat = true;
					
						htmlTable += field.BuildTemplate(
							this.GetTemplateKind(), rowFormat, rowApplyFormat,
							hasValidators, force, refreshOnly, requiresValidation);

						// Detaching here keeps the next builder's handlers as the only ones
						// attached to the field.
						field.UnregisterHandler(createHandler);
						field.UnregisterHandler(persistHandler);
					}

					// When no field produced markup the result stays empty, and BuildHtmlTable
					// turns that into a null template.
					if (htmlTable.Length>0)
					{
						// Keeps the attributes of the table parsed at load time; with no parsed
						// table the outer tag gets no attributes.
						if (!applyFormat)
							outerFormat = (this._htmlTable==null)?
								string.Empty:RenderAttributes(this._htmlTable.Attributes);
						
						// Avoids writing runat twice when the parsed attributes already carry it,
						// as ParseTemplateTable adds it to tables that had it.
						if (!WasRunatRequested(outerFormat) && this.AddsRunatServer())
							outerFormat += " runat=server";
								
						// Wrapping happens only after every row is built, so the attribute text
						// and row text are combined in one Format call.
						htmlTable = string.Format(this.OuterTemplate, outerFormat, htmlTable);
					}
				}
				finally
				{
					// Runs even when a field fails, so the controls registered during this build
					// are always taken back out of the designer container.
					instantiator.RemoveCreatedControls();
				}
				return htmlTable;
			}

			/// <summary>
			/// Case-insensitive; the closing double quote is required, so it matches runat="server"
			/// and runat=server" but not an unquoted runat=server.
			/// </summary>
			private bool WasRunatRequested(string runatText)
			{
				Regex regex = new Regex(
					"runat\\s*=\\s*[\"]?server[\"]",
					RegexOptions.IgnoreCase);
				Match runatMatch = regex.Match(runatText);
				return runatMatch.Success;
			}

			// Converts string HTML code into an actual tree of HTML controls.
			public HtmlTable ParseTemplateTable(string htmlCode)
			{
				// Null verification.
				if (htmlCode==null || htmlCode.Trim().Length == 0)
					return null;
			
				// Detects a table tag already marked runat=server anywhere in the text; the quotes
				// around server are optional here.
				const string htmlTableBeginRegExp	= @"\s*<table[^>]*runat\s*=\s*[""]?server[""]?";
				// Fallback that captures the attributes of the first table tag so runat=server can
				// be inserted into it.
				const string htmlTableBeginOrdinaryRegExp = @"\s*<table(?<tableAttributes>[^>]*)>";
				Regex rtableRunat = new Regex(htmlTableBeginRegExp  ,RegexOptions.IgnoreCase);
				Regex rtable	 = new Regex(htmlTableBeginOrdinaryRegExp  ,RegexOptions.IgnoreCase);
				// Stays true only when the original markup already had runat=server, so that
				// attribute can be restored on the parsed table.
				bool tableRunat = true;
				bool tableFound = true;
				Match mtable = rtableRunat.Match(htmlCode);
				if (!mtable.Success)
				{
					// Example: "<table border=0>" is rewritten to "<table border=0 runat=server>";
					// the count of 1 touches only the first table tag. This is needed so the
					// parser returns an HtmlTable rather than literal text.
					mtable	 = rtable.Match(htmlCode);

					if (mtable.Success)
					{
						tableRunat	 = false;
						string attr	 = mtable.Result("${tableAttributes}");
						htmlCode	 = rtable.Replace(htmlCode,
												String.Format("<table{0} runat=server>",attr),1);
					}
					else
						tableFound = false;
				}

				// Return value.
				HtmlTable htmlTable = null;

				// Text without any table tag yields no table, and FillTable then leaves the fields
				// untouched.
				if (!tableFound)
					return null;

				try
				{
					// The cast yields null when the parsed root is not an HtmlTable.
					htmlTable = ControlParser.ParseControl(this.DesignerHost,htmlCode) as HtmlTable;
				}
				catch(Exception ex)
				{
					// Parse errors are shown to the user and reported as no table, so loading the
					// tab carries on.
					MessageBox.Show(
						BuilderEditorResources.GetString("EX_PARSING_TEMPLATE", new object[] {this.GetTemplateName(), ex.Message}),
						BuilderEditorResources.GetString("CAPTION_ROWS_TAB"),
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}

				// Puts runat back in the attribute list so RenderAttributes reproduces it when the
				// template is rebuilt without reformatting.
				if (tableRunat && htmlTable!=null)
					htmlTable.Attributes.Add("runat" , "server");
				return htmlTable;
			}

			/// <summary>
			/// Created once per builder and reused across saves. It throws when the site offers no
			/// INameCreationService, because AddControl needs it to name controls.
			/// </summary>
			private ControlInstantiator GetControlInstantiator()
			{
				if (_instantiator==null)
				{
					INameCreationService nameService = (INameCreationService)_builderEditor.Site.GetService(
						typeof(INameCreationService));
					if (nameService==null)
						throw new Exception(BuilderEditorResources.GetString("EX_INAMECREATIONSERVICE_NULL"));
					_instantiator = new ControlInstantiator(
						_beConfigManager.ToDictionary(), this.DesignerHost.Container, nameService);
				}
				return _instantiator;
			}

			/// <summary>
			/// AttributeCollection.Render writes each attribute as text with a leading space, e.g.
			/// ` width="100%" border="0"`; the buffer is then emptied so the next call starts
			/// blank.
			/// </summary>
			protected string RenderAttributes(AttributeCollection attribs)
			{
				HtmlTextWriter htmlwr = this.HtmlWriter;
				attribs.AddAttributes(htmlwr);
				attribs.Render(htmlwr);
				StringWriter strWr = (StringWriter)htmlwr.InnerWriter;
				string attr = strWr.ToString();
				// Clear as it will be reused.
				strWr.GetStringBuilder().Length = 0;

				return attr;
			}

			#region Controls registration/search.

			// Search a control through all controls within a collection.
			protected Control FindControlByType(System.Web.UI.ControlCollection cc, Type type,
												ControlMatchMode comparison)
			{
				// Controls collection must have at least one control.
				if (cc.Count==0) return null;

				Control rootCtrl = cc[0];
				Type firstCtrlType = rootCtrl.GetType();
				
				Type baseCtrlType = firstCtrlType.Assembly.GetType(type.ToString(), false);
				if(baseCtrlType==null)
					baseCtrlType = type;

				for (int i=1;i<cc.Count;i++)
				{
					Control ctrl = cc[i];
					Type ctrlType = ctrl.GetType();
					switch(comparison) 
					{
					case ControlMatchMode.Distinct:
						// Compares Type objects by reference, so only an exact type match counts
						// as the same.
						if (!ReferenceEquals(baseCtrlType, ctrlType)) return ctrl;
						break;
					case ControlMatchMode.SubClass:
						if (ctrlType.IsSubclassOf(baseCtrlType)) return ctrl;
						break;
					}
				}

				return rootCtrl;
			}

			/// <summary>
			/// Case-sensitive, culture-invariant comparison on direct children only; returns the
			/// first match or null.
			/// </summary>
			protected Control FindControlById(System.Web.UI.ControlCollection cc, string id)
			{
				foreach(Control control in cc)
				{
					if (String.Compare(control.ID, id, false,
									   CultureInfo.InvariantCulture)==0)
						return control;
				}
				return null;
			}

			#endregion Controls registration/search.

			// Persists a control of the template into HTML code.
			private void OnPersistControl(object sender, SourceDestinControl.FieldDescriptor.PersistControlEventArgs e)
			{
				try
				{
					ControlPersister.PersistControl(this.PersistWriter, e.Control, this.DesignerHost);
					e.Html = this.PersistWriter.GetStringBuilder().ToString();
					this.PersistWriter.GetStringBuilder().Length = 0;
				}
				catch(Exception ex)
				{
					throw new Exception(BuilderEditorResources.GetString("EX_CANNOT_PERSIST_CONTROL", new object[] {ex.Message}), ex);
				}

				// A control persisted with its full type name has no registered tag prefix.
				if (e.Html.IndexOf(e.Control.GetType().ToString())==1)
					throw new Exception(BuilderEditorResources.GetString("EX_MISSING_REGISTER_DIRECTIVE",
						new object[] {e.Control.GetType().ToString()}));
			}

			// Creates a control of the template, or refreshes its properties.
			private void OnCreateControl(object sender, SourceDestinControl.FieldDescriptor.CreateControlEventArgs e)
			{
				ControlInstantiator instantiator = GetControlInstantiator();
				if (e.Control==null)
				{
					e.Control = instantiator.CreateControl(e.ControlType);
					instantiator.ApplyProperties(e.Control, e.FormattedValues, e.ControlType,
						_beConfigManager.GetRegularProperties(e.ControlId),
						_beConfigManager.GetHtmlProperties(e.ControlId));
				}
				else if (e.Refresh)
					instantiator.ApplyProperties(e.Control, e.FormattedValues, e.ControlType,
						_beConfigManager.GetRegularProperties(e.ControlId),
						_beConfigManager.GetHtmlProperties(e.ControlId));

				GetControlInstantiator().AddControl(e.Control);
			}

			// Creates the controls of a template and registers them in the designer container.
			private class ControlInstantiator
			{
				// Cache of property descriptors. Key is the control type.
				private	readonly HybridDictionary _propertyCache;

				// Cache of type converters. Key is the property type.
				private	readonly HybridDictionary _converterCache;

				/// <summary>
				/// Designer container that controls are added to for the duration of one build.
				/// </summary>
				private	readonly IContainer _container;
				private	readonly INameCreationService _nameService;
				private	ComponentCollection _components;
				/// <summary>
				/// Controls added during the current build; RemoveCreatedControls sets it to null,
				/// and InitializeControlList must run again before the next AddControl.
				/// </summary>
				private	IList _controlsContainer;
				/// <summary>
				/// Configuration values that replace a property value when the whole value matches
				/// one of the keys.
				/// </summary>
				private	IDictionary _presentationValues;

				public ControlInstantiator(
					IDictionary presentationValues, IContainer container,
					INameCreationService nameService)
				{
					this._presentationValues		= presentationValues;
					this._nameService				= nameService;
					this._container					= container;
					this._converterCache			= new HybridDictionary(true);
					this._propertyCache				= new HybridDictionary(true);
				}

				public void InitializeControlList(int size)
				{
					_controlsContainer = new ArrayList(size);
				}

				private ComponentCollection Components
				{
					get
					{
						// Read afresh each time: the container hands out a copy, which misses the
						// components added after it.
						_components = _container.Components;
						return _components;
					}
				}

				/// <summary>
				/// Keeps the control's ID only when it is non-empty, valid for the name service and
				/// not already used in the container; otherwise it generates a fresh name and
				/// writes it back to the control. Example: two controls both with ID "txtName"
				/// leave the second renamed. The returned ID is the one used for registration.
				/// </summary>
				public string AddControl(Control control)
				{
					string id = control.ID;
					if( id==null || id.Length==0 || 
						!_nameService.IsValidName(id) || 
						this.Components[id]!=null)
					{
						id = _nameService.CreateName(_container, control.GetType());
						control.ID = id;
					}

					_container.Add(control, id);
					_controlsContainer.Add(control);
					return id;
				}

				/// <summary>
				/// Takes every control from this build back out of the designer container.
				/// </summary>
				public void RemoveCreatedControls()
				{
					foreach(Control control in _controlsContainer)
						_container.Remove(control);
					_controlsContainer = null;
				}

				/// <summary>
				/// Plain text replacement for each key in dictionary order, so a later key also
				/// sees the text produced by earlier ones. Example: {"{name}": "City"} turns
				/// "Bind({name})" into "Bind(City)". Keys and values must be strings.
				/// </summary>
				private string ReplaceParams(IDictionary pairs, string s)
				{
					string code = s;
					ICollection keys = pairs.Keys;
					foreach (string key in keys)
						code = code.Replace(key,(string)pairs[key]);
					return code;
				}

				/// <summary>
				/// Whole-value lookup: a value that is not a key is returned unchanged.
				/// </summary>
				private string SubstitutePresentation(string s)
				{
					if (_presentationValues.Contains(s)==true)
						return (string)_presentationValues[s];
					return s;
				}

				/// <summary>
				/// Uses the type's parameterless constructor by full name within its own assembly;
				/// a null result becomes an exception naming the type and assembly.
				/// </summary>
				public Control CreateControl(Type type)
				{
					string typeName = type.ToString();
					object ctrl = type.Assembly.CreateInstance(typeName);
					if (ctrl==null) throw new Exception(BuilderEditorResources.GetString("EX_TYPE_NOT_FOUND_IN_ASSEMBLY", new object[] {typeName, type.Assembly.FullName}));
					return (Control)ctrl;
				}

				/// <summary>
				/// Nothing is done when both property lists are empty. Property descriptors are
				/// cached per type name from the first control of that type. Each value first goes
				/// through the presentation lookup and then parameter replacement, so a configured
				/// value may itself contain parameters. Regular properties must exist on the
				/// control (case-sensitive). Expressions become data bindings; other values are
				/// converted from string with the property type's converter. HTML properties become
				/// bindings typed as string or plain attributes set through IAttributeAccessor.
				/// </summary>
				public void ApplyProperties(
					Control control, IDictionary formattedValues, Type type,
					HtmlProperty[] regularProperties, HtmlProperty[] htmlProperties)
				{
					string key = type.ToString();
					if (regularProperties.Length == 0 && htmlProperties.Length == 0)
						return;

					PropertyDescriptorCollection props = null;

					if (_propertyCache.Contains(key))
						props = (PropertyDescriptorCollection)_propertyCache[key];
					else
					{
						props = TypeDescriptor.GetProperties(control);
						_propertyCache.Add(key, props);
					}

					foreach(HtmlProperty prop in regularProperties)
					{
						// A configured property missing from the control stops the build with an
						// error naming the type and property.
						PropertyDescriptor propDesc = props.Find(prop.Name,false);
						if (propDesc==null)
							throw new Exception(BuilderEditorResources.GetString("EX_PROPERTY_NOT_FOUND", new object[] {key,prop.Name}));

						string val = this.ReplaceParams(formattedValues,this.SubstitutePresentation(prop.Value));

						if (prop.IsExpression)
						{
							SetDataBinding(control,val,propDesc.Name,propDesc.PropertyType);
						}
						else
						{
							Type propType	 = propDesc.PropertyType;
							string propTypeName = propType.ToString();
							TypeConverter tc;
							// Converters are cached by the property's type name, shared across all
							// controls this instantiator configures.
							if (_converterCache.Contains(propTypeName)) 
								tc = (TypeConverter)_converterCache[propTypeName];
							else  
							{
								tc = TypeDescriptor.GetConverter(propType);
								_converterCache.Add(propTypeName,tc);
							}
		
							try 
							{
								if(tc==null)
									propDesc.SetValue(control,val);
								else
									propDesc.SetValue(control,tc.ConvertFromString(val));
							}
							catch (Exception ex)
							{
								// Conversion or assignment failures are rethrown with the value,
								// display name, control type and original message.
								throw new Exception(BuilderEditorResources.GetString("EX_INVALID_PROPERTY_VALUE", new object[] {val, propDesc.DisplayName, key, ex.Message}));
							}
						}
					}

					Type strType = typeof(string);
					IAttributeAccessor attrAcc = null;

					foreach(HtmlProperty prop in htmlProperties)
					{
						string val = this.ReplaceParams(formattedValues,this.SubstitutePresentation(prop.Value));

						if (prop.IsExpression)
						{
							SetDataBinding(control,val,prop.Name,strType);
						}
						else
						{
							// The interface check is done once, on the first plain HTML property,
							// and only then.
							if (attrAcc==null)
							{
								attrAcc = control as IAttributeAccessor;
								if (attrAcc==null)
									throw new Exception(BuilderEditorResources.GetString("EX_IATTRIBUTEACCESSOR_NOT_IMPLEMENTED"));
							}

							attrAcc.SetAttribute(prop.Name,val);
						}
					}
				}

				/// <summary>
				/// Updates the expression of an existing binding for the property or adds a new
				/// one; controls without IDataBindingsAccessor cause an ArgumentException.
				/// </summary>
				private void SetDataBinding(object control, string bindingExpression,
											string propName, Type propType)
				{
					IDataBindingsAccessor dataBindAcc;
					dataBindAcc = control as IDataBindingsAccessor;
					if (dataBindAcc==null) 
						throw new ArgumentException(BuilderEditorResources.GetString("EX_IDATABINDINGACCESSOR_NOT_IMPLEMENTED"),"control");

					DataBindingCollection dataBindings = dataBindAcc.DataBindings;
					DataBinding db = dataBindings[propName];
					if (db==null)
						dataBindings.Add(new DataBinding(propName,propType,bindingExpression));
					else
						db.Expression = bindingExpression; 
				}
			}
		}


		// Template builder for a table with a validator column.
		public abstract class ValidatedTemplateBuilder: TemplateBuilderBase
		{
			/// <summary>
			/// Filled on first read with BaseValidator; PopulateControls subclasses search
			/// validator cells for controls deriving from it.
			/// </summary>
			private Type _controlToValidateType;

			protected abstract void ConfigureValidatorCell(
				HtmlTableCell tableCell, BuilderEditorRow row, SourceDestinControl.FieldDescriptor field);

			public ValidatedTemplateBuilder(string htmlCode, BaseBuilderEditor baseBuilderEditor, SettingsWrapper beConfigManager) : base(htmlCode, baseBuilderEditor, beConfigManager)
			{
			}

			protected Type ControlToValidateType
			{
				get
				{
					if (_controlToValidateType==null)
						_controlToValidateType = typeof(System.Web.UI.WebControls.BaseValidator);
					return _controlToValidateType;
				}
			}

			// Returns number of columns.
			protected override int GetColumnCount()
			{
				// Three columns: title, data control and validator.
				return 3;
			}

			/// <summary>
			/// The cell count is taken before the base call. If a row has more than three cells,
			/// the cell at index 2 is removed once. Example: [title, control, extra, validator]
			/// becomes [title, control, validator], so the validator is read from index 2. A row
			/// with five cells still keeps four.
			/// </summary>
			protected override void ConfigureCells(HtmlTableCellCollection tableCells, BuilderEditorRow row, SourceDestinControl.FieldDescriptor field)
			{
				int countCells = tableCells.Count;

				base.ConfigureCells(tableCells, row, field);
	
				if (countCells > this.GetColumnCount()) 
					tableCells.RemoveAt(2);

				countCells = tableCells.Count;

				if (countCells > 2)
					ConfigureValidatorCell(tableCells[2],row, field);
			}

			/// <summary>
			/// True as soon as any field has a validator descriptor; false for an empty array.
			/// </summary>
			protected override bool HasValidatorControls(SourceDestinControl.FieldDescriptor[] fields)
			{
				for (int i=0;i<fields.Length;i++)
				{
					if (fields[i].ValidatorControl!=null)
						return true;
				}
				return false;
			}

			/// <summary>
			/// A field needs validation when it is required or carries a non-blank validation
			/// expression; one such field is enough.
			/// </summary>
			protected override bool RequiresValidation(SourceDestinControl.FieldDescriptor[] fields)
			{
				foreach (SourceDestinControl.FieldDescriptor field in fields)
				{
					if (!field.AllowNull || !StringHelper.IsNullOrBlank(field.ValidationExpression))
						return true;
				}
				return false;
			}
		}

		// Add rows.
		public class AddItemTemplateBuilder: ValidatedTemplateBuilder
		{
			/// <summary>
			/// Parsing of the add template happens in the base constructor.
			/// </summary>
			public AddItemTemplateBuilder(string htmlCode, BaseBuilderEditor baseBuilderEditor, SettingsWrapper beConfigManager) : base(htmlCode, baseBuilderEditor, beConfigManager)
			{
			}

			protected override bool UsesTextValue()
			{
				return false;
			}

			protected override TemplateKind GetTemplateKind()
			{
				return TemplateKind.Add;
			}

			protected override bool ShouldIncludeRow(BuilderEditorRow row)
			{
				// A row joins the add template when it names an add control or control id, or has
				// an add property. Example: only AddProperty set → included; all three blank →
				// excluded.
				return !(StringHelper.IsNullOrBlank(row.AddControl) && StringHelper.IsNullOrBlank(row.AddControlId)) || !StringHelper.IsNullOrBlank(row.AddProperty);
			}
			
			protected override void ConfigureCell(
				HtmlTableCell tableCell, BuilderEditorRow row, SourceDestinControl.FieldDescriptor field)
			{
				// The cell attributes are kept on the field's add segment so they can be reused
				// when the row is rebuilt.
				base.ConfigureCell(tableCell, row, field);

				// Associate control with tag
				field.Controls.AddSegment.TitleAttributes = RenderAttributes(tableCell.Attributes);
			}

			/// <summary>
			/// The control is found by its saved ID among the cell's direct children, while the
			/// configured control descriptor is looked up from AddControlId whether or not an ID
			/// was saved.
			/// </summary>
			protected override void PopulateControls(
				HtmlTableCell tableCell, BuilderEditorRow row, SourceDestinControl.FieldDescriptor field)
			{
				if (!StringHelper.IsNullOrBlank(row.AddControl))
					// Locate in collection.
					field.Controls.AddControl = FindControlById(tableCell.Controls, row.AddControl);
				field.AddControl = this.ConfigManager.GetControl(row.AddControlId);
				field.Controls.AddSegment.ControlAttributes = RenderAttributes(tableCell.Attributes);
			}

			/// <summary>
			/// The validator cell is searched only when the row has a validator id, using the first
			/// child deriving from BaseValidator or else the first child.
			/// </summary>
			protected override void ConfigureValidatorCell(
				HtmlTableCell tableCell, BuilderEditorRow row, SourceDestinControl.FieldDescriptor field)
			{
				// Assign type passed by user.
				if (!StringHelper.IsNullOrBlank(row.ValidatorControlId))
					field.Controls.AddValidator = this.FindControlByType(
						tableCell.Controls, this.ControlToValidateType,
						ControlMatchMode.SubClass);

				// Build the validator based on ValidatorControlId, if none has been passed by the user.
				if (field.ValidatorControl==null)
					field.ValidatorControl = this.ConfigManager.GetValidator(row.ValidatorControlId);

				// Associate control with tag
				field.Controls.AddSegment.ValidatorAttributes = RenderAttributes(tableCell.Attributes);
			}

			// Returns the group of parameters that belong to this row.
			public override string GetTemplateName()
			{
				return "AddItemTemplate";
			}
			
			/// <summary>
			/// Tables built for this template get runat=server added when it is missing.
			/// </summary>
			protected override bool AddsRunatServer()
			{
				return true;
			}
		}

		// Edit rows.
		public class EditItemTemplateBuilder: ValidatedTemplateBuilder
		{
			/// <summary>
			/// Mirrors the add builder but reads and writes the edit segment and edit control
			/// members.
			/// </summary>
			public EditItemTemplateBuilder(string htmlCode, BaseBuilderEditor baseBuilderEditor, SettingsWrapper beConfigManager) : base(htmlCode, baseBuilderEditor, beConfigManager)
			{
			}

			protected override bool UsesTextValue()
			{
				return false;
			}

			protected override TemplateKind GetTemplateKind()
			{
				return TemplateKind.Edit;
			}

			protected override bool ShouldIncludeRow(BuilderEditorRow row)
			{
				// A row joins the edit template when it names an edit control or control id, or
				// has an edit property.
				return !(StringHelper.IsNullOrBlank(row.EditControl) && StringHelper.IsNullOrBlank(row.EditControlId)) || !StringHelper.IsNullOrBlank(row.EditProperty);
			}

			protected override void ConfigureCell(
				HtmlTableCell tableCell, BuilderEditorRow row, SourceDestinControl.FieldDescriptor field)
			{
				base.ConfigureCell(tableCell, row, field);

				// Associate control with tag
				field.Controls.EditSegment.TitleAttributes = RenderAttributes(tableCell.Attributes);
			}

			/// <summary>
			/// Locates the saved edit control by ID among the cell's children and takes the
			/// configured descriptor from EditControlId.
			/// </summary>
			protected override void PopulateControls(HtmlTableCell tableCell, BuilderEditorRow row, SourceDestinControl.FieldDescriptor field)
			{
				if (!StringHelper.IsNullOrBlank(row.EditControl))
					// Locate in collection.
					field.Controls.EditControl = this.FindControlById(tableCell.Controls, row.EditControl);
				field.EditControl = this.ConfigManager.GetControl(row.EditControlId);
				field.Controls.EditSegment.ControlAttributes = RenderAttributes(tableCell.Attributes);
			}

			protected override void ConfigureValidatorCell(
				HtmlTableCell tableCell, BuilderEditorRow row, SourceDestinControl.FieldDescriptor field)
			{
				// Assign type passed by user
				if (!StringHelper.IsNullOrBlank(row.ValidatorControlId))
					field.Controls.EditValidator = this.FindControlByType(
						tableCell.Controls, this.ControlToValidateType,
						ControlMatchMode.SubClass);

				// Only fills the validator when the add template has not already set it on this
				// shared field.
				if (field.ValidatorControl==null)
					field.ValidatorControl = this.ConfigManager.GetValidator(row.ValidatorControlId);
			
				// Associate control with tag
				field.Controls.EditSegment.ValidatorAttributes = RenderAttributes(tableCell.Attributes);
			}

			// Returns the group of parameters that belong to this row.
			public override string GetTemplateName()
			{
				return "EditItemTemplate";
			}

			/// <summary>
			/// As with the add builder, the outer table is marked runat=server.
			/// </summary>
			protected override bool AddsRunatServer()
			{
				return true;
			}
		}

		// Read-only rows.
		public class ReadOnlyItemTemplateBuilder: TemplateBuilderBase
		{
			/// <summary>
			/// Used with Distinct matching, so the read-only control is the first child after the
			/// first whose type is not exactly LiteralControl.
			/// </summary>
			private readonly Type _literalType = typeof(LiteralControl);

			public ReadOnlyItemTemplateBuilder(string htmlCode, BaseBuilderEditor baseBuilderEditor, SettingsWrapper beConfigManager) : base(htmlCode, baseBuilderEditor, beConfigManager)
			{
			}

			protected override bool UsesTextValue()
			{
				return true;
			}

			protected override TemplateKind GetTemplateKind()
			{
				return TemplateKind.ReadOnly;
			}

			// Returns number of columns.
			protected override int GetColumnCount()
			{
				// Two columns: title and value, with no validator column.
				return 2;
			}

			protected override bool ShouldIncludeRow(BuilderEditorRow row)
			{
				// A row joins the read-only template when it names a read-only control or control
				// id.
				return !StringHelper.IsNullOrBlank(row.ReadOnlyControl) || !StringHelper.IsNullOrBlank(row.ReadOnlyControlId);
			}

			protected override void ConfigureCell(
				HtmlTableCell tableCell, BuilderEditorRow row, SourceDestinControl.FieldDescriptor field)
			{
				base.ConfigureCell(tableCell, row, field);

				// Associate control with tag
				field.Controls.ReadOnlySegment.TitleAttributes = RenderAttributes(tableCell.Attributes);
			}

			/// <summary>
			/// Example: a cell holding "Value: " followed by a label yields children [Literal,
			/// Label], and the Label becomes the read-only control.
			/// </summary>
			protected override void PopulateControls(HtmlTableCell tableCell, BuilderEditorRow row, SourceDestinControl.FieldDescriptor field)
			{
				if (!StringHelper.IsNullOrBlank(row.ReadOnlyControlId))
					field.Controls.ReadOnlyControl = this.FindControlByType(
						tableCell.Controls, _literalType, ControlMatchMode.Distinct);

				field.ReadOnlyControl = this.ConfigManager.GetControl(row.ReadOnlyControlId);

				// Associate control with tag
				field.Controls.ReadOnlySegment.ControlAttributes = RenderAttributes(tableCell.Attributes);
			}

			// Returns the group of parameters that belong to this row.
			public override string GetTemplateName()
			{
				return "ReadOnlyItemTemplate";
			}

			/// <summary>
			/// The read-only template never carries validator markup.
			/// </summary>
			protected override bool HasValidatorControls(SourceDestinControl.FieldDescriptor[] fields)
			{
				return false;
			}

			protected override bool RequiresValidation(SourceDestinControl.FieldDescriptor[] fields)
			{
				return false;
			}

			protected override bool AddsRunatServer()
			{
				// The read-only table is not marked runat=server unless its attributes already
				// contain it.
				return false;
			}
		}

		/// <summary>
		/// Invokes the associated expression builder editor.
		/// </summary>
		private class ValidationExpressionEditor
		{
			/// <summary>
			/// Class that holds the properties that use a builder.
			/// </summary>
			private class ExpressionHolder
			{
				/// <summary>
				/// Holds the expression being edited; the regex editor reads and writes it through
				/// the property below.
				/// </summary>
				private string _exp;

				public ExpressionHolder(string validationExpression)
				{
				    _exp = validationExpression;
				}

				/// <summary>
				/// The Editor attribute is what lets TypeDescriptor hand back a RegexTypeEditor for
				/// this property.
				/// </summary>
				[Editor(typeof(System.Web.UI.Design.WebControls.RegexTypeEditor), typeof(UITypeEditor))]
				public string ValidationExpression
				{
					get { return _exp; }
					set { _exp = value; }
				}
			}

			/// <summary>
			/// The holder exposes the expression as a property that carries an editor attribute.
			/// The editor is found through that property's descriptor and run with a custom context
			/// and service provider. The edited string is returned.
			/// </summary>
			public static string EditValidationExpression(string expression, BuilderEditorDesigner builderCode, IServiceProvider serviceProvider)
			{
				// Create a temporary object that holds a property that uses a builder.
				ExpressionHolder editCapable = new ExpressionHolder(expression);

				// Get the property that uses the builder.
				PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(editCapable);
				// The lookup string must match the holder's property name, or pd is null.
				PropertyDescriptor pd = pdc["ValidationExpression"];
				            
				// Get the editor from the property descriptor.
				UITypeEditor uiTypeEditor = (UITypeEditor)pd.GetEditor(typeof(UITypeEditor));
            
				// Create our own context context.
				ExpressionEditCapableObjectContext context = new ExpressionEditCapableObjectContext(builderCode, pd, builderCode.Component);
				
				// Get the edit value of the property. Use our own formattable service.
				return (string)uiTypeEditor.EditValue(context, new FormattableServiceProvider(serviceProvider), pd.GetValue(editCapable));    
			}
		}

		#endregion

		#region Enums.

		/// <summary>
		/// Passed to FieldDescriptor.BuildTemplate to choose which row shape a field produces.
		/// </summary>
		public enum TemplateKind 
		{
			ReadOnly, Add, Edit
		}

		/// <summary>
		/// Selects how FindControlByType compares child types: Distinct means exact type differs,
		/// SubClass means derives from the type.
		/// </summary>
		public enum ControlMatchMode 
		{
			Distinct,
			SubClass,
		}

		#endregion

		#region Declaration.

		/// <summary>
		/// Property name under which the selected format template id is stored on the designer.
		/// </summary>
		private const string FormatTemplateId = "FormatTemplateId";

		/// <summary>
		/// Prefix that LoadRows gives a repeated field name, followed by a counter, e.g.
		/// "__REMOVE_FIELD0".
		/// </summary>
		internal const string RemoveFieldMarker = "__REMOVE_FIELD";

		/// <summary>
		/// List control holding the field descriptors; every edit in the detail boxes is pushed
		/// into its selected rows.
		/// </summary>
		private SourceDestinControl rowPropertyControl1;

		/// <summary>
		/// The add, edit and read-only combos are filled from the same configured control list in
		/// InitMyOwnEvents.
		/// </summary>
		private DescriptorComboBox cbxEditControl;
		private DescriptorComboBox cbxValidatorControl;	
		private DescriptorComboBox cbxReadOnlyControl;
		private DescriptorComboBox cbxAddControl;
		private DescriptorComboBox cbxFormatTemplates;
		private CheckBox checkOverwriteStyle;

		private LinkLabel linkApplyConfigurationChanges;
		private LinkLabel linkRefreshSchema;

		private GroupBox gbValidation;
		private TextBox txtNullValueErrorMsg;
		private CheckBox checkRequiredField;
		private TextBox txtValidationExpression;
		private Button btnShowRegExprEditor;
		private TextBox txtValidationExpressionErrorMsg;
		private TextBox txtInitialValue;

		private GroupBox gbRowProperties;
		private TextBox txtTitle;
		private GroupBox gbFormat;

		private GroupBox groupBox1;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private Label labelFormatTemplates;
		private Label label6;
		private Label label7;
		private Label label8;
		private Label label9;

		SettingsWrapper _beConfigManager;
		/// <summary>
		/// Holds the table name loaded last; LoadComponent compares it case-insensitively to decide
		/// whether to reload.
		/// </summary>
		string _oldTemplateFormatId;
		
		// Columns of each table. Key is the table name.
		ListDictionary _cachedRows;

		// Template for Read only controls
		ReadOnlyItemTemplateBuilder _readOnlyTableConnector;
		// Template for Edit Item controls
		EditItemTemplateBuilder _editItemTableConnector;
		// Template for Add Item controls
		AddItemTemplateBuilder _addItemTableConnector;

		// True indicates that the user chose another format template.
		bool _formatChanged;

		#endregion Declaration.

		#region GetComponent - reads configuration from builder editor. 

		/// <summary>
		/// The settings object is created before InitializeComponent, because the list control is
		/// constructed with it and InitMyOwnEvents fills the combos from it. Resetting the cache
		/// means a newly set component starts with no cached columns.
		/// </summary>
		public override void SetComponent(IComponent component)
		{
			base.SetComponent (component);

			// Init config object.
			string configPath;
			this._beConfigManager = new SettingsWrapper(Components.Utility.GetConfiguration(out configPath));

			_cachedRows = new ListDictionary();
			_oldTemplateFormatId = string.Empty;

			// init events.
			InitializeComponent();
			InitMyOwnEvents();
		}

		/// <summary>
		/// Set when the user picks a format template, cleared by ClearFieldDetails, and read by
		/// SaveComponent to decide on formatting and on storing the template id.
		/// </summary>
		private bool FormatChanged
		{
			get { return _formatChanged; }
			set { _formatChanged = value; }
		}

		/// <summary>
		/// Columns and template builders are reloaded only on first activation or when the table
		/// name changed. The format template is restored only on first activation.
		/// </summary>
		protected override void LoadComponent()
		{
			ClearFieldDetails();
			string tableName = this.Designer.GetTableName();
			// The comparison ignores case, so "Orders" and "orders" count as the same table and do
			// not trigger a reload.
			if ((base.FirstActivate) || (String.Compare(tableName,this._oldTemplateFormatId,true,
				CultureInfo.InvariantCulture)!=0) )
			{
				this.LoadTableColumns(tableName);
				this._oldTemplateFormatId	= tableName;

				// The data-bound flag passed on is simply whether a table name is present.
				this.InitAddItemTemplateForm(!StringHelper.IsNullOrBlank(tableName));
			}
			
			// Load format template.
			if(base.FirstActivate)
			{
				// The stored id is trimmed and compared case-insensitively with each template's
				// text; the first match is selected and any other stored value leaves the
				// selection unchanged.
				string styleID = this.Designer.GetPropertyValueString(FormatTemplateId);
				if(styleID!=null)
				{
					styleID = styleID.Trim();
					foreach(FormatTemplate style in cbxFormatTemplates.Items)
					{
						if(String.Compare(style.ToString(),styleID,true,
							CultureInfo.InvariantCulture)==0)
						{
							cbxFormatTemplates.SelectedItem = style;
							break;
						}
					}
				}				
			}
			// Formatting is only offered when the list holds at least one field.
			this.gbFormat.Enabled = this.rowPropertyControl1.Count>0;
		}

		/// <summary>
		/// Uses cached columns when present; otherwise it loads the schema and caches the result. A
		/// null result is not cached, so the schema is loaded again next time.
		/// </summary>
		private void LoadTableColumns(string tableName)
		{
			this.rowPropertyControl1.Clear();
			ColumnInfo[] columns;
			if (!this._cachedRows.Contains(tableName))
			{
				this.Designer.LoadSchema();
				columns = this.Designer.GetColumns();
				if (columns!=null)
					this._cachedRows.Add(tableName, columns);
			}
			else
				columns = (ColumnInfo[])this._cachedRows[tableName];

			if (columns!=null)
				this.rowPropertyControl1.SetColumns(columns);
		}

		/// <summary>
		/// Recreates all three builders from the current template text, then fills one shared
		/// descriptor map in the order add, edit, read-only. That order decides which pass sets a
		/// field's validator first.
		/// </summary>
		private void InitAddItemTemplateForm(bool databoundTable)
		{
			_addItemTableConnector = new AddItemTemplateBuilder(
				this.Designer.GetTemplateText(this.BuilderEditor.AddItemTemplate), this.BuilderEditor, _beConfigManager);
			_editItemTableConnector = new EditItemTemplateBuilder(
				this.Designer.GetTemplateText(this.BuilderEditor.EditItemTemplate), this.BuilderEditor, _beConfigManager);
			_readOnlyTableConnector = new ReadOnlyItemTemplateBuilder(
				this.Designer.GetTemplateText(this.BuilderEditor.ReadOnlyItemTemplate), this.BuilderEditor, _beConfigManager);

			IIndexedDictionary rows = LoadRows();
			_addItemTableConnector.FillTable((IDictionary)rows);
			_editItemTableConnector.FillTable((IDictionary)rows);
			_readOnlyTableConnector.FillTable((IDictionary)rows);

			this.rowPropertyControl1.LoadFields(rows,databoundTable);
		}

		/// <summary>
		/// Resets the detail editors and disables the row and validation groups until a field is
		/// selected. The schema refresh link is shown only for a data-bound designer.
		/// </summary>
		private void ClearFieldDetails()
		{
			this.cbxReadOnlyControl.SelectedIndex	= -1;
			this.cbxAddControl.SelectedIndex		= -1;
			this.cbxValidatorControl.SelectedIndex	= -1;
			this.cbxEditControl.SelectedIndex		= -1;
			
			this.txtTitle.Text						= string.Empty;
			this.checkOverwriteStyle.Checked		= false;
			
			this.FormatChanged						= false;
			this.gbRowProperties.Enabled			= false;
			this.gbValidation.Enabled				= false;
			this.linkRefreshSchema.Visible			= this.Designer.IsDataBounded();
		}

		// Initializes events.
		private void InitMyOwnEvents()
		{
			this.txtTitle.TextChanged						+=new EventHandler(txtTitle_TextChanged);
			this.cbxEditControl.SelectedIndexChanged		+=new EventHandler(cbxEditControl_SelectedIndexChanged);
			this.cbxValidatorControl.SelectedIndexChanged	+=new EventHandler(cbxValidatorControl_SelectedIndexChanged);	
			this.cbxReadOnlyControl.SelectedIndexChanged	+=new EventHandler(cbxReadOnlyControl_SelectedIndexChanged);
			this.cbxAddControl.SelectedIndexChanged			+=new EventHandler(cbxAddControl_SelectedIndexChanged);
			this.cbxFormatTemplates.SelectedIndexChanged	+=new EventHandler(cbxFormatTemplates_SelectedIndexChanged);

			this.checkOverwriteStyle.CheckedChanged			+=new EventHandler(checkOverwriteStyle_CheckedChanged);

			this.linkApplyConfigurationChanges.LinkClicked	+=new LinkLabelLinkClickedEventHandler(
				LinkLabel_LinkClicked);
			this.linkRefreshSchema.LinkClicked				+=new LinkLabelLinkClickedEventHandler(
				LinkLabel_LinkClicked_refresh_schema);

			this.rowPropertyControl1.AddRowPropertyFocused(
				new EventHandler(SourceDestinControl_RowPropertyFocused));
			this.rowPropertyControl1.AddItemSelected(
				new SourceDestinControl.SelectedItemHandler(
				SourceDestinControl_ItemSelected));
			this.rowPropertyControl1.AddSelectionCountChanged(
				new EventHandler(SourceDestinControl_ItemsChanged));
			this.rowPropertyControl1.AddItemsMoved(
				new EventHandler(SourceDestinControl_ItemsMoved));
			this.rowPropertyControl1.AddItemsChanged(
				new EventHandler(SourceDestinControl_DestCountChanged));

			this.checkRequiredField.CheckedChanged	+=
				new EventHandler(checkRequiredField_CheckedChanged);

			this.txtValidationExpression.TextChanged+=
				new EventHandler(OnValidationExpressionTextChanged);

			this.txtValidationExpressionErrorMsg.TextChanged+=
				new EventHandler(txtValidationExpressionErrorMsg_TextChanged);

			this.txtNullValueErrorMsg.TextChanged	+=
				new EventHandler(txtNullValueErrorMsg_TextChanged);

			this.txtInitialValue.TextChanged	+=
				new EventHandler(txtInitialValue_TextChanged);

			this.btnShowRegExprEditor.Click	+=
				new EventHandler(btnShowRegExprEditor_Click);

			// Add, edit and read-only combos share the configured control list; the validator
			// combo gets the validator list.
			this.cbxEditControl.Items.AddRange(_beConfigManager.Controls);
			this.cbxValidatorControl.Items.AddRange(_beConfigManager.Validators);
			this.cbxReadOnlyControl.Items.AddRange(_beConfigManager.Controls);
			this.cbxAddControl.Items.AddRange(_beConfigManager.Controls);
			this.cbxFormatTemplates.Items.AddRange(_beConfigManager.GetValidatorDefinitions());
		}

		/// <summary>
		/// Builds the descriptor map in row order, keyed by field name. A blank field name throws.
		/// Names repeated regardless of case are renamed with the marker and a running counter:
		/// rows "Id", "Name", "ID" give keys "Id", "Name", "__REMOVE_FIELD0".
		/// </summary>
		private IIndexedDictionary LoadRows()
		{
			BuilderEditorRowCollection rows		= this.BuilderEditor.Rows;
			IndexedDictionary map				= new IndexedDictionary(rows.Count);
			ArrayList fieldNames				= new ArrayList(rows.Count);
			int parameterCount					= 0;
			for (int i=0;i<rows.Count;i++)
			{
				BuilderEditorRow row		= rows[i];
				string fieldName			= row.FieldName;
				if (StringHelper.IsNullOrBlank(fieldName))
					throw new Exception(BuilderEditorResources.GetString("EX_NULL_FIELDNAME_IN_ROW"));

				// The lowercase copy is used only for duplicate detection; the descriptor keeps
				// the original spelling.
				string lowerFieldName = fieldName.ToLower(CultureInfo.InvariantCulture);
				if (fieldNames.IndexOf(lowerFieldName)>-1)
				{
					fieldName = RemoveFieldMarker + parameterCount;
					parameterCount ++;
				}
				else
					fieldNames.Add(lowerFieldName);

				SourceDestinControl.FieldDescriptor r = new SourceDestinControl.FieldDescriptor(fieldName);
				r.FieldName					= fieldName;
				r.FieldType					= row.FieldType;
				r.AllowNull					= row.AllowNullValues;
				r.ValidationExpression		= row.ValidationExpression;
				r.ExpressionErrorMessage	= row.ExpressionErrorMessage;
				r.NullValueErrorMessage		= row.NullValueErrorMessage;
				r.InitialValue				= row.InitialValue;
				map.Add(fieldName,r);
			}
			return map;
		}

		protected override string HelpUrl
		{
			get { return "/UserGuide/Properties/RowsTab.html"; }
		}

		#endregion GetComponent.
	
		#region SaveComponent.

		/// <summary>
		/// Ordinary saves neither force regeneration nor refresh only.
		/// </summary>
		protected override void SaveComponent()
		{
			SaveComponent(false,false);
		}

		/// <summary>
		/// With nothing selected the format becomes None. Formatting is applied when the template
		/// choice changed or the overwrite box is ticked. The same field array goes to the edit,
		/// add and read-only builders in that order, and only then are the editor's rows replaced
		/// with the bound rows.
		/// </summary>
		private void SaveComponent(bool force,bool refreshOnly)
		{
			FormatTemplate cachedStyle = this.cbxFormatTemplates.HasSelectedItem()?
				(FormatTemplate)this.cbxFormatTemplates.SelectedItem : FormatTemplate.None;

			bool applyFormat = this.FormatChanged || this.checkOverwriteStyle.Checked;

			BuilderEditorRowCollection rows = this.BuilderEditor.Rows;
			SourceDestinControl.FieldDescriptor[] savedRows = this.rowPropertyControl1.GetFields();

			string outptemplateEdit		= _editItemTableConnector.BuildTemplate(
				savedRows, cachedStyle, applyFormat, force, refreshOnly);
			this.BuilderEditor.EditItemTemplate		= BuildHtmlTable(
				outptemplateEdit, _editItemTableConnector.GetTemplateName());

			string outptemplateAdd		= _addItemTableConnector.BuildTemplate(
				savedRows, cachedStyle, applyFormat, force, refreshOnly);
			this.BuilderEditor.AddItemTemplate			= BuildHtmlTable(
				outptemplateAdd, _addItemTableConnector.GetTemplateName());

			string outptemplateReadOnly = _readOnlyTableConnector.BuildTemplate(
				savedRows, cachedStyle, applyFormat, force, refreshOnly);
			this.BuilderEditor.ReadOnlyItemTemplate	= BuildHtmlTable(
				outptemplateReadOnly, _readOnlyTableConnector.GetTemplateName());

			this.CopyRows(rows, this.GetBoundRows(savedRows));

			// The template id is written only after a change: None removes the stored property,
			// anything else stores its id.
			if(this.FormatChanged)
			{
				if(cachedStyle==FormatTemplate.None)
					this.Designer.RemovePropertyValue(FormatTemplateId);
				else
					this.Designer.SetPropertyValue(FormatTemplateId,cachedStyle.Id);
			}
		}

		// Parse the HTML table code to create an actual tree of HTML controls.
		private ITemplate BuildHtmlTable(string outptemplate, string templateName)
		{
			if (StringHelper.IsNullOrBlank(outptemplate))
				return null;

			try
			{
				return this.Designer.ParseTemplate(HttpUtility.HtmlDecode(
					outptemplate));
			}
			catch(Exception ex)
			{
				throw new Exception(BuilderEditorResources.GetString("EX_PERSIST_TEMPLATE_CONTENT", new object[] {templateName, ex.Message}), ex);
			}
		}

		// Removes the unbound controls from the collection of rows to save.
		private BuilderEditorRowCollection GetBoundRows(SourceDestinControl.FieldDescriptor[] savedRows)
		{
			BuilderEditorRowCollection myfields = new BuilderEditorRowCollection();

			foreach(SourceDestinControl.FieldDescriptor field in savedRows)
			{
				bool hasData			= false;
				BuilderEditorRow row	= new BuilderEditorRow();

				row.FieldName			= field.FieldName;
				row.FieldType			= field.FieldType;
				row.AllowNullValues		= field.AllowNull;
				row.ExpressionErrorMessage				= field.ExpressionErrorMessage;
				row.NullValueErrorMessage				= field.NullValueErrorMessage;
				row.ValidationExpression				= field.ValidationExpression;
				row.InitialValue		= field.InitialValue;

				if(field.AddControl!=null)
				{
					row.AddControlId			= field.AddControl.ControlId;
					if(field.Controls.AddControl!=null)
						row.AddControl			= field.Controls.AddControl.ID;

					row.AddProperty				= field.AddControl.EditProperty;
					hasData						= true;
				}

				if(field.EditControl!=null)
				{
					row.EditControlId			= field.EditControl.ControlId;
					if(field.Controls.EditControl!=null)
						row.EditControl			= field.Controls.EditControl.ID;
					row.EditProperty			= field.EditControl.EditProperty;
					hasData						= true;
				}

				if(field.ValidatorControl!=null)
				{
					row.ValidatorControlId		= field.ValidatorControl.ControlId;
					hasData						= true;
				}

				if(field.ReadOnlyControl!=null)
				{
					row.ReadOnlyControlId		= field.ReadOnlyControl.ControlId;
					if(field.Controls.ReadOnlyControl!=null)
						row.ReadOnlyControl		= field.Controls.ReadOnlyControl.ID;

					hasData						= true;
				}

				if(hasData) myfields.Add(row);
			}
			return myfields;
		}
		
		/// <summary>
		/// The destination is cleared and refilled in place, so holders of the editor's row
		/// collection see the new rows.
		/// </summary>
		private void CopyRows(BuilderEditorRowCollection dest, 
						   BuilderEditorRowCollection source)
		{
			dest.Clear();
			foreach(BuilderEditorRow field in source)
				dest.Add(field);
		}
		#endregion SaveComponent.

		#region Events.

		/// <summary>
		/// Cancel aborts, Yes saves with refreshOnly set, and No does a full forced save; No is the
		/// default button. The save is bracketed by component change notifications when the site
		/// offers the service. A cancelled checkout stops silently, and any other checkout error is
		/// rethrown.
		/// </summary>
		private void LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			DialogResult dr = MessageBox.Show(
				BuilderEditorResources.GetString("MSG_REGENERATE_CONTROLS"),
				BuilderEditorResources.GetString("CAPTION_ROWS_TAB"),
				MessageBoxButtons.YesNoCancel,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2);
			if (dr==DialogResult.Cancel) return;

			IComponentChangeService changeService = null;
			if (Component.Site!=null)
			{
				changeService = (IComponentChangeService)Component.Site.GetService(
					typeof(IComponentChangeService));
				if (changeService!=null)
				{
					try
					{
						changeService.OnComponentChanging(Component, null);
					}
					catch(CheckoutException ex)
					{
						// CheckoutException.Canceled is a shared instance, so the comparison is by
						// reference.
						if(ex != CheckoutException.Canceled) throw ex;
						return;
					}
				}
			}

			SaveComponent(true,dr==DialogResult.Yes);

			if(changeService !=null)
				changeService.OnComponentChanged(Component, null, null, null);
		}

		/// <summary>
		/// Any change in the number of listed fields re-enables the format group.
		/// </summary>
		private void SourceDestinControl_DestCountChanged(object sender, EventArgs e)
		{
			this.gbFormat.Enabled = true;
		}

		/// <summary>
		/// A selection change disables the detail groups. When nothing is selected, a blank
		/// descriptor clears the editors.
		/// </summary>
		private void SourceDestinControl_ItemsChanged(object sender, EventArgs e)
		{
			this.gbValidation.Enabled		= false;
			this.gbRowProperties.Enabled	= false;

			if (!rowPropertyControl1.AtLeastOneSelectedItem())
				this.LoadFieldDetails(new SourceDestinControl.FieldDescriptor(),false);
			
			this.gbFormat.Enabled =  this.rowPropertyControl1.Count>0;
		}

		/// <summary>
		/// Exactly one item loads its values. Any other count loads a blank descriptor with the
		/// multiple-rows flag set, which keeps the validator combo enabled.
		/// </summary>
		private void SourceDestinControl_ItemSelected(object sender, 
			SourceDestinControl.SelectedItemEventArgs e)
		{
			if (e.Items.Length==1) {
				this.LoadFieldDetails(e.Items[0],false);
			}
			else
				this.LoadFieldDetails(new SourceDestinControl.FieldDescriptor(),true);
		}

		private void SourceDestinControl_RowPropertyFocused(object sender, EventArgs e)
		{
			this.OnValueChanged(sender, e);
		}

		/// <summary>
		/// Group availability is recomputed from the current selection and field count after items
		/// are reordered.
		/// </summary>
		private void SourceDestinControl_ItemsMoved(object sender, EventArgs e)
		{
			this.gbValidation.Enabled		= this.rowPropertyControl1.AtLeastOneSelectedItem();
			this.gbFormat.Enabled			= this.rowPropertyControl1.Count>0;
			this.gbRowProperties.Enabled	= this.rowPropertyControl1.AtLeastOneSelectedItem();
		}

		/// <summary>
		/// Loading mode brackets the updates so the change handlers, which return while loading, do
		/// not write the loaded values back into the list. Edit and add are set before the
		/// validator combo's state is computed from them. The required box shows the inverse of
		/// AllowNull, and the null-message and initial-value boxes are enabled only for required
		/// fields.
		/// </summary>
		private void LoadFieldDetails(SourceDestinControl.FieldDescriptor d,bool multipleRows)
		{
			EnterLoadingMode();

			txtTitle.Text					= d.Title;

			cbxEditControl.SelectedItem		= d.EditControl;
			cbxAddControl.SelectedItem		= d.AddControl;
			
			this.cbxValidatorControl.Enabled = (cbxEditControl.HasSelectedItem() || cbxAddControl.HasSelectedItem()) || multipleRows;
			
			cbxValidatorControl.SelectedItem = d.ValidatorControl;
			cbxReadOnlyControl.SelectedItem = d.ReadOnlyControl;

			checkRequiredField.Checked		= !d.AllowNull;
			txtValidationExpression.Text	= d.ValidationExpression;
			txtValidationExpressionErrorMsg.Text = d.ExpressionErrorMessage;
			txtNullValueErrorMsg.Text		= d.NullValueErrorMessage;
			txtInitialValue.Text			= d.InitialValue;

			txtNullValueErrorMsg.Enabled	= !d.AllowNull;
			txtInitialValue.Enabled			= !d.AllowNull;
			ExitLoadingMode();
		}

		/// <summary>
		/// Like the other detail handlers, it applies the value to the list's selected rows and
		/// then raises the value-changed notification.
		/// </summary>
		private void txtTitle_TextChanged(object sender, EventArgs e)
		{
			if (IsLoading()) return;
			this.rowPropertyControl1.SetTitle(this.txtTitle.Text);

			this.OnValueChanged(sender, e);
		}

		/// <summary>
		/// The validator combo stays usable while an edit control is chosen or the add combo's
		/// index is above zero.
		/// </summary>
		private void cbxEditControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (IsLoading()) return;

			ControlInfo selected = null;
			if (this.cbxEditControl.HasSelectedItem())
				selected = (ControlInfo)this.cbxEditControl.SelectedItem;

			this.rowPropertyControl1.SetEditControl(selected);
			this.cbxValidatorControl.Enabled =
				( selected!=null || this.cbxAddControl.SelectedIndex>0);

			this.OnValueChanged(sender, e);
		}

		/// <summary>
		/// Mirrors the edit handler, checking the edit combo's index for the validator combo's
		/// state.
		/// </summary>
		private void cbxAddControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (IsLoading()) return;

			ControlInfo added = null;
			if (this.cbxAddControl.HasSelectedItem())
				added = (ControlInfo)this.cbxAddControl.SelectedItem;

			this.rowPropertyControl1.SetAddControl(added);
			this.cbxValidatorControl.Enabled =  (added!=null || this.cbxEditControl.SelectedIndex>0);

			this.OnValueChanged(sender, e);
		}

		private void cbxReadOnlyControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (IsLoading()) return;

			ControlInfo selected = this.cbxReadOnlyControl.HasSelectedItem()?
				(ControlInfo)this.cbxReadOnlyControl.SelectedItem : null;

			this.rowPropertyControl1.SetReadOnlyControl(selected);

			this.OnValueChanged(sender, e);
		}

		private void cbxValidatorControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (IsLoading()) return;

			ControlInfo validator = null;
			if (this.cbxValidatorControl.HasSelectedItem())
				validator = (ControlInfo)this.cbxValidatorControl.SelectedItem;

			this.rowPropertyControl1.SetValidatorControl(validator);

			this.OnValueChanged(sender, e);
		}

		/// <summary>
		/// Ticking the box makes the field required, so AllowNull is set to its inverse and the
		/// boxes that only apply to required fields are enabled.
		/// </summary>
		private void checkRequiredField_CheckedChanged(object sender, EventArgs e)
		{
			if (IsLoading()) return;

			this.txtNullValueErrorMsg.Enabled	= this.checkRequiredField.Checked;
			this.txtInitialValue.Enabled		= this.checkRequiredField.Checked;

			this.rowPropertyControl1.SetAllowNull(!this.checkRequiredField.Checked);

			this.OnValueChanged(sender, e);
		}

		private void txtNullValueErrorMsg_TextChanged(object sender, EventArgs e)
		{
			if (IsLoading()) return;
			
			this.rowPropertyControl1.SetNullValueErrorMessage(this.txtNullValueErrorMsg.Text);

			this.OnValueChanged(sender, e);
		}

		/// <summary>
		/// Marks the format as changed so the next save applies it and stores the template id.
		/// </summary>
		private void cbxFormatTemplates_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (IsLoading()) return;

			this.FormatChanged = true;
			this.OnValueChanged(sender, e);
		}

		/// <summary>
		/// This handler has no loading-mode check, so it fires even while details are being loaded.
		/// </summary>
		private void checkOverwriteStyle_CheckedChanged(object sender, EventArgs e)
		{
			this.OnValueChanged(sender, e);
		}

		private void txtValidationExpressionErrorMsg_TextChanged(object sender, EventArgs e)
		{
			if (IsLoading()) return;
			this.rowPropertyControl1.SetExpressionErrorMessage(this.txtValidationExpressionErrorMsg.Text);

			this.OnValueChanged(sender, e);
		}

		private void OnValidationExpressionTextChanged(object sender, EventArgs e)
		{
			if (IsLoading()) return;
			this.rowPropertyControl1.SetValidationExpression(this.txtValidationExpression.Text);

			this.OnValueChanged(sender, e);
		}

		private void txtInitialValue_TextChanged(object sender, System.EventArgs e)
		{
			if (IsLoading()) return;
			this.rowPropertyControl1.SetInitialValue(this.txtInitialValue.Text);

			this.OnValueChanged(sender, e);
		}

		/// <summary>
		/// The text is replaced only when the edited value differs from the trimmed original.
		/// Setting it raises the expression handler, which pushes the value into the list. Example:
		/// original " ^\d+$ " and result "^\d+$" leave the box unchanged.
		/// </summary>
		private void btnShowRegExprEditor_Click(object sender, EventArgs e)
		{
			string originalValue = this.txtValidationExpression.Text;

			// Invoke the editor.
			string newValue = ValidationExpressionEditor.EditValidationExpression(originalValue, this.Designer, Component.Site);
			
			// Assign a value only if required.
			if (!originalValue.Trim().Equals(newValue))
				this.txtValidationExpression.Text = newValue;
		}

		/// <summary>
		/// Nothing happens when the designer reports that no refresh took place. Otherwise the
		/// cached columns for the current table are dropped so LoadTableColumns reads the schema
		/// again. The builders and field descriptors are then rebuilt from the current templates.
		/// </summary>
		private void LinkLabel_LinkClicked_refresh_schema(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (!this.Designer.RefreshSchema()) return;

			string oldTableName = this.Designer.GetTableName();
			// Load the table selected (or the previous one).
			if (this._cachedRows.Contains(oldTableName))
				this._cachedRows.Remove(oldTableName);
	
			this.LoadTableColumns(oldTableName);

			this.InitAddItemTemplateForm(!StringHelper.IsNullOrBlank(oldTableName));
		}

		#endregion Events.

		/// <summary>
		/// The list control is created first and takes the settings object and the component's
		/// site, so SetComponent must have set both before this runs. The icon is read from an
		/// embedded resource named relative to this type's namespace.
		/// </summary>
		private void InitializeComponent()
		{
			this.rowPropertyControl1 = 
				new SourceDestinControl(
				_beConfigManager,(System.IServiceProvider)Component.Site,
				this.BuilderEditor);
			this.groupBox1 = new GroupBox();
			this.gbRowProperties = new GroupBox();
			this.label5 = new Label();
			this.cbxAddControl = new DescriptorComboBox(ControlInfo.None);
			this.cbxReadOnlyControl = new DescriptorComboBox(ControlInfo.None);
			this.label4 = new Label();
			this.label3 = new Label();
			this.cbxEditControl = new DescriptorComboBox(ControlInfo.None);
			this.cbxValidatorControl = new DescriptorComboBox(ControlInfo.None);
			this.txtTitle = new TextBox();
			this.label1 = new Label();
			this.label2 = new Label();
			this.gbFormat = new GroupBox();
			this.labelFormatTemplates = new Label();
			this.cbxFormatTemplates = new DescriptorComboBox(FormatTemplate.Empty);
			this.checkOverwriteStyle = new CheckBox();
			this.linkApplyConfigurationChanges = new LinkLabel();
			this.linkRefreshSchema = new LinkLabel();
			this.gbValidation = new GroupBox();
			this.txtNullValueErrorMsg = new TextBox();
			this.label6 = new Label();
			this.checkRequiredField = new CheckBox();
			this.txtValidationExpressionErrorMsg = new TextBox();
			this.label7 = new Label();
			this.txtValidationExpression = new TextBox();
			this.label8 = new Label();
			this.btnShowRegExprEditor = new Button();
			this.txtInitialValue = new TextBox();
			this.label9 = new Label();
			this.groupBox1.SuspendLayout();
			this.gbRowProperties.SuspendLayout();
			this.gbFormat.SuspendLayout();
			this.gbValidation.SuspendLayout();

			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rowPropertyControl1);
			this.groupBox1.Location = new System.Drawing.Point(4, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(468, 146);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Fields list";
			// 
			// sourceDestinControl1
			// 
			this.rowPropertyControl1.Location = new System.Drawing.Point(16, 16);
			this.rowPropertyControl1.Name = "sourceDestinControl1";
			this.rowPropertyControl1.Size = new System.Drawing.Size(440, 121);
			this.rowPropertyControl1.TabIndex = 1;
			// 
			// gbRowProperties
			// 
			this.gbRowProperties.Controls.Add(this.label5);
			this.gbRowProperties.Controls.Add(this.cbxAddControl);
			this.gbRowProperties.Controls.Add(this.cbxReadOnlyControl);
			this.gbRowProperties.Controls.Add(this.label4);
			this.gbRowProperties.Controls.Add(this.label3);
			this.gbRowProperties.Controls.Add(this.cbxEditControl);
			this.gbRowProperties.Controls.Add(this.cbxValidatorControl);
			this.gbRowProperties.Controls.Add(this.txtTitle);
			this.gbRowProperties.Controls.Add(this.label1);
			this.gbRowProperties.Controls.Add(this.label2);
			this.gbRowProperties.Location = new System.Drawing.Point(4, 145);
			this.gbRowProperties.Name = "gbRowProperties";
			this.gbRowProperties.Size = new System.Drawing.Size(468, 136);
			this.gbRowProperties.TabIndex = 1;
			this.gbRowProperties.TabStop = false;
			this.gbRowProperties.Text = "Row properties";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(16, 52);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(100, 15);
			this.label5.TabIndex = 13;
			this.label5.Text = "Add control:";
			// 
			// cbxAddControl
			// 
			this.cbxAddControl.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbxAddControl.ClickUpdatesData(false);
			this.cbxAddControl.ItemHeight = 13;
			this.cbxAddControl.Location = new System.Drawing.Point(16, 67);
			this.cbxAddControl.Name = "cbxAddControl";
			this.cbxAddControl.Size = new System.Drawing.Size(176, 21);
			this.cbxAddControl.Sorted = true;
			this.cbxAddControl.TabIndex = 1;
			// 
			// cbxReadOnlyControl
			// 
			this.cbxReadOnlyControl.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbxReadOnlyControl.ClickUpdatesData(false);
			this.cbxReadOnlyControl.ItemHeight = 13;
			this.cbxReadOnlyControl.Location = new System.Drawing.Point(16, 107);
			this.cbxReadOnlyControl.Name = "cbxReadOnlyControl";
			this.cbxReadOnlyControl.Size = new System.Drawing.Size(176, 21);
			this.cbxReadOnlyControl.Sorted = true;
			this.cbxReadOnlyControl.TabIndex = 3;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(237, 92);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(100, 15);
			this.label4.TabIndex = 11;
			this.label4.Text = "Validator:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(237, 52);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 15);
			this.label3.TabIndex = 9;
			this.label3.Text = "Edit control:";
			// 
			// cbxEditControl
			// 
			this.cbxEditControl.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbxEditControl.ClickUpdatesData(false);
			this.cbxEditControl.ItemHeight = 13;
			this.cbxEditControl.Location = new System.Drawing.Point(237, 67);
			this.cbxEditControl.Name = "cbxEditControl";
			this.cbxEditControl.Size = new System.Drawing.Size(176, 21);
			this.cbxEditControl.Sorted = true;
			this.cbxEditControl.TabIndex = 2;
			// 
			// cbxValidatorControl
			// 
			this.cbxValidatorControl.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbxValidatorControl.ClickUpdatesData(false);
			this.cbxValidatorControl.ItemHeight = 13;
			this.cbxValidatorControl.Location = new System.Drawing.Point(237, 107);
			this.cbxValidatorControl.Name = "cbxValidatorControl";
			this.cbxValidatorControl.Size = new System.Drawing.Size(176, 21);
			this.cbxValidatorControl.Sorted = true;
			this.cbxValidatorControl.TabIndex = 4;
			// 
			// txtTitle
			// 
			this.txtTitle.Location = new System.Drawing.Point(16, 29);
			this.txtTitle.Name = "txtTitle";
			this.txtTitle.Size = new System.Drawing.Size(176, 20);
			this.txtTitle.TabIndex = 0;
			this.txtTitle.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.TabIndex = 5;
			this.label1.Text = "Title:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 92);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 15);
			this.label2.TabIndex = 8;
			this.label2.Text = "Read-only control:";
			// 
			// gbFormat
			// 
			this.gbFormat.Controls.Add(this.labelFormatTemplates);
			this.gbFormat.Controls.Add(this.cbxFormatTemplates);
			this.gbFormat.Controls.Add(this.checkOverwriteStyle);
			this.gbFormat.Location = new System.Drawing.Point(4, 399);
			this.gbFormat.Name = "gbFormat";
			this.gbFormat.Size = new System.Drawing.Size(468, 56);
			this.gbFormat.TabIndex = 3;
			this.gbFormat.TabStop = false;
			this.gbFormat.Text = "Format";
			// 
			// labelFormatTemplates
			// 
			this.labelFormatTemplates.Location = new System.Drawing.Point(16, 13);
			this.labelFormatTemplates.Name = "labelFormatTemplates";
			this.labelFormatTemplates.Size = new System.Drawing.Size(96, 15);
			this.labelFormatTemplates.TabIndex = 3;
			this.labelFormatTemplates.Text = "Format template:";
			// 
			// cbxFormatTemplates
			// 
			this.cbxFormatTemplates.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbxFormatTemplates.ClickUpdatesData(false);
			this.cbxFormatTemplates.ItemHeight = 13;
			this.cbxFormatTemplates.Location = new System.Drawing.Point(16, 28);
			this.cbxFormatTemplates.Name = "cbxFormatTemplates";
			this.cbxFormatTemplates.Size = new System.Drawing.Size(176, 21);
			this.cbxFormatTemplates.Sorted = true;
			this.cbxFormatTemplates.TabIndex = 0;
			// 
			// checkOverwriteStyle
			// 
			this.checkOverwriteStyle.Location = new System.Drawing.Point(196, 32);
			this.checkOverwriteStyle.Name = "checkOverwriteStyle";
			this.checkOverwriteStyle.Size = new System.Drawing.Size(168, 20);
			this.checkOverwriteStyle.TabIndex = 1;
			this.checkOverwriteStyle.Text = "&Overwrite existing format.";
			// 
			// linkApplyConfigurationChanges
			// 
			this.linkApplyConfigurationChanges.Location = new System.Drawing.Point(19, 457);
			this.linkApplyConfigurationChanges.Name = "linkApplyConfigurationChanges";
			this.linkApplyConfigurationChanges.Size = new System.Drawing.Size(148, 18);
			this.linkApplyConfigurationChanges.TabIndex = 4;
			this.linkApplyConfigurationChanges.TabStop = true;
			this.linkApplyConfigurationChanges.Text = "Apply configuration changes";
			// 
			// linkRefreshSchema
			// 
			this.linkRefreshSchema.Location = new System.Drawing.Point(171, 457);
			this.linkRefreshSchema.Name = "linkRefreshSchema";
			this.linkRefreshSchema.Size = new System.Drawing.Size(88, 18);
			this.linkRefreshSchema.TabIndex = 5;
			this.linkRefreshSchema.TabStop = true;
			this.linkRefreshSchema.Text = "Refresh schema";
			// 
			// gbValidation
			// 
			this.gbValidation.Controls.Add(this.txtInitialValue);
			this.gbValidation.Controls.Add(this.label9);
			this.gbValidation.Controls.Add(this.btnShowRegExprEditor);
			this.gbValidation.Controls.Add(this.txtValidationExpression);
			this.gbValidation.Controls.Add(this.label8);
			this.gbValidation.Controls.Add(this.txtValidationExpressionErrorMsg);
			this.gbValidation.Controls.Add(this.label7);
			this.gbValidation.Controls.Add(this.checkRequiredField);
			this.gbValidation.Controls.Add(this.txtNullValueErrorMsg);
			this.gbValidation.Controls.Add(this.label6);
			this.gbValidation.Location = new System.Drawing.Point(4, 280);
			this.gbValidation.Name = "gbValidation";
			this.gbValidation.Size = new System.Drawing.Size(468, 120);
			this.gbValidation.TabIndex = 2;
			this.gbValidation.TabStop = false;
			this.gbValidation.Text = "Validation";
			// 
			// txtInitialValue
			// 
			this.txtInitialValue.Location = new System.Drawing.Point(16, 28);
			this.txtInitialValue.Name = "txtInitialValue";
			this.txtInitialValue.Size = new System.Drawing.Size(176, 20);
			this.txtInitialValue.TabIndex = 13;
			this.txtInitialValue.Text = "";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(16, 14);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(136, 16);
			this.label9.TabIndex = 14;
			this.label9.Text = "Initial value:";
			// 
			// btnShowRegExprEditor
			// 
			this.btnShowRegExprEditor.Location = new System.Drawing.Point(196, 88);
			this.btnShowRegExprEditor.Name = "btnShowRegExprEditor";
			this.btnShowRegExprEditor.Size = new System.Drawing.Size(32, 23);
			this.btnShowRegExprEditor.TabIndex = 4;
			this.btnShowRegExprEditor.Text = "...";
			// 
			// txtValidationExpression
			// 
			this.txtValidationExpression.Location = new System.Drawing.Point(16, 88);
			this.txtValidationExpression.Name = "txtValidationExpression";
			this.txtValidationExpression.Size = new System.Drawing.Size(176, 20);
			this.txtValidationExpression.TabIndex = 3;
			this.txtValidationExpression.Text = "";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(16, 73);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(115, 16);
			this.label8.TabIndex = 12;
			this.label8.Text = "Validation expression:";
			// 
			// txtValidationExpressionErrorMsg
			// 
			this.txtValidationExpressionErrorMsg.Location = new System.Drawing.Point(237, 88);
			this.txtValidationExpressionErrorMsg.Name = "txtValidationExpressionErrorMsg";
			this.txtValidationExpressionErrorMsg.Size = new System.Drawing.Size(176, 20);
			this.txtValidationExpressionErrorMsg.TabIndex = 2;
			this.txtValidationExpressionErrorMsg.Text = "";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(237, 72);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(144, 16);
			this.label7.TabIndex = 10;
			this.label7.Text = "Expression error message:";
			// 
			// checkRequiredField
			// 
			this.checkRequiredField.Location = new System.Drawing.Point(16, 48);
			this.checkRequiredField.Name = "checkRequiredField";
			this.checkRequiredField.Size = new System.Drawing.Size(128, 20);
			this.checkRequiredField.TabIndex = 1;
			this.checkRequiredField.Text = "&Required field.";
			// 
			// txtNullValueErrorMsg
			// 
			this.txtNullValueErrorMsg.Location = new System.Drawing.Point(237, 28);
			this.txtNullValueErrorMsg.Name = "txtNullValueErrorMsg";
			this.txtNullValueErrorMsg.Size = new System.Drawing.Size(176, 20);
			this.txtNullValueErrorMsg.TabIndex = 0;
			this.txtNullValueErrorMsg.Text = "";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(237, 14);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(136, 16);
			this.label6.TabIndex = 7;
			this.label6.Text = "Null value error message:";
			// 
			// RowsTab
			// 
			this.ClientSize = new System.Drawing.Size(476, 475);
			this.Controls.Add(this.gbValidation);
			this.Controls.Add(this.linkRefreshSchema);
			this.Controls.Add(this.linkApplyConfigurationChanges);
			this.Controls.Add(this.gbFormat);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.gbRowProperties);
			this.Icon = new System.Drawing.Icon(this.GetType(),"RowsPage.ico");
			this.Name = "Rows";
			this.Text = "Rows";
			this.groupBox1.ResumeLayout(false);
			this.gbRowProperties.ResumeLayout(false);
			this.gbFormat.ResumeLayout(false);
			this.gbValidation.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Empty on purpose; all setup happens in SetComponent, once a component is available.
		/// </summary>
		public RowsPanel()
		{
		}
	}

}
