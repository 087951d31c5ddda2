<%@ Application Codebehind="Global.asax.cs" Inherits="BuilderEditorDemos.Global" %>
