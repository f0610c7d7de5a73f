/*
 * Answers whether any YX_UserInfo row has the e-mail given in the UEmail query value, writing True
 * or False as the whole response body for the caller to read.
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
using ChangeHope;
public partial class Admin_YX_user_CheckUserEmail : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {


            bool flag = false;
            string sql = "select * from YX_UserInfo where YX_UserEmail=@UserEmail";
            ChangeHope.YX_sql Exsql = new ChangeHope.YX_sql();
            Exsql.Open();
            SqlCommand email_cmd = new SqlCommand(sql, Exsql.con);
            // A missing UEmail becomes an empty string, so the lookup then matches rows whose
            // e-mail is empty.
            email_cmd.Parameters.AddWithValue("@UserEmail", Request.QueryString["UEmail"] ?? string.Empty);
            SqlDataReader email_res = email_cmd.ExecuteReader(CommandBehavior.CloseConnection);
            try
            {
                if (email_res.Read())
                {
                    flag = true;
                }
            }
            catch
            {
                // A failure while reading gives True, the same answer as a found row.
                flag = true;
            }
            finally
            {
                email_res.Close();
                email_res.Dispose();
            }
            Response.Write(flag.ToString());
        }
    }
}
