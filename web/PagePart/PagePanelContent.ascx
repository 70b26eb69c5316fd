<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelContent" %>
<%@ Register TagPrefix="uc" TagName="PagePanelAnnounce" Src="PagePanelAnnounce.ascx" %>
<uc:PagePanelAnnounce ID="PagePanelAnnounce1" runat="server" />
<p><asp:Literal ID="ltl_ViewDate" runat="server" /> <a href="Default.aspx?mode=List">List</a> | <a href="Feed.ashx?selected=true">RSS</a> | <a href="Default.aspx?Selected=true">&#9733;</a></p>
<div class="pagelink"><asp:Literal ID="ltl_Page_Head_Navigate" runat="server" /></div>
<asp:Repeater ID="rptList" runat="server"><ItemTemplate>
<div class="entry">
  <h2><a href="PermaLink.aspx?id=<%# Eval("log_id") %>"><%# Eval("log_title") %></a></h2>
  <p class="info"><a href="Default.aspx?cat=<%# Eval("log_catID") %>"><%# Eval("cat_name") %></a> | <%# Eval("log_author") %> | <%# Eval("log_postTime") %></p>
  <div class="text"><%# Content_Substring(Eval("log_content").ToString(), (int)Eval("log_id")) %></div>
  <p class="info"><%# Get_Admin_Opt(Eval("log_id").ToString()) %>
    <a href="PermaLink.aspx?id=<%# Eval("log_id") %>#comments"><%= lan.T_comments %> (<%# Eval("log_commentCount") %>)</a> |
    <%= lan.T_trackbacks %> (<%# Eval("log_trackbackCount") %>) | Views (<%# Eval("log_viewCount") %>)</p>
</div>
</ItemTemplate></asp:Repeater>
<div class="pagelink"><asp:Literal ID="ltl_Page_Foot_Navigate" runat="server" /></div>
