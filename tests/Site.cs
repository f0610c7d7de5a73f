using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Xunit;

/// <summary>
/// All test classes share this one running site and its database, so they don't run in parallel and
/// they see each other's rows.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

// Runs start.sh on a fresh database file for the tests, and stops it afterwards.
public class Site : IDisposable
{
    public const string Url = "http://127.0.0.1:8080/Admin/";
    /// <summary>
    /// Goes up four levels from the build output folder to the folder that holds start.sh.
    /// </summary>
    public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
    readonly Process start;
    /// <summary>
    /// A fresh file name per run, so runs never share a database file.
    /// </summary>
    readonly string db = Path.Combine(Path.GetTempPath(), "yx_test_" + Guid.NewGuid().ToString("N") + ".db");

    public Site()
    {
        ProcessStartInfo info = new ProcessStartInfo("bash", Path.Combine(Root, "start.sh")) { UseShellExecute = false };
        // start.sh reads the database file path from YX_DB.
        info.EnvironmentVariables["YX_DB"] = db;
        start = Process.Start(info);
        // Up to 300 tries 500 ms apart, about 150 s in all. A refused connection means the site is
        // not listening yet.
        for (int i = 0; i < 300; i++)
        {
            try { if (Get("YX_user/CheckUserName.aspx?Uname=x").Status == 200) return; } catch (WebException) { }
            Thread.Sleep(500);
        }
        // The constructor throws, so the fixture is never handed out and no one else would call
        // Dispose.
        Dispose();
        throw new Exception("the site did not start");
    }

    public void Dispose()
    {
        // kill -TERM lets start.sh shut down. It gets up to 60 s before the file is deleted.
        Process.Start("kill", "-TERM " + start.Id).WaitForExit();
        start.WaitForExit(60000);
        File.Delete(db);
    }

    public class Answer
    {
        public int Status;
        public string Body, Location, Cookie, Path;
    }

    public static Answer Get(string path)
    {
        return Send(path, null, null);
    }

    static Answer Send(string path, string type, byte[] data)
    {
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Url + path);
        // Redirects are not followed, so tests can read Location.
        req.AllowAutoRedirect = false;
        req.Timeout = 300000;
        if (data != null)
        {
            req.Method = "POST";
            req.ContentType = type;
            using (Stream s = req.GetRequestStream()) s.Write(data, 0, data.Length);
        }
        HttpWebResponse res;
        try { res = (HttpWebResponse)req.GetResponse(); }
        catch (WebException e) when (e.Response != null) { res = (HttpWebResponse)e.Response; }
        using (res)
        using (StreamReader r = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
            return new Answer { Status = (int)res.StatusCode, Body = r.ReadToEnd(), Location = res.Headers["Location"], Cookie = res.Headers["Set-Cookie"], Path = path };
    }

    // What a browser posts back from a page's form: its fields as they stand, changed by the given ones.
    public static Dictionary<string, string> Fields(Answer page)
    {
        Dictionary<string, string> f = new Dictionary<string, string>();
        string form = Regex.Match(page.Body, "<form[^>]*id=\"form1\".*?</form>", RegexOptions.Singleline).Value;
        foreach (Match m in Regex.Matches(form, "<input([^>]*)>"))
        {
            string a = m.Groups[1].Value, type = Attr(a, "type") ?? "text", name = Attr(a, "name");
            // As a browser does, unchecked boxes are skipped, checked boxes of one name are
            // comma-joined and a box with no value posts "on". Buttons are not included, so
            // callers name the one they press.
            if (name != null && (type == "text" || type == "hidden" || type == "password" || a.Contains("checked")))
                f[name] = (f.ContainsKey(name) && type == "checkbox" ? f[name] + "," : "") + (Attr(a, "value") ?? (type == "checkbox" ? "on" : ""));
        }
        foreach (Match m in Regex.Matches(form, "<select([^>]*)>(.*?)</select>", RegexOptions.Singleline))
        {
            // The selected option, else the first one.
            Match o = Regex.Match(m.Groups[2].Value, "<option[^>]*selected[^>]*>");
            if (!o.Success) o = Regex.Match(m.Groups[2].Value, "<option[^>]*>");
            if (o.Success && Attr(m.Groups[1].Value, "name") != null) f[Attr(m.Groups[1].Value, "name")] = Attr(o.Value, "value");
        }
        return f;
    }

    static string Attr(string tag, string name)
    {
        Match m = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"");
        return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    public static Answer Post(Answer page, params string[] nameValues)
    {
        Dictionary<string, string> f = Fields(page);
        // Arguments come as name/value pairs and override the page's fields.
        for (int i = 0; i < nameValues.Length; i += 2) f[nameValues[i]] = nameValues[i + 1];
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, string> p in f)
            if (p.Value != null) sb.Append(HttpUtility.UrlEncode(p.Key)).Append('=').Append(HttpUtility.UrlEncode(p.Value)).Append('&');
        return Send(page.Path, "application/x-www-form-urlencoded", Encoding.UTF8.GetBytes(sb.ToString()));
    }

    public static Answer PostFile(Answer page, string fileName, byte[] content)
    {
        string b = "----yx" + Guid.NewGuid().ToString("N");
        MemoryStream ms = new MemoryStream();
        Dictionary<string, string> f = Fields(page);
        f["Button1"] = "上传";
        foreach (KeyValuePair<string, string> p in f)
            Write(ms, "--" + b + "\r\nContent-Disposition: form-data; name=\"" + p.Key + "\"\r\n\r\n" + p.Value + "\r\n");
        // The file part goes after all the other fields.
        Write(ms, "--" + b + "\r\nContent-Disposition: form-data; name=\"FileUpload1\"; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
        ms.Write(content, 0, content.Length);
        Write(ms, "\r\n--" + b + "--\r\n");
        return Send(page.Path, "multipart/form-data; boundary=" + b, ms.ToArray());
    }

    static void Write(Stream s, string text)
    {
        byte[] d = Encoding.UTF8.GetBytes(text);
        s.Write(d, 0, d.Length);
    }

    // The database, as the site sees it.
    public static object Db(string sql)
    {
        using (SqlConnection con = new SqlConnection("Data Source=127.0.0.1,1433;Initial Catalog=YX_Shop;User ID=sa;Password=YX_Shop"))
        {
            con.Open();
            object o = new SqlCommand(sql, con).ExecuteScalar();
            // Null stands for SQL NULL, and ExecuteScalar also gives null when no row matches.
            return o == DBNull.Value ? null : o;
        }
    }

    /// <summary>
    /// extra and values are raw SQL that each start with a comma. Names must be unique because the
    /// id is looked up by name.
    /// </summary>
    public static int Member(string name, string extra = "", string values = "")
    {
        Db("insert into YX_UserInfo (YX_User" + extra + ") values ('" + name + "'" + values + ")");
        return Convert.ToInt32(Db("select YX_UserID from YX_UserInfo where YX_User='" + name + "'"));
    }
}
