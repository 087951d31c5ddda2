<%@ Page Language="C#" %>
<%@ Register TagPrefix="pbe" Namespace="Pellevio.BuilderEditor" Assembly="Pellevio.BuilderEditor" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Pellevio.BuilderEditor" %>
<%-- Test page of BuilderEditorRulesTests: two records in session; every handler writes what it got
     to Log, and the posted fields cancel, hide, populate and required steer the handlers. --%>
<script runat="server">
DataTable Table
{
    get
    {
        if (Session["table"] == null)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Code", typeof(string));
            table.PrimaryKey = new DataColumn[] { table.Columns["Id"] };
            table.Rows.Add(1, "One", "A1");
            table.Rows.Add(2, "Two", "B2");
            Session["table"] = table;
        }
        return (DataTable)Session["table"];
    }
}
bool Flag(string name) { return Request.Form[name] != null; }
void Write(string text) { Log.Text += text + "|"; }
string Show(IDictionary values)
{
    string text = "";
    foreach (DictionaryEntry entry in values)
        text += entry.Key + "=" + (entry.Value is DBNull ? "null" : entry.Value + ":" + entry.Value.GetType().Name) + ",";
    return text;
}
void Page_Load(object sender, EventArgs e)
{
    Editor.EnableViewState = Request.QueryString["viewstate"] != "off";
    if (Flag("required"))
        Editor.RequiredFieldText = Request.Form["required"];
}
void OnSelecting(object sender, EventArgs e) { Editor.DataSource = Table.DefaultView; }
void OnModeChanging(object sender, BuilderEditorModeEventArgs e) { e.Cancel = Flag("cancel"); Write("ModeChanging " + e.NewMode); }
void OnModeChanged(object sender, EventArgs e) { Write("ModeChanged " + Editor.Mode); }
void OnPageChanging(object sender, BuilderEditorPageEventArgs e) { e.Cancel = Flag("cancel"); Write("PageChanging " + e.NewPageIndex); }
void OnPageChanged(object sender, EventArgs e) { Write("PageChanged " + Editor.PageIndex); }
void OnExtractingValues(object sender, BuilderEditorExtractValuesEventArgs e)
{
    if (Flag("populate"))
    {
        e.Values = new IndexedDictionary();
        e.Values.Add("Id", 4);
        e.Values.Add("Name", "Given");
        e.PopulationHandled = true;
    }
}
void OnExtracting(object sender, BuilderEditorExtractControlValueEventArgs e)
{
    Write("Extracting " + e.FieldName + "='" + e.Value + "' [" + e.ErrorMessage + "]");
    if (Flag("hide"))
        e.ShowErrorMessage = false;
}
void OnInserting(object sender, BuilderEditorInsertEventArgs e)
{
    Write("Inserting " + Show(e.Values));
    e.Cancel = Flag("cancel");
    if (!e.Cancel)
        Table.Rows.Add(e.Values["Id"], e.Values["Name"], e.Values["Code"]);
}
void OnUpdating(object sender, BuilderEditorUpdateEventArgs e)
{
    Write("Updating " + Show(e.Keys) + " old " + Show(e.OldValues) + " new " + Show(e.Values));
    Table.Rows.Find(e.Keys["Id"])["Name"] = e.Values["Name"];
}
void OnDeleting(object sender, BuilderEditorDeleteEventArgs e)
{
    Write("Deleting " + Show(e.Keys));
    Table.Rows.Find(e.Keys["Id"]).Delete();
}
</script>
<html><body><form runat="server">
<asp:Label ID="Log" runat="server" EnableViewState="false" />
<pbe:BuilderEditor ID="Editor" runat="server" AllowPaging="true" ShowNewButton="true" ShowEditButton="true"
    ShowDeleteButton="true" StatusSettings-InsertedText="Record inserted." OnDataSelecting="OnSelecting"
    OnModeChanging="OnModeChanging" OnModeChanged="OnModeChanged" OnPageIndexChanging="OnPageChanging"
    OnPageIndexChanged="OnPageChanged" OnItemExtractingValues="OnExtractingValues"
    OnExtractingControlValue="OnExtracting" OnItemInserting="OnInserting" OnItemUpdating="OnUpdating"
    OnItemDeleting="OnDeleting">
  <Rows>
    <pbe:BuilderEditorRow FieldName="Id" FieldType="Int32" AllowNullValues="false" AddControl="Id" AddProperty="Text" />
    <pbe:BuilderEditorRow FieldName="Name" AllowNullValues="false" NullValueErrorMessage="Name please."
        AddControl="Name" AddProperty="Text" EditControl="Name" EditProperty="Text" />
    <pbe:BuilderEditorRow FieldName="Code" ValidationExpression="[A-Z]\d" ExpressionErrorMessage="A letter and a digit."
        AddControl="Code" AddProperty="Text" />
  </Rows>
  <AddItemTemplate><asp:TextBox ID="Id" runat="server" /><asp:TextBox ID="Name" runat="server" /><asp:TextBox ID="Code" runat="server" /></AddItemTemplate>
  <EditItemTemplate><asp:TextBox ID="Name" runat="server" Text='<%# Eval("Name") %>' /></EditItemTemplate>
  <ReadOnlyItemTemplate>Record <%# Eval("Id") %>: <%# Eval("Name") %></ReadOnlyItemTemplate>
</pbe:BuilderEditor>
</form></body></html>
