<%@ Control Language="C#" Inherits="Welririx.Resources.EmployeeViewerComments" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:HTMLComments id="hebComments" runat="server" Bind="Comments" />
<wx:GroupBox id="gbComments" runat="server" />
