<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelSearch" %>
<div class="panel" id="search">
<script type="text/javascript">function doSearch() { return document.getElementById('<%= q.ClientID %>').value.replace(/\s/g, '') != ''; }</script>
<asp:TextBox ID="q" runat="server" Columns="14" />
<asp:DropDownList ID="searchType" runat="server">
  <asp:ListItem Value="articles" /><asp:ListItem Value="comments" /><asp:ListItem Value="guestbook" /><asp:ListItem Value="trackbacks" />
</asp:DropDownList>
<asp:Button ID="search" runat="server" OnClick="search_Click" />
</div>
