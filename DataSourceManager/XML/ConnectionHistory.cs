/*
 * Keeps a most-recent-first list of data-source connection items. The list is loaded lazily from
 * DataConnCofig.xml in the application's base directory and written back by SaveConnHistory.
 * AddItem, UpdateTableName, UpdateCondition and Clear change the list in memory and set Dirty, and
 * the file is written only when SaveConnHistory runs. UpdateTableName and UpdateCondition change
 * entry 0, the item added last. GetInstance hands out a shared instance, and GetConnection turns
 * an item's Type into a connection object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Data.OleDb;
using DataSourceManager.Models;

namespace DataSourceManager.XML
{
    public class ConnectionHistory
    {
        private static ConnectionHistory instance;
        
        /// <summary>
        /// These strings are the values stored in DataSourceConnItem.Type and matched by
        /// GetConnection and DataSourceConnItem.GetName. Changing one breaks matching with history
        /// already saved under the old text.
        /// </summary>
        public const string SqlServer = "SqlServer";
        public const string Orcale = "Orcale";
        public const string DBFFile = "DBFFile";
        public const string Access = "Access";
        public const string ExcelFile = "ExcelFile";
        public const string TextFile = "TextFile";

        public ConnectionHistory()
        {
            Dirty = false;
        }
        /// <summary>
        /// 使用单态模式，获得该类的实例
        /// </summary>
        /// <returns></returns>
        public static ConnectionHistory GetInstance()
        {
            if (instance == null)
            {
                instance = new ConnectionHistory();
            }
            return instance;
        }

        /// <summary>
        /// Null until ConnList is first read; the getter then fills it from the file.
        /// </summary>
        private List<DataSourceConnItem> _connlist;

        public List<DataSourceConnItem> ConnList
        {
            get
            {
                // GetConnHistoryList never returns null, so after the first read later calls reuse
                // the same list instead of rereading the file.
                if (_connlist == null)
                    _connlist = GetConnHistoryList();
                return _connlist;
            }
        }
        /// <summary>
        /// The file sits in the AppDomain's base directory, the folder the application runs from.
        /// </summary>
        private string file = Thread.GetDomain().BaseDirectory + "DataConnCofig.xml";

        /// <summary>
        /// Set by each change to the list and cleared by SaveConnHistory, which skips writing when
        /// nothing changed.
        /// </summary>
        private bool Dirty { get; set; }

        /// <summary>
        /// 返回上次的连接项目，如果没有则返回null
        /// </summary>
        /// <returns></returns>
        public DataSourceConnItem GetLastConn()
        {
            // An item flagged IsSelected wins over list order. With none flagged, the front entry,
            // the one added last, is returned.
            if (ConnList != null && ConnList.Count > 0)
            {
                foreach (DataSourceConnItem dsconnItem in ConnList)
                {
                    if (dsconnItem.IsSelected)
                        return dsconnItem;
                }
                return ConnList[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 更新连接项目中的数据表
        /// </summary>
        /// <param name="_tablename"></param>
        /// <returns></returns>
        public bool UpdateTableName(string _tablename)
        {
            if (ConnList == null || ConnList.Count == 0)
                return false;
            // An empty name leaves TableName as it is, but still marks the history dirty and
            // returns true. A null name throws on Length.
            if (_tablename.Length > 0)
                ConnList[0].TableName = _tablename;
            Dirty = true;
            return true;
        }

        /// <summary>
        /// 更新连接的查询条件
        /// </summary>
        /// <param name="_condition"></param>
        /// <param name="_orderby"></param>
        /// <returns></returns>
        public bool UpdateCondition(string _condition, string _orderby)
        {
            if (ConnList == null || ConnList.Count == 0)
                return false;
            ConnList[0].Condition = _condition;
            ConnList[0].OrderBy = _orderby;
            Dirty = true;
            return true;
        }

        /// <summary>
        /// 添加一个连接对象到连接历史的最前面
        /// </summary>
        /// <param name="_item"></param>
        /// <returns></returns>
        public bool AddItem(DataSourceConnItem _item)
        {
            // A null item is refused with false and leaves both the list and Dirty unchanged.
            if (_item == null)
                return false;

            int removeIndex = -1;
            for (int i = 0; i < ConnList.Count; i++)
            {
                DataSourceConnItem dsconn = ConnList[i];
                // An item with the same type, server and Excel file replaces the older entry, so it
                // moves to the front instead of duplicating.
                if (dsconn.Type.Equals(_item.Type)
                    && (dsconn.Server.Equals(_item.Server) && dsconn.Excel.Equals(_item.Excel)))
                {
                    removeIndex = i;
                    break;
                }
            }
            if (removeIndex >= 0)
            {
                ConnList.RemoveAt(removeIndex);
            }
            ConnList.Insert(0, _item);

            // The list is capped at 20. When an insert makes it 21, the last entry, the one added
            // longest ago, is dropped.
            if (ConnList.Count > 20)
            {
                ConnList.RemoveAt(ConnList.Count - 1);
            }

            Dirty = true;
            return true;
        }

        /// <summary>
        /// 程序结束的时候保存所有的连接对象
        /// </summary>
        public void SaveConnHistory()
        {
            if (Dirty)
                XmlHelper<DataSourceConnItem>.EntityToXml(ConnList, file);
            // If EntityToXml throws, this line is not reached and Dirty stays set; otherwise it is
            // cleared whether or not a write took place.
            Dirty = false;
        }

        /// <summary>
        /// 清空所有的连接对象
        /// </summary>
        public void Clear()
        {
            // The list is emptied only in memory; the file keeps the old entries until
            // SaveConnHistory writes the empty list.
            ConnList.Clear();
            Dirty = true;
        }

        /// <summary>
        /// 根据服务器名，获得一个数据源，如果没有找到，则返回null
        /// </summary>
        /// <param name="_servename"></param>
        /// <returns></returns>
        public DataSourceConnItem GetSqlConnByServer(string _servename)
        {
            // Matches on Server alone, whatever the Type, and returns the first match, which is
            // the one added most recently.
            DataSourceConnItem _msconn = null;
            foreach (DataSourceConnItem dsconn in ConnList)
            {
                if (dsconn.Server.Equals(_servename))
                {
                    _msconn = dsconn;
                    break;
                }
            }
            return _msconn;
        }

        /// <summary>
        /// 根据Excel文件名，获得一个Excel数据源，如果没有找到，则返回null
        /// </summary>
        /// <param name="_filename"></param>
        /// <returns></returns>
        public DataSourceConnItem GetExcelConnByExcFileName(string _filename)
        {
            // Matches on the Excel file name alone, compared by exact, case-sensitive string
            // equality; the first match is returned.
            DataSourceConnItem _msconn = null;
            foreach (DataSourceConnItem dsconn in ConnList)
            {
                if (dsconn.Excel.Equals(_filename))
                {
                    _msconn = dsconn;
                    break;
                }
            }
            return _msconn;
        }

        /// <summary>
        /// 从配置文件读取连接历史
        /// </summary>
        /// <returns></returns>
        public List<DataSourceConnItem> GetConnHistoryList()
        {
            // A null result from XmlFileToEntityList becomes an empty list, so a missing history
            // acts as no history.
            List<DataSourceConnItem> result = (List<DataSourceConnItem>)XmlHelper<DataSourceConnItem>.XmlFileToEntityList(file);
            if (result == null)
                result = new List<DataSourceConnItem>();
            return result;
        }

        public BaseDataConnection GetConnection(DataSourceConnItem item)
        {
            return GetConnection(item.Type);
        }

        public BaseDataConnection GetConnection(String type)
        {
            BaseDataConnection conn = null;
            // Only SqlServer, ExcelFile and Access get their own connection classes. Every other
            // type, including Orcale, DBFFile, TextFile and an empty string, falls to
            // GenDataConnection.
            switch (type)
            {
                case SqlServer:
                    conn = new SqlDataConnection();
                    break;
                case ExcelFile:
                    conn = new NPoiExcelDataConnection();
                    break;
                case Access:
                    conn = new AccessDataConnection();
                    break;
                default:
                    conn = new GenDataConnection();
                    break;
            }
            return conn;
        }
    }
}
