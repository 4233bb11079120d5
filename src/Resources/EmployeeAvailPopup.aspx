<%@ Page Language="C#" Inherits="Welririx.Resources.EmployeeAvailabilityPopup" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:NavigationBar id="NavigationBar1" runat="server" />
<wx:DropDownBox id="ddb_DayOfWeek" runat="server" Bind="DayOfWeek" />
<wx:EditBox id="ebStartingTime" runat="server" Bind="StartingTime" />
<wx:EditBox id="ebEndingTime" runat="server" Bind="EndingTime" />
<wx:DropDownBox id="ddb_ALTWKDT" runat="server" Bind="AlternateWorkWeek" />
<wx:EditBox id="ebEffectiveDate" runat="server" Bind="EffectiveDate" />
<wx:EditBox id="ebExpireDate" runat="server" Bind="ExpireDate" />
<wx:GroupBox id="GroupBox1" runat="server" />
