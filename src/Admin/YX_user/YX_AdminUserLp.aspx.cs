/*
 * Lists YX_OKJp rows for administrators, twenty per page, and handles two actions sent in the
 * query string. YX_FS=Del deletes the row given by YX_MID. Cod=Send sets that row's YX_LpStat to 1
 * and inserts a fixed notice into Yx_Messages for the named user. Without Cod=Send, the list is
 * bound through bind and datalistbind, which read the page number from iPage; sic re-binds from
 * the page dropdown instead. Cod=Ok narrows the list to rows with YX_LpStat=1, and the stat
 * overloads turn the status value into display markup.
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

public partial class Admin_YX_user_YX_AdminUserLp : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["YX_FS"] == "Del")
        {
            // Convert.ToInt32 makes YX_MID numeric before it enters the SQL; a non-numeric value
            // throws.
            string strsql = "delete from YX_OKJp where YX_ID=" + Convert.ToInt32(Request["YX_MID"]);
            Exsql.YX_ExecSql(strsql);
            ChangeHope.ChangeHope_fc.Show_Msg("操作成功", "YX_AdminUserLp.aspx");
        }
        if (Request["Cod"] == "Send")
        {
            Exsql.Open();
            // Resolves the posted username to its YX_UserID, with single quotes doubled; this id
            // is stored as the notice's Yx_SendID.
            int ToID = Exsql.YX_Execint("select YX_UserID from YX_UserInfo where YX_User='" + (Request["username"] ?? "").Replace("'", "''") + "'");
            Exsql.Close();
            string strsql = "Update YX_OKJp set YX_LpStat=1 where YX_ID=" + Convert.ToInt32(Request["YX_MID"]);
            Exsql.Open();
            // The status update and the message insert share one opened connection; if either
            // throws, the error is rethrown with its message and finally still closes the
            // connection.
            try
            {
                SqlCommand cmd = new SqlCommand(strsql, Exsql.con);
                cmd.ExecuteNonQuery();
                strsql = "insert into Yx_Messages(Yx_UserName,Yx_Title,Yx_Content,Yx_SendID) values (@Yx_UserName,@Yx_Title,@Yx_Content,@Yx_SendID)";
                SqlCommand cmdMsg = new SqlCommand(strsql, Exsql.con);
                // Values are assigned below by index, so the order of these Add calls must match
                // the indexes 0 to 3.
                cmdMsg.Parameters.Add(new SqlParameter("@Yx_UserName", SqlDbType.VarChar, 50));
                cmdMsg.Parameters.Add(new SqlParameter("@Yx_Title", SqlDbType.VarChar, 50));
                cmdMsg.Parameters.Add(new SqlParameter("@Yx_Content", SqlDbType.VarChar, 300));
                cmdMsg.Parameters.Add(new SqlParameter("@Yx_SendID", SqlDbType.Int));
                cmdMsg.Parameters[0].Value = Request["username"];
                cmdMsg.Parameters[1].Value = "礼品赠送消息";
                cmdMsg.Parameters[2].Value = "本站已经把礼品发送出去，请注意查收！谢谢！<br>－－管理员";
                cmdMsg.Parameters[3].Value = ToID;
                cmdMsg.ExecuteNonQuery();
            }
            catch (Exception rer)
            {
                throw new Exception(rer.Message);
            }
            finally
            {
                Exsql.Close();
            }
            ChangeHope.ChangeHope_fc.Show_Msg("操作成功！", "YX_AdminUserLp.aspx");
            return;
        }
        else
        {
            bind();
        }
    }
    private void bind()
    {
        string YX_strsql = "";
        if (Request["Cod"] == "Ok")
        {
            // Cod=Ok shows only rows already marked with YX_LpStat=1; any other value shows all
            // rows, newest YX_ID first.
            YX_strsql ="select * from YX_OKJp where YX_LpStat=1 order by YX_ID desc";
        }
        else
        {
            YX_strsql = "select * from YX_OKJp order by YX_ID desc";
        }
        SqlDataAdapter MyCommand = new SqlDataAdapter(YX_strsql, Exsql.con);
        DataSet ds = new DataSet();
        // Fill opens and closes Exsql.con itself when it is closed.
        MyCommand.Fill(ds, "Lp1");
        dg1.DataSource = datalistbind(ds);
        dg1.DataBind();
    }
    private PagedDataSource datalistbind(DataSet dst)
    {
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
        // Pages are 1-based in the URL and 0-based in PagedDataSource: iPage=3 with 45 rows gives
        // index 2 and the label 第3/3页.
        pp.CurrentPageIndex = curpage - 1;
        this.Label1.Text = "当前页：第" + curpage.ToString() + "/" + pp.PageCount + "页";
        this.Label2.Text = "共有" + pp.DataSourceCount.ToString() + "条记录　" + pp.PageSize + "/页";
        if (!pp.IsFirstPage)
        {
            // Each link carries Cod so paging keeps the same filter.
            prev.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + (curpage - 1) + "&Cod=" + Request["Cod"];
        }
        start.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=1&Cod=" + Request["Cod"];
        if (!pp.IsLastPage)
        {
            // Query keys are read without regard to case, so the lowercase ipage is still picked
            // up by Request["iPage"].
            next.NavigateUrl = Request.CurrentExecutionFilePath + "?ipage=" + (curpage + 1) + "&Cod=" + Request["Cod"];
        }
        max.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + pp.PageCount + "&Cod=" + Request["Cod"];
        // The dropdown is filled only on the first request and keeps its items across postbacks,
        // so refilling would duplicate them.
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
    /// One helper per page instance, shared by Page_Load's Send branch and bind.
    /// </summary>
    ChangeHope.YX_sql Exsql = new ChangeHope.YX_sql();

    /// <summary>
    /// Rebuilds the list for the page chosen in iPage, loading rows through ChangHope_DB rather
    /// than Exsql and binding dg1 directly.
    /// </summary>
    protected void sic(object sender, EventArgs e)
    {
        string YX_strsql = "";
        if (Request["Cod"] == "Ok")
        {
            YX_strsql = "select * from YX_OKJp where YX_LpStat=1 order by YX_ID desc";
        }
        else
        {
            YX_strsql = "select * from YX_OKJp order by YX_ID desc";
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
            prev.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + (curpage - 1) + "&Cod=" + Request["Cod"];
        }
        start.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=1&Cod=" + Request["Cod"];
        if (!pp.IsLastPage)
        {
            next.NavigateUrl = Request.CurrentExecutionFilePath + "?ipage=" + (curpage + 1) + "&Cod=" + Request["Cod"];
        }
        max.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + pp.PageCount + "&Cod=" + Request["Cod"];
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
    protected void dg1_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // ItemIndex is -1 for header and footer rows, which keep their own styling.
        if (e.Item.ItemIndex == -1)
        {
            return;
        }
        e.Item.Attributes.Add("bgcolor", "#EFFFDA");
        // The key holds the script prefix, so the rendered attribute reads
        // onMouseOver=this.style.backgroundColor="#EDEBEF".
        e.Item.Attributes.Add("onMouseOver=this.style.backgroundColor", "#EDEBEF");
        e.Item.Attributes.Add("onMouseOut=this.style.backgroundColor", "#F6F6F6");
    }
    public string stat(int st)
    {
        string stats="";
        // Status 0 shows a red pending label; any other value shows a grey done label.
        if (st == 0)
        {
            stats = "<font color=red>未处理</font>";
        }
        else
        {
            stats = "<font color=#cccccc>已处理</font>";
        }
        return stats;
    }
    public string stat(int st,int i)
    {
        string stats = "";
        // Only status 0 gets a red action label; other statuses return an empty string, so nothing
        // is shown.
        if (st == 0)
        {
            stats = "<font color=red>处理</font>";
        }
        else
        {
            stats = "";
        }
        return stats;
    }
   
}
