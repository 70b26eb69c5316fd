<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelNewComment" %>
<div class="panel" id="newcomments"><ul>
<asp:Repeater ID="rptList" runat="server"><ItemTemplate>
  <li><a href="PermaLink.aspx?id=<%# Eval("log_id") %>#comment<%# Eval("comm_id") %>"><%# Title_Substring(Eval("comm_content").ToString(), 28) %></a></li>
</ItemTemplate></asp:Repeater>
</ul></div>
