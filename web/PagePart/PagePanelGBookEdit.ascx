<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelGBookEdit" %>
<form id="frm_MsgEdit" runat="server">
<div class="panel" id="gbookedit">
  <textarea id="entry" runat="server" rows="6" cols="60" readonly="readonly"></textarea><br />
  <asp:Repeater ID="rpt_Smilies" runat="server"><ItemTemplate>
    <a href="javascript:void(0)" onclick="addSmilie('<%# Eval("sm_code") %>')"><img src="skins/<%# Cache["blogSkin"] %>/images/smilies/<%# Eval("sm_image") %>" alt="<%# Eval("sm_code") %>" /></a>
  </ItemTemplate></asp:Repeater><br />
  <textarea id="message" runat="server" rows="6" cols="60"></textarea><br />
  <asp:TextBox ID="txt_CheckCode" runat="server" Columns="4" /> <img src="ImageCode.ashx?it=msg" alt="" />
  <asp:Button ID="btn_Save" runat="server" OnClick="btn_Save_Click" />
  <script type="text/javascript">function addSmilie(code) { document.getElementById('<%= message.ClientID %>').value += code; }</script>
</div>
</form>
