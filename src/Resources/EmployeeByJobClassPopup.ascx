<%@ Control Language="C#" Inherits="Welririx.Core.Employee.EmployeeByJobClassPopup" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:EditBox id="ebEmployeeID" runat="server" Bind="Employee.EmployeeID" />
<wx:EditBox id="ebLastName" runat="server" Bind="Employee.Contact.Identity.LastName" />
<wx:EditBox id="ebFirstName" runat="server" Bind="Employee.Contact.Identity.FirstName" />
<wx:SearchGridLayout id="SearchGridLayout1" runat="server" />
<wx:Grid id="gridEmployeeByJobClass" runat="server" Bind="Employee">
	<wx:GridColumn id="gcEmployeeID" runat="server" Bind="EmployeeID" />
	<wx:GridColumn id="gcName" runat="server" Bind="Name" />
	<wx:GridColumn id="gcExpireDate" runat="server" Bind="ExpireDate" />
</wx:Grid>
