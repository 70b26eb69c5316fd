<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelComment" %>
<div class="pagelink"><asp:Literal ID="ltl_Page_Head_Navigate" runat="server" /></div>
<asp:Repeater ID="rptComment" runat="server"><ItemTemplate>
  <div class="entry"><p class="info"><a href="PermaLink.aspx?id=<%# Eval("log_id") %>#comment<%# Eval("comm_id") %>"><%# Eval("log_title") %></a> |
    <%# Eval("comm_author") %> | <%# Eval("comm_postTime") %> <%# Get_Admin_Opt(Eval("log_id").ToString(), Eval("comm_id").ToString()) %></p>
    <div class="text"><%# WebR.Smilies_CodeToImage(Eval("comm_content").ToString()) %> <%# Eval("comm_editmark") %></div></div>
</ItemTemplate></asp:Repeater>
<div class="pagelink"><asp:Literal ID="ltl_Page_Foot_Navigate" runat="server" /></div>
