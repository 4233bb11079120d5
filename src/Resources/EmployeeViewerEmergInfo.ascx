<%@ Control Language="C#" Inherits="Welririx.Resources.EmployeeViewerEmergInfo" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:Label id="ebLabelContactPhone" runat="server" Text="Phone" />
<wx:Label id="ebLabelContactName" runat="server" Text="Name" />
<wx:Label id="ebLabelContactRelation" runat="server" Text="Relation" />
<wx:EditBox id="ebEmergencyContactPhone1" runat="server" Bind="EmergencyContact1.Phone" />
<wx:EditBox id="ebEmergencyContactName1" runat="server" Bind="EmergencyContact1.Name" />
<wx:EditBox id="ebEmergencyContactRelation1" runat="server" Bind="EmergencyContact1.Relation" />
<wx:EditBox id="ebEmergencyContactPhone2" runat="server" Bind="EmergencyContact2.Phone" />
<wx:EditBox id="ebEmergencyContactName2" runat="server" Bind="EmergencyContact2.Name" />
<wx:EditBox id="ebEmergencyContactRelation2" runat="server" Bind="EmergencyContact2.Relation" />
<wx:EditBox id="ebEmergencyContactPhone3" runat="server" Bind="EmergencyContact3.Phone" />
<wx:EditBox id="ebEmergencyContactName3" runat="server" Bind="EmergencyContact3.Name" />
<wx:EditBox id="ebEmergencyContactRelation3" runat="server" Bind="EmergencyContact3.Relation" />
<wx:EditBox id="hebEmergencyInformation" runat="server" Bind="EmergencyInformation" />
<wx:GroupBox id="gbEmergencyInfo" runat="server" />
