/*
 * Connects to SQL Server with the item's server and database, using either Windows login or the
 * item's user and password, and keeps one open SqlConnection for later queries. GetTables and
 * GetData both run their SQL through Query on that connection, so Connection must succeed before
 * either is called.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataSourceManager.XML;

namespace DataSourceManager.Models
{
    /// <summary>
    /// SQL Server through System.Data.SqlClient; the user tables are the tables.
    /// </summary>
    public class SqlDataConnection : BaseDataConnection
    {
        private SqlConnection conn = null;

        public override bool Connection(DataSourceConnItem item)
        {
            ConnectionItem = item;
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = item.Server;
            builder.InitialCatalog = item.DatabaseName;
            if (item.IsWinLogin)
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = item.UserName;
                builder.Password = item.Password;
            }
            conn = new SqlConnection(builder.ConnectionString);
            // Open throws on a bad server or login instead of returning false, so a true result
            // means the connection is open.
            conn.Open();
            return true;
        }

        public override bool IsConnected()
        {
            return conn != null && conn.State == ConnectionState.Open;
        }

        public override DataTable GetTables()
        {
            // One column, name, listing the current database's tables in alphabetical order.
            return Query("select name from sys.tables order by name");
        }

        public override DataTable GetData()
        {
            return Query(GetSelectCommand());
        }

        private DataTable Query(string sql)
        {
            DataTable table = new DataTable();
            using (SqlDataAdapter adapter = new SqlDataAdapter(sql, conn))
            {
                adapter.Fill(table);
            }
            return table;
        }
    }
}
