<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelErrorMessage" %>
<div class="panel" id="errmsg">
  <h3><asp:Literal ID="ltl_ErrCategory" runat="server" /></h3>
  <ul><asp:Literal ID="ltl_ErrMessage" runat="server" /></ul>
  <a href="javascript:history.back()">&laquo;</a>
</div>
