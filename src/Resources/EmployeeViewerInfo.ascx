<%@ Control Language="C#" Inherits="Welririx.Resources.EmployeeViewerInfoControl" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:EditBox id="ebDayPhone" runat="server" Bind="Contact.DayPhone" />
<wx:EditBox id="ebMobileNumber" runat="server" Bind="Contact.MobileNumber" />
<wx:EditBox id="ebPagerNumber" runat="server" Bind="Contact.PagerNumber" />
<wx:EditBox id="ebPagerPIN" runat="server" Bind="Contact.PagerPIN" />
<wx:EditBox id="ebFaxNumber" runat="server" Bind="Contact.FaxNumber" />
<wx:EditBox id="ebEveningPhone" runat="server" Bind="Contact.EveningPhone" />
<wx:EditBox id="ebEMailAddress" runat="server" Bind="Contact.EMailAddress" />
<wx:GroupBox id="gbContactInfo" runat="server" />
<wx:EditBox id="ebDepartment" runat="server" Bind="Department.Code" />
<wx:EditBox id="ebSection" runat="server" Bind="Section.Code" />
<wx:EditBox id="ebSupervisor" runat="server" Bind="Supervisor.EmployeeID" />
<wx:CheckBox id="cbInspector" runat="server" Bind="IsInspector" />
<wx:CheckBox id="cbSupervisor" runat="server" Bind="IsSupervisor" />
<wx:CheckBox id="cbCrewLeader" runat="server" Bind="IsCrewLeader" />
<wx:GroupBox id="gbDepartmentInfo" runat="server" />
<wx:EditBox id="ebHomeAddress" runat="server" Bind="Contact.Address.Street" />
<wx:EditBox id="ebCity" runat="server" Bind="Contact.Address.City" />
<wx:EditBox id="ebState" runat="server" Bind="Contact.Address.State" />
<wx:EditBox id="ebPostalCode" runat="server" Bind="Contact.Address.PostalCode" />
<wx:GroupBox id="gbHomeAddressInfo" runat="server" />
<wx:EditBox id="ebHireDate" runat="server" Bind="HireDate" />
<wx:EditBox id="ebExpireDate" runat="server" Bind="ExpireDate" />
<wx:EditBox id="ebRate" runat="server" Bind="HourlyRate" />
<wx:EditBox id="ebBenefitRate" runat="server" Bind="BenefitRate" />
<wx:EditBox id="ebSocialSecurityNumber" runat="server" Bind="SocialSecurityNumber" />
<wx:Label id="ebShowLast4" runat="server" Text="Last 4 digits of the SSN" Visible="false" />
<wx:GroupBox id="gbBudgetInfo" runat="server" />
<asp:Image id="DefaultImage2" runat="server" />
<wx:GroupBox id="gbDefaultImage" runat="server" />
