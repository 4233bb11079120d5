<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:Grid id="gResourceEmployees" runat="server" Bind="EmployeeManagers">
	<wx:GridColumn id="gcEmployeeID" runat="server" Bind="Employee.EmployeeID" />
	<wx:GridColumn id="gcName" runat="server" Bind="Employee.Name" />
</wx:Grid>
