/*
 * Covers what the logged-in owner can do: log in and out with the check code, change the profile
 * and password, write and edit articles, reply to guestbook messages, and delete items along with
 * their counters. Helpers read state from rendered HTML. CategoryCount parses the "(n)" after a
 * sidebar category link, NewCategory adds a category through the admin panel and returns its id,
 * and DeleteLink pulls a delete address out of a page. A check code is fetched with
 * Browser.CheckCode before each form that needs one. The profile test sets the password back to
 * the seeded value so later logins still work.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Telrevex.Tests;

[Collection("site")]
public class OwnerTests(Site site)
{
    /// <summary>
    /// For a sidebar entry cat=12"&gt;Writing&lt;/a&gt; (3) with cat "12", this returns 3. If the
    /// category is not on the page, the empty group makes int.Parse throw.
    /// </summary>
    private static int CategoryCount(string page, string cat) =>
        int.Parse(Regex.Match(page, $"cat={cat}\">[^<]*</a> \\((\\d+)\\)").Groups[1].Value);

    /// <summary>
    /// The category is created with order 5. Its id is read from the home page link whose text is
    /// the name, and the name goes into the pattern unescaped.
    /// </summary>
    private static string NewCategory(Browser owner, string name)
    {
        owner.Submit("Admin.aspx?in=Category", "Category$btn_Execute", ("Category$ddl_Action", "update"), ("id", "0"), ("name", name), ("order", "5"));
        return Regex.Match(owner.Get("Default.aspx"), $"cat=(\\d+)\">{name}<").Groups[1].Value;
    }

    /// <summary>The address of the first delete link on the page whose action and ids begin as given.</summary>
    private static string DeleteLink(string page, string act) => Regex.Match(page, "Item_Delete\\.ashx\\?act=" + act + "[^\"]*").Value;

    [Fact]
    public void Login_WithTheRightCheckCodeGivesTheCookieAndTheEditLinks()
    {
        var owner = new Browser();
        // The login form needs the code issued for "login", so it is fetched before the form is
        // posted.
        string code = owner.CheckCode("login");
        string message = owner.Submit("Default.aspx", "PagePanelUser1$btn_Login", ("PagePanelUser1$txt_UserName", "admin"),
            ("PagePanelUser1$txt_Password", "telrevex"), ("PagePanelUser1$txt_CheckCode", code));
        Assert.Contains("您已经登录。", message);
        string home = owner.Get("Default.aspx");
        Assert.Contains("<b>admin</b>", home);
        Assert.Contains("BlogEdit.aspx?act=Edit&id=", home);
        Assert.Contains("Item_Delete.ashx?act=Delete&id=", home);
        // The owner sees edit and delete links on the home page and on the seeded article's
        // permalink. The last assertion shows that an anonymous browser gets none.
        Assert.Contains("Item_Delete.ashx?act=Delete&id=1", owner.Get("PermaLink.aspx?id=1"));
        Assert.DoesNotContain("Item_Delete.ashx", new Browser().Get("Default.aspx"));

        // A second login goes through the BlogEdit login page with the cookie kept for 30 days.
        var remembered = new Browser();
        code = remembered.CheckCode("login");
        var response = remembered.Send(HttpMethod.Get, "BlogEdit.aspx?act=UserLogin");
        remembered.Submit("BlogEdit.aspx?act=UserLogin", "UserLogin$btn_Login", ("UserLogin$txt_UserName", "admin"),
            ("UserLogin$txt_Password", "telrevex"), ("UserLogin$txt_CheckCode", code), ("UserLogin$rbtnl_CookiesDay", "30"));
        Assert.Contains("<b>admin</b>", remembered.Get("Default.aspx"));
        Assert.NotNull(response);

        // Setting the blUser cookie to "admin" by hand does not log anyone in. The admin page
        // still refuses and the user name is not shown.
        var forger = new Browser();
        forger.SetCookie("blUser", "admin");
        Assert.Contains("您没有权限，请先登录。", forger.Get("Admin.aspx"));
        Assert.DoesNotContain("<b>admin</b>", forger.Get("Default.aspx"));
    }

    [Fact]
    public void Login_ChecksThePasswordHashTheFieldsAndTheCheckCode()
    {
        var visitor = new Browser();
        string code = visitor.CheckCode("login");
        // The right password in a different case is rejected, so the comparison is case-sensitive.
        // No blUser cookie is set.
        string wrong = visitor.Submit("BlogEdit.aspx?act=UserLogin", "UserLogin$btn_Login", ("UserLogin$txt_UserName", "admin"),
            ("UserLogin$txt_Password", "TELREVEX"), ("UserLogin$txt_CheckCode", code), ("UserLogin$rbtnl_CookiesDay", "1"));
        Assert.Contains("<li>用户名或密码错误。</li>", wrong);
        Assert.Null(visitor.Cookie("blUser"));
        // An empty password gives only the empty-password error, not the e-mail error.
        string noPassword = visitor.Submit("BlogEdit.aspx?act=UserLogin", "UserLogin$btn_Login", ("UserLogin$txt_UserName", "admin"),
            ("UserLogin$txt_Password", ""), ("UserLogin$txt_CheckCode", code), ("UserLogin$rbtnl_CookiesDay", "1"));
        Assert.Contains("<li>密码不能为空。</li>", noPassword);
        Assert.DoesNotContain("<li>电子邮件不正确。</li>", noPassword);
        // A blank form with a wrong code lists all three errors at once.
        string blank = visitor.Submit("Default.aspx", "PagePanelUser1$btn_Login", ("PagePanelUser1$txt_UserName", ""),
            ("PagePanelUser1$txt_Password", ""), ("PagePanelUser1$txt_CheckCode", "0000"));
        foreach (string text in new[] { "用户名不能为空。", "密码不能为空。", "验证码错误。" })
            Assert.Contains("<li>" + text + "</li>", blank);
        Assert.Null(visitor.Cookie("blUser"));

        var bot = new Browser();
        // A self-made CheckCode_login cookie with a matching entered code still fails. The code
        // has to be one the server issued.
        bot.SetCookie("CheckCode_login", "1234");
        Assert.Contains("<li>验证码错误。</li>", bot.Submit("BlogEdit.aspx?act=UserLogin", "UserLogin$btn_Login", ("UserLogin$txt_UserName", "admin"),
            ("UserLogin$txt_Password", "telrevex"), ("UserLogin$txt_CheckCode", "1234"), ("UserLogin$rbtnl_CookiesDay", "1")));
    }

    [Fact]
    public void Logout_ExpiresTheCookie()
    {
        var owner = site.Owner();
        // Logging out removes the blUser cookie, after which BlogEdit refuses the browser.
        Assert.Contains("您已经退出登录。", owner.Get("Default.aspx?act=LoginOut"));
        Assert.Null(owner.Cookie("blUser"));
        Assert.Contains("您没有权限，请先登录。", owner.Get("BlogEdit.aspx"));

        var bookmarked = site.Owner();
        // Logging out without a referer still works. The logout message is then shown on the
        // MsgBox page.
        bookmarked.Send(HttpMethod.Get, "Default.aspx?act=LoginOut", referer: "");
        Assert.Contains("您已经退出登录。", bookmarked.Get("BlogEdit.aspx?act=MsgBox"));
    }

    [Fact]
    public void Profile_SavesTheFieldsAndANewPasswordGivenTwice()
    {
        var owner = site.Owner();
        string code = owner.CheckCode("ue");
        (string, string)[] Fields(string password, string newPassword, string again, string checkCode) => new[] {
            ("UserEdit$txt_Password", password), ("UserEdit$txt_NewPassword", newPassword), ("UserEdit$txt_ReNewPassword", again),
            ("UserEdit$ddl_GroupID", "1"), ("UserEdit$rbtnl_Gender", "1"), ("UserEdit$txt_Email", "me@example.org"),
            ("UserEdit$chk_HideEmail", "on"), ("UserEdit$txt_HomePage", "http://example.org/"), ("UserEdit$txt_CheckCode", checkCode) };
        // Fields fills in every profile field, and only the passwords and the check code change
        // between calls. This first call changes the password from telrevex to secret2.
        Assert.Contains("个人资料已更新。", owner.Submit("Default.aspx?act=UserEdit", "UserEdit$btn_Save_Change", Fields("telrevex", "secret2", "secret2", code)));

        // A new login with secret2 proves that the new password was stored.
        var again = new Browser();
        code = again.CheckCode("login");
        again.Submit("BlogEdit.aspx?act=UserLogin", "UserLogin$btn_Login", ("UserLogin$txt_UserName", "admin"),
            ("UserLogin$txt_Password", "secret2"), ("UserLogin$txt_CheckCode", code), ("UserLogin$rbtnl_CookiesDay", "1"));
        Assert.Contains("<b>admin</b>", again.Get("Default.aspx"));

        code = again.CheckCode("ue");
        // A wrong current password is rejected even when no new password is given.
        Assert.Contains("用户名或密码错误。", again.Submit("Default.aspx?act=UserEdit", "UserEdit$btn_Save_Change", Fields("wrong", "", "", code)));
        code = again.CheckCode("ue");
        // An empty current password, mismatched new passwords and a wrong code (code + "1")
        // produce all three errors together.
        string errors = again.Submit("Default.aspx?act=UserEdit", "UserEdit$btn_Save_Change", Fields("", "a", "b", code + "1"));
        foreach (string text in new[] { "密码不能为空。", "验证码错误。", "两次输入的新密码不一致。" })
            Assert.Contains("<li>" + text + "</li>", errors);
        code = again.CheckCode("ue");
        // Sets the password back to telrevex so later logins with the seeded password work.
        Assert.Contains("个人资料已更新。", again.Submit("Default.aspx?act=UserEdit", "UserEdit$btn_Save_Change", Fields("secret2", "telrevex", "telrevex", code)));
        Assert.Contains("您没有权限，请先登录。", new Browser().Get("Default.aspx?act=UserEdit"));
    }

    [Fact]
    public void WriteArticle_CountsItInItsCategoryAndShowsItAtOnce()
    {
        var owner = site.Owner();
        string cat = NewCategory(owner, "Writing");
        // A new category starts with a count of 0 in the sidebar.
        Assert.Equal(0, CategoryCount(owner.Get("Default.aspx"), cat));
        int id = site.PostArticle(owner, "Freshly written", "<p>Body of the <b>article</b></p>", cat);
        string home = owner.Get("Default.aspx");
        Assert.Equal(1, CategoryCount(home, cat));
        Assert.Contains("Freshly written", home);
        Assert.Contains("Body of the <b>article</b>", owner.Get("PermaLink.aspx?id=" + id));

        // A title of one space counts as empty. Both errors appear, title first and then content,
        // and no exception text leaks into the page.
        string errors = owner.Submit("BlogEdit.aspx", "BEdit$btn_Submit", ("BEdit$ddl_log_catid", cat), ("BEdit$ddl_log_mode", "1"),
            ("BEdit$txt_log_title", " "), ("BEdit$fckMessage", ""));
        Assert.Contains("<li>标题不能为空。</li><li>内容不能为空。</li>", errors);
        Assert.DoesNotContain("Exception", errors);
    }

    [Fact]
    public void WriteArticle_WithATrackbackUrlPingsThatArticle()
    {
        var owner = site.Owner();
        int target = site.PostArticle(owner, "Ping target");
        // An older article with the same title, dated 2020, makes sure the trackback list below
        // names the newer article's id and not just the title.
        int older = site.PostArticle(owner, "Pinging article", "Older body", postTime: "2020-01-01 10:00:00");
        int pinging = site.PostArticle(owner, "Pinging article", "Pinging body", trackback: $"{Site.BaseUrl}Trackback.aspx?id={target}");
        Assert.NotEqual(older, pinging);
        // The ping can finish after the post returns, so this polls the target's permalink up to
        // 50 times, 200 ms apart (about 10 s), until its trackback count reads 1.
        for (int i = 0; i < 50 && !owner.Get("PermaLink.aspx?id=" + target).Contains("引用</a> (1)"); i++)
            Thread.Sleep(200);
        Assert.Contains("引用</a> (1)", owner.Get("PermaLink.aspx?id=" + target));
        Assert.Contains($"PermaLink.aspx?id={pinging}\">Pinging article", owner.Get("Trackback.aspx?act=List&q=Pinging+body"));
    }

    [Fact]
    public void EditArticle_FillsTheFormAndMovesTheCategoryCounts()
    {
        var owner = site.Owner();
        string from = NewCategory(owner, "EditFrom"), to = NewCategory(owner, "EditTo");
        int id = site.PostArticle(owner, "Before edit", "Original body", from);
        // The edit form comes filled with the title, the body in its textarea, and the current
        // category selected.
        string form = owner.Get($"BlogEdit.aspx?act=Edit&id={id}");
        Assert.Contains("value=\"Before edit\"", form);
        Assert.Contains("Original body</textarea>", form);
        Assert.Matches($"selected=\"selected\" value=\"{from}\"", form);

        // Moving the article to another category must move its count as well: from goes to 0 and
        // to goes to 1.
        string done = owner.Submit($"BlogEdit.aspx?act=Edit&id={id}", "BEdit$btn_Submit", ("BEdit$ddl_log_catid", to), ("BEdit$ddl_log_mode", "1"),
            ("BEdit$txt_log_title", "After edit"), ("BEdit$fckMessage", "Edited body"), ("BEdit$txt_log_trackbackurl", ""));
        Assert.Contains("日志已更新。", done);
        string home = owner.Get("Default.aspx");
        Assert.Equal(0, CategoryCount(home, from));
        Assert.Equal(1, CategoryCount(home, to));
        Assert.Contains("Edited body", owner.Get("PermaLink.aspx?id=" + id));
    }

    [Fact]
    public void GuestbookReply_IsStoredAndShownUnderTheMessage()
    {
        var visitor = new Browser();
        // A visitor signs the guestbook with a code issued for "msg".
        string code = visitor.CheckCode("msg");
        string book = Site.SignGuestbook(visitor, "Asker", "Question about badgers", code);
        var owner = site.Owner();
        // The owner finds the message by searching for its unique word and reads its id from the
        // edit link.
        string gb = Regex.Match(owner.Get("Default.aspx?act=Gb&q=badgers"), "act=GbEdit&id=(\\d+)").Groups[1].Value;

        Assert.Contains("Question about badgers</textarea>", owner.Get("BlogEdit.aspx?act=GbEdit&id=" + gb));
        code = owner.CheckCode("msg");
        // An empty reply is rejected with the empty-content error.
        Assert.Contains("<li>内容不能为空。</li>", owner.Submit("BlogEdit.aspx?act=GbEdit&id=" + gb, "GBook$btn_Save",
            ("GBook$message", ""), ("GBook$txt_CheckCode", code)));
        code = owner.CheckCode("msg");
        // The saved reply shows up for the visitor in a visible block headed by admin.
        owner.Submit("BlogEdit.aspx?act=GbEdit&id=" + gb, "GBook$btn_Save", ("GBook$message", "Answer about badgers"), ("GBook$txt_CheckCode", code));
        string shown = visitor.Get("Default.aspx?act=Gb&q=badgers");
        Assert.Contains("style=\"display:block\"><b>admin</b>", shown);
        Assert.Contains("Answer about badgers", shown);
        Assert.NotNull(book);
    }

    [Fact]
    public void Delete_RemovesArticlesCommentsMessagesAndTrackbacksWithTheirCounts()
    {
        var owner = site.Owner();
        string cat = NewCategory(owner, "Deleting");
        int id = site.PostArticle(owner, "Doomed article", category: cat);
        Site.PostComment(owner, id, "C", "Doomed comment one");
        Site.PostComment(owner, id, "C", "Doomed comment two");
        // Two trackbacks are posted straight to Trackback.aspx with url and excerpt fields, so the
        // article has two of each kind before deleting.
        for (int i = 0; i < 2; i++)
            owner.Send(HttpMethod.Post, "Trackback.aspx?id=" + id, new FormUrlEncodedContent(new Dictionary<string, string> { ["url"] = "http://example.org/" + i, ["excerpt"] = "doomed ping " + i }));

        string article = owner.Get("PermaLink.aspx?id=" + id);
        // The first comment delete link for this article removes one comment. The browser is sent
        // back to the permalink, and the count reads 1.
        string after = owner.Get(DeleteLink(article, $"CommDelete&id={id}&"));
        Assert.EndsWith("PermaLink.aspx?id=" + id, owner.Url);
        Assert.Contains("评论 (1)", after);
        Assert.Single(Regex.Matches(Browser.Content(after), "Doomed comment"));

        string list = owner.Get("Trackback.aspx?act=List&q=doomed");
        // Deleting one trackback through its list link leaves one ping, and the article's
        // trackback count drops to 1.
        Assert.Single(Regex.Matches(owner.Get(DeleteLink(list, $"TbDelete&id={id}&")), "doomed ping"));
        Assert.Contains("引用</a> (1)", owner.Get("PermaLink.aspx?id=" + id));

        Assert.Equal(1, CategoryCount(owner.Get("Default.aspx"), cat));
        // Deleting the article drops its category count back to 0 and takes its remaining comments
        // and trackbacks off their lists.
        string home = owner.Get(DeleteLink(owner.Get("Default.aspx"), $"Delete&id={id}&"));
        Assert.Equal(0, CategoryCount(home, cat));
        Assert.DoesNotContain("Doomed article", home);
        Assert.DoesNotContain("Doomed comment", owner.Get("Default.aspx?act=Comment"));
        Assert.DoesNotContain("doomed ping", owner.Get("Trackback.aspx?act=List"));

        string code2 = owner.CheckCode("msg");
        Site.SignGuestbook(owner, "M", "Doomed message", code2);
        string book = owner.Get("Default.aspx?act=Gb&q=Doomed+message");
        string gb = Regex.Match(book, "act=MsgDelete&id=(\\d+)").Groups[1].Value;
        // Requesting the delete address with only act and id leaves the message in place. The full
        // link taken from the page, with its extra parameters, removes it.
        Assert.Contains("Doomed message", owner.Get("Item_Delete.ashx?act=MsgDelete&id=" + gb));
        Assert.DoesNotContain("Doomed message", owner.Get(DeleteLink(book, "MsgDelete&")));
        // An anonymous browser gets the login-required message from the delete handler.
        Assert.Contains("您没有权限，请先登录。", new Browser().Get("Item_Delete.ashx?act=MsgDelete&id=" + gb));
    }
}
