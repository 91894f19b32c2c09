using System;
using System.Data;
using System.Data.OleDb;
using DataSourceManager.XML;

namespace DataSourceManager.Models
{
    /// <summary>
    /// An Access .mdb or .accdb file, whose path is in the item's Excel field, through the ACE OLE
    /// DB provider; the tables come from the provider's schema.
    /// </summary>
    public class AccessDataConnection : BaseDataConnection
    {
        private OleDbConnection conn = null;

        public override bool Connection(DataSourceConnItem item)
        {
            ConnectionItem = item;
            conn = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + item.Excel + ";Persist Security Info=False;");
            conn.Open();
            return true;
        }

        public override bool IsConnected()
        {
            return conn != null && conn.State == ConnectionState.Open;
        }

        public override DataTable GetTables()
        {
            // The third column of the schema holds the table name; it is moved to the first.
            DataTable schema = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
            DataTable tables = new DataTable();
            tables.Columns.Add("TableName");
            foreach (DataRow row in schema.Rows)
            {
                tables.Rows.Add(row["TABLE_NAME"]);
            }
            return tables;
        }

        public override DataTable GetData()
        {
            DataTable table = new DataTable();
            using (OleDbDataAdapter adapter = new OleDbDataAdapter(GetSelectCommand(), conn))
            {
                adapter.Fill(table);
            }
            return table;
        }
    }
}
