-- The blog's database: every table and column that the code reads or writes, with the types that Jet gives
-- the code (TINYINT: Byte, SMALLINT: Integer, INTEGER: Long, DATETIME: Date), and the first data.
-- The start command creates App_Data/telrevex.db from this file when it is missing.
-- The administrator is "admin" with the password "telrevex", stored as the login pages hash it.
CREATE TABLE blog_Category (cat_id INTEGER PRIMARY KEY AUTOINCREMENT, cat_name TEXT, cat_order INTEGER DEFAULT 0,
    cat_hidden TINYINT DEFAULT 0, cat_locked TINYINT DEFAULT 0, cat_artCount INTEGER DEFAULT 0);
CREATE TABLE blog_Article (log_id INTEGER PRIMARY KEY AUTOINCREMENT, log_catID INTEGER, log_title TEXT, log_author TEXT,
    log_trackbackURL TEXT DEFAULT '', log_content TEXT, log_mode TINYINT DEFAULT 1, log_locked TINYINT DEFAULT 0,
    log_selected TINYINT DEFAULT 0, log_postTime DATETIME, log_ip TEXT, log_commentCount INTEGER DEFAULT 0,
    log_viewCount INTEGER DEFAULT 0, log_trackbackCount INTEGER DEFAULT 0);
CREATE TABLE blog_Comment (comm_id INTEGER PRIMARY KEY AUTOINCREMENT, log_id INTEGER, comm_content TEXT, comm_author TEXT,
    comm_Email TEXT, comm_hidden TINYINT DEFAULT 0, comm_ip TEXT, comm_postTime DATETIME, comm_editmark TEXT DEFAULT '');
CREATE TABLE blog_Trackback (tb_id INTEGER PRIMARY KEY AUTOINCREMENT, log_id INTEGER, tb_url TEXT, tb_title TEXT,
    tb_blog TEXT, tb_excerpt TEXT, tb_time DATETIME, tb_ip TEXT);
CREATE TABLE GuestBook (gb_id INTEGER PRIMARY KEY AUTOINCREMENT, gb_content TEXT, gb_username TEXT, gb_Email TEXT,
    gb_hidden TINYINT DEFAULT 0, gb_ip TEXT, gb_postTime DATETIME, gb_reply TEXT DEFAULT '', gb_replyUsername TEXT DEFAULT '',
    gb_replyTime DATETIME);
CREATE TABLE blog_User (user_id INTEGER PRIMARY KEY AUTOINCREMENT, user_name TEXT, user_password TEXT, user_email TEXT,
    user_homepage TEXT, user_groupID INTEGER DEFAULT 1, user_gender TINYINT DEFAULT 0, user_hideEmail TINYINT DEFAULT 0);
CREATE TABLE blog_Settings (blogTitle TEXT, blogDescription TEXT, baseURL TEXT, logoImage TEXT, blogWebMaster TEXT,
    blogWebMasterEmail TEXT, blogLanguage TEXT, blogRssLanguage TEXT, blogSkin TEXT, defaultViewMode TINYINT,
    articlePerPageNormal SMALLINT, articlePerPageList SMALLINT, listEntryPerPage SMALLINT, commentPerPage SMALLINT,
    commentTimeOrder TINYINT, showTrackbackWithComment TINYINT, showTrackbackPosition TINYINT, recentArticleList SMALLINT,
    recentCommentList SMALLINT, enableDynamicCalendar TINYINT, enableContentAutoSplit TINYINT, contentAutoSplitChars SMALLINT,
    enableRegister TINYINT, enableSecurityCode TINYINT, enableTrackbackIn TINYINT, enableTrackbackOut TINYINT,
    enableComment TINYINT, maxCommentLength SMALLINT, enableGuestBook TINYINT, entryPerPageGuestBook SMALLINT,
    minPostDuration SMALLINT, enableVisitorRecord TINYINT, maxVisitorRecord SMALLINT, enableUpload TINYINT,
    uploadSize SMALLINT, uploadPath TEXT, uploadTypes TEXT);
CREATE TABLE blog_Smilies (sm_id INTEGER PRIMARY KEY AUTOINCREMENT, sm_code TEXT, sm_image TEXT);
CREATE TABLE blog_Link (lnk_ID INTEGER PRIMARY KEY AUTOINCREMENT, lnk_Name TEXT, lnk_Link TEXT, lnk_Rss TEXT DEFAULT '');
CREATE TABLE blog_Announce (announce TEXT, announceDate DATETIME, announceShow TINYINT);
CREATE TABLE blog_VisitorCount (vr_count INTEGER);
CREATE TABLE blog_WordFilter (wf_id INTEGER PRIMARY KEY AUTOINCREMENT, wf_text TEXT, wf_replace TEXT, wf_mode TINYINT DEFAULT 0,
    wf_regExp TINYINT DEFAULT 0);

INSERT INTO blog_Settings VALUES ('telrevex', 'A weblog', 'http://127.0.0.1:8080/', '', 'admin', 'admin@localhost', 'cn', 'zh-cn',
    'default', 0, 10, 20, 20, 20, 0, 0, 0, 10, 10, 1, 1, 200, 0, 1, 1, 1, 1, 1000, 1, 20, 10, 1, 100, 1, 1024, 'uploads', 'gif|jpg|png|zip');
INSERT INTO blog_User (user_name, user_password, user_email, user_homepage) VALUES ('admin', '40B915E4BC609BD436A3', 'admin@localhost', '');
INSERT INTO blog_Category (cat_name, cat_order, cat_artCount) VALUES ('General', 1, 1);
INSERT INTO blog_Article (log_catID, log_title, log_author, log_content, log_postTime, log_ip)
    VALUES (1, 'Hello, world', 'admin', '<p>Welcome to the blog. [smile]</p>', datetime('now', 'localtime'), '127.0.0.1');
INSERT INTO blog_Announce VALUES ('Welcome! [smile] Read the <a href="PermaLink.aspx?id=1">first article</a>.', datetime('now', 'localtime'), 1);
INSERT INTO blog_VisitorCount VALUES (0);
INSERT INTO blog_Smilies (sm_code, sm_image) VALUES ('[smile]', 'smile.gif');
INSERT INTO blog_Smilies (sm_code, sm_image) VALUES ('[sad]', 'sad.gif');
INSERT INTO blog_Smilies (sm_code, sm_image) VALUES ('[wink]', 'wink.gif');
