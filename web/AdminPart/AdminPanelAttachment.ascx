<%@ Control Language="C#" Inherits="telrevex.AdminPart_AdminPanelAttachment" %>
<asp:Literal ID="ltl_Attachment" runat="server" />
