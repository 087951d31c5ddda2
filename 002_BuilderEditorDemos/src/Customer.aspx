<%@ Page language="c#" Codebehind="Customer.aspx.cs" AutoEventWireup="false" Inherits="BuilderEditorDemos.Customer" %>
<%@ Register TagPrefix="pbe" Namespace="Pellevio.BuilderEditor" Assembly="Pellevio.BuilderEditor" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head><title>Customer</title></head>
<body>
<h3>Customer</h3>
<form id="Form1" method="post" runat="server">
<pbe:BuilderEditor id="BuilderEditor1" runat="server" ShowNewButton="True" ShowEditButton="True" ShowDeleteButton="True"
    CellPadding="3" GridLines="Both">
  <Rows>
    <pbe:BuilderEditorRow FieldName="CustomerID" AllowNullValues="False" AddControl="txtCustomerID" AddProperty="Text" />
    <pbe:BuilderEditorRow FieldName="CompanyName" AllowNullValues="False" AddControl="txtCompanyName" AddProperty="Text" EditControl="txtCompanyName" EditProperty="Text" />
    <pbe:BuilderEditorRow FieldName="ContactName" AddControl="txtContactName" AddProperty="Text" EditControl="txtContactName" EditProperty="Text" />
    <pbe:BuilderEditorRow FieldName="ContactTitle" AddControl="txtContactTitle" AddProperty="Text" EditControl="txtContactTitle" EditProperty="Text" />
    <pbe:BuilderEditorRow FieldName="Address" AddControl="txtAddress" AddProperty="Text" EditControl="txtAddress" EditProperty="Text" />
    <pbe:BuilderEditorRow FieldName="City" AddControl="txtCity" AddProperty="Text" EditControl="txtCity" EditProperty="Text" />
    <pbe:BuilderEditorRow FieldName="Region" AddControl="txtRegion" AddProperty="Text" EditControl="txtRegion" EditProperty="Text" />
    <pbe:BuilderEditorRow FieldName="PostalCode" AddControl="txtPostalCode" AddProperty="Text" EditControl="txtPostalCode" EditProperty="Text" />
    <pbe:BuilderEditorRow FieldName="Country" AddControl="txtCountry" AddProperty="Text" EditControl="txtCountry" EditProperty="Text" />
    <pbe:BuilderEditorRow FieldName="Phone" AddControl="txtPhone" AddProperty="Text" EditControl="txtPhone" EditProperty="Text" />
    <pbe:BuilderEditorRow FieldName="Fax" AddControl="txtFax" AddProperty="Text" EditControl="txtFax" EditProperty="Text" />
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
  <EditItemTemplate>
    <table runat="server">
      <tr><td>Customer ID</td><td><%# Eval("CustomerID") %></td><td></td></tr>
      <tr><td>Company name <span style="color:red">*</span></td><td><asp:TextBox id="txtCompanyName" runat="server" Text='<%# Eval("CompanyName") %>' /></td><td></td></tr>
      <tr><td>Contact name</td><td><asp:TextBox id="txtContactName" runat="server" Text='<%# Eval("ContactName") %>' /></td><td></td></tr>
      <tr><td>Contact title</td><td><asp:TextBox id="txtContactTitle" runat="server" Text='<%# Eval("ContactTitle") %>' /></td><td></td></tr>
      <tr><td>Address</td><td><asp:TextBox id="txtAddress" runat="server" Text='<%# Eval("Address") %>' /></td><td></td></tr>
      <tr><td>City</td><td><asp:TextBox id="txtCity" runat="server" Text='<%# Eval("City") %>' /></td><td></td></tr>
      <tr><td>Region</td><td><asp:TextBox id="txtRegion" runat="server" Text='<%# Eval("Region") %>' /></td><td></td></tr>
      <tr><td>Postal code</td><td><asp:TextBox id="txtPostalCode" runat="server" Text='<%# Eval("PostalCode") %>' /></td><td></td></tr>
      <tr><td>Country</td><td><asp:TextBox id="txtCountry" runat="server" Text='<%# Eval("Country") %>' /></td><td></td></tr>
      <tr><td>Phone</td><td><asp:TextBox id="txtPhone" runat="server" Text='<%# Eval("Phone") %>' /></td><td></td></tr>
      <tr><td>Fax</td><td><asp:TextBox id="txtFax" runat="server" Text='<%# Eval("Fax") %>' /></td><td></td></tr>
    </table>
  </EditItemTemplate>
  <ReadOnlyItemTemplate>
    <table runat="server">
      <tr><td>Customer ID</td><td><%# Eval("CustomerID") %></td></tr>
      <tr><td>Company name</td><td><%# Eval("CompanyName") %></td></tr>
      <tr><td>Contact name</td><td><%# Eval("ContactName") %></td></tr>
      <tr><td>Contact title</td><td><%# Eval("ContactTitle") %></td></tr>
      <tr><td>Address</td><td><%# Eval("Address") %></td></tr>
      <tr><td>City</td><td><%# Eval("City") %></td></tr>
      <tr><td>Region</td><td><%# Eval("Region") %></td></tr>
      <tr><td>Postal code</td><td><%# Eval("PostalCode") %></td></tr>
      <tr><td>Country</td><td><%# Eval("Country") %></td></tr>
      <tr><td>Phone</td><td><%# Eval("Phone") %></td></tr>
      <tr><td>Fax</td><td><%# Eval("Fax") %></td></tr>
    </table>
  </ReadOnlyItemTemplate>
</pbe:BuilderEditor>
</form>
</body>
</html>
