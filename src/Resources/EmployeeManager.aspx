<%@ Page Language="C#" Inherits="Welririx.Resources.EmployeeManagerPage" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:NavigationBar id="NavigationBar1" runat="server" />
<wx:Splitter id="Splitter1" runat="server" />
<wx:GroupBox id="Groupbox1" runat="server" />
<wx:Tree id="Tree1" runat="server" />
<wx:GroupBox id="Groupbox2" runat="server" />
<wx:UserControlContainer id="UserControlContainer1" runat="server" />
