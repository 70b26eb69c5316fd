<%@ Page Language="C#" Inherits="telrevex.TrackbackList" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title><%= lan.T_trackbacks %> - <%= Cache["blogTitle"] %></title></head>
<body>
<form id="frm_Default" runat="server">
<uc:PageHead ID="PageHead1" runat="server" />
<div id="main"><div id="content">
  <div class="pagelink"><asp:Literal ID="ltl_Page_Head_Navigate" runat="server" /></div>
  <asp:Repeater ID="rptTrackback" runat="server"><ItemTemplate>
    <div class="entry"><h2><a href="<%# Eval("tb_url") %>"><%# Eval("tb_title") %></a></h2>
      <p class="info"><%# Eval("tb_blog") %> | <%# Eval("tb_time") %> | <a href="PermaLink.aspx?id=<%# Eval("log_id") %>"><%# Eval("log_title") %></a> <%# Get_Admin_Opt(Eval("log_id").ToString(), Eval("tb_id").ToString()) %></p>
      <div class="text"><%# Eval("tb_excerpt") %></div></div>
  </ItemTemplate></asp:Repeater>
  <div class="pagelink"><asp:Literal ID="ltl_Page_Foot_Navigate" runat="server" /></div>
</div></div>
<uc:PageFoot ID="PageFoot1" runat="server" />
</form>
</body>
</html>
