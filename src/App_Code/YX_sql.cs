using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;

namespace ChangeHope
{
    /// <summary>
    /// 数据库操作类：连接字符串取自web.config的YX_Shop
    /// </summary>
    public class YX_sql
    {
        public SqlConnection con;
        public struct YX_ProceducreParameter
        {
            public string L_strPName;
            public SqlDbType L_dbtPType;
            public int L_iPSize;
            public object L_obPValue;
            public ParameterDirection L_pdDirection;
        }
        public YX_sql()
        {
            con = new SqlConnection(ConfigurationManager.ConnectionStrings["YX_Shop"].ConnectionString);
        }
        public void Open()
        {
            if (con.State == ConnectionState.Closed)
            {
                con.Open();
            }
        }
        public void Close()
        {
            con.Close();
        }
        //执行语句，出错时把错误写到页面上
        public void YX_ExecSql(string sql)
        {
            try
            {
                Executesql(sql);
            }
            catch (Exception e)
            {
                HttpContext.Current.Response.Write("执行SQL语句时出错！<br>" + HttpUtility.HtmlEncode(e.Message));
            }
        }
        //执行语句，错误交给调用者
        public int Executesql(string sql)
        {
            Open();
            SqlCommand cmd = new SqlCommand(sql, con);
            return cmd.ExecuteNonQuery();
        }
        public int YX_Execint(string sql)
        {
            object obj = YX_GetObj(sql);
            return obj == null ? 0 : Convert.ToInt32(obj);
        }
        public object YX_GetObj(string sql)
        {
            Open();
            SqlCommand cmd = new SqlCommand(sql, con);
            object obj = cmd.ExecuteScalar();
            return obj == DBNull.Value ? null : obj;
        }
        public SqlDataReader Re_dr(string sql)
        {
            Open();
            SqlCommand cmd = new SqlCommand(sql, con);
            return cmd.ExecuteReader();
        }
        public SqlDataReader Re_dr(int id, string table)
        {
            return Re_dr("select * from " + table + " where YX_ID=" + id);
        }
        public int YX_PROCEDURE_NonQuery(string name, YX_ProceducreParameter[] paras)
        {
            Open();
            SqlCommand cmd = new SqlCommand(name, con);
            cmd.CommandType = CommandType.StoredProcedure;
            foreach (YX_ProceducreParameter p in paras)
            {
                SqlParameter para = new SqlParameter(p.L_strPName, p.L_dbtPType, p.L_iPSize);
                para.Direction = p.L_pdDirection;
                para.Value = p.L_obPValue;
                cmd.Parameters.Add(para);
            }
            return cmd.ExecuteNonQuery();
        }
    }
}
