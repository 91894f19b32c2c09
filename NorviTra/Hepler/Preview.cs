/*
 * Produces the list of values to print for one field, described by a string array whose first
 * element picks the source. Mode 0 generates serial codes in decimal, binary, hex, letters or base
 * 36 through ToNumberSystem26 and JinZhiConvert. Mode 1 reads one column from an Excel file, first
 * through NPOI in GetSheetDataFrom and then through the ACE OLE DB provider in GetData, or reads
 * the first column of a SQL Server query. Any other mode yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.SS.Util;
using System.IO;
using System.Data;
using System.Linq.Expressions;
using NPOI.POIFS.FileSystem;
using MultiLingual;

namespace NorviTra.Hepler
{
    public class Preview
    {
        /// <summary>
        /// objValue[0] picks the mode, and the other slots mean different things in each mode.
        /// Numbers that cannot be parsed make the Parse calls throw.
        /// </summary>
        public static List<Object> GetPrintData(string[] objValue)
        {
            List<Object> NameList = new List<Object>();
            switch (int.Parse(objValue[0]))
            {
                #region 系统字段
                case 0:
                    {
                        // In mode 0 the slots hold: [1] number format, [2] prefix, [3] start, [4]
                        // step, [5] how many times each value repeats, [6] total codes and [7]
                        // padded length.
                        int FieldType = int.Parse(objValue[1]);
                        long StartCount = long.Parse(objValue[3]);
                        long Step = long.Parse(objValue[4]);
                        long CodeCount = long.Parse(objValue[6]);
                        int CodeNumber = int.Parse(objValue[5]);
                        int CodeLength = int.Parse(objValue[7]);
                        for (long i = 0; i < CodeCount; i++)
                        {
                            string strTemp = "";
                            // Each value repeats CodeNumber times. With start 1, step 2,
                            // CodeNumber 2, CodeCount 5, length 3 and prefix "A", decimal gives
                            // A001, A001, A003, A003, A005. A CodeNumber of 0 throws
                            // DivideByZeroException.
                            int n = (int)i / CodeNumber;
                            switch (FieldType)
                            {
                                case 0://十进制
                                    strTemp = objValue[2] + (StartCount + Step * n).ToString().PadLeft(CodeLength, '0');
                                    break;
                                case 1://二进制
                                    strTemp = objValue[2] + Convert.ToString(StartCount + Step * n, 2).PadLeft(CodeLength, '0');
                                    break;
                                case 2://十六进制
                                    strTemp = objValue[2] + Convert.ToString(StartCount + Step * n, 16).PadLeft(CodeLength, '0');
                                    break;
                                case 3://大写字母
                                    // The letter forms use bijective base 26, so 1 is A and 27 is
                                    // AA. Padding still uses '0': 3 at length 3 gives "00C", and a
                                    // value of 0 or less pads "" to all zeros.
                                    strTemp = objValue[2] + Preview.ToNumberSystem26((int)(StartCount + Step * n)).ToUpper().PadLeft(CodeLength, '0');
                                    break;
                                case 4://小写字母
                                    strTemp = objValue[2] + Preview.ToNumberSystem26((int)(StartCount + Step * n)).ToLower().PadLeft(CodeLength, '0');
                                    break;
                                case 5://三十六进制
                                    strTemp = objValue[2] + Preview.JinZhiConvert((int)(StartCount + Step * n), 36, "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ").PadLeft(CodeLength, '0');
                                    break;
                            }
                            // A FieldType outside 0 to 5 adds an empty string for each code.
                            NameList.Add(strTemp);
                        }
                    }
                    break;
                #endregion
                #region 外部数据源
                case 1:
                    {
                        // In mode 1 the slots hold: [1] column name, [2] SQL query, [3] file path
                        // or connection string, [5] sheet name.
                        string ConnStr = objValue[3];
                        // Anything with a file extension counts as a file; text without one is
                        // used as a SQL Server connection string.
                        if (IsFile(ConnStr))
                        {
                            if (File.Exists(ConnStr))
                            {
                                DataTable dataTable = new DataTable();
                                // NPOI is tried first; a workbook it cannot read falls back to the
                                // OLE DB reader.
                                try
                                {
                                    dataTable = GetSheetDataFrom(ConnStr, objValue[5]);
                                }
                                catch
                                {
                                    dataTable = GetData(ConnStr, objValue[5]);
                                }
                                // A sheet NPOI does not find by that name is read through the
                                // provider too, which knows names such as [Sheet1$].
                                if (dataTable == null)
                                    dataTable = GetData(ConnStr, objValue[5]);

                                // Only the named column is kept; a missing column makes Field
                                // throw.
                                NameList = dataTable.AsEnumerable().Select(c => c.Field<Object>(objValue[1])).ToList();

                            }
                            else
                            {
                                // A missing file only shows a message, and the method returns the
                                // empty list.
                                MessageBox.Show(PublicLanguage._FileDoesNotExist + ConnStr);
                            }
                        }
                        else
                        {
                            using (SqlConnection con = new SqlConnection(ConnStr))
                            {
                                con.Open();
                                // Only the first column of each result row is kept, converted to
                                // text.
                                SqlCommand cmd = new SqlCommand(objValue[2], con);
                                SqlDataReader dr = cmd.ExecuteReader();
                                while (dr.Read())
                                {
                                    NameList.Add(dr.GetValue(0).ToString());
                                }
                                con.Close();
                            }
                        }
                    }
                    break;
                #endregion
            }
            return NameList;
        }

        /// <summary>
        /// Judged by the extension alone; the file need not exist.
        /// </summary>
        private static bool IsFile(string path)
        {
            return !string.IsNullOrEmpty(Path.GetExtension(path));
        }

        /// <summary>
        /// Returns null when the named sheet is absent, so a caller can try another reader. An
        /// empty name means the first sheet. Cell values are stored as ICell.ToString text.
        /// </summary>
        public static DataTable GetSheetDataFrom(string xlsxFile, string sheetname)
        {

            if (!File.Exists(xlsxFile))
                throw new FileNotFoundException(PublicLanguage._FileDoesNotExist);

            // The whole file is loaded into a MemoryStream first, so the file itself is not kept
            // open while NPOI reads it.
            Stream fs = new MemoryStream(File.ReadAllBytes(xlsxFile));
            IWorkbook wk = null;
            // A path containing ".xlsx", in any case and after its first character, is read as
            // .xlsx. Everything else is given to the .xls reader.
            if (xlsxFile.ToLower().IndexOf(".xlsx") > 0) // 2007版本
                wk = new XSSFWorkbook(fs);
            else   // 2003版本
                wk = new HSSFWorkbook(fs);

            DataTable table = new DataTable();
            ISheet sheet = null;

            if (sheetname.Length == 0)
            {
                sheet = wk.GetSheetAt(0);
            }
            else
            {
                sheet = wk.GetSheet(sheetname);
            }


            if (sheet == null) return null;

            // An empty sheet gives an empty table.
            if (sheet.PhysicalNumberOfRows == 0) return table;

            IRow headerRow = sheet.GetRow(0);
            // The header row fixes the column count; data cells beyond it are ignored. A sheet
            // whose rows start below row 0 throws here.
            int cellCount = headerRow.LastCellNum;
            // With the header in columns B to D, FirstCellNum 1 and LastCellNum 4 give three
            // columns.
            for (int j = headerRow.FirstCellNum; j < cellCount; j++)
            {
                // Header cell text becomes the column name. A blank header, or a name that an
                // earlier column already has, is left to DataTable, which names the column
                // Column1, Column2 and so on.
                string name = Convert.ToString(headerRow.GetCell(j));
                DataColumn column = table.Columns.Cast<DataColumn>().Any(c => c.ColumnName == name) ? new DataColumn() : new DataColumn(name);
                table.Columns.Add(column);
            }

            int rowCount = sheet.LastRowNum;
            // Data starts one row below the sheet's first row and runs through LastRowNum
            // inclusive; missing rows are skipped rather than added empty.
            for (int i = (sheet.FirstRowNum + 1); i <= rowCount; i++)
            {
                IRow row = sheet.GetRow(i);
                if (row == null) continue;  //没有数据的行默认是null　　　　　　　

                DataRow dataRow = table.NewRow();
                // Cells beyond the header's last column are never read, and cells missing within a
                // row stay DBNull.
                for (int j = row.FirstCellNum; j < cellCount; j++)
                {
                    // Cells to the left of the header's first cell have no column and are skipped.
                    // In the B-to-D example, a data cell in C (j = 2) lands in dataRow[1].
                    if (j < headerRow.FirstCellNum) continue;

                    if (row.GetCell(j) == null) continue;
                    // dataRow is indexed from 0 while the header loop began at FirstCellNum, so
                    // each cell is shifted by the header's first column.
                    dataRow[j - headerRow.FirstCellNum] = row.GetCell(j).ToString();
                }
                table.Rows.Add(dataRow);
            }

            fs.Close();
            return table;
        }

        public static DataTable GetData(string fileName, string sheetname)
        {
            // HDR=YES takes the sheet's first row as column names, which the caller's lookup by
            // column name needs. IMEX=1 reads mixed-type columns as text.
            string connStr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + fileName + "; Persist Security Info=False;Extended Properties='Excel 12.0;HDR=YES;IMEX=1'";
            DataTable dt = new DataTable();
            using (OleDbConnection conn = new OleDbConnection(connStr))
            {
                // The sheet name goes into the SQL exactly as given, so it must already be a valid
                // table reference.
                string strExcel = "select * from " + sheetname;
                OleDbDataAdapter adapter = new OleDbDataAdapter(strExcel, conn);
                // Fill opens the closed connection itself and closes it again afterwards.
                adapter.Fill(dt);
            }
            return dt;
        }

        #region 进制转换
        /// <summary>
        /// 正整数Int转换成26位字母编号system
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static string ToNumberSystem26(int n)
        {
            // Bijective base 26 with A for 1 and Z for 26. For 28, m=2 gives 'B' and
            // n=(28-2)/26=1; then m=1 gives 'A', so the result is "AB". Input of zero or less
            // gives "".
            string s = string.Empty;
            while (n > 0)
            {
                int m = n % 26;
                // Treating a remainder of 0 as 26 is what makes Z a digit. For 26, m becomes 26
                // ('Z') and n becomes 0, so the result is "Z".
                if (m == 0) m = 26;
                s = ((char)(m + 64)) + s;
                n = (n - m) / 26;
            }
            return s;
        }
        /// <summary>
        /// 进制转换
        /// </summary>
        /// <param name="Val">要转换的数值</param>
        /// <param name="TargetRadix">目标数制基数</param>
        /// <param name="BaseChar">数制基数的可选数值表</param>
        /// <returns></returns>
        public static string JinZhiConvert(int Val, int TargetRadix = 0, string BaseChar = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ")
        {
            if (TargetRadix == 0 && BaseChar.Length == 0)
                return ("长度与基数不能同时为零");
            // A radix of 0 or less takes the length of BaseChar, which is 36 for the default
            // table. Val must be non-negative and the radix no larger than BaseChar's length,
            // because m indexes BaseChar.
            if (TargetRadix <= 0)
                TargetRadix = BaseChar.Length;
            List<string> arrRs = new List<string>();
            // The do-while always emits at least one digit, so 0 gives "0". For 71 in base 36, the
            // digits are 35 ('Z') and then 1 ('1'), reversed to "1Z".
            do
            {
                int m = Val % TargetRadix;
                arrRs.Add(BaseChar[m].ToString());
                // Math.Floor on the decimal quotient gives the same result as integer division for
                // non-negative values.
                Val = Convert.ToInt32(Math.Floor((decimal)Val / TargetRadix));
            } while (Val > 0);
            arrRs.Reverse();
            return string.Join("", arrRs.ToArray());
        }
        #endregion
    }
}
