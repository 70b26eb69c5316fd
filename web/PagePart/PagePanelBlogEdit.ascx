<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelBlogEdit" %>
<form id="frm_BlogEdit" runat="server">
<div class="panel" id="blogedit">
  <script type="text/javascript">function CheckInputForm() { return document.getElementById('<%= txt_log_title.ClientID %>').value.replace(/\s/g, '') != ''; }</script>
  <p><asp:Literal ID="ltl_User" runat="server" /></p>
  <asp:DropDownList ID="ddl_log_catid" runat="server" />
  <asp:DropDownList ID="ddl_log_mode" runat="server"><asp:ListItem Value="1" Text="Published" /><asp:ListItem Value="0" Text="Draft" /></asp:DropDownList>
  <asp:CheckBox ID="chk_log_locked" runat="server" Text="locked" />
  <asp:CheckBox ID="chk_log_selected" runat="server" Text="featured" /><br />
  <asp:TextBox ID="txt_log_title" runat="server" Columns="60" /> title<br />
  <asp:TextBox ID="txt_log_postTime" runat="server" /> time<br />
  <FCKeditorV2:FCKeditor ID="fckMessage" runat="server" /><br />
  <asp:TextBox ID="txt_log_trackbackurl" runat="server" Columns="60" /> trackback URL<br />
  <asp:Button ID="btn_Submit" runat="server" Text="Save" OnClick="btn_Submit_Click" />
  <asp:Button ID="btn_Reset" runat="server" Text="Reset" />
  <asp:Button ID="btn_Cancel" runat="server" Text="Cancel" />
</div>
</form>
