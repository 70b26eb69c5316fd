/*
 * Drives the blog's admin panels over HTTP. Each test takes a browser from the shared Site
 * fixture, posts a panel's form, and then reads back either the admin page or the public home page
 * to check what was stored. All tests run against one live site, so they either create their own
 * rows and find the new ids by matching the rendered panel HTML, or put shared values back when
 * they finish (announcement, settings). The row fields of list panels (id, name, hidden, selected
 * and so on) are posted under their plain names. Only the action drop-down carries the panel
 * prefix.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Telrevex.Tests;

/// <summary>
/// Belonging to the "site" collection makes xUnit run these tests one at a time with the other
/// classes in that collection, and hands each of them the shared Site instance through the primary
/// constructor.
/// </summary>
[Collection("site")]
public class AdminTests(Site site)
{
    /// <summary>
    /// Builds the field that picks a panel's bulk action. For ("Smilies", "delete") it yields
    /// ("Smilies$ddl_Action", "delete"), the container-prefixed name of the drop-down that the
    /// Execute button reads.
    /// </summary>
    private static (string, string) Action(string panel, string action) => (panel + "$ddl_Action", action);

    [Fact]
    public void Admin_NeedsTheOwnerAndLinksEveryPanel()
    {
        // A new Browser has no login cookie, so the Settings panel must answer with the
        // login-required message instead of the form.
        Assert.Contains("您没有权限，请先登录。", new Browser().Get("Admin.aspx?in=Settings"));
        string admin = site.Owner().Get("Admin.aspx");
        // Every panel in this list must have its own link on the admin page. A panel added to or
        // removed from the menu has to be changed here too.
        foreach (string panel in new[] { "Basic", "Settings", "Announce", "Category", "Links", "Smilies", "Filter", "Attachment", "Database", "Group", "Misc" })
            Assert.Contains($"href=\"Admin.aspx?in={panel}\"", admin);
        Assert.Contains("<h3>Version 2.0.930</h3>", admin);
        // Group and Misc render an empty content div. The pattern allows only whitespace between
        // the div's opening and closing tags.
        Assert.Matches("id=\"content\" class=\"panel\">\\s*</div>", site.Owner().Get("Admin.aspx?in=Group"));
        Assert.Matches("id=\"content\" class=\"panel\">\\s*</div>", site.Owner().Get("Admin.aspx?in=Misc"));
    }

    [Fact]
    public void Basic_ClearCacheLeavesEveryPageWorking()
    {
        var owner = site.Owner();
        owner.Get("Admin.aspx?in=Basic");
        // No button name is posted. __EVENTTARGET names the link button that raised the postback,
        // the same way the page's own postback script does.
        owner.Submit("Admin.aspx?in=Basic", null, ("__EVENTTARGET", "Basic$lbtn_CacheClear"));
        // After the cache is cleared, the browser has to end up back on the Basic panel.
        Assert.EndsWith("Admin.aspx?in=Basic", owner.Url);
        // Each page is fetched right after the clear, so any page that depends on cached data must
        // rebuild it. Only a 200 status is required here.
        foreach (string path in new[] { "Default.aspx", "Default.aspx?mode=List", "PermaLink.aspx?id=1", "Default.aspx?act=Comment", "Default.aspx?act=Gb",
                     "Trackback.aspx?act=List", "Feed.ashx", "BlogEdit.aspx", "Admin.aspx?in=Settings", "article1.aspx" })
            Assert.Equal(System.Net.HttpStatusCode.OK, owner.Send(HttpMethod.Get, path).StatusCode);
        Assert.Contains("Version 2.0.930", owner.Get("Default.aspx"));
    }

    [Fact]
    public void AnnounceAndSmilies_AreSavedAndShownOnTheHomePage()
    {
        var owner = site.Owner();
        // Id 0 adds a new row. The server assigns the real id, so it is read back from the panel
        // HTML below.
        owner.Submit("Admin.aspx?in=Smilies", "Smilies$btn_Execute", Action("Smilies", "update"), ("id", "0"), ("image", "cool.gif"), ("code", "[cool]"));
        string smilies = owner.Get("Admin.aspx?in=Smilies");
        // The pattern ties the hidden id input to the image input that holds cool.gif, so
        // Groups[1] is the id of this test's own row.
        string sm = Regex.Match(smilies, "name=\"id\" value=\"(\\d+)\" /><input type=\"text\" name=\"image\" value=\"cool.gif\"").Groups[1].Value;
        // Posting the same id with a new image changes the existing row and keeps its code [cool].
        owner.Submit("Admin.aspx?in=Smilies", "Smilies$btn_Execute", Action("Smilies", "update"), ("id", sm), ("image", "cooler.gif"), ("code", "[cool]"));

        // The announce form still holds the seeded text with its show box checked. This relies on
        // every run of this test restoring it at the end.
        string form = owner.Get("Admin.aspx?in=Announce");
        Assert.Contains("Welcome!", form);
        Assert.Contains("checked=\"checked\"", form);
        owner.Submit("Admin.aspx?in=Announce", "Announce$btn_Save", ("Announce$message", "Fresh news [cool]"), ("Announce$chk_Show", "on"));
        // An anonymous visitor sees [cool] replaced by the updated image cooler.gif, so the
        // current smiley table is applied when the page is rendered.
        Assert.Contains("Fresh news <img src=\"skins/default/images/smilies/cooler.gif\"", new Browser().Get("Default.aspx"));

        // The "x" entry in the selection is not an id. The delete must still remove sm.
        owner.Submit("Admin.aspx?in=Smilies", "Smilies$btn_Execute", Action("Smilies", "delete"), ("selected", "x," + sm));
        Assert.DoesNotContain("cooler.gif", owner.Get("Admin.aspx?in=Smilies"));
        // Once the smiley is gone the code shows up literally again, which shows the replacement
        // happens at display time and not when the announcement is saved.
        Assert.Contains("Fresh news [cool]", new Browser().Get("Default.aspx"));
        // Leaving chk_Show out posts the box as unchecked, and that hides the announcement from
        // visitors.
        owner.Submit("Admin.aspx?in=Announce", "Announce$btn_Save", ("Announce$message", "Hidden news"));
        Assert.DoesNotContain("Hidden news", new Browser().Get("Default.aspx"));
        // Puts back the seeded announcement, because the home page test expects it to start with
        // "Welcome!".
        owner.Submit("Admin.aspx?in=Announce", "Announce$btn_Save", ("Announce$message", "Welcome! [smile] Read the <a href=\"PermaLink.aspx?id=1\">first article</a>."), ("Announce$chk_Show", "on"));
    }

    [Fact]
    public void Attachments_AreListedAndDeletedInsideUploadsOnly()
    {
        // The file is written straight into uploads/2026 on disk, so the panel has to find it by
        // scanning the folder.
        Directory.CreateDirectory(Path.Combine(site.Root, "uploads", "2026"));
        string file = Path.Combine(site.Root, "uploads", "2026", "photo.txt");
        File.WriteAllText(file, "x");
        var owner = site.Owner();
        string list = owner.Get("Admin.aspx?in=Attachment");
        Assert.Contains("<b>2026</b>", list);
        // The page's delete link carries both file and token. The token is cut out so it can be
        // reused with other file values and removed for the no-token check.
        string delete = Regex.Match(list, "href=\"(\\?in=Attachment&act=Delete&file=[^\"]+)\"").Groups[1].Value;
        Assert.Contains("photo.txt", delete);
        string token = Regex.Match(delete, "&token=\\w+").Value;

        // A path that leaves uploads, even with a valid token, is reported as a missing
        // attachment, and Web.config must still exist afterwards.
        Assert.Contains("附件不存在!", owner.Get("Admin.aspx?in=Attachment&act=Delete&file=../Web.config" + token));
        Assert.True(File.Exists(Path.Combine(site.Root, "Web.config")));
        // The same link without its token must leave the file in place.
        owner.Get("Admin.aspx" + delete.Replace(token, ""));
        Assert.True(File.Exists(file));
        // With the token, the delete works even with an empty referer. The response is a script
        // that alerts and then returns to the attachment list.
        string deleted = owner.Send(HttpMethod.Get, "Admin.aspx" + delete, referer: "").Content.ReadAsStringAsync().Result;
        Assert.Contains("附件删除成功!');window.location='?in=Attachment'", deleted);
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void Categories_AreSavedAddedFlaggedMovedAndDeleted()
    {
        var owner = site.Owner();
        // newHidden and newLocked set the flags of the row posted with id 0, since a new row has
        // no id to put in the hidden and locked lists yet.
        owner.Submit("Admin.aspx?in=Category", "Category$btn_Execute", Action("Category", "update"), ("id", "0"), ("name", "Source cat"), ("order", "7"),
            ("newHidden", "1"), ("newLocked", "1"));
        string panel = owner.Get("Admin.aspx?in=Category");
        string source = Regex.Match(panel, "name=\"id\" value=\"(\\d+)\" /><input type=\"text\" name=\"name\" value=\"Source cat\"").Groups[1].Value;
        Assert.Contains($"name=\"order\" size=\"3\" value=\"7\"", panel);
        // The hidden and locked checkboxes carry the category id as their value, so a checked box
        // shows up as value="{id}" checked.
        Assert.Matches($"name=\"hidden\" value=\"{source}\" checked", panel);
        Assert.Matches($"name=\"locked\" value=\"{source}\" checked", panel);

        owner.Submit("Admin.aspx?in=Category", "Category$btn_Execute", Action("Category", "update"), ("id", "0"), ("name", "Target cat"), ("order", "8"));
        panel = owner.Get("Admin.aspx?in=Category");
        string target = Regex.Match(panel, "name=\"id\" value=\"(\\d+)\" /><input type=\"text\" name=\"name\" value=\"Target cat\"").Groups[1].Value;
        Assert.DoesNotMatch($"name=\"hidden\" value=\"{target}\" checked", panel);
        // Two articles go into source so that moving them shows up as a count of 2 on target.
        int id = site.PostArticle(owner, "Moving article", category: source);
        site.PostArticle(owner, "Second moving article", category: source);

        // For existing rows the flags come from the id lists. source is left out of hidden, so its
        // hidden flag is cleared. target is listed, so it gains the flag even though its row
        // fields are not posted. The "junk" entry must be ignored.
        owner.Submit("Admin.aspx?in=Category", "Category$btn_Execute", Action("Category", "update"), ("id", source), ("name", "Renamed cat"), ("order", "3"),
            ("locked", source), ("hidden", "junk, " + target));
        panel = owner.Get("Admin.aspx?in=Category");
        Assert.Contains("value=\"Renamed cat\"", panel);
        Assert.DoesNotMatch($"name=\"hidden\" value=\"{source}\" checked", panel);
        Assert.Matches($"name=\"hidden\" value=\"{target}\" checked", panel);
        Assert.Matches($"name=\"locked\" value=\"{source}\" checked", panel);

        // move takes the articles of the selected categories and puts them into moveTo.
        owner.Submit("Admin.aspx?in=Category", "Category$btn_Execute", Action("Category", "move"), ("selected", source), ("moveTo", target));
        string home = owner.Get("Default.aspx");
        // The sidebar counts after the move are source 0 and target 2. The owner's home page still
        // lists target although it is now hidden.
        Assert.Matches($"cat={source}\">Renamed cat</a> \\(0\\)", home);
        Assert.Matches($"cat={target}\">Target cat</a> \\(2\\)", home);
        Assert.Contains("Moving article", Browser.Content(owner.Get("Default.aspx?cat=" + target)));

        // Deletes both categories in one request. The "x" between the ids is skipped.
        owner.Submit("Admin.aspx?in=Category", "Category$btn_Execute", Action("Category", "delete"), ("selected", source + ",x," + target));
        Assert.DoesNotContain("Target cat", owner.Get("Admin.aspx?in=Category"));
        // The article's category no longer exists, and its permalink now answers with a redirect
        // whose Location is the site's base address.
        Assert.Equal(Site.BaseUrl, owner.Send(HttpMethod.Get, "PermaLink.aspx?id=" + id).Headers.Location.ToString());
    }

    [Fact]
    public void Database_IsBackedUpListedRestoredAndDeletedInsideDbbackOnly()
    {
        var owner = site.Owner();
        string panel = owner.Get("Admin.aspx?in=Database");
        // The panel shows the full database path and its size in Kb.
        Assert.Contains(Path.Combine(site.Root, "App_Data", "telrevex.db"), panel);
        Assert.Matches("\\(\\d+ Kb\\)", panel);

        Assert.Contains("DataBase BackUp succeed!", owner.Submit("Admin.aspx?in=Database", null, ("__EVENTTARGET", "Database$lbtn_Back")));
        // The restore link's file name ends in .bak. Group 2 keeps "&token=…" so it can be
        // appended to other requests.
        Match link = Regex.Match(owner.Get("Admin.aspx?in=Database"), "act=Restore&file=([^\"]+\\.bak)(&token=\\w+)\"");
        string backup = link.Groups[1].Value, token = link.Groups[2].Value;
        Assert.True(File.Exists(Path.Combine(site.Root, "dbback", backup)));

        site.PostArticle(owner, "Written after the backup");
        // Without the token the restore does not run, so the article written after the backup can
        // still be found by search.
        owner.Get("Admin.aspx?in=Database&act=Restore&file=" + backup);
        Assert.Contains("Written after the backup", Browser.Content(owner.Get("Default.aspx?q=after+the+backup")));
        // With the token the backup replaces the database, and the later article disappears.
        Assert.Contains("数据库备份文件恢复成功!", owner.Get("Admin.aspx?in=Database&act=Restore&file=" + backup + token));
        Assert.DoesNotContain("Written after the backup", Browser.Content(owner.Get("Default.aspx?q=after+the+backup")));

        // Paths that leave dbback are reported as a missing backup for both delete and restore,
        // and the live database file must survive.
        Assert.Contains("数据库备份文件不存在!", owner.Get("Admin.aspx?in=Database&act=Delete&file=../App_Data/telrevex.db" + token));
        Assert.Contains("数据库备份文件不存在!", owner.Get("Admin.aspx?in=Database&act=Restore&file=../Web.config" + token));
        Assert.True(File.Exists(Path.Combine(site.Root, "App_Data", "telrevex.db")));
        Assert.Contains("数据库备份文件删除成功!", owner.Get("Admin.aspx?in=Database&act=Delete&file=" + backup + token));
        Assert.False(File.Exists(Path.Combine(site.Root, "dbback", backup)));

        // The compact link-button postback is expected to report the compact error message and
        // never the success text.
        string compact = owner.Submit("Admin.aspx?in=Database", null, ("__EVENTTARGET", "Database$lbtn_Compact"));
        Assert.Contains("数据库压缩中出现错误！", compact);
        Assert.DoesNotContain("DataBase compact succeed!", compact);
    }

    [Fact]
    public void WordFilter_RulesAreAddedSavedFlaggedAndDeleted()
    {
        var owner = site.Owner();
        // mode "1" shows up as the selected Forbid option. newRegexp sets the regexp flag on the
        // row posted with id 0.
        owner.Submit("Admin.aspx?in=Filter", "Filter$btn_Execute", Action("Filter", "update"), ("id", "0"), ("text", "badword"), ("replace", "***"),
            ("mode", "1"), ("newRegexp", "1"));
        string panel = owner.Get("Admin.aspx?in=Filter");
        string wf = Regex.Match(panel, "name=\"id\" value=\"(\\d+)\" /><input type=\"text\" name=\"text\" value=\"badword\"").Groups[1].Value;
        Assert.Contains("<option value=\"1\" selected>Forbid</option>", panel);
        Assert.Matches($"name=\"regexp\" value=\"{wf}\" checked", panel);

        // Two rows are posted together: wf, renamed to "worse", and a blank row with id 0. The
        // regexp list keeps wf's flag; "a" is not an id.
        owner.Submit("Admin.aspx?in=Filter", "Filter$btn_Execute", Action("Filter", "update"), ("id", wf), ("text", "worse"), ("replace", "###"),
            ("mode", "0"), ("regexp", "a," + wf), ("id", "0"), ("text", ""), ("replace", ""), ("mode", "0"));
        panel = owner.Get("Admin.aspx?in=Filter");
        Assert.Contains("value=\"worse\"", panel);
        Assert.Matches($"name=\"regexp\" value=\"{wf}\" checked", panel);
        // Leaving out the regexp list clears the flag on wf.
        owner.Submit("Admin.aspx?in=Filter", "Filter$btn_Execute", Action("Filter", "update"), ("id", wf), ("text", "worse"), ("replace", "###"), ("mode", "0"));
        Assert.DoesNotMatch($"name=\"regexp\" value=\"{wf}\" checked", owner.Get("Admin.aspx?in=Filter"));

        owner.Submit("Admin.aspx?in=Filter", "Filter$btn_Execute", Action("Filter", "delete"), ("selected", wf));
        Assert.DoesNotContain("value=\"worse\"", owner.Get("Admin.aspx?in=Filter"));
    }

    [Fact]
    public void Links_AreAddedSavedAndDeletedAndShownInTheSidebar()
    {
        var owner = site.Owner();
        // A new link with an empty rss field shows up in the sidebar for an anonymous visitor
        // right away.
        owner.Submit("Admin.aspx?in=Links", "Links$btn_Execute", Action("Links", "update"), ("id", "0"), ("name", "Friend"), ("link", "http://friend.example/"), ("rss", ""));
        Assert.Contains("<a href=\"http://friend.example/\">Friend</a>", new Browser().Get("Default.aspx"));
        string lnk = Regex.Match(owner.Get("Admin.aspx?in=Links"), "name=\"id\" value=\"(\\d+)\" /><input type=\"text\" name=\"name\" value=\"Friend\"").Groups[1].Value;
        owner.Submit("Admin.aspx?in=Links", "Links$btn_Execute", Action("Links", "update"), ("id", lnk), ("name", "Best friend"), ("link", "http://friend.example/"), ("rss", ""));
        Assert.Contains(">Best friend</a>", new Browser().Get("Default.aspx"));
        owner.Submit("Admin.aspx?in=Links", "Links$btn_Execute", Action("Links", "delete"), ("selected", lnk));
        Assert.DoesNotContain("friend.example", new Browser().Get("Default.aspx"));
    }

    [Fact]
    public void Settings_AreLoadedSavedAndUsedBySite()
    {
        var owner = site.Owner();
        string panel = owner.Get("Admin.aspx?in=Settings");
        // Checks the starting values the other tests depend on: title telrevex, Chinese language,
        // default skin.
        Assert.Contains("value=\"telrevex\" name=\"Settings$txt_s_blogTitle\"", panel);
        Assert.Contains("<option selected=\"selected\" value=\"cn\">简体中文</option>", panel);
        Assert.Contains("<option value=\"en\">English</option>", panel);
        Assert.Contains("<option selected=\"selected\" value=\"default\">default</option>", panel);

        // chk_b_enableComment is not posted, so it is saved as unchecked. The assertion against
        // the checked box below depends on this.
        owner.Submit("Admin.aspx?in=Settings", "Settings$btn_Save", ("Settings$txt_s_blogTitle", "Renamed blog"), ("Settings$ddl_blogLanguage", "en"),
            ("Settings$ddl_blogSkin", "default"), ("Settings$defaultViewMode", "rdb_b_defaultViewMode_List"));
        // The finally block puts the settings back even when an assertion fails, because other
        // tests expect the seeded title and language.
        try
        {
            string home = new Browser().Get("Default.aspx");
            Assert.Contains("<title>Renamed blog</title>", home);
            // With language "en" the navigation shows the English guestbook label.
            Assert.Contains("<li><a href=\"Default.aspx?act=Gb\">Guestbook</a></li>", home);
            panel = owner.Get("Admin.aspx?in=Settings");
            Assert.Contains("<option selected=\"selected\" value=\"en\">English</option>", panel);
            Assert.Matches("id=\"Settings_rdb_b_defaultViewMode_List\" type=\"radio\" name=\"Settings\\$defaultViewMode\" value=\"rdb_b_defaultViewMode_List\" checked", panel);
            Assert.DoesNotMatch("id=\"Settings_chk_b_enableComment\"[^>]*checked", panel);
        }
        finally
        {
            // Restores every field changed above, including turning comments back on with
            // chk_b_enableComment "on".
            owner.Submit("Admin.aspx?in=Settings", "Settings$btn_Save", ("Settings$txt_s_blogTitle", "telrevex"), ("Settings$ddl_blogLanguage", "cn"),
                ("Settings$ddl_blogSkin", "default"), ("Settings$defaultViewMode", "rdb_b_defaultViewMode_Base"), ("Settings$chk_b_enableComment", "on"));
        }
        // After the restore, the navigation shows the Chinese guestbook label again, so the
        // language change has really been undone.
        Assert.Contains("<li><a href=\"Default.aspx?act=Gb\">留言本</a></li>", new Browser().Get("Default.aspx"));
    }
}
