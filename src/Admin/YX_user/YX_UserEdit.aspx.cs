/*
 * Admin page for editing one user record, identified by the YX_MID query value. The first request
 * fills the form from YX_UserInfo through UserShowBind and fills the rank list from YX_UserRank.
 * On submit, modiinfo_Click1 validates and collects the fields and hashes a new password if one
 * was typed. It may create a shop row through checkShop, runs one UPDATE, mirrors a changed
 * password into DNT_users and redirects to the user list.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using ChangeHope;

public partial class Admin_YX_user_YX_UserEdit : System.Web.UI.Page
{
    ChangeHope.YX_sql Exsql = new ChangeHope.YX_sql();
    /// <summary>
    /// Filled only by UserShowBind on the first request. A postback builds a new page instance
    /// where this is still empty, so on submit the password stays empty unless a new one is typed.
    /// </summary>
    private string passwd = "";
    /// <summary>
    /// prov and city are public so the page markup can read them when it preselects the area lists.
    /// </summary>
    public string prov = "";
    public string city = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // UserShowBind closes Exsql when it finishes, which is why the connection is opened
            // again before the rank query.
            UserShowBind(Request.QueryString["YX_MID"]);
            DropDownList1.Attributes.Add("onchange", "check_show()");
            Exsql.Open();
            //初始化下面列表
            string Sql = "select * from YX_UserRank";
            SqlCommand Cmd = new SqlCommand(Sql, Exsql.con);
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = Cmd;
            DataSet ds = new DataSet();
            da.Fill(ds, "ListTab");
            DropDownList1.DataSource = ds;
            DropDownList1.DataTextField = "YX_Rankname";
            DropDownList1.DataValueField = "YX_ID";
            // The index is taken as YX_Rank minus one and applied when DataBind fills the items,
            // so YX_Rank=3 selects the third rank row. A missing YX_Rank converts to 0 and gives
            // index -1.
            DropDownList1.SelectedIndex = Convert.ToInt16(Request.QueryString["YX_Rank"]) - 1;
            DropDownList1.DataBind();
            // Rank value 2 locks the rank list so it cannot be changed on this page.
            if (DropDownList1.SelectedValue == "2")
            {
                DropDownList1.Enabled = false;
            }
            Exsql.Close();
            
        }
    }
    
    protected void UserShowBind(string userId)
    {

        try
        {
            Exsql.Open();
        }
        catch (Exception e)
        {
            Response.Write("数据库连接失败！<br>" + e.Message);
        }
        string sql = "SELECT * FROM YX_UserInfo WHERE YX_UserID=@uid";
        SqlCommand sqlcom = new SqlCommand(sql, Exsql.con);
        sqlcom.Parameters.AddWithValue("@uid", (object)userId ?? DBNull.Value);
        SqlDataReader dr = null;
        try
        {
            dr = sqlcom.ExecuteReader(CommandBehavior.CloseConnection);
        }
        catch (Exception e)
        {
            Response.Write("读取用户信息时出错！<br>" + e.Message);

        }
        if (dr.Read())
        {

            Label1.Text = dr["YX_User"].ToString();
            passwd = dr["YX_UserPassWd"].ToString();
            vipaddr.Text = dr["YX_UserAddr"].ToString();
            vipanswer.Text = dr["YX_UserAnswer"].ToString();
            vipborn.Text = dr["YX_UserBrithday"].ToString();
            vipemail.Text = dr["YX_UserEmail"].ToString();
            viphome.Text = dr["YX_UserHttp"].ToString();
            vipmobile.Text = dr["YX_Mobel"].ToString();
            vipmsn.Text = dr["YX_UserMSN"].ToString();
            vippost.Text = dr["YX_UserCode"].ToString();

            JF.Text = dr["YX_JF"].ToString();
            vipqq.Text = dr["YX_UserQQ"].ToString();
            vipquestion.Text = dr["YX_UserPwdQuestion"].ToString();
            // The stored sex number is used directly as the list index, so "1" selects the second
            // item.
            vipsex.SelectedIndex = Convert.ToInt32(dr["YX_UserSex"].ToString());
            viptel.Text = dr["YX_UserTel"].ToString();
            viprealname.Text = dr["YX_UserTname"].ToString();
            Fax.Text = dr["YX_Fax"].ToString();

            // YX_Area is stored as "prov,city", the same form that modiinfo_Click1 writes. Item 0
            // is the province and item 1 is the city.
            prov = ChangeHope_fc.ret_Arry(dr["YX_Area"].ToString())[0];
            city = ChangeHope_fc.ret_Arry(dr["YX_Area"].ToString())[1];

            TextBox1.Text = dr["yx_sfz"].ToString();

            // With no ID-card image the default card picture is shown. Otherwise the stored path
            // is resolved two folders up and shown at 250x150.
            if (dr["YX_SFZpic"].ToString() == "")
            {
                Image1.ImageUrl = "../../YX_UpFile/Usercard/card.jpg";
            }
            else
            {
                Image1.Height = 150;
                Image1.Width = 250;
                Image1.ImageUrl = "../../"+ dr["YX_SFZpic"].ToString();
            }

            DropDownList2.SelectedValue = dr["YX_ShopOkDay"].ToString();


            // Authentication codes 1 and 2 map to list indexes 1 and 2, and any other value maps
            // to 0. modiinfo_Click1 maps the indexes back the same way.
            if (dr["YX_Authentication"].ToString() == "1")
            {
                CheckBox1.SelectedIndex = 1;
            }
            else if (dr["YX_Authentication"].ToString() == "2")
            {
                CheckBox1.SelectedIndex = 2;
            }
            else
            {
                CheckBox1.SelectedIndex = 0;
            }


            txtMoney.Text = dr["YX_Money"].ToString();
        }
        dr.Close();
        Exsql.Close();
    }
    /// <summary>
    /// 字符过滤
    /// </summary>
    /// <param name="inputstring">输入数据</param>
    /// <param name="maxlength">最大长度</param>
    /// <returns>过滤后数据</returns>
    private string ClearInputString(string inputstring, int maxlength)
    {

        // Trims the input, cuts it to maxlength, drops double quotes, angle brackets and every
        // space, including inner ones, and then removes single quotes. For example, "  a b'c "
        // becomes "abc". Null or empty input returns "".
        System.Text.StringBuilder retVal = new System.Text.StringBuilder();

        if ((inputstring != null) && (inputstring != String.Empty))
        {
            inputstring = inputstring.Trim();

            if (inputstring.Length > maxlength)
            {
                inputstring = inputstring.Substring(0, maxlength);
            }

            for (int i = 0; i < inputstring.Length; i++)
            {

                switch (inputstring[i])
                {

                    case '"':
                        retVal.Append("");
                        break;

                    case '>':
                        retVal.Append("");
                        break;


                    case '<':
                        retVal.Append("");
                        break;


                    case ' ':
                        retVal.Append("");
                        break;

                    default:
                        retVal.Append(inputstring[i]);
                        break;
                }
            }
            retVal.Replace("'", "");
        }

        return retVal.ToString();

    }

    protected void modiinfo_Click1(object sender, EventArgs e)
    {
        //如果没有填写密码 就保持原密码不变
        string password = passwd;
        int YX_Authentication = 0;//实名认证   0未认证   1已认证   2未通过
        if (CheckBox1.SelectedIndex == 1)
        {
            YX_Authentication = 1;
        }
        else if (CheckBox1.SelectedIndex == 2)
        {
            YX_Authentication = 2;
        }
        else
        {
            YX_Authentication = 0; 
        }
        string str_area = ChangeHope_fc.newstr(Request["prov"]) + "," + ChangeHope_fc.newstr(Request["city"]); 

        // The cleaned text is what gets hashed, so spaces and quotes typed in a password are
        // stripped first. The result is the hex MD5 digest that is stored in both user tables.
        if (ClearInputString(vippassword.Text, vippassword.Text.Length) != "")
        {
          
                //使其加密成为config文件所认可的类型（这里为MD5）
                password = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(ClearInputString(vippassword.Text, vippassword.Text.Length), "md5");
     
        }
        // A shop row is created only when rank value 2 is chosen and authentication is set to
        // index 1.
        if (DropDownList1.SelectedValue == "2" && CheckBox1.SelectedIndex == 1)
        {
            checkShop(ChangeHope_fc.Checknumber(Request.QueryString["YX_MID"]));
        }
        try
        {
            Exsql.Open();
        }
        catch (Exception exc)
        {
            Response.Write("数据库连接失败！" + exc.Message);
        }
        StringBuilder queststr = new StringBuilder();
        queststr.Append("UPDATE YX_UserInfo SET ");
        queststr.Append("YX_UserAddr='" + ClearInputString(vipaddr.Text, vipaddr.Text.Length) + "'");
        if (password != "")
        {
            queststr.Append(",YX_UserPassWd='" + password + "'");
        }
        // When ticked, this stamps YX_ShopTime with the current server time in its default string
        // form.
        if (CheckBox2.Checked)
        {
            queststr.Append(",YX_ShopTime='" + DateTime.Now + "'");
        }
        float temp = 0;
        // An empty balance leaves temp at 0, so YX_Money is saved as 0. A non-numeric balance ends
        // the request before the UPDATE runs.
        if (!string.IsNullOrEmpty(txtMoney.Text) && !float.TryParse(txtMoney.Text, out temp))
        {
            Response.Write("修改用户信息时出错！<br>" + "余额格式不正确");
            Response.End();
        }
        int jf = 0;
        // Unlike the balance, points must parse as an integer, so an empty field also ends the
        // request.
        if (!int.TryParse(JF.Text, out jf))
        {
            Response.Write("修改用户信息时出错！<br>" + "积分格式不正确");
            Response.End();
        }
        #region  其他信息
        queststr.Append(",YX_UserRank='" + DropDownList1.SelectedValue + "'");
        // The renewal value is converted to an int and written unquoted as a number.
        queststr.Append(",YX_ShopOkDay=" + Convert.ToInt32(DropDownList2.SelectedValue) + "");  //店铺店铺续费时间
        queststr.Append(",YX_UserAnswer='" + ClearInputString(vipanswer.Text, vipanswer.Text.Length) + "'");
        queststr.Append(",YX_UserBrithday='" + ClearInputString(vipborn.Text, vipborn.Text.Length) + "'");
        queststr.Append(",YX_UserEmail='" + ClearInputString(vipemail.Text, vipemail.Text.Length) + "'");
        queststr.Append(",YX_Area='" + str_area + "'");
        queststr.Append(",YX_UserHttp='" + ClearInputString(viphome.Text, viphome.Text.Length) + "'");
        queststr.Append(",YX_Mobel='" + ClearInputString(vipmobile.Text, vipmobile.Text.Length) + "'");
        queststr.Append(",YX_UserMSN='" + ClearInputString(vipmsn.Text, vipmsn.Text.Length) + "'");
        queststr.Append(",YX_UserCode='" + ClearInputString(vippost.Text, vippost.Text.Length) + "'");
        queststr.Append(",YX_UserQQ='" + ClearInputString(vipqq.Text, vipqq.Text.Length) + "'");
        // The security question is sent as the @question parameter. The other text fields are
        // inlined after ClearInputString.
        queststr.Append(",YX_UserPwdQuestion=@question");
        // On a list control, Text returns the selected item's value.
        queststr.Append(",YX_UserSex='" + ClearInputString(vipsex.Text, vipsex.Text.Length) + "'");
        queststr.Append(",YX_UserTel='" + ClearInputString(viptel.Text, viptel.Text.Length) + "'");
        queststr.Append(",YX_Fax='" + ChangeHope_fc.newstr(Fax.Text) + "'");
        queststr.Append(",YX_UserTname='" + ClearInputString(viprealname.Text, viprealname.Text.Length) + "'");
        queststr.Append(",YX_JF=" + jf + "");
        queststr.Append(",YX_Authentication=" + YX_Authentication);
        queststr.Append(",YX_sfz='" + ClearInputString(TextBox1.Text, TextBox1.Text.Length) + "'");
        queststr.Append(",YX_Money=" + temp);
        queststr.Append(" where YX_UserID=@uid");

        #endregion

       
        String mySQL1 = queststr.ToString();
        SqlCommand mysqlcom1 = new SqlCommand(mySQL1, Exsql.con);
        mysqlcom1.Parameters.AddWithValue("@question", vipquestion.Text);
        mysqlcom1.Parameters.AddWithValue("@uid", (object)Request.QueryString["YX_MID"] ?? DBNull.Value);
        try
        {             
            mysqlcom1.ExecuteNonQuery();//执行没有返回结果集的方法
            // The same hash is copied to DNT_users for the user whose name is read back from
            // YX_UserInfo, with quotes doubled inside the literal.
            if (password != "")//更改了密码
            {
                    mySQL1 = "update DNT_users set password='" + password + "' where username='" + (Exsql.YX_GetObj("select yx_user from YX_UserInfo where YX_UserID=" + ChangeHope_fc.Checknumber(Request.QueryString["YX_MID"]) + "")).ToString().Replace("'", "''") + "'";
                    Exsql.YX_ExecSql(mySQL1);//同步论坛密码
               
            }
        }
        catch (Exception exc)
        {
            Response.Write("修改用户信息时出错！<br>" + exc.Message);

        }
         

        Exsql.Close();
        // The redirect runs whether or not the update succeeded.
        Response.Redirect("YX_AdminUser.aspx");
    }

    /// <summary>
    /// Adds a YX_SHOP row for uid only when YX_GetObj returns null for that user. The new row uses
    /// the template marked YX_default=1, flag 1 and the user's name with quotes doubled.
    /// </summary>
    private void checkShop(int uid)
    {
        //检查yx_shop中是否有相同用户uid
        string sql = "select YX_SHOPUserID From YX_Shop where YX_SHOPUserID= " + uid;
        if (Exsql.YX_GetObj(sql) == null)
        {
            int tempTemplateID = Exsql.YX_Execint("select YX_ID from YX_shopTemplate where YX_default=1");
            int YX_SHOPFlag = 1;
            string sql_shop_user = "select yx_user from yx_userinfo where yx_userid=" + uid + "";
            string username = (Exsql.YX_GetObj(sql_shop_user)).ToString();
            string sqlStr = "insert into YX_SHOP (YX_SHOPUserID,YX_SHOPuser,YX_SHOPFlag,YX_shopTemplate) values ("
                                + uid + ",'" + username.Replace("'", "''") + "'," + YX_SHOPFlag + "," + tempTemplateID + ")";
            Exsql.YX_ExecSql(sqlStr);
            ChangeHope_fc.Show_Msg("操作成功", "YX_UserEdit.aspx");
            
        }

    }
}
