using System;
using System.Data;
using DataSourceManager.XML;

namespace DataSourceManager.Models
{
    /// <summary>
    /// One connection to a data source; ConnectionHistory.GetConnection picks the class by the
    /// item's type.
    /// </summary>
    public abstract class BaseDataConnection
    {
        /// <summary>
        /// The item that the last Connection call was given.
        /// </summary>
        public DataSourceConnItem ConnectionItem { get; protected set; }

        public abstract bool Connection(DataSourceConnItem item);

        public abstract bool IsConnected();

        /// <summary>
        /// 表名或工作表名，在第一列
        /// </summary>
        public abstract DataTable GetTables();

        /// <summary>
        /// 读取Excel工作表
        /// </summary>
        public virtual DataTable GetData(string sheetName)
        {
            return null;
        }

        /// <summary>
        /// 按连接项目的表名、查询条件和排序读取数据
        /// </summary>
        public virtual DataTable GetData()
        {
            return null;
        }

        /// <summary>
        /// The table name is an identifier, so it is quoted in brackets; Condition and OrderBy are
        /// SQL text and are added as they are.
        /// </summary>
        protected string GetSelectCommand()
        {
            string sql = "select * from [" + ConnectionItem.TableName.Replace("]", "]]") + "]";
            if (ConnectionItem.Condition.Length > 0)
                sql += " where " + ConnectionItem.Condition;
            if (ConnectionItem.OrderBy.Length > 0)
                sql += " order by " + ConnectionItem.OrderBy;
            return sql;
        }
    }
}
