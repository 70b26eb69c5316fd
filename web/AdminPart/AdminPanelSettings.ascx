<%@ Control Language="C#" Inherits="telrevex.AdminPart_AdminPanelSettings" %>
<table>
<tr><td>blogTitle</td><td><asp:TextBox ID="txt_s_blogTitle" runat="server" /></td></tr>
<tr><td>blogDescription</td><td><asp:TextBox ID="txt_s_blogDescription" runat="server" /></td></tr>
<tr><td>baseURL</td><td><asp:TextBox ID="txt_s_baseURL" runat="server" /></td></tr>
<tr><td>logoImage</td><td><asp:TextBox ID="txt_s_logoImage" runat="server" /></td></tr>
<tr><td>blogWebMaster</td><td><asp:TextBox ID="txt_s_blogWebMaster" runat="server" /></td></tr>
<tr><td>blogWebMasterEmail</td><td><asp:TextBox ID="txt_s_blogWebMasterEmail" runat="server" /></td></tr>
<tr><td>blogRssLanguage</td><td><asp:TextBox ID="txt_s_blogRssLanguage" runat="server" /></td></tr>
<tr><td>articlePerPageNormal</td><td><asp:TextBox ID="txt_s_articlePerPageNormal" runat="server" /></td></tr>
<tr><td>articlePerPageList</td><td><asp:TextBox ID="txt_s_articlePerPageList" runat="server" /></td></tr>
<tr><td>listEntryPerPage</td><td><asp:TextBox ID="txt_s_listEntryPerPage" runat="server" /></td></tr>
<tr><td>commentPerPage</td><td><asp:TextBox ID="txt_s_commentPerPage" runat="server" /></td></tr>
<tr><td>recentArticleList</td><td><asp:TextBox ID="txt_s_recentArticleList" runat="server" /></td></tr>
<tr><td>recentCommentList</td><td><asp:TextBox ID="txt_s_recentCommentList" runat="server" /></td></tr>
<tr><td>contentAutoSplitChars</td><td><asp:TextBox ID="txt_s_contentAutoSplitChars" runat="server" /></td></tr>
<tr><td>maxCommentLength</td><td><asp:TextBox ID="txt_s_maxCommentLength" runat="server" /></td></tr>
<tr><td>entryPerPageGuestBook</td><td><asp:TextBox ID="txt_s_entryPerPageGuestBook" runat="server" /></td></tr>
<tr><td>minPostDuration</td><td><asp:TextBox ID="txt_s_minPostDuration" runat="server" /></td></tr>
<tr><td>maxVisitorRecord</td><td><asp:TextBox ID="txt_s_maxVisitorRecord" runat="server" /></td></tr>
<tr><td>uploadSize</td><td><asp:TextBox ID="txt_s_uploadSize" runat="server" /></td></tr>
<tr><td>uploadPath</td><td><asp:TextBox ID="txt_s_uploadPath" runat="server" /></td></tr>
<tr><td>uploadTypes</td><td><asp:TextBox ID="txt_s_uploadTypes" runat="server" /></td></tr>
<tr><td>blogLanguage</td><td><asp:DropDownList ID="ddl_blogLanguage" runat="server" /></td></tr>
<tr><td>blogSkin</td><td><asp:DropDownList ID="ddl_blogSkin" runat="server" /></td></tr>
<tr><td>defaultViewMode</td><td><asp:RadioButton ID="rdb_b_defaultViewMode_Base" runat="server" GroupName="defaultViewMode" Text="Normal" /> <asp:RadioButton ID="rdb_b_defaultViewMode_List" runat="server" GroupName="defaultViewMode" Text="List" /></td></tr>
<tr><td>commentTimeOrder</td><td><asp:RadioButton ID="rdb_b_commentTimeOrder_Asc" runat="server" GroupName="commentTimeOrder" Text="Asc" /> <asp:RadioButton ID="rdb_b_commentTimeOrder_Desc" runat="server" GroupName="commentTimeOrder" Text="Desc" /></td></tr>
<tr><td>showTrackbackPosition</td><td><asp:RadioButton ID="rdb_b_showTrackbackPosition_General" runat="server" GroupName="showTrackbackPosition" Text="General" /> <asp:RadioButton ID="rdb_b_showTrackbackPosition_After" runat="server" GroupName="showTrackbackPosition" Text="After" /> <asp:RadioButton ID="rdb_b_showTrackbackPosition_Front" runat="server" GroupName="showTrackbackPosition" Text="Front" /></td></tr>
<tr><td>showTrackbackWithComment</td><td><asp:CheckBox ID="chk_b_showTrackbackWithComment" runat="server" /></td></tr>
<tr><td>enableDynamicCalendar</td><td><asp:CheckBox ID="chk_b_enableDynamicCalendar" runat="server" /></td></tr>
<tr><td>enableContentAutoSplit</td><td><asp:CheckBox ID="chk_b_enableContentAutoSplit" runat="server" /></td></tr>
<tr><td>enableRegister</td><td><asp:CheckBox ID="chk_b_enableRegister" runat="server" /></td></tr>
<tr><td>enableSecurityCode</td><td><asp:CheckBox ID="chk_b_enableSecurityCode" runat="server" /></td></tr>
<tr><td>enableTrackbackIn</td><td><asp:CheckBox ID="chk_b_enableTrackbackIn" runat="server" /></td></tr>
<tr><td>enableTrackbackOut</td><td><asp:CheckBox ID="chk_b_enableTrackbackOut" runat="server" /></td></tr>
<tr><td>enableComment</td><td><asp:CheckBox ID="chk_b_enableComment" runat="server" /></td></tr>
<tr><td>enableGuestBook</td><td><asp:CheckBox ID="chk_b_enableGuestBook" runat="server" /></td></tr>
<tr><td>enableVisitorRecord</td><td><asp:CheckBox ID="chk_b_enableVisitorRecord" runat="server" /></td></tr>
<tr><td>enableUpload</td><td><asp:CheckBox ID="chk_b_enableUpload" runat="server" /></td></tr>
</table>
<asp:Button ID="btn_Save" runat="server" OnClick="btn_Save_Click" />
