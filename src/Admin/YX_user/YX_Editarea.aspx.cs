/*
 * Edits one YX_area row: the first load copies the row chosen by YX_MID into the name box, the
 * area selector and a hidden field, and the submit handler writes the new name and parent back to
 * the row named by that hidden field.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ChangeHope;
using System.Data.SqlClient;

public partial class Admin_YX_user_YX_Editarea : System.Web.UI.Page
{
    ChangeHope.YX_sql Exsql = new ChangeHope.YX_sql();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Exsql.Open();
            // Convert.ToInt16 throws on text that is not a number in the Int16 range and turns a
            // missing YX_MID into 0, so only a number is joined into the SQL.
            string str = "Select * from YX_area where YX_ID=" + Convert.ToInt16(Request["YX_MID"]);
            SqlCommand Mycommand = new SqlCommand(str, Exsql.con);
            SqlDataReader Reader = Mycommand.ExecuteReader(CommandBehavior.CloseConnection);
            try
            {
                if (Reader.Read())
                {
                    // Columns are read by position here: 2 as the name and 0 as the ID.
                    TextBox1.Text = Reader[2].ToString();
                    if (Convert.ToInt16(Reader["YX_parentID"]) == 0)
                    {
                        areaclass1.NOSet = 1;
                    }
                    areaclass1.SelectID = Convert.ToInt16(Reader["YX_parentID"]);
                    // The hidden field carries the row's ID to the postback handled by
                    // Button3_Click1.
                    HiddenField1.Value = Reader[0].ToString();
                }

            }
            finally
            {
                Reader.Close();
                Exsql.Close();
            }
        }

    }

   
    protected void Button3_Click1(object sender, EventArgs e)//提交修改
    {
        Exsql.Open();
        // The new parent comes from the posted yx_parentid form value rather than a server
        // control; both IDs pass through Convert.ToInt16 before being joined in.
        string str = "update YX_area set YX_areaName=@areaName,YX_parentid=" + Convert.ToInt16(Request.Form["yx_parentid"]) + " where YX_ID=" + Convert.ToInt16(HiddenField1.Value) + "";
        SqlCommand Mycom = new SqlCommand(str, Exsql.con);
        Mycom.Parameters.AddWithValue("@areaName", ChangeHope_fc.newstr(TextBox1.Text) ?? string.Empty);
        Mycom.ExecuteNonQuery();
        ChangeHope_fc.Show_Msg("操作成功！", "YX_Adminarea.aspx?YX_FS=admin");
        Exsql.Close();
    }
}
