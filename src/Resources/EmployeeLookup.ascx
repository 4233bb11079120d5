<%@ Control Language="C#" Inherits="Welririx.Resources.EmployeeLookupControl" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:NavigationBar id="NavigationBar1" runat="server" />
<wx:EditBox id="ebEmployeeID" runat="server" Bind="Employee.EmployeeID" />
<wx:EditBox id="ebLastName" runat="server" Bind="Employee.Contact.Identity.LastName" />
<wx:EditBox id="ebFirstName" runat="server" Bind="Employee.Contact.Identity.FirstName" />
<wx:EditBox id="ebDepartment" runat="server" Bind="Employee.Department.Code" />
<wx:EditBox id="ebSection" runat="server" Bind="Employee.Section.Code" />
<wx:EditBox id="ebSupervisor" runat="server" Bind="Employee.Supervisor.EmployeeID" />
<wx:EditBox id="ebJobClass" runat="server" Bind="Employee.JobClassifications.JobClassification" />
<wx:CheckBox id="cbIsCrewLeader" runat="server" Bind="Employee.IsCrewLeader" />
<wx:CheckBox id="cbIsSupervisor" runat="server" Bind="Employee.IsSupervisor" />
<wx:CheckBox id="cbIsInspector" runat="server" Bind="Employee.IsInspector" />
<wx:CheckBox id="cbActive" runat="server" />
<wx:GroupBox id="GroupBox1" runat="server" />
<wx:Grid id="EmployeeGrid1" runat="server" Bind="Employee">
	<wx:GridColumn id="gcEmployeeID" runat="server" Bind="EmployeeID" />
	<wx:GridColumn id="gcName" runat="server" Bind="Name" />
	<wx:GridColumn id="gcExpireDate" runat="server" Bind="ExpireDate" />
	<wx:GridColumn id="gcHireDate" runat="server" Bind="HireDate" />
</wx:Grid>
