<%@ Control Language="C#" Inherits="EmployeeApplet.Blank" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:GridColumn id="gcExpirationDate" runat="server" />
<wx:GridColumn id="gcActivityGroup" runat="server" />
