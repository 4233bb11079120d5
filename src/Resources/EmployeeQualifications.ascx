<%@ Control Language="C#" Inherits="Welririx.Resources.EmployeeQualifications" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:Grid id="EmployeeQualification_Grid1" runat="server" Bind="Employee1.Qualifications">
	<wx:GridColumn id="gc_b_Code" runat="server" Bind="QualificationType.Code" />
	<wx:GridColumn id="gcDescription" runat="server" Bind="QualificationType.Description" />
	<wx:GridColumn id="gc_b_Comments" runat="server" Bind="Comments" />
</wx:Grid>
