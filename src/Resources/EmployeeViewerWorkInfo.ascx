<%@ Control Language="C#" Inherits="Welririx.Resources.EmployeeInfo" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:EditBox id="ebDepartment" runat="server" Bind="Department.Code" />
<wx:EditBox id="ebSection" runat="server" Bind="Section.Code" />
<wx:EditBox id="ebSupervisor" runat="server" Bind="Supervisor.EmployeeID" />
<wx:CheckBox id="cbInspector" runat="server" Bind="IsInspector" />
<wx:CheckBox id="cbSupervisor" runat="server" Bind="IsSupervisor" />
<wx:CheckBox id="cbCrewLeader" runat="server" Bind="IsCrewLeader" />
<wx:GroupBox id="gbDepartmentInfo" runat="server" />
<wx:EditBox id="ebHireDate" runat="server" Bind="HireDate" />
<wx:EditBox id="ebExpireDate" runat="server" Bind="ExpireDate" />
<wx:EditBox id="ebRate" runat="server" Bind="HourlyRate" />
<wx:EditBox id="ebBenefitRate" runat="server" Bind="BenefitRate" />
<wx:EditBox id="ebSocialSecurityNumber" runat="server" Bind="SocialSecurityNumber" />
<wx:Label id="ebShowLast4" runat="server" Text="Last 4 digits of the SSN" Visible="false" />
<wx:GroupBox id="gbBudgetInfo" runat="server" />
