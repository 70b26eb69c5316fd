<%@ Page Language="C#" Inherits="telrevex.PermaLink" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title><%= blog_Title %> - <%= Cache["blogTitle"] %></title></head>
<body>
<form id="frm_PermaLink" runat="server">
<uc:PageHead ID="PageHead1" runat="server" />
<div id="main">
  <div id="content">
    <div class="entry">
      <h2><asp:Literal ID="ltl_log_title" runat="server" /></h2>
      <p class="info"><a href="Default.aspx?cat=<%= cat_id %>"><asp:Literal ID="ltl_Category" runat="server" /></a> |
        <asp:Literal ID="ltl_log_author" runat="server" /> | <asp:Literal ID="ltl_log_postTime" runat="server" /></p>
      <div class="text"><asp:Literal ID="ltl_log_content" runat="server" /></div>
      <p class="info"><asp:Literal ID="ltl_Admin_Opt" runat="server" />
        <%= lan.T_comments %> (<asp:Literal ID="ltl_log_commentCount" runat="server" />) |
        <a href="Trackback.aspx?act=List"><%= lan.T_trackbacks %></a> (<asp:Literal ID="ltl_log_trackbackCount" runat="server" />) |
        Views (<asp:Literal ID="ltl_log_viewCount" runat="server" />) |
        Trackback URL: <%= Cache["baseURL"] %>Trackback.aspx?id=<%= Request.QueryString["id"] %> |
        <a href="Feed.ashx?q=comment&amp;id=<%= Request.QueryString["id"] %>">RSS</a></p>
    </div>
    <div class="panel" id="comments">
      <asp:Repeater ID="rpt_Comment" runat="server"><ItemTemplate>
        <div class="comment" id="comment<%# Eval("comm_id") %>"><b><%# Eval("comm_author") %></b> <small><%# Eval("comm_postTime") %></small> <%# Get_Admin_Opt(Eval("comm_id").ToString()) %>
          <div><%# WebR.Smilies_CodeToImage(Eval("comm_content").ToString()) %></div></div>
      </ItemTemplate></asp:Repeater>
    </div>
    <div class="panel" id="commentform">
      <asp:TextBox ID="txt_comm_username" runat="server" /> name<br />
      <asp:TextBox ID="txt_comm_Email" runat="server" /> e-mail<br />
      <asp:Repeater ID="rpt_Smilies" runat="server"><ItemTemplate>
        <a href="javascript:void(0)" onclick="addSmilie('<%# Eval("sm_code") %>')"><img src="skins/<%# Cache["blogSkin"] %>/images/smilies/<%# Eval("sm_image") %>" alt="<%# Eval("sm_code") %>" /></a>
      </ItemTemplate></asp:Repeater><br />
      <textarea id="message" runat="server" rows="6" cols="60"></textarea><br />
      <asp:CheckBox ID="chk_comm_hidden" runat="server" Text="hidden" />
      <asp:CheckBox ID="chk_AutoLogin" runat="server" Text="remember me" /><br />
      <asp:TextBox ID="txt_CheckCode" runat="server" Columns="4" /> <img src="ImageCode.ashx?it=comm" alt="" />
      <asp:Button ID="btn_Save" runat="server" OnClick="btn_Save_Click" />
      <script type="text/javascript">function addSmilie(code) { document.getElementById('<%= message.ClientID %>').value += code; }</script>
    </div>
  </div>
  <div id="sidebar">
    <uc:PagePanelUser ID="PagePanelUser1" runat="server" />
    <uc:PagePanelCategory ID="PagePanelCategory1" runat="server" />
    <div class="panel"><blog:telrevexCalendar ID="calendar" runat="server" /></div>
    <uc:PagePanelNewArticle ID="PagePanelNewArticle1" runat="server" />
    <uc:PagePanelNewComment ID="PagePanelNewComment1" runat="server" />
    <uc:PagePanelSearch ID="PagePanelSearch1" runat="server" />
    <uc:PagePanelStats ID="PagePanelStats1" runat="server" />
    <uc:PagePanelLinks ID="PagePanelLinks1" runat="server" />
  </div>
</div>
<uc:PageFoot ID="PageFoot1" runat="server" />
</form>
</body>
</html>
