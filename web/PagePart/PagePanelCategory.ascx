<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelCategory" %>
<div class="panel" id="categories"><ul>
<asp:Repeater ID="rptList" runat="server"><ItemTemplate>
  <li><a href="Default.aspx?cat=<%# Eval("cat_id") %>"><%# Eval("cat_name") %></a> (<%# Eval("cat_artCount") %>) <a href="Feed.ashx?cat=<%# Eval("cat_id") %>">RSS</a></li>
</ItemTemplate></asp:Repeater>
</ul></div>
