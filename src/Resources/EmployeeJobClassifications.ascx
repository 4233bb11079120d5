<%@ Control Language="C#" Inherits="Welririx.Resources.EmployeeJobClassifications" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:Grid id="EmployeeJobClassifications_Grid1" runat="server" Bind="Employee1.JobClassifications">
	<wx:GridColumn id="gc_b_Code" runat="server" Bind="JobClassification.Code" />
	<wx:GridColumn id="gcDescription" runat="server" Bind="JobClassification.Description" />
	<wx:GridColumn id="gc_b_Comments" runat="server" Bind="Comments" />
</wx:Grid>
