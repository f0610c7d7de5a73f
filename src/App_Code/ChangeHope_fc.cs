using System;
using System.Web;

namespace ChangeHope
{
    /// <summary>
    /// 常用函数
    /// </summary>
    public static class ChangeHope_fc
    {
        //SQL字符串中的单引号
        public static string newstr(string str)
        {
            return str == null ? null : str.Replace("'", "''");
        }
        public static int Checknumber(string str)
        {
            int number;
            int.TryParse(str, out number);
            return number;
        }
        public static string[] ret_Arry(string str)
        {
            return str.Split(',');
        }
        public static void Show_Msg(string msg)
        {
            HttpContext.Current.Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');history.back();</script>");
        }
        public static void Show_Msg(string msg, string url)
        {
            HttpContext.Current.Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';</script>");
        }
    }
}
