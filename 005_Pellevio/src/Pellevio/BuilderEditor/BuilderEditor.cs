using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pellevio.Data;
using Pellevio.Resources;

namespace Pellevio.BuilderEditor
{
    #region BuilderEditor

    /// <summary>
    /// Shows one record at a time through the read-only, add and edit item templates, with the
    /// command buttons and the pager of the current mode, and raises the events through which the
    /// page selects, inserts, updates and deletes the record.
    /// </summary>
    /// <remarks>
    /// The control renders a table: a status row (HeaderStyle), the item, an error row, the
    /// command buttons and the pager. The record comes from DataSelecting (the page sets
    /// DataSource), from DataSource and DataBind(), or from the DataSourceObject set in
    /// BindingDataExecute. Its mode, page, record count, keys and old values are kept in control
    /// state, so the control works with view state off too.
    /// </remarks>
    [ToolboxData("<{0}:BuilderEditor runat=server></{0}:BuilderEditor>")]
    [LicenseProvider(typeof(Xheo.Licensing.ExtendedLicenseProvider))]
    [Designer(typeof(Pellevio.Design.BuilderEditor.BuilderEditorDesigner))]
    [Editor(typeof(Pellevio.Design.BuilderEditor.BuilderEditorComponentEditor), typeof(ComponentEditor))]
    public class BuilderEditor : BaseBuilderEditor
    {
        #region Fields

        // Order of the styles in parts; the status and pager settings follow them.
        private const int HeaderStyleIndex = 0, FooterStyleIndex = 1, ItemStyleIndex = 2, ReadOnlyItemStyleIndex = 3,
            AddItemStyleIndex = 4, EditItemStyleIndex = 5, NoDataStyleIndex = 6, CommandStyleIndex = 7,
            PagerStyleIndex = 8, ErrorStyleIndex = 9, StyleCount = 10;

        /// <summary>
        /// The slots follow the index constants: the ten styles, then StatusSettings, then
        /// PagerSettings. View state is saved and loaded by position, so reordering or inserting a
        /// slot changes the saved layout.
        /// </summary>
        private readonly IStateManager[] parts = new IStateManager[StyleCount + 2];
        private readonly StatusSettings statusSettings = new StatusSettings();
        private readonly PagerSettings pagerSettings = new PagerSettings();

        // Kept in control state.
        private BuilderEditorMode? mode;
        /// <summary>
        /// Zero based. DataBind keeps it within the records, and ChangePage clamps it.
        /// </summary>
        private int pageIndex;
        private int recordCount;
        /// <summary>
        /// Replaced, never set to null, because Flatten reads them on every save.
        /// </summary>
        private IndexedDictionary keys = new IndexedDictionary();
        private IndexedDictionary oldValues = new IndexedDictionary();
        private string referrer;

        // This request only.
        private object dataSource;
        private IDataExecute dataSourceObject;
        private bool requiresDataBinding;
        /// <summary>
        /// Set by Delete, so DataBind skips selecting for the rest of this request.
        /// </summary>
        private bool onlyRecordDeleted;
        private string statusMessage;
        /// <summary>
        /// Null means no extraction failed. An empty list means one failed without showing a
        /// message. OnPreRender reads both cases.
        /// </summary>
        private ArrayList errors;

        private BuilderEditorItem item;
        private TableCell statusCell;
        private TableCell errorCell;
        private TableCell commandCell;
        private TableCell pagerCell;
        private Literal pagerText;
        private Button backButton;
        private readonly Hashtable buttons = new Hashtable();

        #endregion

        public BuilderEditor()
        {
            // Fills the slots in index order, as the style properties and the view state layout
            // expect.
            for (int i = 0; i < StyleCount; i++)
                parts[i] = new TableItemStyle();
            parts[StyleCount] = statusSettings;
            parts[StyleCount + 1] = pagerSettings;
        }

        #region Events

        /// <summary>Raised whenever the control needs its record; the handler sets DataSource.</summary>
        public event EventHandler DataSelecting;

        /// <summary>Raised before the control selects or writes through DataSourceObject; the handler sets it.</summary>
        public event EventHandler BindingDataExecute;

        public event BuilderEditorInsertEventHandler ItemInserting;

        public event BuilderEditorUpdateEventHandler ItemUpdating;

        public event BuilderEditorDeleteEventHandler ItemDeleting;

        public event BuilderEditorInsertedEventHandler ItemInserted;

        public event BuilderEditorUpdatedEventHandler ItemUpdated;

        public event BuilderEditorDeletedEventHandler ItemDeleted;

        public event BuilderEditorModeEventHandler ModeChanging;

        public event EventHandler ModeChanged;

        public event BuilderEditorPageEventHandler PageIndexChanging;

        public event EventHandler PageIndexChanged;

        public event BuilderEditorExtractValuesEventHandler ItemExtractingValues;

        public event BuilderEditorExtractControlValueEventHandler ExtractingControlValue;

        #endregion

        #region Data properties

        /// <summary>
        /// The records: an IEnumerable or an IListSource, such as a DataView or an array of rows.
        /// Not kept between requests.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; }
        }

        /// <summary>
        /// Selects and writes the record instead of the page's handlers. Not kept between requests:
        /// BindingDataExecute is raised each time the control needs it.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IDataExecute DataSourceObject
        {
            get { return dataSourceObject; }
            set { dataSourceObject = value; }
        }

        #endregion

        #region Behavior properties

        [Category("Behavior")]
        [DefaultValue(BuilderEditorMode.ReadOnly)]
        [Description("Mode the control starts in and returns to after each operation.")]
        public virtual BuilderEditorMode DefaultMode
        {
            get
            {
                object obj = ViewState["DefaultMode"];
                // Unset means ReadOnly, matching DefaultValue, so the default is not written to
                // view state.
                return (obj == null) ? BuilderEditorMode.ReadOnly : (BuilderEditorMode)obj;
            }
            set { ViewState["DefaultMode"] = value; }
        }

        /// <summary>
        /// The current mode.
        /// </summary>
        [Browsable(false)]
        public BuilderEditorMode Mode
        {
            // mode stays null until a bind or a mode change sets it. Until then, changing
            // DefaultMode also changes Mode.
            get { return mode.HasValue ? mode.Value : DefaultMode; }
        }

        /// <summary>
        /// Index of the record shown, one record a page.
        /// </summary>
        [Browsable(false)]
        public int PageIndex
        {
            get { return pageIndex; }
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Whether the read-only item shows the New button.")]
        public virtual bool ShowNewButton
        {
            get { return GetFlag("ShowNewButton"); }
            set { ViewState["ShowNewButton"] = value; }
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Whether the read-only item shows the Edit button.")]
        public virtual bool ShowEditButton
        {
            get { return GetFlag("ShowEditButton"); }
            set { ViewState["ShowEditButton"] = value; }
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Whether the read-only item shows the Delete button.")]
        public virtual bool ShowDeleteButton
        {
            get { return GetFlag("ShowDeleteButton"); }
            set { ViewState["ShowDeleteButton"] = value; }
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Whether to show a Back button that returns to the previous page.")]
        public virtual bool ShowBackButton
        {
            get { return GetFlag("ShowBackButton"); }
            set { ViewState["ShowBackButton"] = value; }
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Whether the no-data item shows the New button.")]
        public virtual bool ShowNoDataNewButton
        {
            get { return GetFlag("ShowNoDataNewButton"); }
            set { ViewState["ShowNoDataNewButton"] = value; }
        }

        [Category("Paging")]
        [DefaultValue(false)]
        [Description("Whether the read-only item pages through the records.")]
        public virtual bool AllowPaging
        {
            get { return GetFlag("AllowPaging"); }
            set { ViewState["AllowPaging"] = value; }
        }

        [Category("Paging")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public virtual PagerSettings PagerSettings
        {
            get { return pagerSettings; }
        }

        [Category("Appearance")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public virtual StatusSettings StatusSettings
        {
            get { return statusSettings; }
        }

        [Category("Appearance")]
        [DefaultValue("")]
        [Description("Message for an empty required field whose row sets none; a built-in text when blank.")]
        public virtual string RequiredFieldText
        {
            get
            {
                object obj = ViewState["RequiredFieldText"];
                return (obj == null) ? string.Empty : (string)obj;
            }
            set { ViewState["RequiredFieldText"] = value; }
        }

        #endregion

        #region Layout and styles

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Table; }
        }

        protected override Style CreateControlStyle()
        {
            return new TableStyle(ViewState);
        }

        [Category("Appearance")]
        [DefaultValue(-1)]
        public virtual int CellPadding
        {
            get { return ((TableStyle)ControlStyle).CellPadding; }
            set { ((TableStyle)ControlStyle).CellPadding = value; }
        }

        [Category("Appearance")]
        [DefaultValue(-1)]
        public virtual int CellSpacing
        {
            get { return ((TableStyle)ControlStyle).CellSpacing; }
            set { ((TableStyle)ControlStyle).CellSpacing = value; }
        }

        [Category("Appearance")]
        [DefaultValue(GridLines.None)]
        public virtual GridLines GridLines
        {
            get { return ((TableStyle)ControlStyle).GridLines; }
            set { ((TableStyle)ControlStyle).GridLines = value; }
        }

        [Category("Appearance")]
        [DefaultValue(HorizontalAlign.NotSet)]
        public virtual HorizontalAlign HorizontalAlign
        {
            get { return ((TableStyle)ControlStyle).HorizontalAlign; }
            set { ((TableStyle)ControlStyle).HorizontalAlign = value; }
        }

        /// <summary>Style of the status row.</summary>
        [Category("Styles")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TableItemStyle HeaderStyle
        {
            get { return (TableItemStyle)parts[HeaderStyleIndex]; }
        }

        [Category("Styles")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TableItemStyle FooterStyle
        {
            get { return (TableItemStyle)parts[FooterStyleIndex]; }
        }

        /// <summary>Style of every item; the style of the item's mode is applied over it.</summary>
        [Category("Styles")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TableItemStyle ItemStyle
        {
            get { return (TableItemStyle)parts[ItemStyleIndex]; }
        }

        [Category("Styles")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TableItemStyle ReadOnlyItemStyle
        {
            get { return (TableItemStyle)parts[ReadOnlyItemStyleIndex]; }
        }

        [Category("Styles")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TableItemStyle AddItemStyle
        {
            get { return (TableItemStyle)parts[AddItemStyleIndex]; }
        }

        [Category("Styles")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TableItemStyle EditItemStyle
        {
            get { return (TableItemStyle)parts[EditItemStyleIndex]; }
        }

        [Category("Styles")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TableItemStyle NoDataStyle
        {
            get { return (TableItemStyle)parts[NoDataStyleIndex]; }
        }

        [Category("Styles")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TableItemStyle CommandStyle
        {
            get { return (TableItemStyle)parts[CommandStyleIndex]; }
        }

        [Category("Styles")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TableItemStyle PagerStyle
        {
            get { return (TableItemStyle)parts[PagerStyleIndex]; }
        }

        [Category("Styles")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TableItemStyle ErrorStyle
        {
            get { return (TableItemStyle)parts[ErrorStyleIndex]; }
        }

        #endregion

        #region State

        private bool GetFlag(string key)
        {
            object obj = ViewState[key];
            // A missing key reads as false, matching the DefaultValue(false) of every flag
            // property.
            return obj != null && (bool)obj;
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Page == null)
                return;
            // Without this registration, SaveControlState and LoadControlState are never called,
            // and mode, page and keys would be lost on postback.
            Page.RegisterRequiresControlState(this);
            if (!Page.IsPostBack)
            {
                // The referrer is read only on the first request and then kept in control state.
                // On a postback it would be this page itself. With no referrer, Convert.ToString
                // gives an empty string, and Back uses history.back().
                requiresDataBinding = true;
                referrer = Convert.ToString(Page.Request.UrlReferrer);
            }
        }

        protected override void TrackViewState()
        {
            base.TrackViewState();
            // The styles and settings must track too, or changes made after Init are not saved.
            foreach (IStateManager part in parts)
                part.TrackViewState();
        }

        protected override object SaveViewState()
        {
            // The layout is slot 0 for the base state, then one slot per part in parts order.
            // LoadViewState reads the same positions.
            object[] state = new object[parts.Length + 1];
            state[0] = base.SaveViewState();
            bool saved = state[0] != null;
            for (int i = 0; i < parts.Length; i++)
            {
                state[i + 1] = parts[i].SaveViewState();
                saved |= state[i + 1] != null;
            }
            // When nothing changed, null is returned, so no state is written.
            return saved ? state : null;
        }

        protected override void LoadViewState(object savedState)
        {
            object[] state = (object[])savedState;
            if (state == null)
                return;
            base.LoadViewState(state[0]);
            for (int i = 0; i < parts.Length; i++)
                if (state[i + 1] != null)
                    parts[i].LoadViewState(state[i + 1]);
        }

        protected override object SaveControlState()
        {
            // The layout is base, mode, pageIndex, recordCount, keys, old values, referrer.
            // LoadControlState reads these positions. A null mode means none was chosen, so Mode
            // follows DefaultMode.
            return new object[] { base.SaveControlState(), mode.HasValue ? (object)(int)mode.Value : null,
                pageIndex, recordCount, Flatten(keys), Flatten(oldValues), referrer };
        }

        protected override void LoadControlState(object savedState)
        {
            object[] state = (object[])savedState;
            base.LoadControlState(state[0]);
            mode = (state[1] == null) ? (BuilderEditorMode?)null : (BuilderEditorMode)(int)state[1];
            pageIndex = (int)state[2];
            recordCount = (int)state[3];
            keys = Unflatten((object[])state[4]);
            oldValues = Unflatten((object[])state[5]);
            referrer = (string)state[6];
        }

        private static object[] Flatten(IDictionary values)
        {
            // Keys and values alternate, for example {Id: 5, Code: "A"} becomes [Id, 5, Code,
            // "A"]. The length is always even, which Unflatten relies on.
            object[] list = new object[values.Count * 2];
            int i = 0;
            foreach (DictionaryEntry entry in values)
            {
                list[i++] = entry.Key;
                list[i++] = entry.Value;
            }
            return list;
        }

        private static IndexedDictionary Unflatten(object[] list)
        {
            IndexedDictionary values = new IndexedDictionary();
            for (int i = 0; i < list.Length; i += 2)
                values.Add(list[i], list[i + 1]);
            return values;
        }

        #endregion

        #region Data binding

        /// <summary>
        /// Selects the record of the current page (nothing in add mode, nor once the only record is
        /// deleted) and builds the item of the current mode from it. When nothing supplies data, an
        /// item of the right kind is kept.
        /// </summary>
        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            // Cleared up front, so OnPreRender does not bind again in this request.
            requiresDataBinding = false;
            BuilderEditorMode current = Mode;
            // Add mode shows a blank form, so nothing is selected.
            IEnumerable data = (current == BuilderEditorMode.Add || onlyRecordDeleted) ? null : SelectData();
            object record = null;
            if (data != null)
            {
                // The whole source is enumerated on every bind to count it.
                ArrayList records = new ArrayList();
                foreach (object entry in data)
                    records.Add(entry);
                recordCount = records.Count;
                // Without paging, the first record is always shown. With paging, a page past the
                // end moves to the last record: 3 records at page 5 give page 2, and no records
                // give page 0.
                if (!AllowPaging || pageIndex >= recordCount)
                    pageIndex = AllowPaging ? Math.Max(recordCount - 1, 0) : 0;
                // With no records, record stays null, ReadKeys empties keys and old values, and
                // ItemTypeOf gives NoData.
                if (recordCount > 0)
                    record = AsView(records[pageIndex]);
                ReadKeys(record);
            }
            else if (current != BuilderEditorMode.Add && item != null && item.ItemType == ItemTypeOf(current))
                return;
            // Pins the mode, so a later change of DefaultMode does not switch the item.
            mode = current;
            CreateControlHierarchy(record, true);
        }

        private IEnumerable SelectData()
        {
            // Raised first, so its handler can set DataSource. A DataSourceObject, when set, wins
            // over DataSource.
            if (DataSelecting != null)
                DataSelecting(this, EventArgs.Empty);
            IDataExecute execute = GetDataExecute();
            if (execute != null)
                return execute.ExecuteSelect(execute.GetSelectParameterValues());
            IListSource listSource = DataSource as IListSource;
            // An IListSource such as a DataTable is read through GetList. A value that is neither
            // gives null, which DataBind treats as no data.
            return (listSource != null) ? listSource.GetList() : DataSource as IEnumerable;
        }

        private IDataExecute GetDataExecute()
        {
            // Raised every time, because DataSourceObject is not kept between requests.
            if (BindingDataExecute != null)
                BindingDataExecute(this, EventArgs.Empty);
            return DataSourceObject;
        }

        /// <summary>
        /// A typed row's properties throw for null columns, so a DataRow is bound through its
        /// DataRowView.
        /// </summary>
        private static object AsView(object record)
        {
            DataRow row = record as DataRow;
            if (row != null)
                foreach (DataRowView view in new DataView(row.Table))
                    if (view.Row == row)
                        return view;
            return record;
        }

        /// <summary>
        /// The keys are the primary key of the record's table; the old values are the record's
        /// values of the rows' fields.
        /// </summary>
        private void ReadKeys(object record)
        {
            keys = new IndexedDictionary();
            oldValues = new IndexedDictionary();
            if (record == null)
                return;
            // Only DataRowView records with a PrimaryKey give keys. Other records leave keys empty
            // for Update and Delete.
            DataRowView view = record as DataRowView;
            if (view != null)
                foreach (DataColumn column in view.Row.Table.PrimaryKey)
                    keys.Add(column.ColumnName, view.Row[column]);
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(record);
            foreach (BuilderEditorRow row in Rows)
            {
                // Field names match properties regardless of case. A field the record lacks has no
                // old value.
                PropertyDescriptor property = properties.Find(row.FieldName, true);
                if (property != null)
                    oldValues[row.FieldName] = property.GetValue(record);
            }
        }

        private BuilderEditorItemType ItemTypeOf(BuilderEditorMode current)
        {
            // Add mode always gives the add item, even with no records. In any other mode, no
            // records give the no-data item, so Edit with nothing selected shows NoData.
            if (current == BuilderEditorMode.Add)
                return BuilderEditorItemType.AddItem;
            if (recordCount == 0)
                return BuilderEditorItemType.NoData;
            return (current == BuilderEditorMode.Edit) ? BuilderEditorItemType.EditItem : BuilderEditorItemType.ReadOnlyItem;
        }

        /// <summary>
        /// On a postback the controls are rebuilt from control state, without data, so that the
        /// template's controls get back their view state and posted values.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Passing false skips clearing child view state and binding.
            CreateControlHierarchy(null, false);
        }

        private void CreateControlHierarchy(object record, bool fresh)
        {
            Controls.Clear();
            // On a rebuild with data, the old item's view state would otherwise load into new
            // controls that have the same IDs.
            if (fresh)
                ClearChildViewState();

            statusCell = AddRow();
            BuilderEditorItemType type = ItemTypeOf(Mode);
            item = new BuilderEditorItem(type, record);
            // The ID follows the item type. An item rebuilt from control state then gets the ID it
            // was rendered with and finds its posted values and view state, while an item of
            // another kind gets a different ID.
            item.ID = type.ToString();
            TableCell cell = new TableCell();
            item.Cells.Add(cell);
            ITemplate template = (type == BuilderEditorItemType.AddItem) ? AddItemTemplate
                : (type == BuilderEditorItemType.EditItem) ? EditItemTemplate
                : (type == BuilderEditorItemType.ReadOnlyItem) ? ReadOnlyItemTemplate : null;
            if (template != null)
                template.InstantiateIn(cell);
            else if (type == BuilderEditorItemType.NoData)
                cell.Text = GetText("NO_DATA_TEXT");
            Controls.Add(item);
            errorCell = AddRow();

            commandCell = AddRow();
            // Every button is created on every build, so its ID stays stable and its postback is
            // routed. RenderContents only sets visibility.
            foreach (CommandType command in new CommandType[] { CommandType.New, CommandType.Edit, CommandType.Delete,
                CommandType.Insert, CommandType.Update, CommandType.Cancel })
                AddButton(commandCell, command);
            // Back has no CommandName, so it never reaches OnBubbleEvent. Its client script
            // returns false, so it does not post back.
            backButton = new Button();
            backButton.ID = "Back";
            backButton.Text = GetText("BUTTON_BACK");
            commandCell.Controls.Add(backButton);

            pagerCell = AddRow();
            AddButton(pagerCell, CommandType.FirstPage);
            AddButton(pagerCell, CommandType.PrevPage);
            pagerText = new Literal();
            pagerCell.Controls.Add(pagerText);
            AddButton(pagerCell, CommandType.NextPage);
            AddButton(pagerCell, CommandType.LastPage);
            // Set here, so EnsureChildControls does not rebuild over a hierarchy made by DataBind.
            ChildControlsCreated = true;

            // Initial values go only into a fresh add item and are parsed as invariant text, for
            // example "1.5" for a decimal. They are set before item.DataBind, so a binding
            // expression on the same property replaces them. A missing control or property throws.
            if (fresh && type == BuilderEditorItemType.AddItem)
                foreach (BuilderEditorRow row in Rows)
                    if (row.InitialValue.Length > 0 && row.AddControl.Length > 0)
                    {
                        Control control = FindItemControl(row.AddControl);
                        PropertyDescriptor property = FindProperty(control, row.AddProperty);
                        property.SetValue(control, property.Converter.ConvertFromInvariantString(row.InitialValue));
                    }
            // A no-data item, or an item without a record outside add mode, is not bound.
            if (fresh && (record != null || type == BuilderEditorItemType.AddItem))
                item.DataBind();
        }

        private TableCell AddRow()
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            row.Cells.Add(cell);
            Controls.Add(row);
            return cell;
        }

        private void AddButton(TableCell cell, CommandType command)
        {
            Button button = new Button();
            button.ID = command.ToString();
            button.CommandName = command.ToString();
            // The resource key comes from the command name, for example PrevPage gives
            // "BUTTON_PREVPAGE". The invariant culture keeps the casing of the key independent of
            // the server culture.
            button.Text = GetText("BUTTON_" + command.ToString().ToUpper(CultureInfo.InvariantCulture));
            // Only Insert and Update validate. Cancel, Delete and paging post back without
            // validation.
            button.CausesValidation = command == CommandType.Insert || command == CommandType.Update;
            cell.Controls.Add(button);
            buttons[command] = button;
        }

        private static string GetText(string key, params object[] args)
        {
            return LocalizedStrings.GetString2(key, LocalizationType.English, args);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // With view state off, the item's controls lose their data, so the control binds on
            // every request. The exception is a failed extraction, where the posted values and
            // errors stay visible.
            if (requiresDataBinding || (!EnableViewState && errors == null))
                DataBind();
            base.OnPreRender(e);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Handles the commands of the control's buttons and of buttons in the templates whose
        /// CommandName is New, Edit, Delete, Insert, Update, Cancel, FirstPage, PrevPage, NextPage
        /// or LastPage.
        /// </summary>
        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            CommandEventArgs e = args as CommandEventArgs;
            // Enum.IsDefined matches names exactly, so "new" is not handled. Unhandled events
            // return false and keep bubbling.
            if (e == null || !Enum.IsDefined(typeof(CommandType), e.CommandName))
                return false;
            switch ((CommandType)Enum.Parse(typeof(CommandType), e.CommandName))
            {
                case CommandType.New:
                    ChangeMode(BuilderEditorMode.Add);
                    break;
                case CommandType.Edit:
                    ChangeMode(BuilderEditorMode.Edit);
                    break;
                case CommandType.Cancel:
                    ChangeMode(DefaultMode);
                    break;
                case CommandType.Insert:
                    Insert();
                    break;
                case CommandType.Update:
                    Update();
                    break;
                case CommandType.Delete:
                    Delete();
                    break;
                case CommandType.FirstPage:
                    ChangePage(0);
                    break;
                case CommandType.PrevPage:
                    ChangePage(pageIndex - 1);
                    break;
                case CommandType.NextPage:
                    ChangePage(pageIndex + 1);
                    break;
                case CommandType.LastPage:
                    // With no records this passes -1, which ChangePage clamps to 0.
                    ChangePage(recordCount - 1);
                    break;
            }
            return true;
        }

        /// <summary>
        /// ModeChanging may cancel the change; ModeChanged follows every change. The item is built
        /// again even when the mode stays, so a cancelled add starts from a blank form.
        /// </summary>
        private void ChangeMode(BuilderEditorMode newMode)
        {
            if (newMode != Mode)
            {
                BuilderEditorModeEventArgs e = new BuilderEditorModeEventArgs(newMode);
                if (ModeChanging != null)
                    ModeChanging(this, e);
                if (e.Cancel)
                    return;
                mode = newMode;
                if (ModeChanged != null)
                    ModeChanged(this, EventArgs.Empty);
            }
            // The rebind also runs when the mode stays, which rebuilds the item.
            requiresDataBinding = true;
        }

        private void ChangePage(int newPageIndex)
        {
            // For example, with 4 records, page 7 becomes 3. With none, Math.Min gives -1 and
            // Math.Max gives 0.
            newPageIndex = Math.Max(0, Math.Min(newPageIndex, recordCount - 1));
            // Staying on the same page raises no events and does not rebind.
            if (newPageIndex == pageIndex)
                return;
            BuilderEditorPageEventArgs e = new BuilderEditorPageEventArgs(newPageIndex);
            if (PageIndexChanging != null)
                PageIndexChanging(this, e);
            if (e.Cancel)
                return;
            pageIndex = newPageIndex;
            if (PageIndexChanged != null)
                PageIndexChanged(this, EventArgs.Empty);
            requiresDataBinding = true;
        }

        private void Insert()
        {
            IIndexedDictionary values = ExtractValues(true);
            // On failed validation no event is raised, and the item keeps its posted values.
            if (values == null)
                return;
            BuilderEditorInsertEventArgs e = new BuilderEditorInsertEventArgs(values);
            if (ItemInserting != null)
                ItemInserting(this, e);
            if (e.Cancel)
                return;
            IDataExecute execute = GetDataExecute();
            // Runs only after ItemInserting did not cancel. With no DataSourceObject, the page's
            // handlers do the write.
            if (execute != null)
                execute.ExecuteInsert(values);
            // The args start with the StatusSettings text and visibility. Handlers may change
            // them, and KeepAddMode decides whether add mode stays.
            BuilderEditorInsertedEventArgs done = new BuilderEditorInsertedEventArgs(StatusSettings.InsertedText, StatusSettings.Visible);
            if (ItemInserted != null)
                ItemInserted(this, done);
            Finish(done, done.KeepAddMode);
        }

        private void Update()
        {
            IIndexedDictionary values = ExtractValues(false);
            if (values == null)
                return;
            // The keys and old values are those read at the last bind and carried in control
            // state.
            BuilderEditorUpdateEventArgs e = new BuilderEditorUpdateEventArgs(keys, values, oldValues);
            if (ItemUpdating != null)
                ItemUpdating(this, e);
            if (e.Cancel)
                return;
            IDataExecute execute = GetDataExecute();
            if (execute != null)
                execute.ExecuteUpdate(keys, values, oldValues);
            BuilderEditorUpdatedEventArgs done = new BuilderEditorUpdatedEventArgs(StatusSettings.UpdatedText, StatusSettings.Visible);
            if (ItemUpdated != null)
                ItemUpdated(this, done);
            Finish(done, done.KeepEditMode);
        }

        private void Delete()
        {
            BuilderEditorDeleteEventArgs e = new BuilderEditorDeleteEventArgs(keys, oldValues);
            if (ItemDeleting != null)
                ItemDeleting(this, e);
            if (e.Cancel)
                return;
            IDataExecute execute = GetDataExecute();
            if (execute != null)
                execute.ExecuteDelete(keys, oldValues);
            BuilderEditorDeletedEventArgs done = new BuilderEditorDeletedEventArgs(StatusSettings.DeletedText, StatusSettings.Visible);
            if (ItemDeleted != null)
                ItemDeleted(this, done);
            // With the only record gone the no-data item follows, and nothing is selected again: a
            // source that selects one record by its key would no longer find it.
            if (recordCount == 1)
            {
                recordCount = 0;
                onlyRecordDeleted = true;
            }
            Finish(done, false);
        }

        /// <summary>
        /// Shows the status the handlers left and returns to the default mode unless kept.
        /// </summary>
        private void Finish(BuilderEditorStatusEventArgs done, bool keepMode)
        {
            // The message lasts for this request only.
            if (done.ShowStatusMessage)
                statusMessage = done.StatusMessage;
            requiresDataBinding = true;
            if (!keepMode)
                ChangeMode(DefaultMode);
        }

        #endregion

        #region Value extraction

        /// <summary>
        /// Reads the values of an insert or update from the current item; null when a validator of
        /// the page or a field's error message stops the operation.
        /// </summary>
        private IIndexedDictionary ExtractValues(bool adding)
        {
            if (Page != null)
            {
                // Validates every validator on the page, not a validation group.
                Page.Validate();
                if (!Page.IsValid)
                    return null;
            }
            BuilderEditorExtractValuesEventArgs e = new BuilderEditorExtractValuesEventArgs(item);
            if (ItemExtractingValues != null)
                ItemExtractingValues(this, e);
            if (e.PopulationHandled)
                return e.Values;

            IndexedDictionary values = new IndexedDictionary();
            bool failed = false;
            foreach (BuilderEditorRow row in Rows)
            {
                string id = adding ? row.AddControl : row.EditControl;
                // Rows without a control for this mode are left out of the values.
                if (id.Length == 0)
                    continue;
                Control control = FindItemControl(id);
                object value = FindProperty(control, adding ? row.AddProperty : row.EditProperty).GetValue(control);
                BuilderEditorExtractControlValueEventArgs args = ExtractValue(row, value);
                if (ExtractingControlValue != null)
                    ExtractingControlValue(this, args);
                if (string.IsNullOrEmpty(args.ErrorMessage))
                {
                    // An empty field that allows nulls is stored as DBNull.
                    values[row.FieldName] = (args.TypedValue == null) ? DBNull.Value : args.TypedValue;
                    continue;
                }
                // The loop goes on, so every row's error is collected in one pass.
                failed = true;
                if (args.ShowErrorMessage)
                {
                    if (errors == null)
                        errors = new ArrayList();
                    errors.Add(args.ErrorMessage);
                }
            }
            // A non-null errors list marks the failure even when no message is shown, so
            // OnPreRender does not rebind over the posted values.
            if (failed && errors == null)
                errors = new ArrayList();
            return failed ? null : values;
        }

        /// <summary>
        /// Checks and types one value. Empty (null, "" or the row's InitialValue) is an error for a
        /// required field and DBNull otherwise; a value must match ValidationExpression as a whole
        /// and convert to FieldType.
        /// </summary>
        private BuilderEditorExtractControlValueEventArgs ExtractValue(BuilderEditorRow row, object value)
        {
            string text = Convert.ToString(value, CultureInfo.CurrentCulture);
            object typedValue = null;
            string error = string.Empty;
            // A field left at its InitialValue counts as empty. For example, with InitialValue
            // "0", a posted "0" is empty.
            if (text.Length == 0 || text == row.InitialValue)
            {
                if (!row.AllowNullValues)
                    error = (row.NullValueErrorMessage.Length > 0) ? row.NullValueErrorMessage
                        : (RequiredFieldText.Length > 0) ? RequiredFieldText : GetText("REQUIRED_FIELD_TEXT", row.FieldName);
            }
            else
            {
                // Regex.Match finds the first match anywhere, and the check below requires that
                // match to cover the whole text. For example, "\d+" on "12a" matches "12", with
                // length 2 against 3, so it fails. With "a|ab" on "ab", the first match is "a", so
                // it fails too.
                Match match = (row.ValidationExpression.Length > 0) ? Regex.Match(text, row.ValidationExpression) : null;
                try
                {
                    if (match == null || (match.Success && match.Index == 0 && match.Length == text.Length))
                        typedValue = (row.FieldType > TypeCode.DBNull) ? Convert.ChangeType(value, row.FieldType, CultureInfo.CurrentCulture) : value;
                }
                catch (FormatException)
                {
                }
                catch (InvalidCastException)
                {
                }
                catch (OverflowException)
                {
                }
                // A failed match or a failed conversion leaves typedValue null and gives the
                // expression error.
                if (typedValue == null)
                    error = (row.ExpressionErrorMessage.Length > 0) ? row.ExpressionErrorMessage : GetText("INVALID_FIELD_TEXT", row.FieldName);
            }
            return new BuilderEditorExtractControlValueEventArgs(row.FieldName, value, typedValue, row.AllowNullValues, error);
        }

        private Control FindItemControl(string id)
        {
            Control control = item.FindControl(id);
            if (control == null)
                throw new HttpException(string.Format("The control '{0}' was not found in the {1} of '{2}'.", id, item.ItemType, ID));
            return control;
        }

        private static PropertyDescriptor FindProperty(Control control, string name)
        {
            // Property names match regardless of case.
            PropertyDescriptor property = TypeDescriptor.GetProperties(control).Find(name, true);
            if (property == null)
                throw new HttpException(string.Format("The control '{0}' has no property '{1}'.", control.ID, name));
            return property;
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Shows the rows, buttons and styles of the current state. This runs after the state is
        /// saved, so none of it is kept in view state.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            // On a request where nothing built the hierarchy, it is built here from control state.
            EnsureChildControls();
            BuilderEditorItemType type = item.ItemType;
            bool readOnly = type == BuilderEditorItemType.ReadOnlyItem;
            bool editing = type == BuilderEditorItemType.AddItem || type == BuilderEditorItemType.EditItem;

            ShowRow(statusCell, HeaderStyle, !string.IsNullOrEmpty(statusMessage));
            // The text is written HTML-encoded.
            statusCell.Text = HttpUtility.HtmlEncode(statusMessage);
            item.ApplyStyle(ItemStyle);
            item.ApplyStyle(readOnly ? ReadOnlyItemStyle : (type == BuilderEditorItemType.AddItem) ? AddItemStyle
                : (type == BuilderEditorItemType.EditItem) ? EditItemStyle : NoDataStyle);
            ShowRow(errorCell, ErrorStyle, errors != null && errors.Count > 0);
            if (errors != null)
                errorCell.Text = HttpUtility.HtmlEncode(string.Join("\n", (string[])errors.ToArray(typeof(string)))).Replace("\n", "<br>");

            bool showNew = readOnly ? ShowNewButton : type == BuilderEditorItemType.NoData && ShowNoDataNewButton;
            ShowButton(CommandType.New, showNew);
            ShowButton(CommandType.Edit, readOnly && ShowEditButton);
            ShowButton(CommandType.Delete, readOnly && ShowDeleteButton);
            ShowButton(CommandType.Insert, type == BuilderEditorItemType.AddItem);
            ShowButton(CommandType.Update, type == BuilderEditorItemType.EditItem);
            ShowButton(CommandType.Cancel, editing);
            backButton.Visible = ShowBackButton;
            // JavaScriptStringEncode with true writes a quoted script string literal. The trailing
            // "return false" stops the button from posting.
            backButton.OnClientClick = string.IsNullOrEmpty(referrer) ? "history.back();return false;"
                : "location.href=" + HttpUtility.JavaScriptStringEncode(referrer, true) + ";return false;";
            // The command row is hidden when none of its buttons is visible.
            ShowRow(commandCell, CommandStyle, showNew || (readOnly && (ShowEditButton || ShowDeleteButton)) || editing || ShowBackButton);

            // The pager shows only for a read-only item with more than one record.
            ShowRow(pagerCell, PagerStyle, readOnly && AllowPaging && PagerSettings.Visible && recordCount > 1);
            bool all = PagerSettings.Mode == BuilderEditorPagerButtons.PreviousNextFirstLast;
            // First and Last show only in PreviousNextFirstLast mode. At the ends, the buttons are
            // disabled: on page 0 of 3, First and Prev are disabled.
            ShowButton(CommandType.FirstPage, all, pageIndex > 0);
            ShowButton(CommandType.PrevPage, true, pageIndex > 0);
            ShowButton(CommandType.NextPage, true, pageIndex < recordCount - 1);
            ShowButton(CommandType.LastPage, all, pageIndex < recordCount - 1);
            // The pager text is one based: page index 2 of 5 records shows 3 and 5.
            pagerText.Text = " " + GetText("PAGER_TEXT", pageIndex + 1, recordCount) + " ";
            base.RenderContents(writer);
        }

        private static void ShowRow(TableCell cell, TableItemStyle style, bool visible)
        {
            // The parent is the TableRow made by AddRow, so hiding it hides the whole row.
            cell.Parent.Visible = visible;
            ((TableRow)cell.Parent).ApplyStyle(style);
        }

        private void ShowButton(CommandType command, bool visible, bool enabled = true)
        {
            // Every command passed here was added to buttons by CreateControlHierarchy.
            Button button = (Button)buttons[command];
            button.Visible = visible;
            button.Enabled = enabled;
        }

        #endregion
    }
    #endregion
}
