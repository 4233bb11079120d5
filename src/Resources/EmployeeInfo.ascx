<%@ Control Language="C#" Inherits="Welririx.Resources.EmployeeInfo" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:EditBox id="ebDepartment" runat="server" Bind="Employee1.Department.Code" />
<wx:EditBox id="ebSection" runat="server" Bind="Employee1.Section.Code" />
<wx:EditBox id="ebSupervisor" runat="server" Bind="Employee1.Supervisor.EmployeeID" />
<wx:CheckBox id="cbInspector" runat="server" Bind="Employee1.IsInspector" />
<wx:CheckBox id="cbSupervisor" runat="server" Bind="Employee1.IsSupervisor" />
<wx:CheckBox id="cbCrewLeader" runat="server" Bind="Employee1.IsCrewLeader" />
<wx:GroupBox id="gbDepartmentInfo" runat="server" />
<wx:EditBox id="ebDayPhone" runat="server" Bind="Employee1.Contact.DayPhone" />
<wx:EditBox id="ebMobileNumber" runat="server" Bind="Employee1.Contact.MobileNumber" />
<wx:EditBox id="ebPagerNumber" runat="server" Bind="Employee1.Contact.PagerNumber" />
<wx:EditBox id="ebPagerPIN" runat="server" Bind="Employee1.Contact.PagerPIN" />
<wx:EditBox id="ebFaxNumber" runat="server" Bind="Employee1.Contact.FaxNumber" />
<wx:EditBox id="ebEveningPhone" runat="server" Bind="Employee1.Contact.EveningPhone" />
<wx:EditBox id="ebEMailAddress" runat="server" Bind="Employee1.Contact.EMailAddress" />
<wx:GroupBox id="gbContactInfo" runat="server" />
<wx:EditBox id="ebHomeAddress" runat="server" Bind="Employee1.Contact.Address.Street" />
<wx:EditBox id="ebCity" runat="server" Bind="Employee1.Contact.Address.City" />
<wx:EditBox id="ebState" runat="server" Bind="Employee1.Contact.Address.State" />
<wx:EditBox id="ebPostalCode" runat="server" Bind="Employee1.Contact.Address.PostalCode" />
<wx:GroupBox id="gbHomeAddressInfo" runat="server" />
<wx:EditBox id="ebHireDate" runat="server" Bind="Employee1.HireDate" />
<wx:EditBox id="ebExpireDate" runat="server" Bind="Employee1.ExpireDate" />
<wx:EditBox id="ebRate" runat="server" Bind="Employee1.HourlyRate" />
<wx:EditBox id="ebBenefitRate" runat="server" Bind="Employee1.BenefitRate" />
<wx:EditBox id="ebSocialSecurityNumber" runat="server" Bind="Employee1.SocialSecurityNumber" />
<wx:Label id="ebShowLast4" runat="server" Text="Last 4 digits of the SSN" Visible="false" />
<wx:GroupBox id="gbBudgetInfo" runat="server" />
<asp:Image id="DefaultImage" runat="server" />
<wx:GroupBox id="gbDefaultImage" runat="server" />
