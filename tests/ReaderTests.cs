/*
 * Drives the running blog over HTTP as anonymous and logged-in visitors, checking article pages,
 * comments, guestbook, search, feeds, trackbacks, stats and the one-time message boxes. All tests
 * share the one Site from the "site" collection, so articles, comments and counters left by one
 * test stay visible to the others. For that reason, counts are read relative to a first reading,
 * or a test posts its own article through PostArticle. Each Browser keeps its own cookies, so a
 * new one is a new session. Forms with a check code are submitted only after Browser.CheckCode has
 * put a code in that session.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Telrevex.Tests;

/// <summary>
/// The collection's fixture is the single Site, which xUnit builds once and hands to this primary
/// constructor.
/// </summary>
[Collection("site")]
public class ReaderTests(Site site)
{
    /// <summary>
    /// Returns the first capture group of pattern as an int; for example "Views (7)" with "Views
    /// \((\d+)\)" gives 7. If nothing matches, the group is empty and int.Parse throws, so a
    /// missing counter fails the test.
    /// </summary>
    private static int Number(string page, string pattern) => int.Parse(Regex.Match(page, pattern).Groups[1].Value);

    [Fact]
    public void ArticlePage_CountsTheViewAndTakesACommentWithTheCheckCode()
    {
        // A fresh article gives this test its own view and comment counts, untouched by other
        // tests.
        int id = site.PostArticle(site.Owner(), "Commented article");
        var visitor = new Browser();
        string path = "PermaLink.aspx?id=" + id;
        // The count is read relative to the first visit; the second Get must raise it by exactly
        // one, for example from 4 to 5.
        int views = Number(visitor.Get(path), "Views \\((\\d+)\\)");
        Assert.Equal(views + 1, Number(visitor.Get(path), "Views \\((\\d+)\\)"));
        Assert.Contains("smilies/smile.gif", visitor.Get(path));

        // The code is created in this visitor's session; Submit re-reads the page with the same
        // cookies, so the server compares txt_CheckCode against this code.
        string code = visitor.CheckCode("comm");
        // The cookie assertion below expects CommUser to hold the name and email joined by '|'.
        string after = visitor.Submit(path, "btn_Save", ("txt_comm_username", "Reader"), ("txt_comm_Email", "r@example.org"),
            ("message", "Nice post [smile]"), ("txt_CheckCode", code), ("chk_AutoLogin", "on"));
        Assert.Contains("<b>Reader</b>", after);
        Assert.Contains("Nice post <img src=\"skins/default/images/smilies/smile.gif\"", after);
        // The article is new, so its comment count must be exactly one.
        Assert.Matches("评论 \\(1\\)", after);
        Assert.Equal("Reader|r@example.org", WebUtility.UrlDecode(visitor.Cookie("CommUser")));
        // On the next visit, the name field is filled in from that cookie.
        Assert.Contains("value=\"Reader\"", visitor.Get(path));
    }

    [Fact]
    public void ArticlePage_TakesACommentWhoseFormBodyPassesTenKilobytes()
    {
        // Seventeen comments make the page's view state alone pass 10240 characters. Submit posts
        // that state back, so the eighteenth comment sends a form body above ten kilobytes.
        int id = site.PostArticle(site.Owner(), "Much discussed article");
        var visitor = new Browser();
        for (int i = 0; i < 17; i++)
            Site.PostComment(visitor, id, "Talker", "Remark " + i);
        string page = visitor.Get("PermaLink.aspx?id=" + id);
        // This measures the __VIEWSTATE value as it stands in the HTML.
        Assert.True(Regex.Match(page, "name=\"__VIEWSTATE\" id=\"[^\"]*\" value=\"([^\"]*)\"").Groups[1].Length > 10240);
        Site.PostComment(visitor, id, "Talker", "The last word");
        // Seeing the last comment proves the large post was accepted.
        Assert.Contains("The last word", visitor.Get("PermaLink.aspx?id=" + id));
    }

    [Fact]
    public void ArticlePage_ListsTheErrorsOfAnIncompleteCommentAndSendsUnknownIdsHome()
    {
        var visitor = new Browser();
        // A code is put in the session first, so "x" is compared against a real code.
        visitor.CheckCode("comm");
        // Every field is blank and the code is wrong. The post redirects to the error box, which
        // must list one item for the incomplete form and one for each failed field.
        string errors = visitor.Submit("PermaLink.aspx?id=1", "btn_Save", ("txt_comm_username", ""), ("txt_comm_Email", ""),
            ("message", ""), ("txt_CheckCode", "x"));
        Assert.EndsWith("BlogEdit.aspx?act=ErrMsg", visitor.Url);
        foreach (string text in new[] { "表单填写不完整。", "用户名不能为空。", "电子邮件不正确。", "内容不能为空。", "验证码错误。" })
            Assert.Contains("<li>" + text + "</li>", errors);

        // Send does not follow redirects, so the Location of an unknown id can be read directly;
        // it must be the site root.
        var response = visitor.Send(HttpMethod.Get, "PermaLink.aspx?id=999999");
        Assert.Equal(Site.BaseUrl, response.Headers.Location.ToString());
    }

    [Fact]
    public void ShortAddress_ServesTheArticleThatTheAnnounceLinks()
    {
        var visitor = new Browser();
        // Article 1 is the seeded one, and the announce link uses its short address.
        Assert.Contains("<a href=\"article1.aspx\">first article</a>", visitor.Get("Default.aspx"));
        Assert.Contains("<h2>Hello, world</h2>", visitor.Get("article1.aspx"));
        // An id with too many digits also redirects, here to the relative "/". OriginalString
        // keeps it unresolved.
        Assert.Equal("/", visitor.Send(HttpMethod.Get, "article99999999999.aspx").Headers.Location.OriginalString);
    }

    /// <summary>The main column of the page that the "2" link of a list leads to.</summary>
    private static string PageTwo(Browser visitor, string list) =>
        Browser.Content(visitor.Get("Default.aspx" + Regex.Match(visitor.Get(list), "href=\"(\\?page=2[^\"]*)\"").Groups[1].Value));

    [Fact]
    public void CommentsAndGuestbook_ListSearchAndTakeMessages()
    {
        var visitor = new Browser();
        // One code is reused for all the signatures below, and the page-two checks depend on those
        // posts being accepted with that same code.
        string code = visitor.CheckCode("msg");
        string book = Site.SignGuestbook(visitor, "Guest", "Hello guestbook walrus", code);
        Assert.Contains("Hello guestbook walrus", book);
        Assert.Contains("style=\"display:none\"", book);
        for (int i = 0; i < 20; i++)
            Site.SignGuestbook(visitor, "Guest", "More walrus " + i, code);
        // Twenty-one entries spill onto a second page, and that page still shows the form.
        Assert.Contains("id=\"gbookform\"", PageTwo(visitor, "Default.aspx?act=Gb"));
        Assert.Contains("walrus", PageTwo(visitor, "Default.aspx?act=Gb&q=walrus"));
        Assert.DoesNotContain("walrus", visitor.Get("Default.aspx?act=Gb&q=nothing-like-it"));
        // A wrong code is refused with the check-code error item.
        Assert.Contains("<li>验证码错误。</li>", Site.SignGuestbook(visitor, "Guest", "x", "wrong"));

        int id = site.PostArticle(site.Owner(), "Article for the comment list");
        // Twenty-one comments push this test's comments past the first page of the site-wide
        // comment list.
        for (int i = 0; i < 21; i++)
            Site.PostComment(visitor, id, "Lister", "A comment about penguins");
        string comments = visitor.Get("Default.aspx?act=Comment");
        Assert.Contains("#comment", PageTwo(visitor, "Default.aspx?act=Comment"));
        Assert.Contains("penguins", PageTwo(visitor, "Default.aspx?act=Comment&q=penguins"));
        Assert.Contains("A comment about penguins", comments);
        Assert.Contains("<span class=\"pagelink-current\">1</span>", comments);
        Assert.Contains("penguins", visitor.Get("Default.aspx?act=Comment&q=penguins"));
        // Content drops the sidebar, so only the main column is searched for the word.
        Assert.DoesNotContain("penguins", Browser.Content(visitor.Get("Default.aspx?act=Comment&q=walrus")));
    }

    [Fact]
    public void SearchBox_LandsOnTheResultsOfEachTypeAndRefusesShortKeywords()
    {
        var visitor = new Browser();
        // Each search type lands on its own list, with the keyword passed as q.
        foreach (var (type, landing) in new[] { ("articles", "Default.aspx?q=hello"), ("comments", "Default.aspx?act=Comment&q=hello"),
                     ("guestbook", "Default.aspx?act=Gb&q=hello"), ("trackbacks", "Trackback.aspx?act=List&q=hello") })
        {
            // Submit replays the page's hidden fields together with the search control's field
            // names and its button.
            visitor.Submit("Default.aspx", "PagePanelSearch1$search", ("PagePanelSearch1$q", "hello"), ("PagePanelSearch1$searchType", type));
            // Url is the address reached after the redirects.
            Assert.EndsWith(landing, visitor.Url);
        }
        // A two-letter keyword is refused with a message on the page.
        string error = visitor.Submit("Default.aspx", "PagePanelSearch1$search", ("PagePanelSearch1$q", "ab"), ("PagePanelSearch1$searchType", "articles"));
        Assert.Contains("Keyword length must greater than 3 chars.", error);
    }

    [Fact]
    public void Feeds_ListArticlesByCategoryFeaturedAndCommentsOfOneArticle()
    {
        var owner = site.Owner();
        // selected adds chk_log_selected, which puts the article in the featured feed. The & in
        // the title must appear raw inside CDATA.
        int id = site.PostArticle(owner, "Featured feed item & more", selected: true);
        var visitor = new Browser();
        Site.PostComment(visitor, id, "Feeder", "Comment in the feed");

        string feed = visitor.Get("Feed.ashx");
        Assert.StartsWith("<?xml", feed);
        Assert.Contains("<title><![CDATA[Featured feed item & more]]></title>", feed);
        Assert.Contains("<title><![CDATA[Featured feed item & more]]></title>", visitor.Get("Feed.ashx?selected=true"));
        // The seeded Hello, world article is not in the featured feed.
        Assert.DoesNotContain("Hello, world", visitor.Get("Feed.ashx?selected=true"));
        Assert.Contains("<category><![CDATA[General]]></category>", visitor.Get("Feed.ashx?cat=1"));
        // Takes the comment feed address of an item, with BaseUrl stripped, from the main feed.
        string commentRss = Regex.Match(feed, $"<wfw:commentRss><!\\[CDATA\\[{Regex.Escape(Site.BaseUrl)}([^\\]]+)\\]\\]>").Groups[1].Value;
        Assert.Equal($"Feed.ashx?q=comment&id={id}", Regex.Match(feed, $"Feed.ashx\\?q=comment&id={id}").Value);
        string comments = visitor.Get($"Feed.ashx?q=comment&id={id}");
        Assert.Contains("<title><![CDATA[Comment on: Featured feed item & more]]></title>", comments);
        // Both the per-article and the all-comments feed must be well-formed; XDocument.Parse
        // throws otherwise.
        foreach (string xml in new[] { comments, visitor.Get("Feed.ashx?q=comment") })
            System.Xml.Linq.XDocument.Parse(xml);
        Assert.Contains("Comment in the feed", comments);
        Assert.DoesNotContain("Comment on: Hello, world", comments);
        Assert.NotEmpty(commentRss);
    }

    [Fact]
    public void CheckCodeImage_IsAJpegWhoseCodeStaysOnTheServer()
    {
        var visitor = new Browser();
        var response = visitor.Send(HttpMethod.Get, "ImageCode.ashx?it=login");
        byte[] image = response.Content.ReadAsByteArrayAsync().Result;
        Assert.Equal("image/Jpeg", response.Content.Headers.ContentType.MediaType);
        // 0xFF 0xD8 is the JPEG start-of-image marker.
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, image.Take(2));
        // The code is not sent in a cookie; it can only be read back through the session page.
        Assert.Null(visitor.Cookie("CheckCode_login"));
        Assert.Matches("^\\d{4}$", visitor.CheckCode("login"));
        // Each of the four form names yields a code.
        foreach (string it in new[] { "comm", "msg", "login", "ue" })
            Assert.NotNull(visitor.CheckCode(it));
    }

    [Fact]
    public void Trackbacks_ArePostedCountedAndListed()
    {
        int id = site.PostArticle(site.Owner(), "Tracked article");
        var visitor = new Browser();
        // A trackback ping is a form post of url, title, excerpt and blog name.
        var ping = new FormUrlEncodedContent(new Dictionary<string, string> { ["url"] = "http://example.org/post", ["title"] = "A reply",
            ["excerpt"] = "An excerpt about otters", ["blog_name"] = "Other blog" });
        // <error>0</error> is the success answer.
        string answer = visitor.Send(HttpMethod.Post, "Trackback.aspx?id=" + id, ping).Content.ReadAsStringAsync().Result;
        Assert.Contains("<error>0</error>", answer);
        Assert.Contains("引用</a> (1)", visitor.Get("PermaLink.aspx?id=" + id));
        // TrackbackList.aspx also takes the ping and answers with XML whose error element is 0.
        string listAnswer = visitor.Send(HttpMethod.Post, "TrackbackList.aspx?id=" + id, ping).Content.ReadAsStringAsync().Result;
        Assert.Equal("0", System.Xml.Linq.XDocument.Parse(listAnswer).Root.Element("error").Value);
        string list = visitor.Get("Trackback.aspx?act=List");
        Assert.Contains("An excerpt about otters", list);
        Assert.Contains("Tracked article", list);
        Assert.Contains("otters", visitor.Get("Trackback.aspx?act=List&q=otters"));
        Assert.DoesNotContain("otters", visitor.Get("Trackback.aspx?act=List&q=zzzz"));

        // Twenty more pings on the same article give the list more than one page.
        for (int i = 0; i < 20; i++)
            visitor.Send(HttpMethod.Post, "Trackback.aspx?id=" + id, new FormUrlEncodedContent(new Dictionary<string, string> { ["url"] = "http://example.org/" + i }));
        Assert.Contains("<a href=\"?page=2&act=List\"> 2 </a>", visitor.Get("Trackback.aspx?act=List"));
        Assert.Contains("<span class=\"pagelink-current\">2</span>", visitor.Get("Trackback.aspx?page=2&act=List"));
    }

    [Fact]
    public void TrackbackRules_RefuseAGetAMissingUrlAndAnUnknownArticle()
    {
        var visitor = new Browser();
        // A GET is answered with an error text and not an error status.
        Assert.Contains("Request MUST submitted in POST method.", visitor.Get("Trackback.aspx?id=1"));
        var noUrl = new FormUrlEncodedContent(new Dictionary<string, string> { ["title"] = "t" });
        Assert.Contains("The \"url\" not specified", visitor.Send(HttpMethod.Post, "Trackback.aspx?id=1", noUrl).Content.ReadAsStringAsync().Result);
        var ping = new FormUrlEncodedContent(new Dictionary<string, string> { ["url"] = "http://example.org/a-very-long-address-for-the-title-cut" });
        // An unknown article id is refused even with a valid url.
        Assert.Contains("Invalid blog item referred.", visitor.Send(HttpMethod.Post, "Trackback.aspx?id=999999", ping).Content.ReadAsStringAsync().Result);
        Assert.Contains("<error>0</error>", visitor.Send(HttpMethod.Post, "Trackback.aspx?id=1",
            new FormUrlEncodedContent(new Dictionary<string, string> { ["url"] = "http://example.org/a-very-long-address-for-the-title-cut" })).Content.ReadAsStringAsync().Result);
        // With no title given, the list shows the address cut short and followed by dots.
        Assert.Contains("http://example.org/a-very-long-address......", visitor.Get("Trackback.aspx?act=List"));
    }

    [Fact]
    public void Stats_CountArticlesAndVisitsButNotStylesheets()
    {
        var visitor = new Browser();
        string page = visitor.Get("Default.aspx");
        // Visits is read relative to this first page view.
        int visits = Number(page, "Visits: (\\d+)");
        Assert.True(Number(page, "日志: (\\d+)") >= 1);
        Assert.True(Number(page, "Online: (\\d+)") >= 1);
        // The stylesheet request is not counted, so the next page raises Visits by exactly one.
        visitor.Get("skins/default/style.css");
        Assert.Equal(visits + 1, Number(visitor.Get("Default.aspx"), "Visits: (\\d+)"));
    }

    [Fact]
    public void MessageAndErrorBoxes_ShowWhatTheLastActionLeftOnce()
    {
        var visitor = new Browser();
        visitor.CheckCode("comm");
        Assert.Contains("<li>验证码错误。</li>", visitor.Submit("PermaLink.aspx?id=1", "btn_Save", ("txt_CheckCode", "x")));
        // Opening the error box again shows no list, so its messages are shown once.
        Assert.DoesNotContain("<li>", Browser.Content(visitor.Get("BlogEdit.aspx?act=ErrMsg")));

        var owner = site.Owner();
        // Logging out leaves a message in the owner's session.
        owner.Send(HttpMethod.Get, "Default.aspx?act=LoginOut");
        // A new session does not see another session's message.
        Assert.DoesNotContain("您已经退出登录。", new Browser().Get("BlogEdit.aspx?act=MsgBox"));
        Assert.Contains("您已经退出登录。", owner.Get("BlogEdit.aspx?act=MsgBox"));
        // The second visit finds the message already cleared.
        Assert.DoesNotContain("您已经退出登录。", owner.Get("BlogEdit.aspx?act=MsgBox"));
    }
}
