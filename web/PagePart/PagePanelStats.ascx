<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelStats" %>
<div class="panel" id="stats"><ul>
  <li><%= lan.T_articles %>: <asp:Literal ID="ltl_Log" runat="server" /></li>
  <li><%= lan.T_comments %>: <asp:Literal ID="ltl_Comment" runat="server" /></li>
  <li><%= lan.T_trackbacks %>: <asp:Literal ID="ltl_TrackBacks" runat="server" /></li>
  <li>Visits: <asp:Literal ID="ltl_Visitor" runat="server" /></li>
  <li>Online: <asp:Literal ID="ltl_OnlineUser" runat="server" /></li>
</ul></div>
