<%@ Control Language="C#" Inherits="Welririx.Core.Employee.EmployeeEmailLookup" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:NavigationBar id="NavigationBar1" runat="server" />
<wx:EditBox id="ebEmployeeID" runat="server" Bind="Employee.EmployeeID" />
<wx:EditBox id="ebLastName" runat="server" Bind="Employee.Contact.Identity.LastName" />
<wx:EditBox id="ebFirstName" runat="server" Bind="Employee.Contact.Identity.FirstName" />
<wx:EditBox id="ebEmailAddress" runat="server" Bind="Employee.Contact.EMailAddress" />
<wx:GroupBox id="GroupBox1" runat="server" />
<wx:Button id="button1" runat="server" Text="Select" />
<wx:Grid id="gdEmailSearch" runat="server" Bind="Employee">
	<wx:GridColumn id="gcEmployeeID" runat="server" Bind="EmployeeID" />
	<wx:GridColumn id="gcName" runat="server" Bind="Name" />
	<wx:GridColumn id="gcEMailAddress" runat="server" Bind="Contact.EMailAddress" />
</wx:Grid>
