/*
 * Maintains a two-level YX_area hierarchy in which provinces have YX_parentid 0 and cities carry
 * their province's YX_ID. On the first request, Page_Load dispatches on YX_FS: Add shows the entry
 * panel, Del removes an area, s_area lists the children of yx_parentid, JS regenerates
 * Include/area.JS, and anything else lists the provinces. bind and datalistbind load the rows and
 * page them twenty at a time, sic re-binds from the page dropdown, and Displaycsz renders each
 * name for the grid. createjs writes the provinces and their cities as JavaScript arrays, plus two
 * functions that fill the 'prov' and 'city' select boxes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using System.Text;
public partial class Admin_YX_user_YX_Adminarea : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Dispatch happens only on the first request; postbacks such as Button1 or the dropdown
        // are left to their event handlers.
        if (!IsPostBack)
        {
            switch (Request["YX_FS"])
            {
                case "Add":
                    Panel1.Visible = false;
                    Panel2.Visible = true;
                    break;
                case "Del":
                    del();
                    break;
                case "s_area":
                    // A missing yx_parentid converts to 0, which lists provinces.
                    int yx_parentid1 = Convert.ToInt32(Request.QueryString["yx_parentid"]);
                    Panel1.Visible = true;
                    Panel2.Visible = false;
                    if (yx_parentid1 == 0)
                    {
                        // Column 2 is headed 省 at province level and 市 at city level.
                        dg1.Columns[2].HeaderText = "省";
                    }
                    else
                    {
                        dg1.Columns[2].HeaderText = "市";
                    }
                    bind(yx_parentid1);
                    break;
                case "JS":
                    Panel1.Visible = false;
                    Panel2.Visible = false;
                    createjs();
                    break;
                default:

                    Panel1.Visible = true;
                    Panel2.Visible = false;
                    int yx_parentid = Convert.ToInt32(Request.QueryString["yx_parentid"]);
                    if (yx_parentid == 0)
                    {
                        dg1.Columns[2].HeaderText = "省";
                    }
                    else
                    {
                        dg1.Columns[2].HeaderText = "市";
                    }
                    // This branch always lists the top level; only the header follows the query
                    // value.
                    bind(0);
                    break;
            }

        }
    }
    private void AddPp(string Name1)
    {
        Exsql.Open();
        string YX_strsql = "insert into YX_area (YX_areaname,YX_parentid) values (@YX_areaname,@YX_parentid)";
        SqlCommand cmd = new SqlCommand(YX_strsql, Exsql.con);
        cmd.Parameters.Add(new SqlParameter("@YX_areaname", SqlDbType.VarChar, 50));
        cmd.Parameters[0].Value = Name1;
        cmd.Parameters.Add(new SqlParameter("@YX_parentid", SqlDbType.SmallInt));
        // The parent comes from the posted YX_parentid field and must fit a SmallInt; 0 makes the
        // new area a province.
        cmd.Parameters[1].Value = Convert.ToInt16(Request.Form["YX_parentid"]);
        cmd.ExecuteNonQuery();
        Exsql.Close();
    }
    ChangeHope.YX_sql Exsql = new ChangeHope.YX_sql();

    protected void Button1_Click(object sender, EventArgs e)
    {
        AddPp(YX_pp.Text);
        ChangeHope.ChangeHope_fc.Show_Msg("操作成功！", "YX_Adminarea.aspx?YX_FS=Add");
    }
    private void del()
    {
        try
        {
            Exsql.Open();
            // The id must fit in Int16 (up to 32767), or the conversion throws.
            int delid = Convert.ToInt16(Request["YX_MID"]);
            // The area is kept while any product or member refers to it in either its yx_sf or
            // yx_cs column, which shows as a nonzero result from YX_Execint.
            string YX_strsql = "select yx_id from yx_product where yx_sf=" + delid + " or yx_cs=" + delid + "";
            int YX_int = Exsql.YX_Execint(YX_strsql);
            if (YX_int != 0)
            {
                ChangeHope.ChangeHope_fc.Show_Msg("所在地区下还有商品,请先删除商品后才能删除本地区！", "YX_Adminarea.aspx?YX_FS=admin");
                Response.End();
            }
            YX_strsql = "select yx_userid from yx_userinfo where yx_sf=" + delid + " or yx_cs=" + delid + "";
            YX_int = Exsql.YX_Execint(YX_strsql);
            if (YX_int != 0)
            {
                ChangeHope.ChangeHope_fc.Show_Msg("所在地区下还有会员,请先删除会员后才能删除本地区！", "YX_Adminarea.aspx?YX_FS=admin");
                Response.End();
            }
            Exsql.Open();
            // Deletes the area, then every row whose parent it is, so removing a province also
            // removes its cities; only one level below is covered.
            YX_strsql = "delete from YX_area where YX_ID=" + delid;
            SqlCommand cmd1 = new SqlCommand(YX_strsql, Exsql.con);
            cmd1.ExecuteNonQuery();
            YX_strsql = "delete from YX_area where YX_parentid=" + delid;
            SqlCommand cmd2 = new SqlCommand(YX_strsql, Exsql.con);
            cmd2.ExecuteNonQuery();
            Exsql.Close();
        }
        finally
        {
            ChangeHope.ChangeHope_fc.Show_Msg("操作成功！", "YX_Adminarea.aspx?YX_FS=admin");
        }
    }
    private PagedDataSource datalistbind(DataSet dst)
    {
        string YX_FS = Request["YX_FS"];
        // YX_FS and yx_parentid are copied into every paging link so the next page stays on the
        // same level.
        int yx_parentid = Convert.ToInt32(Request["yx_parentid"]);
        PagedDataSource pp = new PagedDataSource();
        pp.DataSource = dst.Tables[0].DefaultView;
        pp.AllowPaging = true;
        pp.PageSize = 20;
        int curpage;
        if (Request["iPage"] != null)
        {
            curpage = Convert.ToInt32(Request["iPage"]);
        }
        else
        {
            curpage = 1;
        }
        // 1-based page numbers map to 0-based indexes: 45 rows at 20 per page give 3 pages, and
        // iPage=2 shows rows 21 to 40.
        pp.CurrentPageIndex = curpage - 1;
        this.Label1.Text = "当前页：第" + curpage.ToString() + "/" + pp.PageCount + "页";
        this.Label2.Text = "共有" + pp.DataSourceCount.ToString() + "条记录　" + pp.PageSize + "/页";
        if (!pp.IsFirstPage)
        {
            prev.NavigateUrl = Request.CurrentExecutionFilePath + "?YX_FS=" + YX_FS + "&yx_parentid=" + yx_parentid + "&iPage=" + (curpage - 1);
        }
        start.NavigateUrl = Request.CurrentExecutionFilePath + "?YX_FS=" + YX_FS + "&yx_parentid=" + yx_parentid + "&iPage=1";
        if (!pp.IsLastPage)
        {
            // The lowercase ipage key still matches because query keys are read without regard to
            // case.
            next.NavigateUrl = Request.CurrentExecutionFilePath + "?YX_FS=" + YX_FS + "&yx_parentid=" + yx_parentid + "&ipage=" + (curpage + 1);
        }
        max.NavigateUrl = Request.CurrentExecutionFilePath + "?YX_FS=" + YX_FS + "&yx_parentid=" + yx_parentid + "&iPage=" + pp.PageCount;
        // Page items are added only on the first request and kept across postbacks.
        if (!IsPostBack)
        {
            for (int i = 1; i < pp.PageCount + 1; i++)
            {
                iPage.Items.Add(new ListItem(i.ToString() + "页", i.ToString()));
            }
        }
        return pp;
    }
    /// <summary>
    /// Rebuilds the grid for the page picked in the iPage dropdown, with the same parent filter and
    /// link format as datalistbind.
    /// </summary>
    protected void sic(object sender, EventArgs e)
    {
        string YX_FS = Request["YX_FS"];
        int yx_parentid = Convert.ToInt32(Request["yx_parentid"]);
        string YX_strsql;
        if (yx_parentid == 0)
        {
            YX_strsql = "select * from YX_area where yx_parentid=0";
        }
        else
        {
            // yx_parentid is already an int here, so only its digits go into the quoted literal.
            YX_strsql = "select * from YX_area where yx_parentid='" + yx_parentid + "'";
        }
        ChangeHope.ChangHope_DB Mydb = new ChangeHope.ChangHope_DB();
        DataSet ds = Mydb.Db_ds(YX_strsql, "loginfo");
        PagedDataSource pp = new PagedDataSource();
        pp.DataSource = ds.Tables[0].DefaultView;
        pp.AllowPaging = true;
        pp.PageSize = 20;
        int curpage;
        if (iPage.SelectedValue != null)
        {
            curpage = Convert.ToInt32(iPage.SelectedValue);
        }
        else
        {
            curpage = 1;
        }
        pp.CurrentPageIndex = curpage - 1;

        this.Label1.Text = "当前页：第" + curpage.ToString() + "/" + pp.PageCount + "页";
        this.Label2.Text = "共有" + pp.DataSourceCount.ToString() + "条记录　" + pp.PageSize + "/页";
        if (!pp.IsFirstPage)
        {
            prev.NavigateUrl = Request.CurrentExecutionFilePath + "?YX_FS=" + YX_FS + "&yx_parentid=" + yx_parentid + "&iPage=" + (curpage - 1);
        }
        start.NavigateUrl = Request.CurrentExecutionFilePath + "?YX_FS=" + YX_FS + "&yx_parentid=" + yx_parentid + "&iPage=1";
        if (!pp.IsLastPage)
        {
            next.NavigateUrl = Request.CurrentExecutionFilePath + "?YX_FS=" + YX_FS + "&yx_parentid=" + yx_parentid + "&ipage=" + (curpage + 1);
        }
        max.NavigateUrl = Request.CurrentExecutionFilePath + "?YX_FS=" + YX_FS + "&yx_parentid=" + yx_parentid + "&iPage=" + pp.PageCount;
        if (!IsPostBack)
        {
            for (int i = 1; i < pp.PageCount + 1; i++)
            {
                iPage.Items.Add(new ListItem(i.ToString() + "页", i.ToString()));
            }
        }
        dg1.DataSource = pp;
        dg1.DataBind();
    }

    private void bind(int yx_parentid)
    {
        try
        {
            Exsql.Open();
            string YX_strsql = "";
            if (yx_parentid == 0)
            {
                YX_strsql = "select * from YX_area where YX_parentid=0";
            }
            else
            {
                YX_strsql = "select * from YX_area where YX_parentid='" + yx_parentid + "'";
            }
            ChangeHope.ChangHope_DB Mydb = new ChangeHope.ChangHope_DB();
            DataSet ds = Mydb.Db_ds(YX_strsql, "YX_area");
            dg1.DataSource = datalistbind(ds);
            dg1.DataBind();
        }
        catch (Exception ers)
        {
            // Any error during loading or binding is written into the response instead of
            // propagating.
            Response.Write(ers.Message);
        }
        finally
        {
            Exsql.Close();
        }
    }
    protected void Button2_Click(object sender, EventArgs e)
    {
    }
    public string RetParent_Name(int ClassID)
    {
        Exsql.Open();
        string ParentName = "";
        string YX_strsql = "Select YX_ClassName from YX_ProductClass where YX_ID=" + ClassID;
        SqlCommand cmd = new SqlCommand(YX_strsql, Exsql.con);
        // CloseConnection ties the connection to the reader, so rs.Close closes it before
        // Exsql.Close runs.
        SqlDataReader rs = cmd.ExecuteReader(CommandBehavior.CloseConnection);
        // Returns an empty string when no class has this id.
        if (rs.Read())
        {
            ParentName = rs[0].ToString();
        }
        rs.Close();
        Exsql.Close();
        return ParentName;
    }
    public string Displaycsz(int YX_id, string YX_name)
    {
        int yx_parentid=0;
        // A missing yx_parentid is null, which passes this check and converts to 0, so both a
        // missing value and 0 mean province level.
        if(Request.QueryString["yx_parentid"]!="")
        {
            yx_parentid=Convert.ToInt32(Request.QueryString["yx_parentid"]);
        }
        string csmztd="";
        if (yx_parentid == 0)
        {
            // Province names link to the s_area view of their cities, e.g.
            // ?YX_FS=s_area&yx_parentid=3; city names are plain encoded text.
            csmztd = "<a href=?YX_FS=s_area&yx_parentid=" + YX_id + ">" + Server.HtmlEncode(YX_name) + "</a>";
        }
        else
        {
            csmztd = Server.HtmlEncode(YX_name);
        }
        return csmztd;
    }
    public void createjs()
    {
        string path = Server.MapPath("~") + "\\Include\\area.JS";
        // Overwrites area.JS (append is false) as UTF-8.
        StreamWriter sw = new StreamWriter(path, false, System.Text.Encoding.UTF8);
        Exsql.Open();
        string fstr = "<!-- \n";

         string YX_strsql="select * from yx_area where yx_parentid=0";
        SqlDataAdapter MyCommand = new SqlDataAdapter(YX_strsql, Exsql.con);
        DataSet ds = new DataSet();
        MyCommand.Fill(ds, "yx_area");
        DataTable dt = ds.Tables["yx_area"];
        string provinceName="var provinceName = [";
        string provinceInt="var provinceInt = [";
        string cityName = "";
        string cityInt = "";
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow dr = dt.Rows[i];
            if (i == 0)
            {
                // Column 0 is the area id and column 2 its name in select * order; the first
                // element gets no leading comma.
                provinceName = provinceName + "\"" + JsString(dr[2].ToString()) + "\"";
                provinceInt = provinceInt + dr[0].ToString() + "";
            }
            else
            {
                provinceName = provinceName + ",\"" + JsString(dr[2].ToString()) + "\"";
                provinceInt = provinceInt + "," + dr[0].ToString() + "";
            }
            // Each province's cities are read with a separate reader and become var cityN and var
            // cityintN arrays; e.g. province 3 with cities 10 "A" and 11 "B" gives var
            // city3=["A","B"]; var cityint3=[10,11];.
            YX_strsql = "select * from yx_area where yx_parentid=" + dr[0] + "";
            SqlDataReader rs = Exsql.Re_dr(YX_strsql);
            int ir = 0;
            int yx_parentid = Convert.ToInt32(dr[0]);
            cityName = cityName + "var city" + yx_parentid + "=[";
            cityInt = cityInt + "var cityint" + yx_parentid + "=[";
            while (rs.Read())
            {
                if (ir == 0)
                {
                    cityName = cityName + "\"" + JsString(rs[2].ToString()) + "\"";
                    cityInt = cityInt + rs[0].ToString() + "";
                }
                else
                {
                    cityName = cityName + ",\"" + JsString(rs[2].ToString()) + "\"";
                    cityInt = cityInt + "," + rs[0].ToString() + "";
                }
                ir++;
            }
            cityName = cityName + "];\n";
            cityInt = cityInt + "];\n";
            rs.Close();
        }
        provinceName = provinceName + "];\n";
        provinceInt = provinceInt + "];\n";
        // All name arrays are emitted before the id arrays, and all of them are written before the
        // functions that read them.
        fstr = fstr + provinceName +provinceInt +cityName+ cityInt;
        string fstr1 = "";
        fstr1 = fstr1 + "function province(provid){ \n";
        fstr1 = fstr1 + "var e = document.getElementById('prov'); \n";
        fstr1 = fstr1 + "for (var i=0; i<provinceName.length; i++){ \n";
        fstr1 = fstr1 + "e.options.add(new Option(provinceName[i], provinceInt[i])); \n";
        // i+1 leaves room for one option placed before the provinces in the 'prov' select.
        fstr1 = fstr1 + "if (provinceInt[i] == provid) e.selectedIndex=i+1;//设置初始值 \n";
        fstr1 = fstr1 + "} \n";
        fstr1 = fstr1 + "} \n";
       
        fstr1 = fstr1 + "function cityName(n,cityid){ \n";
        fstr1 = fstr1 + "var e = document.getElementById('city'); \n";
        fstr1 = fstr1 + "document.getElementById('city').length=0; \n";
        // The city list is reset to a single 不限 option with value 0. With n 0 it stays that way;
        // otherwise the arrays city<n> and cityint<n> are looked up by name and appended, hence
        // i+1 for the selection.
        fstr1 = fstr1 + "e.options.add(new Option('不限','0'));";
        fstr1 = fstr1 + "if (n == 0) return; \n";
        fstr1 = fstr1 + "var a = eval('city'+ n); \n";
        fstr1 = fstr1 + "var b = eval('cityint'+ n); \n";
        fstr1 = fstr1 + "for (var i=0; i<a.length; i++){ \n";
        fstr1 = fstr1 + "e.options.add(new Option(a[i], b[i])); \n";
        fstr1 = fstr1 + "if (b[i] == cityid) e.selectedIndex=i+1; \n";
        fstr1 = fstr1 + "} \n";
        fstr1 = fstr1 + "} \n";
        fstr = fstr + fstr1 + "--> \n";
        sw.Write(fstr);
        sw.Flush();
        sw.Close();
        ChangeHope.ChangeHope_fc.Show_Msg("操作成功！", "YX_Adminarea.aspx?YX_FS=admin");
        // Response.End stops the page after the message, so no panel or grid is rendered.
        Response.End();
    }
    private static string JsString(string s)
    {
        StringBuilder sb = new StringBuilder();
        foreach (char c in s)
        {
            if (c == '\\' || c == '"' || c == '\'' || c < ' ' || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
            {
                sb.Append("\\u").Append(((int)c).ToString("x4"));
            }
            else
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }

}
