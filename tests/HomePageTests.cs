/*
 * Checks what an anonymous visitor sees on the home page: the seeded content and every sidebar
 * panel, the view mode kept in a cookie, the category, date, keyword and featured filters, article
 * excerpts, and the window of page links. Tests that need data post it as the owner through the
 * Site fixture, then read pages with new Browser instances so no login cookie affects what is
 * checked. Other tests add articles to the same site, so assertions look for each test's own
 * titles or unique words instead of counting rows.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Telrevex.Tests;

[Collection("site")]
public class HomePageTests(Site site)
{
    [Fact]
    public void HomePage_ShowsTheSeededArticleAnnounceAndEverySidebarPanel()
    {
        var visitor = new Browser();
        // An empty path asks for the site root.
        string page = visitor.Get("");
        Assert.Contains("<div class=\"entry\">", page);
        // Other tests add newer articles; the seeded one is on the home page or one of the pages it links.
        Assert.Contains(Enumerable.Range(1, 30), n => Browser.Content(visitor.Get("Default.aspx?page=" + n)).Contains("Hello, world"));
        Assert.Contains("id=\"announce\">Welcome!", page);
        // Newlines are replaced because "." in the pattern does not match a newline, and the
        // category list spans several lines.
        Assert.Matches("id=\"categories\">.*General</a> \\(\\d+\\)", page.Replace("\n", " "));
        Assert.Contains("<table class=\"calendar\">", page);
        Assert.Contains("id=\"newarticles\"", page);
        Assert.Contains("id=\"newcomments\"", page);
        Assert.Contains("name=\"PagePanelSearch1$q\"", page);
        Assert.Matches("id=\"stats\">\\s*<ul>\\s*<li>日志: \\d+", page);
        Assert.Contains("id=\"links\"", page);
        Assert.Contains("name=\"PagePanelUser1$txt_UserName\"", page);
        Assert.Contains("skins/default/style.css", page);
        Assert.Contains("Version 2.0.930", page);
    }

    [Fact]
    public void ViewModes_AreChosenByModeAndKeptInTheCookie()
    {
        var visitor = new Browser();
        // mode=List shows list entries and stores "List" in the bvMode cookie. The next request
        // without mode reuses that cookie.
        Assert.Contains("class=\"entry bloglist\"", Browser.Content(visitor.Get("Default.aspx?mode=List")));
        Assert.Equal("List", visitor.Cookie("bvMode"));
        Assert.Contains("class=\"entry bloglist\"", visitor.Get("Default.aspx"));
        // mode=Normal switches back and overwrites the cookie.
        Assert.DoesNotContain("bloglist", Browser.Content(visitor.Get("Default.aspx?mode=Normal")));
        Assert.Equal("Normal", visitor.Cookie("bvMode"));
    }

    [Fact]
    public void Filters_ShowOnlyTheArticlesOfTheCategoryDateKeywordOrFeatured()
    {
        var owner = site.Owner();
        owner.Submit("Admin.aspx?in=Category", "Category$btn_Execute", ("Category$ddl_Action", "update"),
            ("id", "0"), ("name", "Filtered"), ("order", "9"));
        // The new category's id is read from its sidebar link on the home page.
        string cat = Regex.Match(owner.Get("Default.aspx"), "cat=(\\d+)\">Filtered<").Groups[1].Value;
        // The article is featured, in the new category and dated 2020-03-04, so one article can be
        // checked by every filter below.
        site.PostArticle(owner, "Old featured zebra", category: cat, selected: true, postTime: "2020-03-04 10:00:00");
        site.PostArticle(owner, "Plain article");

        var visitor = new Browser();
        string byCategory = Browser.Content(visitor.Get("Default.aspx?cat=" + cat));
        Assert.Contains("Old featured zebra", byCategory);
        Assert.DoesNotContain("Plain article", byCategory);
        string byDate = Browser.Content(visitor.Get("Default.aspx?date=2020-03-04"));
        Assert.Contains("Old featured zebra", byDate);
        // The date view also shows the month label in the site's own format for March 2020.
        Assert.Contains("3月2020", byDate);
        Assert.DoesNotContain("Plain article", byDate);
        // The next day's date must not include the article.
        Assert.DoesNotContain("Old featured zebra", Browser.Content(visitor.Get("Default.aspx?date=2020-03-05")));
        Assert.Contains("Old featured zebra", Browser.Content(visitor.Get("Default.aspx?q=zebra")));
        Assert.DoesNotContain("Plain article", Browser.Content(visitor.Get("Default.aspx?q=zebra")));
        string featured = Browser.Content(visitor.Get("Default.aspx?Selected=true"));
        Assert.Contains("Old featured zebra", featured);
        Assert.DoesNotContain("Plain article", featured);
        // calendar=2020-03 draws March 2020 with day 4 linked to that day's date filter.
        Assert.Contains("<a href=\"Default.aspx?date=2020-03-04\">4</a>", visitor.Get("Default.aspx?calendar=2020-03"));

        // This article is posted with log mode 0. The loop below requires that it stays out of the
        // combined filters in both view modes.
        owner.Submit("BlogEdit.aspx", "BEdit$btn_Submit", ("BEdit$ddl_log_catid", cat), ("BEdit$ddl_log_mode", "0"),
            ("BEdit$txt_log_title", "Draft zebra"), ("BEdit$fckMessage", "Not yet published"));
        // Category and keyword together must return only the article that matches both, in normal
        // view and in list view.
        foreach (string both in new[] { $"Default.aspx?cat={cat}&q=zebra", $"Default.aspx?mode=List&cat={cat}&q=zebra" })
        {
            string page = Browser.Content(new Browser().Get(both));
            Assert.Contains("Old featured zebra", page);
            Assert.DoesNotContain("Draft zebra", page);
            Assert.DoesNotContain("Plain article", page);
        }
    }

    [Fact]
    public void ArticleList_ShowsTheOpeningOfALongArticleWithALinkToTheRest()
    {
        // The body is "word " 60 times followed by "tailword", so the excerpt must cut somewhere
        // inside the repeated words.
        string body = "<p>" + string.Concat(Enumerable.Repeat("word ", 60)) + "tailword</p>";
        int id = site.PostArticle(site.Owner(), "Long article", body);
        string list = Browser.Content(new Browser().Get("Default.aspx?q=Long+article"));
        // The list shows the first 40 words, then "... " and a "more" link to the permalink.
        // tailword is left out, while the permalink shows the whole text.
        Assert.Contains(string.Concat(Enumerable.Repeat("word ", 40)) + "... <a href=\"PermaLink.aspx?id=" + id + "\" class=\"more\">", list);
        Assert.DoesNotContain("tailword", list);
        Assert.Contains("tailword", new Browser().Get("PermaLink.aspx?id=" + id));
    }

    [Fact]
    public void Paging_PastFifteenPagesShowsAWindowOfFifteenWithFirstAndLastLinks()
    {
        var owner = site.Owner();
        // Seventeen new articles plus the ones already on the site mean that at one article per
        // page there are at least 18 pages.
        for (int i = 0; i < 17; i++)
            site.PostArticle(owner, "Paging article " + i);
        // One article per page forces the paging code to use its 15-link window. The finally block
        // sets it back to 10.
        owner.Submit("Admin.aspx?in=Settings", "Settings$btn_Save", ("Settings$txt_s_articlePerPageNormal", "1"));
        try
        {
            var visitor = new Browser();
            string first = Browser.Content(visitor.Get("Default.aspx"));
            // The largest page number linked from page 1 is the target of the ">>" link, which is
            // the last page.
            int last = Regex.Matches(first, "\\?page=(\\d+)").Max(m => int.Parse(m.Groups[1].Value));
            Assert.True(last >= 18);
            Assert.Contains("<span class=\"pagelink-current\">1</span>", first);
            // On page 1 the window runs from 1 to 15. 16 is not a numbered link, ">>" leads to the
            // last page, and "<<" is absent.
            Assert.Contains("?page=15\"> 15 </a>", first);
            Assert.DoesNotContain("?page=16\"> 16 </a>", first);
            Assert.Contains($"?page={last}\"> &gt;&gt; </a>", first);
            Assert.DoesNotContain("&lt;&lt;", first);

            // On the last page the window ends there. For last = 20 it runs 6 to 20, with "<<"
            // going to 1, "<" going to 19, and nothing after the current page.
            string end = Browser.Content(visitor.Get("Default.aspx?page=" + last));
            Assert.Contains("?page=1\"> &lt;&lt; </a>", end);
            Assert.Contains($"?page={last - 1}\"> &lt; </a>", end);
            Assert.Contains($"?page={last - 14}\"> {last - 14} </a>", end);
            Assert.DoesNotContain($"?page={last - 15}\"> {last - 15} </a>", end);
            Assert.Contains($"<span class=\"pagelink-current\">{last}</span>", end);
            Assert.DoesNotContain("&gt;", end.Substring(end.IndexOf("pagelink-current")));

            // On page 10 the window starts at 3, which is 10 minus 7, so 2 is not listed and 16
            // is.
            string middle = Browser.Content(visitor.Get("Default.aspx?page=10"));
            Assert.Contains("?page=3\"> 3 </a>", middle);
            Assert.DoesNotContain("?page=2\"> 2 </a>", middle);
            Assert.Contains("?page=16\"> 16 </a>", middle);
            // Page links keep the search term, so page 2 of a search stays inside that search.
            Assert.Contains("?page=2&q=Paging+article\"", Browser.Content(visitor.Get("Default.aspx?q=Paging+article")));
        }
        finally
        {
            owner.Submit("Admin.aspx?in=Settings", "Settings$btn_Save", ("Settings$txt_s_articlePerPageNormal", "10"));
        }
    }
}
