using System;
using System.Data;
using DataSourceManager.XML;

namespace DataSourceManager.Models
{
    /// <summary>
    /// For the types with no reader of their own (Orcale, DBFFile, TextFile): it never connects.
    /// </summary>
    public class GenDataConnection : BaseDataConnection
    {
        public override bool Connection(DataSourceConnItem item)
        {
            ConnectionItem = item;
            return false;
        }

        public override bool IsConnected()
        {
            return false;
        }

        public override DataTable GetTables()
        {
            return null;
        }
    }
}
