<%@ Page language="c#" Codebehind="CustomerWithValidation.aspx.cs" AutoEventWireup="false" Inherits="BuilderEditorDemos.CustomerWithValidation" %>
<%@ Register TagPrefix="pbe" Namespace="Pellevio.BuilderEditor" Assembly="Pellevio.BuilderEditor" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head><title>Required fields</title></head>
<body>
<h3>New customers</h3>
<form id="Form1" method="post" runat="server">
<pbe:BuilderEditor id="BuilderEditor1" runat="server" ShowNoDataNewButton="True" CellPadding="3" GridLines="Both">
  <Rows>
    <pbe:BuilderEditorRow FieldName="CustomerID" AllowNullValues="False" AddControl="txtCustomerID" AddProperty="Text" />
    <pbe:BuilderEditorRow FieldName="CompanyName" AllowNullValues="False" AddControl="txtCompanyName" AddProperty="Text" />
    <pbe:BuilderEditorRow FieldName="ContactName" AddControl="txtContactName" AddProperty="Text" />
    <pbe:BuilderEditorRow FieldName="ContactTitle" AddControl="txtContactTitle" AddProperty="Text" />
    <pbe:BuilderEditorRow FieldName="Address" AddControl="txtAddress" AddProperty="Text" />
    <pbe:BuilderEditorRow FieldName="City" AddControl="txtCity" AddProperty="Text" />
    <pbe:BuilderEditorRow FieldName="Region" AddControl="txtRegion" AddProperty="Text" />
    <pbe:BuilderEditorRow FieldName="PostalCode" AddControl="txtPostalCode" AddProperty="Text" />
    <pbe:BuilderEditorRow FieldName="Country" AddControl="txtCountry" AddProperty="Text" />
    <pbe:BuilderEditorRow FieldName="Phone" AddControl="txtPhone" AddProperty="Text" />
    <pbe:BuilderEditorRow FieldName="Fax" AddControl="txtFax" AddProperty="Text" />
  </Rows>
  <AddItemTemplate>
    <table runat="server">
      <tr><td>Customer ID <span style="color:red">*</span></td><td><asp:TextBox id="txtCustomerID" runat="server" /></td><td></td></tr>
      <tr><td>Company name <span style="color:red">*</span></td><td><asp:TextBox id="txtCompanyName" runat="server" /></td><td></td></tr>
      <tr><td>Contact name</td><td><asp:TextBox id="txtContactName" runat="server" /></td><td></td></tr>
      <tr><td>Contact title</td><td><asp:TextBox id="txtContactTitle" runat="server" /></td><td></td></tr>
      <tr><td>Address</td><td><asp:TextBox id="txtAddress" runat="server" /></td><td></td></tr>
      <tr><td>City</td><td><asp:TextBox id="txtCity" runat="server" /></td><td></td></tr>
      <tr><td>Region</td><td><asp:TextBox id="txtRegion" runat="server" /></td><td></td></tr>
      <tr><td>Postal code</td><td><asp:TextBox id="txtPostalCode" runat="server" /></td><td></td></tr>
      <tr><td>Country</td><td><asp:TextBox id="txtCountry" runat="server" /></td><td></td></tr>
      <tr><td>Phone</td><td><asp:TextBox id="txtPhone" runat="server" /></td><td></td></tr>
      <tr><td>Fax</td><td><asp:TextBox id="txtFax" runat="server" /></td><td></td></tr>
    </table>
  </AddItemTemplate>
</pbe:BuilderEditor>
</form>
</body>
</html>
