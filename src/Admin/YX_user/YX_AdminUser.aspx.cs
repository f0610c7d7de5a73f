using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using ChangeHope;

public partial class Admin_YX_user_YX_AdminUser : System.Web.UI.Page
{
    ChangeHope.YX_sql Exc_sql = new ChangeHope.YX_sql();
    ChangeHope.ChangeHope_CMS Cms = new ChangeHope.ChangeHope_CMS();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Application["http"] must be set, or this throws before any action runs.
        this.Page.Title = Application["http"].ToString();
        string strFS = Request.QueryString["YX_FS"];
        string strFlag = Request.QueryString["Flag"];
        string strMID = Request.QueryString["YX_MID"];
        string strAction = Request.QueryString["Action"];
        // Flag=Add hides Panel1 and fills the rank list only on first load, so a posted choice is
        // kept.
        if (strFlag == "Add")
        {
            Panel1.Visible = false;
            if (!IsPostBack) bindUser();
        }
        if (strFS == "ZZ")
        {
            if (strFlag == "1")
            {
                // A missing YX_MID converts to 0, and a non-numeric one throws FormatException.
                SH(Convert.ToInt32(strMID));
            }
            if (strFlag == "2")
            {

                DJ(Convert.ToInt32(strMID));
            }
        }

        switch (strAction)
        {
            case "Ok":
                // UpdateStat returns only 1 or 0, and the message shown depends on it.
                if (UpdateStat(ChangeHope_fc.Checknumber(Request["UserId"])) == 1)
                {
                    ChangeHope_fc.Show_Msg("操作成功", "YX_AdminUser.aspx");
                }
                else
                {
                    ChangeHope_fc.Show_Msg("操作失败");
                }
                break;
            case "goin":
                Exc_sql.Open();

                string GetLoginSql = "SELECT * FROM YX_UserInfo WHERE YX_UserID=@id";
                SqlCommand GetLoginUserCommand = new SqlCommand(GetLoginSql, Exc_sql.con);
                // A missing YX_MID is sent as DBNull, which matches no row, so no cookie is
                // written but the redirect still happens.
                GetLoginUserCommand.Parameters.AddWithValue("@id", (object)strMID ?? DBNull.Value);
                SqlDataReader GetLoginUserReader = GetLoginUserCommand.ExecuteReader();

                if (GetLoginUserReader.Read())
                {
                    // Reads columns by position, so the first three columns of YX_UserInfo must
                    // stay id, user name and rank, in the order the cookie keys use.
                    HttpCookie cookie = new HttpCookie(ChangeHope.ProductPages.ProductCMS.GetCookieName());
                    cookie.Values.Add("CH_username", ChangeHope.ProductPages.ProductCMS.Encrypt(GetLoginUserReader[1].ToString()));
                    cookie.Values.Add("CH_userid", GetLoginUserReader[0].ToString());
                    cookie.Values.Add("CH_userrank", ChangeHope.ProductPages.ProductCMS.Encrypt(GetLoginUserReader[2].ToString()));
                    cookie.HttpOnly = false;
                    Response.AppendCookie(cookie);
                }

                // Closed before Redirect because Redirect ends the request and later lines would
                // not run.
                GetLoginUserReader.Close();
                GetLoginUserCommand.Dispose();
                Exc_sql.Close();

                string GetURL = Cms.Hope_Sitwww + "/vipuser/default_vip.aspx";
                Response.Redirect(GetURL);
                break;
            default:
                break;
        }

        if (strFS == "Del")
        {
            try
            {
                string safeId = SafeIdList(strMID);
                YX_sql.YX_ProceducreParameter[] paravalue = new YX_sql.YX_ProceducreParameter[1];
                paravalue[0].L_dbtPType = SqlDbType.VarChar;
                paravalue[0].L_iPSize = 8000;
                paravalue[0].L_obPValue = safeId;
                paravalue[0].L_pdDirection = ParameterDirection.Input;
                paravalue[0].L_strPName = "@id";
                // Built before DeleteUser runs, so the name lookup sees YX_UserInfo as it was
                // before the procedure. Quotes in the name are doubled to keep it inside the
                // literal.
                string s = "delete DNT_users  where username='" + Exc_sql.YX_GetObj("select yx_user from YX_UserInfo where YX_UserID=" + safeId + "").ToString().Replace("'", "''") + "'";
                Exc_sql.Open();
                Exc_sql.YX_PROCEDURE_NonQuery("DeleteUser", paravalue);
                Exc_sql.Close();
                try
                {
                    // A failure here is swallowed, and the DeleteUser call above has already run.
                    Exc_sql.YX_ExecSql(s);
                    Exc_sql.Close();
                    ChangeHope_fc.Show_Msg("删除用户成功", "YX_AdminUser.aspx");
                }
                catch { }
                HttpContext.Current.Response.End();

            }
            catch
            {
                ChangeHope_fc.Show_Msg("删除用户错误");
                HttpContext.Current.Response.End();

            }
            Exc_sql.Close();
            Response.Redirect("YX_AdminUser.aspx");
            Response.End();
        }
        bind();
    }
    private void SH(int ID)
    {
        string sqlstring = "update YX_UserInfo set YX_SHE=0,YX_ShopOkDay=180 where YX_UserID=" + ID;
        ChangeHope.YX_sql Exc_sql = new ChangeHope.YX_sql();
        Exc_sql.Open();
        Exc_sql.YX_ExecSql(sqlstring);
        Exc_sql.Close();

        // Redirect ends the request here, so the rest of Page_Load does not run after an approve.
        Response.Redirect("YX_AdminUser.aspx");
    }
    private void DJ(int ID)
    {
        string sqlstring = "update YX_UserInfo set YX_DJ=1 where YX_UserID=" + ID;
        ChangeHope.YX_sql Exc_sql = new ChangeHope.YX_sql();
        Exc_sql.Open();
        Exc_sql.YX_ExecSql(sqlstring);
        Exc_sql.Close();

        Response.Redirect("YX_AdminUser.aspx");
    }
    private void bind()
    {
        try
        {
            string sqlstring = "";
            string searchkey = "";
            string searchtype = "1";

            switch (Request["Stat"])
            {
                case "reging":
                    chk1._Column = 4;
                    sqlstring = "select * from YX_UserInfo where YX_Authentication=2 ";
                    break;
                case "regOk":
                    sqlstring = "select * from YX_UserInfo where YX_Authentication=1 ";
                    break;
                default:
                    sqlstring = "select * from YX_UserInfo where 1=1 ";
                    break;
            }
            if (Request["keyword"] != null)
            {
                searchkey = Request["keyword"];
            }
            if (Request["searchtype"] != null)
            {
                searchtype = Request["searchtype"];
            }
            // The keyword and type filters apply only when Stat is "search". Other Stat values
            // ignore them.
            if (Request["Stat"] == "search")
            {
                switch (searchtype)
                {
                    case "1":
                        // An empty or non-numeric key throws here. The empty catch below then
                        // leaves the grid unbound for this request.
                        sqlstring += " and yx_userid=" + Convert.ToInt32(searchkey);
                        break;
                    case "2":
                        // Doubled quotes keep the key inside the literal, but % and _ in it still
                        // act as LIKE wildcards.
                        sqlstring += " and yx_user like '%" + searchkey.Replace("'", "''") + "%'";
                        break;
                    case "3":
                        sqlstring += " and yx_she=1";
                        break;
                    case "4":
                        sqlstring += " and yx_she<>1";
                        break;
                    case "5":
                        sqlstring += " and yx_dj=1";
                        break;
                    case "6":
                        sqlstring += " and yx_dj<>1";
                        break;
                    case "7":
                        // The subquery must match at most one rank name, or SQL Server raises an
                        // error for a multi-row subquery.
                        sqlstring += " and yx_userrank=(select yx_id from yx_userrank where yx_rankname like '%注册会员%')";
                        break;
                    case "8":
                        sqlstring += " and yx_userrank=(select yx_id from yx_userrank where yx_rankname like '%店铺会员%')";
                        break;
                }

            }

            // Appended last, after every filter, since ORDER BY has to close the statement.
            sqlstring += " order by YX_UserID desc";
            Exc_sql.Open();
            SqlDataAdapter oda = new SqlDataAdapter(sqlstring, Exc_sql.con);
            DataSet tds = new DataSet();
            oda.Fill(tds, "tab1");
            oda.Dispose();

            dg1.DataSource = datalistbind(tds, searchkey, searchtype);
            dg1.DataBind();
            Exc_sql.Close();

            Exc_sql.Open();
            string userRank = "select * from YX_UserRank";
            SqlCommand cmd2 = new SqlCommand(userRank, Exc_sql.con);
            cmd2.CommandTimeout = 20;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = cmd2;
            DataSet dsTest = new DataSet();
            DataAdapter.Fill(dsTest, "ListTab");
            DropDownList2.DataSource = dsTest;
            DropDownList2.DataTextField = "YX_Rankname";
            DropDownList2.DataValueField = "YX_ID";
            // A missing YX_Rank gives 0 - 1 = -1, meaning no selection. YX_Rank=3 selects index 2,
            // the third rank row. The index is set before DataBind and takes effect once the items
            // exist.
            if (!IsPostBack) DropDownList2.SelectedIndex = Convert.ToInt16(Request.QueryString["YX_Rank"]) - 1;
            if (!IsPostBack) DropDownList2.DataBind();

            cmd2.Dispose();
            DataAdapter.Dispose();
            Exc_sql.Close();

        }
        catch (Exception)
        {
        }
        finally
        {
            Exc_sql.Close();
        }
    }
    private PagedDataSource datalistbind(DataSet dst, string searchkey, string searchtype)
    {
        PagedDataSource pds = new PagedDataSource();
        pds.DataSource = dst.Tables[0].DefaultView;
        pds.AllowPaging = true;
        pds.PageSize = 20;
        int curpage;
        if (Request["iPage"] != null)
            curpage = Convert.ToInt32(Request["iPage"]);
        else
            curpage = 1;
        // The page number is 1-based and CurrentPageIndex is 0-based. With 45 rows at 20 per page,
        // PageCount is 3 and iPage=3 shows rows 41 to 45.
        pds.CurrentPageIndex = curpage - 1;
        Label1.Text = "当前页：第" + curpage.ToString() + "/" + pds.PageCount + "页";
        Label2.Text = "共有" + pds.DataSourceCount + "条记录　" + pds.PageSize + "/页";
        if (!pds.IsFirstPage)
        {
            prev.NavigateUrl = Request.CurrentExecutionFilePath + "?keyword=" + searchkey + "&searchtype=" + searchtype + "&iPage=" + (curpage - 1) + "&Stat=" + Request["Stat"];
        }
        start.NavigateUrl = Request.CurrentExecutionFilePath + "?keyword=" + searchkey + "&searchtype=" + searchtype + "&iPage=1&Stat=" + Request["Stat"];
        if (!pds.IsLastPage)
        {
            // Request lookups ignore key case, so "ipage" is read the same as "iPage".
            next.NavigateUrl = Request.CurrentExecutionFilePath + "?keyword=" + searchkey + "&searchtype=" + searchtype + "&ipage=" + (curpage + 1) + "&Stat=" + Request["Stat"];
        }
        max.NavigateUrl = Request.CurrentExecutionFilePath + "?keyword=" + searchkey + "&searchtype=" + searchtype + "&iPage=" + pds.PageCount + "&Stat=" + Request["Stat"];
        // Filled only on first load, so postbacks keep the items and selection held in ViewState.
        if (!IsPostBack)
            for (int i = 1; i < pds.PageCount + 1; i++)
            {
                iPage.Items.Add(new ListItem(i.ToString() + "页", i.ToString()));
            }
        return pds;
    }
    /// <summary>
    /// Unlike bind, a non-empty keyword applies without Stat=search, types 3 to 8 apply whatever
    /// the key is, and the page comes from the iPage list.
    /// </summary>
    protected void sic(object sender, EventArgs e)
    {
        string sqlstring = "";
        string searchkey = "";
        string searchtype = "1";
        switch (Request["Stat"])
        {
            case "reging":
                sqlstring = "select * from YX_UserInfo where YX_Authentication=2 ";
                break;
            case "regOk":
                sqlstring = "select * from YX_UserInfo where YX_Authentication=1 ";
                break;
            default:
                // Each appended clause starts with a space, so this base query needs no trailing
                // one.
                sqlstring = "select * from YX_UserInfo where 1=1";
                break;
        }
        if (Request["keyword"] != null)
        {
            searchkey = Request["keyword"];
        }
        if (Request["searchtype"] != null)
        {
            searchtype = Request["searchtype"];
        }
        // Types 1 and 2 filter only when a key is given. Other types are handled by the switch
        // below.
        if (searchkey != "")
            if (searchtype == "1")
                sqlstring = sqlstring + " and yx_userid=" + Convert.ToInt32(searchkey);
            else if (searchtype == "2")
                sqlstring = sqlstring + " and yx_user like '%" + searchkey.Replace("'", "''") + "%'";
        switch (searchtype)
        {
            case "3":
                sqlstring += " and yx_she=1";
                break;
            case "4":
                sqlstring += " and yx_she<>1";
                break;
            case "5":
                sqlstring += " and yx_dj=1";
                break;
            case "6":
                sqlstring += " and yx_dj<>1";
                break;
            case "7":
                sqlstring += " and yx_userrank=(select yx_id from yx_userrank where yx_rankname like '%注册会员%')";
                break;
            case "8":
                sqlstring += " and yx_userrank=(select yx_id from yx_userrank where yx_rankname like '%店铺会员%')";
                break;
        }
        sqlstring += " order by YX_UserID desc";
        Exc_sql.Open();
        SqlDataAdapter oda = new SqlDataAdapter(sqlstring, Exc_sql.con);
        DataSet tds = new DataSet();
        oda.Fill(tds, "tab1");
        oda.Dispose();
        Exc_sql.Close();
        PagedDataSource pds = new PagedDataSource();
        pds.DataSource = tds.Tables[0].DefaultView;
        pds.AllowPaging = true;
        pds.PageSize = 20;
        int curpage;
        if (iPage.SelectedValue != null)
            curpage = Convert.ToInt32(iPage.SelectedValue);
        else
            curpage = 1;
        pds.CurrentPageIndex = curpage - 1;
        Label1.Text = "当前页：第" + curpage.ToString() + "/" + pds.PageCount + "页";
        Label2.Text = "共有" + pds.DataSourceCount + "条记录　" + pds.PageSize + "/页";
        if (!pds.IsFirstPage)
        {
            prev.NavigateUrl = Request.CurrentExecutionFilePath + "?keyword=" + searchkey + "&searchtype=" + searchtype + "&iPage=" + (curpage - 1) + "&Stat=" + Request["Stat"];
        }
        start.NavigateUrl = Request.CurrentExecutionFilePath + "?keyword=" + searchkey + "&searchtype=" + searchtype + "&iPage=1&Stat=" + Request["Stat"];
        if (!pds.IsLastPage)
        {
            next.NavigateUrl = Request.CurrentExecutionFilePath + "?keyword=" + searchkey + "&searchtype=" + searchtype + "&ipage=" + (curpage + 1) + "&Stat=" + Request["Stat"];
        }
        max.NavigateUrl = Request.CurrentExecutionFilePath + "?keyword=" + searchkey + "&searchtype=" + searchtype + "&iPage=" + pds.PageCount + "&Stat=" + Request["Stat"];
        if (!IsPostBack)
            for (int i = 1; i < pds.PageCount + 1; i++)
            {
                iPage.Items.Add(new ListItem(i.ToString() + "页", i.ToString()));
            }
        dg1.DataSource = pds;
        dg1.DataBind();
    }
    public string Ret_stat(int bs, string str)
    {
        string stat = "";
        if (bs == 1)
        {
            // Only 1 shows the red tick. Any other value shows the grey cross.
            stat = "<span style='color:red'>√</span>";
        }
        else
        {
            stat = "<span style='color:#cccccc'>×</span>";
        }
        return stat;
    }
    protected void dg1_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // Header and footer items have ItemIndex -1 and keep their own styling.
        if (e.Item.ItemIndex == -1) return;
        e.Item.Attributes.Add("bgcolor", "#EFFFDA");
        e.Item.Attributes.Add("onMouseOver=this.style.backgroundColor", "#DBE3FA");
        e.Item.Attributes.Add("onMouseOut=this.style.backgroundColor", "#F6F6F6");
    }
    protected void Button2_Click(object sender, EventArgs e)
    {

        ChangeHope.YX_sql Exc_sql = new ChangeHope.YX_sql();
        Exc_sql.Open();
        // YX_CH carries the ticked row ids. A non-numeric one throws before anything is changed.
        string Id = SafeIdList(Request.Form["YX_CH"]);
        string sqlStr = "";
        string Cz = DropDownList1.SelectedValue;
        if (Id != "")
        {
            // Choices 0, 1, 4 and 5 act only on the ticked ids.
            if (Cz == "0") sqlStr = "update YX_UserInfo set YX_SHE=1 where YX_UserID in (" + Id + ")";
            if (Cz == "1")
            {
                YX_sql.YX_ProceducreParameter[] paravalue = new YX_sql.YX_ProceducreParameter[1];
                paravalue[0].L_dbtPType = SqlDbType.VarChar;
                paravalue[0].L_iPSize = 8000;
                paravalue[0].L_obPValue = Id;
                paravalue[0].L_pdDirection = ParameterDirection.Input;
                paravalue[0].L_strPName = "@id";
                Exc_sql.YX_PROCEDURE_NonQuery("DeleteUser", paravalue); //删除用户
                Exc_sql.Close();
            }
            if (Cz == "4") sqlStr = "update YX_UserInfo set YX_DJ=0 where YX_USerID in (" + Id + ")";
            if (Cz == "5") sqlStr = "update YX_UserInfo set YX_DJ=1 where YX_UserID in (" + Id + ")";
        }
        else
        {
            if (Cz == "2") sqlStr = "delete from YX_UserInfo ";
            if (Cz == "3") sqlStr = "update YX_UserInfo set YX_SHE=1";
        }
        Exc_sql.YX_ExecSql(sqlStr);
        Exc_sql.Close();
        Response.Redirect("YX_AdminUser.aspx");
    }
    public string SelRank(int id)
    {

        return ChangHope_DB.Retint("Select YX_Rankname from YX_UserRank where YX_ID=" + id);
    }
    protected void Button1_Click2(object sender, EventArgs e)
    {
        string username = AddUserName.Value;
        if (IsAgain(username))
        {
            ChangeHope_fc.Show_Msg("该用户名已经存在！请出新填写");
            // Ends the request, so the success message below is not shown for a taken name.
            Response.End();
        }
        else
        {
            // VipReg and insert_bbs report or drop their own errors, so the success message
            // follows either way.
            VipReg();
            insert_bbs();
        }
        ChangeHope_fc.Show_Msg("操作成功！", "YX_AdminUser.aspx?Flag=Add");

    }
    private void bindUser()
    {

        ChangeHope.YX_sql Exc_sql = new ChangeHope.YX_sql();
        Exc_sql.Open();
        string userRank = "select * from YX_UserRank";
        SqlCommand cmd2 = new SqlCommand(userRank, Exc_sql.con);
        SqlDataAdapter DataAdapter = new SqlDataAdapter();
        DataAdapter.SelectCommand = cmd2;
        DataSet dsTest = new DataSet();
        DataAdapter.Fill(dsTest, "ListTab");
        DropDownList2.DataSource = dsTest;
        DropDownList2.DataTextField = "YX_Rankname";
        DropDownList2.DataValueField = "YX_ID";
        DropDownList2.SelectedIndex = Convert.ToInt16(Request.QueryString["YX_Rank"]) - 1;
        DropDownList2.DataBind();

        cmd2.Dispose();
        DataAdapter.Dispose();
        Exc_sql.Close();

    }
    protected bool IsAgain(string userName)
    {
        ChangeHope.YX_sql Exc_sql = new ChangeHope.YX_sql();
        bool has = false;
        try
        {
            Exc_sql.Open();
        }
        catch (Exception e1)
        {
            Response.Write("数据库连接失败！<br>" + e1.Message);
        }
        SqlDataAdapter cmd = new SqlDataAdapter("select * from YX_UserInfo where YX_User=@user", Exc_sql.con);
        // A null name is matched as an empty string. The name must match YX_User exactly.
        cmd.SelectCommand.Parameters.AddWithValue("@user", userName ?? "");
        DataSet ds = new DataSet();
        cmd.Fill(ds, "tab3");
        DataTable dt = ds.Tables["tab3"];
        cmd.Dispose();
        Exc_sql.Close();
        if (dt.Rows.Count > 0)
        {
            has = true;

        }
        else
        {
            has = false;
        }
        return has;
    }
    protected void VipReg()
    {
        ChangeHope.YX_sql Exc_sql = new ChangeHope.YX_sql();
        try
        {
            Exc_sql.Open();
        }
        catch (Exception e)
        {
            Response.Write("数据库连接失败！<br>" + e.Message);
        }
        // HashPasswordForStoringInConfigFile returns uppercase hex. The site and forum accounts
        // start with the same hash of a fixed initial password.
        string Pwd = FormsAuthentication.HashPasswordForStoringInConfigFile("123456", "md5");
        string Sql = "insert into YX_UserInfo([YX_User],YX_UserPassWd,YX_UserRank,YX_UserPwdQuestion,YX_UserAnswer,YX_UserEmail)" +
            "values('" + ChangeHope_fc.newstr(AddUserName.Value) + "','" + Pwd + "'," + DropDownList2.SelectedValue + ",'123','123','member@mail.example')";
        SqlCommand cmd = new SqlCommand(Sql, Exc_sql.con);
        try
        {
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            Exc_sql.Close();
        }
        catch (Exception e)
        {
            Response.Write("用户注册时出错！<br>" + e.Message);
        }
    }
    private void insert_bbs()
    {
        ChangeHope.YX_sql Exc_sql = new ChangeHope.YX_sql();
        try
        {
            Exc_sql.Open();
            string ip = Request.ServerVariables["REMOTE_ADDR"];
            string bbsPwd = FormsAuthentication.HashPasswordForStoringInConfigFile("123456", "md5");
            string _sql = "insert into bbs_user (name,password,sex,email,face,roleid,power,experience,lastip,islock,money,lasttime,jointime,isactivated) values (@name,@password,@sex,@email,@face,@roleid,@power,@experience,@lastip,@islock,@money,@lasttime,@jointime,@isactivated)";
            SqlCommand cmd = new SqlCommand(_sql, Exc_sql.con);
            cmd.Parameters.Add(new SqlParameter("@name", SqlDbType.VarChar, 50));
            cmd.Parameters.Add(new SqlParameter("@password", SqlDbType.VarChar, 50));
            cmd.Parameters.Add(new SqlParameter("@sex", SqlDbType.Int));
            cmd.Parameters.Add(new SqlParameter("@email", SqlDbType.VarChar, 50));
            cmd.Parameters.Add(new SqlParameter("@face", SqlDbType.VarChar, 50));
            cmd.Parameters.Add(new SqlParameter("@roleid", SqlDbType.Int));
            cmd.Parameters.Add(new SqlParameter("@power", SqlDbType.Int));
            cmd.Parameters.Add(new SqlParameter("@experience", SqlDbType.Int));
            cmd.Parameters.Add(new SqlParameter("@lastip", SqlDbType.VarChar, 50));
            cmd.Parameters.Add(new SqlParameter("@islock", SqlDbType.Int));
            cmd.Parameters.Add(new SqlParameter("@money", SqlDbType.Int));
            cmd.Parameters.Add(new SqlParameter("@lasttime", SqlDbType.DateTime));
            cmd.Parameters.Add(new SqlParameter("@jointime", SqlDbType.DateTime));
            cmd.Parameters.Add(new SqlParameter("@isactivated", SqlDbType.Int));
            // Values are set by index, so their order must follow the Add calls above.
            cmd.Parameters[0].Value = AddUserName.Value;
            // The hash is already uppercase, so ToUpper leaves it unchanged.
            cmd.Parameters[1].Value = bbsPwd.ToUpper();
            // Every new forum account starts unlocked and activated, with experience 10 and money
            // 10.
            cmd.Parameters[2].Value = 1;
            cmd.Parameters[3].Value = "member@mail.example";
            cmd.Parameters[4].Value = "userface/1.gif";
            cmd.Parameters[5].Value = 0;
            cmd.Parameters[6].Value = 1;
            cmd.Parameters[7].Value = 10;
            cmd.Parameters[8].Value = ip;
            cmd.Parameters[9].Value = 0;
            cmd.Parameters[10].Value = 10;
            cmd.Parameters[11].Value = DateTime.Now;
            cmd.Parameters[12].Value = DateTime.Now;
            cmd.Parameters[13].Value = 1;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            Exc_sql.Close();
        }
        catch
        {
        }
        finally
        {
            Exc_sql.Close();
        }
    }
    private void checkShop(int uid)      //审核店铺开通
    {
        ChangeHope.YX_sql Exc_sql = new ChangeHope.YX_sql();
        string sql = "select YX_SHOPUserID From YX_Shop where YX_SHOPUserID= " + uid;
        Exc_sql.Open();
        // A shop row is added only when this user has none. It uses the template marked
        // YX_default=1 and flag 1.
        if (Exc_sql.YX_GetObj(sql) == null)
        {
            int shopTemp = Exc_sql.YX_Execint("select YX_ID from YX_shopTemplate where YX_default=1");
            int Flag = 1;
            string userName = Exc_sql.YX_GetObj("select yx_user from yx_userinfo where yx_userid=" + uid + "").ToString();
            sql = "insert into YX_SHOP (YX_SHOPUserID,YX_SHOPuser,YX_SHOPFlag,YX_shopTemplate) values (" + uid + ",'" + userName.Replace("'", "''") + "'," + Flag + "," + shopTemp + ")";
            Exc_sql.YX_ExecSql(sql);
            Exc_sql.Close();
            ChangeHope_fc.Show_Msg("操作成功", "YX_AdminUser.aspx");
        }
    }
    public string GetSringStat(object sta, int id, object userrank)    //判断查看店铺
    {
        string v = "";
        // Only rank 2 gets any output. Status 1 shows as opened, status 2 as an approve link, and
        // any other pair renders empty.
        if (Convert.ToInt32(sta) == 1 && Convert.ToInt32(userrank) == 2)
        {
            v = "<span style='color:red'>开通</span>";
        }
        else if (Convert.ToInt32(sta) == 2 && Convert.ToInt32(userrank) == 2)
        {
            // Links back to Action=Ok, which sets YX_Authentication from 2 (pending, the "reging"
            // list) to 1 (the "regOk" list).
            v = "<a href=?Action=Ok&UserId=" + id + "><span style='color:red'>等待审核</span></a>";
        }
        return v;
    }
    /// <summary>
    /// Returns 1 unless Executesql throws. A missing user id still counts as success.
    /// </summary>
    public int UpdateStat(int Userid)    //判断店铺开通
    {
        int S = 0;
        string sql = "Update YX_UserInfo set YX_Authentication=1 where YX_UserID=" + Userid;
        try
        {
            Exc_sql.Executesql(sql);
            Exc_sql.Close();
            S = 1;
        }
        catch
        {
            S = 0;
        }
        finally
        {
            Exc_sql.Close();
        }
        return S;
    }
    /// <summary>
    /// Each comma-separated piece is parsed as an Int32 and written back, so the result holds only
    /// integers joined by commas; " 3, 17" becomes "3,17". An empty or non-numeric piece, as in
    /// "3,,4", throws FormatException. Null or empty input returns "".
    /// </summary>
    private string SafeIdList(string ids)
    {
        if (string.IsNullOrEmpty(ids)) return "";
        string[] parts = ids.Split(',');
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i] = Convert.ToInt32(parts[i].Trim()).ToString();
        }
        return string.Join(",", parts);
    }
}
