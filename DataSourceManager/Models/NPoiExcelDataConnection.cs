/*
 * Opens an Excel workbook named by a connection item and exposes its sheets as tables. Connection
 * must succeed first: it keeps the item and loads the workbook through NPOI's WorkbookFactory,
 * after which IsConnected reports true. GetTables lists sheet names from that loaded workbook,
 * while GetData reads a sheet's rows by file path through Preview.
 */
using System;
using System.Data;
using System.IO;
using NPOI.SS.UserModel;
using DataSourceManager.XML;
using NorviTra.Hepler;

namespace DataSourceManager.Models
{
    /// <summary>
    /// Reads the item's Excel file, .xls or .xlsx, with NPOI; its sheets are the tables.
    /// </summary>
    public class NPoiExcelDataConnection : BaseDataConnection
    {
        private IWorkbook workbook = null;

        public override bool Connection(DataSourceConnItem item)
        {
            ConnectionItem = item;
            // Cleared first, so a failed reconnect leaves IsConnected false rather than still
            // reporting the previous workbook.
            workbook = null;
            if (!File.Exists(item.Excel))
                return false;
            using (FileStream fs = new FileStream(item.Excel, FileMode.Open, FileAccess.Read))
            {
                workbook = WorkbookFactory.Create(fs);
            }
            return true;
        }

        public override bool IsConnected()
        {
            return workbook != null;
        }

        public override DataTable GetTables()
        {
            DataTable tables = new DataTable();
            tables.Columns.Add("TableName");
            for (int i = 0; i < workbook.NumberOfSheets; i++)
            {
                tables.Rows.Add(workbook.GetSheetName(i));
            }
            return tables;
        }

        public override DataTable GetData(string sheetName)
        {
            return Preview.GetSheetDataFrom(ConnectionItem.Excel, sheetName);
        }
    }
}
