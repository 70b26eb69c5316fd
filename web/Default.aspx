<%@ Page Language="C#" Inherits="telrevex._Default" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title><%= Cache["blogTitle"] %></title></head>
<body>
<form id="frm_Default" runat="server">
<uc:PageHead ID="PageHead1" runat="server" />
<div id="main">
  <div id="content"><asp:PlaceHolder ID="phContent" runat="server" /></div>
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
