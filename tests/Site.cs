using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Telrevex.Tests;

/// <summary>The blog, started once through the README's start command on a fresh copy of web/.</summary>
public sealed class Site : IDisposable
{
    public static readonly int Port = int.Parse(Environment.GetEnvironmentVariable("TELREVEX_TEST_PORT") ?? "18080");
    public static readonly string BaseUrl = $"http://127.0.0.1:{Port}/";
    public readonly string Root = Path.Combine(Path.GetTempPath(), "telrevex-test-" + Guid.NewGuid().ToString("N"));
    private readonly Process process;

    public Site()
    {
        string repo = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
        var start = new ProcessStartInfo("bash", Path.Combine(repo, "start.sh")) { UseShellExecute = false };
        start.Environment["PORT"] = Port.ToString();
        start.Environment["SITE_DIR"] = Root;
        process = Process.Start(start);
        var client = new HttpClient();
        for (var until = DateTime.Now.AddMinutes(4); ; Thread.Sleep(1000))
        {
            try
            {
                if (client.GetAsync(BaseUrl + "Default.aspx").Result.StatusCode == HttpStatusCode.OK) break;
            }
            catch (AggregateException) { }
            if (DateTime.Now > until)
            {
                Dispose();
                throw new TimeoutException("The site did not serve " + BaseUrl + "Default.aspx");
            }
        }
        // The tests' own page in the served copy: it shows the check code that the session holds, which a person reads off the image.
        File.WriteAllText(Path.Combine(Root, "CheckCodeOf.aspx"), "<%@ Page Language=\"C#\" %><%= Session[\"CheckCode_\" + Request[\"it\"]] %>");
    }

    public void Dispose()
    {
        process.Kill(true);
        process.WaitForExit();
        Directory.Delete(Root, true);
    }

    /// <summary>A browser logged in as the seeded administrator through the login page.</summary>
    public Browser Owner()
    {
        var browser = new Browser();
        string code = browser.CheckCode("login");
        Assert.Contains("您已经登录。", browser.Submit("BlogEdit.aspx?act=UserLogin", "UserLogin$btn_Login", ("UserLogin$txt_UserName", "admin"),
            ("UserLogin$txt_Password", "telrevex"), ("UserLogin$txt_CheckCode", code), ("UserLogin$rbtnl_CookiesDay", "1")));
        return browser;
    }

    /// <summary>Writes an article through BlogEdit.aspx and returns its id.</summary>
    public int PostArticle(Browser owner, string title, string content = "Some content", string category = "1",
        bool selected = false, string postTime = "", string trackback = "")
    {
        var fields = new List<(string, string)> { ("BEdit$ddl_log_catid", category), ("BEdit$ddl_log_mode", "1"),
            ("BEdit$txt_log_title", title), ("BEdit$txt_log_postTime", postTime), ("BEdit$fckMessage", content),
            ("BEdit$txt_log_trackbackurl", trackback) };
        if (selected) fields.Add(("BEdit$chk_log_selected", "on"));
        owner.Submit("BlogEdit.aspx", "BEdit$btn_Submit", fields.ToArray());
        string list = owner.Get("Default.aspx?q=" + Uri.EscapeDataString(title));
        return int.Parse(Regex.Match(list, "href=\"PermaLink.aspx\\?id=(\\d+)\">" + Regex.Escape(title) + "<").Groups[1].Value);
    }

    /// <summary>Posts a comment on an article with the right check code.</summary>
    public static void PostComment(Browser browser, int article, string author, string text) =>
        browser.Submit("PermaLink.aspx?id=" + article, "btn_Save", ("txt_comm_username", author), ("txt_comm_Email", "someone@example.org"),
            ("message", text), ("txt_CheckCode", browser.CheckCode("comm")));

    /// <summary>Signs the guestbook with the given check code and returns the page that follows.</summary>
    public static string SignGuestbook(Browser browser, string author, string text, string code) =>
        browser.Submit("Default.aspx?act=Gb", "GBook$btn_Save", ("GBook$txt_gb_username", author), ("GBook$txt_gb_Email", author + "@example.org"),
            ("GBook$message", text), ("GBook$txt_CheckCode", code));
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

/// <summary>A visitor with cookies, who follows redirects and sends the page it came from as Referer ("" sends none).</summary>
public sealed class Browser
{
    private readonly CookieContainer cookies = new();
    private readonly HttpClient client;
    public string Url { get; private set; }

    public Browser()
    {
        client = new HttpClient(new HttpClientHandler { CookieContainer = cookies, AllowAutoRedirect = false }) { BaseAddress = new Uri(Site.BaseUrl) };
    }

    public HttpResponseMessage Send(HttpMethod method, string path, HttpContent content = null, string referer = null)
    {
        var request = new HttpRequestMessage(method, path) { Content = content };
        if (referer != "")
            request.Headers.Referrer = new Uri(referer ?? Url ?? Site.BaseUrl);
        return client.SendAsync(request).Result;
    }

    public string Get(string path) => Follow(Send(HttpMethod.Get, path), path);

    /// <summary>Posts the form of the page at path back with its hidden fields, the given fields and the button.</summary>
    public string Submit(string path, string button, params (string Name, string Value)[] fields)
    {
        string page = Get(path);
        var form = new List<KeyValuePair<string, string>>();
        foreach (Match hidden in Regex.Matches(page, "<input type=\"hidden\" name=\"(__[A-Z]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            if (!fields.Any(f => f.Name == hidden.Groups[1].Value))
                form.Add(new(hidden.Groups[1].Value, WebUtility.HtmlDecode(hidden.Groups[2].Value)));
        form.AddRange(fields.Select(f => new KeyValuePair<string, string>(f.Name, f.Value)));
        if (button != null) form.Add(new(button, "go"));
        return Follow(Send(HttpMethod.Post, path, new FormUrlEncodedContent(form), Site.BaseUrl + path), path);
    }

    private string Follow(HttpResponseMessage response, string path)
    {
        Url = new Uri(new Uri(Site.BaseUrl), path).ToString();
        for (int i = 0; i < 5 && (int)response.StatusCode / 100 == 3; i++)
        {
            var next = new Uri(new Uri(Url), response.Headers.Location);
            response = Send(HttpMethod.Get, next.ToString());
            Url = next.ToString();
        }
        return response.Content.ReadAsStringAsync().Result;
    }

    /// <summary>Asks for the check-code image of a form and returns its code, read through the tests' own page.</summary>
    public string CheckCode(string it)
    {
        Send(HttpMethod.Get, "ImageCode.ashx?it=" + it);
        return Send(HttpMethod.Get, "CheckCodeOf.aspx?it=" + it).Content.ReadAsStringAsync().Result;
    }

    /// <summary>The main column of a page, without the sidebar.</summary>
    public static string Content(string page)
    {
        int start = page.IndexOf("<div id=\"content\"");
        int end = page.IndexOf("<div id=\"sidebar\"", Math.Max(start, 0));
        return start < 0 ? page : page.Substring(start, (end < 0 ? page.Length : end) - start);
    }

    public string Cookie(string name) => cookies.GetCookies(new Uri(Site.BaseUrl))[name]?.Value;

    public void SetCookie(string name, string value) => cookies.Add(new Uri(Site.BaseUrl), new Cookie(name, value));
}
