<%@ Control Language="C#" Inherits="telrevex.AdminPart_AdminPanelAnnounce" %>
<asp:Repeater ID="rptList" runat="server"><ItemTemplate>
  <a href="javascript:void(0)" onclick="addSmilie('<%# Eval("sm_code") %>')"><img src="skins/<%# Cache["blogSkin"] %>/images/smilies/<%# Eval("sm_image") %>" alt="<%# Eval("sm_code") %>" /></a>
</ItemTemplate></asp:Repeater><br />
<textarea id="message" runat="server" rows="8" cols="70"></textarea><br />
<asp:CheckBox ID="chk_Show" runat="server" />
<asp:Button ID="btn_Save" runat="server" OnClick="btn_Save_Click" />
<script type="text/javascript">function addSmilie(code) { document.getElementById('<%= message.ClientID %>').value += code; }</script>
