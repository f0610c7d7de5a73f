/*
 * Saves an uploaded image under YX_UpFile/UserJB with a timestamp file name, then writes a script
 * that puts its site-relative path into the parent frame's form1.imgUrl field. Only gif, jpg, jpeg
 * and bmp extensions pass; any other extension gets an alert and a redirect back to this page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public partial class Admin_YX_Product_YX_Upfile : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        if (FileUpload1.PostedFile != null)
        {
                string vUrl1 = "YX_UpFile/UserJB/";
                string FileType;
                string FileUrl1;
                string FileName1 = FileUpload1.FileName;
                // The extension is everything after the first dot, so "a.b.jpg" yields "b.jpg" and
                // is rejected.
                int i = FileName1.IndexOf(".");
                FileType = FileName1.Substring(i + 1).ToLower();
                if (FileType != "gif" && FileType != "jpg" && FileType != "jpeg" && FileType != "bmp")
                {
                    Response.Write("<script>alert('图片只支持－－－gif|jpg|jpeg|bmp');location.href='YX_Upfile.aspx';</script>");
                    Response.End();
                }
                FileUrl1 = sjname() + "." + FileType;
                string name = Server.MapPath("~") + "\\YX_UpFile\\UserJB\\" + FileUrl1;
                FileUpload1.PostedFile.SaveAs(name);
                Response.Write("<script>parent.document.form1.imgUrl.value='" + vUrl1 + FileUrl1 + "';</script>");
            }
        }
       
    
    public string sjname()
    {
        // Seventeen digits down to the millisecond, used as the stored file name.
        return DateTime.Now.ToString("yyyyMMddHHmmssfff");
    }
}
