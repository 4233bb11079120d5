<%@ Control Language="C#" Inherits="Welririx.Resources.EmployeeViewerAssocInfo" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:Grid id="EmployeeJobClassifications_Grid1" runat="server" Bind="JobClassifications">
	<wx:GridColumn id="gc_b_Code" runat="server" Bind="JobClassification.Code" />
	<wx:GridColumn id="gcDescription" runat="server" Bind="JobClassification.Description" />
	<wx:GridColumn id="gc_b_Comments" runat="server" Bind="Comments" />
</wx:Grid>
<wx:Grid id="EmployeeQualification_Grid1" runat="server" Bind="Qualifications">
	<wx:GridColumn id="gc_b_Code" runat="server" Bind="QualificationType.Code" />
	<wx:GridColumn id="gcDescription" runat="server" Bind="QualificationType.Description" />
	<wx:GridColumn id="gc_b_Comments" runat="server" Bind="Comments" />
</wx:Grid>
<wx:Grid id="EmployeeAvailability_Grid1" runat="server" Bind="Availabilities">
	<wx:GridColumn id="gcKey" runat="server" Bind="ResourceAvailabilityKey" />
	<wx:GridColumn id="gcDayOfWeek" runat="server" Bind="DayOfWeek" />
	<wx:GridColumn id="gcStartingTime" runat="server" Bind="StartingTime" />
	<wx:GridColumn id="gcEndingTime" runat="server" Bind="EndingTime" />
	<wx:GridColumn id="gcAlternateWorkWeek" runat="server" Bind="AlternateWorkWeek" />
	<wx:GridColumn id="gcEffectiveDate" runat="server" Bind="EffectiveDate" />
	<wx:GridColumn id="gcExpireDate" runat="server" Bind="ExpireDate" />
</wx:Grid>
