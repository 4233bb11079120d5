<%@ Control Language="C#" Inherits="Welririx.Resources.EmployeeGrid" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:Grid id="EmployeeGrid1" runat="server" Bind="Employees">
	<wx:GridColumn id="gcEmployeeID" runat="server" Bind="EmployeeID" />
	<wx:GridColumn id="gcName" runat="server" Bind="Name" />
	<wx:GridColumn id="gcDepartment" runat="server" Bind="Department.Code" />
	<wx:GridColumn id="gcSection" runat="server" Bind="Section.Code" />
</wx:Grid>
