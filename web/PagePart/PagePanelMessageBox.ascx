<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelMessageBox" %>
<div class="panel" id="msgbox">
  <p><asp:Literal ID="ltl_Message" runat="server" /></p>
  <a href="<%= Url %>">&raquo; <%= Url %></a>
</div>
