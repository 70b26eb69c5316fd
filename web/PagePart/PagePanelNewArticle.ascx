<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelNewArticle" %>
<div class="panel" id="newarticles"><ul>
<asp:Repeater ID="rptList" runat="server"><ItemTemplate>
  <li><a href="PermaLink.aspx?id=<%# Eval("log_id") %>"><%# Title_Substring(Eval("log_title").ToString(), 28) %></a></li>
</ItemTemplate></asp:Repeater>
</ul></div>
