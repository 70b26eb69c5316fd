<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelGBook" %>
<div class="pagelink"><asp:Literal ID="ltl_Page_Head_Navigate" runat="server" /></div>
<asp:Repeater ID="rptGBook" runat="server"><ItemTemplate>
  <div class="entry"><p class="info"><b><%# Eval("gb_username") %></b> | <%# Eval("gb_postTime") %> <%# Get_Admin_Opt(Eval("gb_id").ToString()) %></p>
    <div class="text"><%# WebR.Smilies_CodeToImage(Eval("gb_content").ToString()) %></div>
    <div class="reply" style="<%# Get_Reply_Style(Eval("gb_replyUsername").ToString()) %>"><b><%# Eval("gb_replyUsername") %></b> <small><%# Eval("gb_replyTime") %></small>: <%# WebR.Smilies_CodeToImage(Eval("gb_reply").ToString()) %></div></div>
</ItemTemplate></asp:Repeater>
<div class="pagelink"><asp:Literal ID="ltl_Page_Foot_Navigate" runat="server" /></div>
<div class="panel" id="gbookform">
  <asp:TextBox ID="txt_gb_username" runat="server" /> name<br />
  <asp:TextBox ID="txt_gb_Email" runat="server" /> e-mail<br />
  <asp:Repeater ID="rpt_Smilies" runat="server"><ItemTemplate>
    <a href="javascript:void(0)" onclick="addSmilie('<%# Eval("sm_code") %>')"><img src="skins/<%# Cache["blogSkin"] %>/images/smilies/<%# Eval("sm_image") %>" alt="<%# Eval("sm_code") %>" /></a>
  </ItemTemplate></asp:Repeater><br />
  <textarea id="message" runat="server" rows="6" cols="60"></textarea><br />
  <asp:CheckBox ID="chk_gb_hidden" runat="server" Text="hidden" />
  <asp:CheckBox ID="chk_AutoLogin" runat="server" Text="remember me" /><br />
  <asp:TextBox ID="txt_CheckCode" runat="server" Columns="4" /> <img src="ImageCode.ashx?it=msg" alt="" />
  <asp:Button ID="btn_Save" runat="server" OnClick="btn_Save_Click" />
  <script type="text/javascript">function addSmilie(code) { document.getElementById('<%= message.ClientID %>').value += code; }</script>
</div>
