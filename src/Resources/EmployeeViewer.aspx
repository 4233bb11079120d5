<%@ Page Language="C#" Inherits="Welririx.Resources.EmployeeViewerPage" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:NavigationBar id="NavigationBar1" runat="server" />
<wx:EditBox id="ebEmployeeID" runat="server" Bind="EmployeeID" Required="true" />
<wx:EditBox id="ebLastName" runat="server" Bind="Contact.Identity.LastName" Required="true" />
<wx:EditBox id="ebFirstName" runat="server" Bind="Contact.Identity.FirstName" />
<wx:EditBox id="ebMiddleInitial" runat="server" Bind="Contact.Identity.MiddleName" />
<wx:GroupBox id="gbEmployeeInfo" runat="server" />
<wx:GroupBox id="gbHidden" runat="server" />
<wx:TabPane id="tpnEmployeeInfo" runat="server">
	<wx:TabPage id="tpgInformation" runat="server" Text="Information" />
	<wx:TabPage id="tpgJobClassifications" runat="server" Text="Associations" />
	<wx:TabPage id="tpgEmergInfo" runat="server" Text="Emergency" />
	<wx:TabPage id="tpgAttachments" runat="server" Text="Attachments" />
	<wx:TabPage id="tpgComments" runat="server" Text="Comments" />
	<wx:TabPage id="tpgRateHistory" runat="server" Text="Rate History" />
</wx:TabPane>
