/*
 * Answers a client-side check of whether a user name is already taken: on the first request it
 * looks up the Uname query-string value in YX_UserInfo and writes the text True or False as the
 * whole response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using ChangeHope;
public partial class Admin_YX_user_CheckUserName :System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {

            Boolean bStu = false;

            string sql = "select * from YX_UserInfo where YX_User=@name";

            ChangeHope.YX_sql excode = new ChangeHope.YX_sql();

            excode.Open();

            SqlCommand cmd = new SqlCommand(sql, excode.con);
            cmd.Parameters.AddWithValue("@name", Request.QueryString["Uname"] ?? "");
            // CloseConnection ties the connection to the reader, so closing sdr in the finally
            // block also closes the connection opened by excode.
            SqlDataReader sdr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            try
            {
                if (sdr.Read())
                {
                    //已存在
                    bStu = true;
                }               

            }
            catch (Exception e2)
            {
                // A failed read is also reported as True, so the caller treats the name as
                // unavailable.
                bStu = true;
            }
            finally
            {
                sdr.Close();
                sdr.Dispose();
            }




            Response.Write(bStu);

        }
    }
}
