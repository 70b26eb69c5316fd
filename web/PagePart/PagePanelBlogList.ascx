<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelBlogList" %>
<%@ Register TagPrefix="uc" TagName="PagePanelAnnounce" Src="PagePanelAnnounce.ascx" %>
<uc:PagePanelAnnounce ID="PagePanelAnnounce1" runat="server" />
<p><asp:Literal ID="ltl_ViewDate" runat="server" /> <a href="Default.aspx?mode=Normal">Normal</a> | <a href="Default.aspx?Selected=true">&#9733;</a></p>
<div class="pagelink"><asp:Literal ID="ltl_Page_Head_Navigate" runat="server" /></div>
<table class="entry bloglist">
<asp:Repeater ID="rptList" runat="server"><ItemTemplate>
  <tr><td><a href="Default.aspx?cat=<%# Eval("log_catID") %>">[<%# Eval("cat_name") %>]</a></td>
    <td><a href="PermaLink.aspx?id=<%# Eval("log_id") %>"><%# Title_Substring(Eval("log_title").ToString(), 60) %></a></td>
    <td><%# Eval("log_postTime") %></td><td><%# Eval("log_commentCount") %> / <%# Eval("log_viewCount") %></td>
    <td><%# Get_Admin_Opt(Eval("log_id").ToString()) %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div class="pagelink"><asp:Literal ID="ltl_Page_Foot_Navigate" runat="server" /></div>
