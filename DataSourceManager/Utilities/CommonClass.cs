/*
 * Turns Excel workbooks into ADO.NET tables and reads a workbook's sheet names. ExcelToDataTable
 * reads the first sheet of a binary .xls file through NPOI into letter-named columns and adds each
 * row it finds. GetDataSet reads one sheet or all sheets of an .xls or .xlsx workbook into a
 * DataSet, takes each sheet's first row as column names and converts cells through
 * GetValueTypeForXLS. GetExcelFirstTableName asks an OLE DB provider for the workbook's table list
 * instead. The methods share no state, and each opens and closes its own file or connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.Data.SqlClient;

namespace DataSourceManager.Utilities
{
    public class CommonClass
    {
        /// <summary>
        /// 读取XLS文件
        /// </summary>
        /// <param name="filename">XLS文件名</param>
        /// <returns>null</returns>
        public static Array ReadXls(string filename, int index)
        {
            return null;
        }

        /// <summary>
        /// Reads through HSSFWorkbook alone, so the file must be a binary .xls workbook. The row
        /// enumerator yields only rows that exist, so gaps between rows vanish from the table
        /// instead of becoming empty rows.
        /// </summary>
        public static DataTable ExcelToDataTable(string filePath)
        {
            DataTable dt = new DataTable();
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                HSSFWorkbook hssfworkbook = new HSSFWorkbook(fs);
                ISheet sheet = hssfworkbook.GetSheetAt(0);

                // Five columns named A to E are made, and a row with more cells adds the next
                // letters.
                for (int i = 0; i < 5; i++)
                {
                    dt.Columns.Add(((char)('A' + i)).ToString());
                }
                //while循环读取每一行数据　　
                System.Collections.IEnumerator rows = sheet.GetRowEnumerator();
                while (rows.MoveNext())
                {
                    HSSFRow row = (HSSFRow)rows.Current;//创建一个DataRow 接收每一行数据
                    // LastCellNum is one past the last cell index. A row whose last cell is in
                    // column G (index 6) has LastCellNum 7, which adds columns F and G to the
                    // first five.
                    for (int i = dt.Columns.Count; i < row.LastCellNum; i++)
                    {
                        dt.Columns.Add(((char)('A' + i)).ToString());
                    }
                    DataRow dr = dt.NewRow();
                    for (int i = 0; i < row.LastCellNum; i++)
                    {

                        ICell cell = row.GetCell(i);
                        if (cell == null)
                        {
                            dr[i] = null;
                        }
                        else
                        {
                            switch (cell.CellType)
                            {
                                case CellType.Blank:
                                    dr[i] = "[null]";
                                    break;
                                case CellType.Boolean:
                                    dr[i] = cell.BooleanCellValue;
                                    break;
                                case CellType.Numeric:
                                    // Numeric cells are stored as the text that ICell.ToString
                                    // gives, not as a double.
                                    dr[i] = cell.ToString();
                                    break;
                                case CellType.String:
                                    dr[i] = cell.StringCellValue;
                                    break;
                                case CellType.Error:
                                    dr[i] = cell.ErrorCellValue;
                                    break;
                                case CellType.Formula:
                                    // A formula whose cached result is text makes NumericCellValue
                                    // throw, and the catch then reads the text result instead; the
                                    // formula itself is not stored.
                                    try
                                    {
                                        dr[i] = cell.NumericCellValue;
                                    }
                                    catch
                                    {
                                        dr[i] = cell.StringCellValue;
                                    }
                                    break;
                                default:
                                    dr[i] = "=" + cell.CellFormula;
                                    break;
                            } 
                        }
                    }
                    dt.Rows.Add(dr);//dr添加到DataTable中
                }
            }
            return dt;
        }

        /// <summary>
        /// sheetIndex picks one sheet by zero-based position, and null reads every sheet into its
        /// own DataTable in workbook order. An index past the last sheet gives an empty DataSet.
        /// </summary>
        public static DataSet GetDataSet(string filePath, int? sheetIndex = null)
        {

            DataSet ds = new DataSet();
            IWorkbook workbook;
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                // Only the last character decides the reader. "book.xls" is read as .xls, and
                // "book.xlsx" is tried as .xlsx first. "book.XLS" ends in 'S', so it takes the
                // second path and reaches HSSF through the fallback.
                if (filePath.Last() == 's')
                {
                    try
                    {
                        workbook = new HSSFWorkbook(fileStream);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                else
                {
                    try
                    {
                        workbook = new XSSFWorkbook(fileStream);
                    }
                    catch
                    {
                        // The failed XSSF attempt has moved the stream, but the HSSF reader goes
                        // back to its start itself.
                        workbook = new HSSFWorkbook(fileStream);
                    }
                }
            }

            for (int s = 0; s < workbook.NumberOfSheets; s++)
            {
                //指定加载第几个Sheet 支持Null加载所有Sheet
                if (sheetIndex != null && sheetIndex != s)
                {
                    continue;
                }
                DataTable data = new DataTable();
                ISheet sheet = workbook.GetSheetAt(s);
                // The first existing row is the header, and its cell count fixes the columns for
                // the whole sheet. An empty sheet has no header and gives an empty table.
                IRow cellHead = sheet.GetRow(sheet.FirstRowNum);
                // cellFlag records each header position from 0 to LastCellNum-1. Each data row
                // then fills exactly the header's columns by the same index, and cells to the
                // right of the header are dropped.
                List<int> cellFlag = new List<int>();
                for (int j = 0; cellHead != null && j < cellHead.LastCellNum; j++)
                {
                    object obj = GetValueTypeForXLS(cellHead.GetCell(j));
                    // A missing, blank or empty header cell becomes "Columns" plus its index; for
                    // example, an empty third header gives "Columns2".
                    if (obj == null || obj.ToString() == string.Empty)
                    {
                        obj = "Columns" + j.ToString();
                    }
                    // A name that an earlier column already has, from an equal header or a
                    // placeholder, is left to DataTable, which names the column Column1, Column2
                    // and so on.
                    data.Columns.Add(data.Columns.Cast<DataColumn>().Any(c => c.ColumnName == obj.ToString()) ? new DataColumn() : new DataColumn(obj.ToString()));
                    cellFlag.Add(j);
                }
                var rows = sheet.GetEnumerator();
                while (rows.MoveNext())
                {
                    IRow row = (IRow)rows.Current;
                    // Skips the header row itself, which was already used for the column names.
                    if (row.RowNum < (sheet.FirstRowNum + 1))
                        continue;
                    DataRow dataRow = data.NewRow();
                    bool hasValue = false;
                    foreach (int j in cellFlag)
                    {
                        // Each header position is read from the data row at the same index; a
                        // missing or blank cell yields null.
                        dataRow[j] = GetValueTypeForXLS(row.GetCell(j));
                        // A row is kept once any cell has non-empty text. Rows whose cells are all
                        // missing, blank or empty strings are dropped instead of being added as
                        // empty DataRows.
                        if (dataRow[j] != null && dataRow[j].ToString() != string.Empty)
                        {
                            hasValue = true;
                        }
                    }
                    if (hasValue)
                    {
                        data.Rows.Add(dataRow);
                    }
                }
                ds.Tables.Add(data);
            }
            return ds;
        }
        /// <summary>
        /// Maps one cell to a plain value: null for a missing or blank cell, and the bool, double
        /// or string value by type. Error cells give their error code. Formulas, and any type not
        /// listed, give the formula text with a leading "=", e.g. "=SUM(A1:A3)", never the computed
        /// result. Date cells are numeric, so they arrive as raw serial numbers.
        /// </summary>
        private static object GetValueTypeForXLS(ICell cell)
        {
            if (cell == null)
                return null;
            switch (cell.CellType)
            {
                case CellType.Blank: //空数据类型 这里类型注意一下，不同版本NPOI大小写可能不一样,有的版本是Blank
                    return null;
                case CellType.Boolean: //bool类型
                    return cell.BooleanCellValue;
                case CellType.Numeric: //数字类型
                    return cell.NumericCellValue;
                case CellType.String: //文本类型
                    return cell.StringCellValue;
                case CellType.Error: //错误类型
                    return cell.ErrorCellValue;
                case CellType.Formula: //公式型
                default:
                    return "=" + cell.CellFormula;
            }

        }

        /// <summary>
        /// Returns null when the file does not exist. The Jet 4.0 provider is tried first; any
        /// failure there leads to a retry with ACE 12.0. A failure in the retry propagates to the
        /// caller.
        /// </summary>
        public static string GetExcelFirstTableName(string excelFileName)
        {
            String firstTableName = null;

            if (File.Exists(excelFileName))
            {
                try
                {
                    using (OleDbConnection objConn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=\"Excel 8.0\";" + "Data Source=" + excelFileName))
                    {
                        // Column index 2 of the OleDbSchemaGuid.Tables schema is TABLE_NAME, and
                        // row 0 is whichever table the provider lists first.
                        objConn.Open();
                        //创建一个包含xls中所有工作表的DataTable
                        DataTable dtSheetName = objConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                        //存储表名
                        firstTableName = dtSheetName.Rows[0][2].ToString().Trim();
                    }
                }
                catch
                {
                    using (OleDbConnection objConn = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + excelFileName + ";Extended Properties='Excel 12.0;HDR=YES;IMEX=1'"))
                    {
                        objConn.Open();
                        //创建一个包含xls中所有工作表的DataTable
                        DataTable dtSheetName = objConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                        //存储表名
                        firstTableName = dtSheetName.Rows[0][2].ToString().Trim();
                    }
                }
            }
            if (firstTableName == null)
                return null;
            // A name with spaces or other special characters comes quoted, e.g. 'My Sheet$', with
            // any quote inside it doubled.
            if (firstTableName.StartsWith("'"))
                firstTableName = firstTableName.Substring(1, firstTableName.Length - 2).Replace("''", "'");
            // Drops the last character, the '$' that marks a worksheet. "Sheet1$" gives "Sheet1",
            // and "'My Sheet$'" becomes "My Sheet$" above and "My Sheet" here.
            return firstTableName.Substring(0, firstTableName.Length - 1);
        }
    }
}
