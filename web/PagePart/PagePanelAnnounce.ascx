<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelAnnounce" %>
<div class="panel" id="announce"><asp:Literal ID="ltl_AnnContent" runat="server" /> <small><asp:Literal ID="ltl_AnnDate" runat="server" /></small></div>
