<%@ Page Language="C#" Inherits="Welririx.UI.Web.Page" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:EditBox id="ebExpiredDate" runat="server" Bind="Employee1.ExpireDate" Required="true" />
