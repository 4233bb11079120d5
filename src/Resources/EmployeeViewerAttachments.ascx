<%@ Control Language="C#" Inherits="Welririx.Resources.EmployeeViewerAttachments" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:AttachmentsCtl id="AttachmentsCtl1" runat="server" Bind="Attachments">
	<wx:GridColumn id="gcAttachmentKey" runat="server" Bind="Attachment.AttachmentKey" />
	<wx:GridColumn id="gcDescription" runat="server" Bind="Attachment.Description" />
	<wx:GridColumn id="gcIsDefault" runat="server" Bind="IsDefault" />
</wx:AttachmentsCtl>
