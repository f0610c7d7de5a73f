/*
 * Lists YX_Collection rows, highest YX_ID first, in a DataGrid with 20 rows a page, and deletes
 * them either singly through YX_FS=Del with YX_MID or in bulk from the posted YX_CH values. On a
 * normal load the page number comes from the iPage query value; when the iPage drop-down posts
 * back, sic takes it from the selection instead. Both paths re-read the whole table into a
 * PagedDataSource, set the page labels and the first, previous, next and last links, and bind dg1.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using ChangeHope;

public partial class Admin_YX_user_YX_UserCollection : System.Web.UI.Page
{
    /// <summary>
    /// Shared by the delete paths and bind; each opens it and closes it again.
    /// </summary>
    ChangeHope.YX_sql Exc_sql = new ChangeHope.YX_sql();
    
    protected void Page_Load(object sender, EventArgs e)
    {
        string str = Request.QueryString["YX_FS"];
        string mid = Request.QueryString["YX_MID"];
        string strs = "";
        if (!IsPostBack)
        {
            if (str == "Del")
            {
                Exc_sql.Open();
                strs = "delete from YX_Collection where YX_ID=" + Convert.ToInt32(mid); 
                Exc_sql.YX_ExecSql(strs);
                Exc_sql.Close();
                // Redirecting to the bare page URL drops YX_FS and YX_MID, so the reloaded list
                // does not delete again; the return skips binding.
                Response.Redirect("YX_UserCollection.aspx");
                return;
            }
            bind();
        }

    }
    // 绑定数据
    private void bind()
    {
        try
        {
            Exc_sql.Open();
            string reslutstr = "select * from YX_Collection order by YX_ID desc";
            ChangHope_DB ChangHope_db = new ChangHope_DB();
            DataSet reslutds = ChangHope_db.Db_ds(reslutstr, "YX_Prodect");
            dg1.DataSource = datalistbind(reslutds);
            dg1.DataBind();
        }
        catch (Exception ex)
        {
            // On error the message is written to the response and the grid stays unbound.
            Response.Write(ex.Message);
        }
        finally
        {
            Exc_sql.Close();
        }
    }

    private PagedDataSource datalistbind(DataSet dst)
    {
        //生成PagedDataSource对象，并设置对象的属性
        PagedDataSource pds = new PagedDataSource();
        pds.DataSource = dst.Tables[0].DefaultView;
        pds.AllowPaging = true;   //允许分页
        pds.PageSize = 20;     //设置每页显示数目
        int curpage;
        if (Request["iPage"] != null)
        {
            // Example: iPage=3 gives CurrentPageIndex 2, since PagedDataSource counts pages from
            // 0.
            curpage = Convert.ToInt32(Request["iPage"]);
        }
        else
        {
            curpage = 1;
        }
        pds.CurrentPageIndex = curpage - 1;     //显示当前页
        Label1.Text = "当前页：第" + curpage.ToString() + "/" + pds.PageCount + "页";
        Label2.Text = "共有" + pds.DataSourceCount.ToString() + "条记录　" + pds.PageSize + "/页";
        //判断pagedatasource是否达到首页或末页
        if (!pds.IsFirstPage)
        {
            prev.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + (curpage - 1);//不是首页则给上一页赋值
        }
        start.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + 1;    //指定<<按钮的值
        if (!pds.IsLastPage)
        {
            // Request looks keys up without regard to case, so ?ipage= reaches the same
            // Request["iPage"] read above.
            next.NavigateUrl = Request.CurrentExecutionFilePath + "?ipage=" + (curpage + 1); //不是尾页则给下一页赋值
        }
        // Example: 45 rows at 20 a page give PageCount 3, so this link points to iPage=3.
        max.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + pds.PageCount;  //指定>>按钮的值
        //绑定跳转分页的下拉框
        if (!IsPostBack)
        {
            int i;
            // Filled only on first load, so later postbacks keep the existing items; each item
            // shows n页 and carries the value n.
            for (i = 1; i < pds.PageCount + 1; i++)
            {
                iPage.Items.Add(new ListItem(i.ToString() + "页", i.ToString()));
            }
        }
        return pds;
    }

    //按分页进行选择显示
    protected void sic(object sender, EventArgs e)
    {
        // Handles a choice in the iPage drop-down: it re-reads the table and repeats
        // datalistbind's paging with the selected value in place of the query string.
        string str = "select * from YX_Collection order by YX_ID desc";
        ChangHope_DB ChangHope_db = new ChangHope_DB();
        DataSet reslutds = ChangHope_db.Db_ds(str, "loginfo");
        PagedDataSource pds = new PagedDataSource();
        pds.DataSource = reslutds.Tables[0].DefaultView;
        pds.AllowPaging = true;   //允许分页
        pds.PageSize = 20;     //设置每页显示数目
        int curpage;
        if (iPage.SelectedValue != null)
        {
            curpage = Convert.ToInt32(iPage.SelectedValue);
        }
        else
        {
            curpage = 1;
        }
        pds.CurrentPageIndex = curpage - 1;     //显示当前页
        Label1.Text = "当前页：第" + curpage.ToString() + "/" + pds.PageCount + "页";
        Label2.Text = "共有" + pds.DataSourceCount.ToString() + "条记录　" + pds.PageSize + "/页";
        //判断pagedatasource是否达到首页或末页
        if (!pds.IsFirstPage)
        {
            prev.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + (curpage - 1);
        }
        start.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + 1;    //指定<<按钮的值
        if (!pds.IsLastPage)
        {
            next.NavigateUrl = Request.CurrentExecutionFilePath + "?ipage=" + (curpage + 1);
        }
        max.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + pds.PageCount;  //指定>>按钮的值
        //绑定跳转分页的下拉框
        if (!IsPostBack)
        {
            // sic runs on a postback, so this loop is skipped and the drop-down keeps its items.
            int i;
            for (i = 1; i < pds.PageCount + 1; i++)
            {
                iPage.Items.Add(new ListItem(i.ToString() + "页", i.ToString()));
            }
        }
        dg1.DataSource = pds;
        dg1.DataBind();
    }

    protected void dg1_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // ItemIndex is -1 for header and footer rows, which are left unstyled.
        if (e.Item.ItemIndex == -1) return;
        e.Item.Attributes.Add("bgcolor", "#EFFFDA");
        e.Item.Attributes.Add("style", "cursor:hand");
        // Name and value render together as onMouseOver=this.style.backgroundColor="#EDEBEF",
        // which the browser takes as an inline handler; the next line does the same for mouse-out.
        e.Item.Attributes.Add("onMouseOver=this.style.backgroundColor", "#EDEBEF");
        e.Item.Attributes.Add("onMouseOut=this.style.backgroundColor", "#F6F6F6");
    }

    public string Ret_stat(int bs, string str)
    {
        string reslutstr = "";
        // A bs of 1 yields a red tick; any other value yields a grey cross.
        if (bs == 1)
        {
            reslutstr = "<span style='color:red'>√</span>";
        }
        else
        {
            reslutstr = "<span style='color:#cccccc'>×</span>";
        }
        return reslutstr;
    }
    
    // 删除所选收藏
    protected void Button2_Click(object sender, EventArgs e)
    {
        Exc_sql.Open();
        // Checkboxes sharing the name YX_CH post their checked values as one comma-separated
        // string.
        string allID = Request.Form["YX_CH"];
        string allcha = "delete from YX_Collection where YX_ID in (" + ToIdList(allID) + ")";
        Exc_sql.YX_ExecSql(allcha); 
        Response.Redirect("YX_UserCollection.aspx");
        Exc_sql.Close();
    }

    // 只保留可解析为整数的编号
    private static string ToIdList(string ids)
    {
        // Example: "3, 7,x,12" gives "3,7,12"; a null input or one with no numbers gives an empty
        // string.
        List<string> list = new List<string>();
        if (ids != null)
        {
            foreach (string part in ids.Split(','))
            {
                int id;
                if (int.TryParse(part.Trim(), out id))
                {
                    list.Add(id.ToString());
                }
            }
        }
        return string.Join(",", list.ToArray());
    }


}
