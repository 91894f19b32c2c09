/*
 * Holds one remembered data-source connection: its type, its server or Excel file, the database,
 * table, login and query settings, a selection flag and a creation date. ConnectionHistory keeps
 * these items in its list and file, matches them by Type, Server and Excel, and labels them
 * through GetName.
 */
using System;

namespace DataSourceManager.XML
{
    public class DataSourceConnItem
    {
        /// <summary>
        /// Every string except ColumnName starts as "", so the Equals comparisons in
        /// ConnectionHistory do not meet null on new items; ColumnName stays null.
        /// </summary>
        public DataSourceConnItem()
        {
            Type = "";
            Server = "";

            Excel = "";
            DatabaseName = "";
            TableName = "";

            UserName = "";
            Password = "";

            Condition = "";
            OrderBy = "";
            IsSelected = false;
            // Stored as text in the current culture's short date form, not as a DateTime.
            CreateDateTime = System.DateTime.Now.ToShortDateString();  //每个项目保存的是当前的日期
        }

        /// <summary>
        /// 数据库类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Excel文件名
        /// </summary>
        public string Excel { get; set; }

        /// <summary>
        /// 服务器名称
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// 数据库名称
        /// </summary>
        public string DatabaseName { get; set; }

        /// <summary>
        /// 列名
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// 登录服务器的用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 登录服务器的密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 窗口登陆模式
        /// </summary>
        public bool IsWinLogin { get; set; }

        /// <summary>
        /// 表名
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 查询条件
        /// </summary>
        public string Condition { get; set; }

        /// <summary>
        /// 排序条件
        /// </summary>
        public string OrderBy { get; set; }

        /// <summary>
        /// 连接创建的时间
        /// </summary>
        public string CreateDateTime { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// 属性赋值
        /// </summary>
        /// <param name="_item"></param>
        public void AttributeCopy(DataSourceConnItem _item)
        {
            // Copies the settings but not Type, Server or Excel, which identify the connection,
            // and not ColumnName or IsSelected.
            DatabaseName = _item.DatabaseName;
            TableName = _item.TableName;
            UserName = _item.UserName;
            Password = _item.Password;
            IsWinLogin = _item.IsWinLogin;
            CreateDateTime = _item.CreateDateTime;
            Condition = _item.Condition;
            OrderBy = _item.OrderBy;
        }

        /// <summary>
        /// Resets everything except ColumnName and IsSelected. Unlike the constructor, it sets
        /// CreateDateTime to "".
        /// </summary>
        public void clear()
        {
            Type = "";
            Server = "";
            DatabaseName = "";
            IsWinLogin = false;
            Excel = "";
            UserName = "";
            Password = "";
            Condition = "";
            OrderBy = "";
            TableName = "";
            CreateDateTime = "";
        }

        /// <summary>
        /// 获得连接依据类型和文件名组成的字符串
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            // SqlServer on server "srv" with database "db" gives "SqlServer_srv_db", and an
            // ExcelFile item for "C:\data\report.xlsx" gives "ExcelFile_report". Any other type
            // gives just the type followed by "_".
            string result = Type + "_";
            switch (Type)
            {
                case ConnectionHistory.SqlServer:
                    result += Server + "_" + DatabaseName;
                    break;
                case "ID":
                    break;
                case ConnectionHistory.ExcelFile:
                    result += System.IO.Path.GetFileNameWithoutExtension(Excel);
                    break;
                case "..":
                    break;
            }
            return result;
        }
    }
}
