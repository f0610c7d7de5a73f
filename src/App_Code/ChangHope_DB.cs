using System;
using System.Data;
using System.Data.SqlClient;

namespace ChangeHope
{
    public class ChangHope_DB
    {
        public DataSet Db_ds(string sql, string tableName)
        {
            YX_sql Exsql = new YX_sql();
            SqlDataAdapter da = new SqlDataAdapter(sql, Exsql.con);
            DataSet ds = new DataSet();
            da.Fill(ds, tableName);
            return ds;
        }
        public static string Retint(string sql)
        {
            YX_sql Exsql = new YX_sql();
            object obj = Exsql.YX_GetObj(sql);
            Exsql.Close();
            return obj == null ? "" : obj.ToString();
        }
    }
}
