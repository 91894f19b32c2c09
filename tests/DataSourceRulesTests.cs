/*
 * Unit tests of the data-source rules: how ConnectionHistory orders, caps and selects items; how
 * items name themselves; how sources behave on missing files or unsupported types; and what
 * Preview and CommonClass read from workbooks the tests write with NPOI. Each test gets its own
 * temporary folder, made in the constructor and removed in Dispose. The history tests use a fresh
 * ConnectionHistory rather than the shared instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DataSourceManager.Models;
using DataSourceManager.Utilities;
using DataSourceManager.XML;
using NorviTra.Hepler;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace LabelBackend.Tests
{
    /// <summary>
    /// The history's rules, Preview's print data and CommonClass's readers.
    /// </summary>
    public class DataSourceRulesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test has its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public DataSourceRulesTests()
        {
            TestHost.Prepare();
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Recursive, so the workbooks a test wrote go with the folder.
            Directory.Delete(dir, true);
        }

        private static ConnectionHistory EmptyHistory()
        {
            ConnectionHistory history = new ConnectionHistory();
            // Cleared so the list starts empty, whatever the constructor loaded.
            history.Clear();
            return history;
        }

        private static DataSourceConnItem Sql(string server)
        {
            // Items differ only by server, so their names differ only in that part.
            return new DataSourceConnItem { Type = ConnectionHistory.SqlServer, Server = server, DatabaseName = "labels" };
        }

        [Fact]
        public void HistoryMovesARepeatedSourceToTheFrontAndKeepsTwenty()
        {
            ConnectionHistory history = EmptyHistory();
            history.AddItem(Sql("one"));
            history.AddItem(Sql("two"));
            DataSourceConnItem again = Sql("one");
            // Adding an equal source again puts the new object first and drops the old one, so the
            // list is one, two rather than one, two, one.
            history.AddItem(again);
            Assert.Equal(new[] { "one", "two" }, history.ConnList.Select(i => i.Server));
            Assert.Same(again, history.ConnList[0]);

            // Twenty more items make 22, and the cap keeps the 20 newest: s19 first, s0 last, with
            // one and two dropped.
            for (int i = 0; i < 20; i++)
                history.AddItem(Sql("s" + i));
            Assert.Equal(20, history.ConnList.Count);
            Assert.Equal("s19", history.ConnList[0].Server);
            Assert.Equal("s0", history.ConnList[19].Server);
        }

        [Fact]
        public void GetLastConnPrefersTheSelectedItemThenTheNewest()
        {
            ConnectionHistory history = EmptyHistory();
            // An empty history gives null.
            Assert.Null(history.GetLastConn());
            DataSourceConnItem first = Sql("a");
            first.IsSelected = true;
            history.AddItem(first);
            history.AddItem(Sql("b"));
            // b was added later and sits first, yet the selected a wins.
            Assert.Same(first, history.GetLastConn());
            first.IsSelected = false;
            // With nothing selected, the first item, the newest, is returned.
            Assert.Equal("b", history.GetLastConn().Server);
        }

        [Fact]
        public void GetNameDependsOnTheType()
        {
            // A SQL item is named type_server_database.
            Assert.Equal("SqlServer_db1_labels", Sql("db1").GetName());
            Assert.Equal("ExcelFile_parts", new DataSourceConnItem { Type = ConnectionHistory.ExcelFile, Excel = "/data/parts.xlsx" }.GetName());
            // An Excel item adds the file name without extension; an Access item gets only the
            // type and an underscore, even with a path set.
            Assert.Equal("Access_", new DataSourceConnItem { Type = ConnectionHistory.Access, Excel = "/data/parts.mdb" }.GetName());
        }

        [Fact]
        public void AMissingFileIsNoSourceAndNoHistory()
        {
            string missing = Path.Combine(dir, "missing.xlsx");
            NPoiExcelDataConnection conn = new NPoiExcelDataConnection();
            // A missing file returns false rather than throwing, and leaves the source
            // unconnected.
            Assert.False(conn.Connection(new DataSourceConnItem { Type = ConnectionHistory.ExcelFile, Excel = missing }));
            Assert.False(conn.IsConnected());
            // Preview reads by path and throws when the file is absent.
            Assert.Throws<FileNotFoundException>(() => Preview.GetSheetDataFrom(missing, "Parts"));
            Assert.Null(XmlHelper<DataSourceConnItem>.XmlFileToEntityList(missing));
        }

        [Fact]
        public void OtherSourceTypesDoNotConnect()
        {
            // A DBF source is given a GenDataConnection, whose Connection returns false.
            BaseDataConnection conn = ConnectionHistory.GetInstance().GetConnection(ConnectionHistory.DBFFile);
            Assert.IsType<GenDataConnection>(conn);
            Assert.False(conn.Connection(new DataSourceConnItem { Type = ConnectionHistory.DBFFile }));
        }

        [Fact]
        public void PrintDataCountsInTheSixNumberSystems()
        {
            // Builds the argument array with the number system at index 1, prefix P, the start
            // value at index 3 and the width at index 7; each case expects every value twice, then
            // the next value twice.
            Func<string, string, string, List<object>> codes = (system, start, length) =>
                Preview.GetPrintData(new[] { "0", system, "P", start, "1", "2", "4", length });
            // Decimal: 9 padded to three digits is 009, then 010.
            Assert.Equal(new object[] { "P009", "P009", "P010", "P010" }, codes("0", "9", "3"));
            // Binary: 5 is 101, padded to 0101, then 6 is 0110.
            Assert.Equal(new object[] { "P0101", "P0101", "P0110", "P0110" }, codes("1", "5", "4"));
            // Lowercase hex: 255 is ff, then 256 is 100, longer than the width and not cut.
            Assert.Equal(new object[] { "Pff", "Pff", "P100", "P100" }, codes("2", "255", "2"));
            // Letters A to Z for 1 to 26: 26 is Z, padded to 0Z, then 27 is AA.
            Assert.Equal(new object[] { "P0Z", "P0Z", "PAA", "PAA" }, codes("3", "26", "2"));
            Assert.Equal(new object[] { "Pz", "Pz", "Paa", "Paa" }, codes("4", "26", "1"));
            // Base 36 with digits and uppercase letters: 35 is Z, then 36 is 10.
            Assert.Equal(new object[] { "PZ", "PZ", "P10", "P10" }, codes("5", "35", "1"));
        }

        [Fact]
        public void PrintDataReadsOneColumnOfASheet()
        {
            string book = Path.Combine(dir, "parts.xlsx");
            FrmSelectTests.WriteBook(book, 2);
            // With 1 first, the arguments name the column, the file and the sheet, and the result
            // is that column's values in row order.
            Assert.Equal(new object[] { "Part 1", "Part 2" }, Preview.GetPrintData(new[] { "1", "Name", "", book, "", "Parts" }));

            // A header that starts in column B gives the columns from B on; a cell left of it is skipped.
            string offset = Path.Combine(dir, "offset.xls");
            IWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Offset");
            // Headers and two data rows, written from column B on.
            string[][] cells = { new[] { "Code", "Name" }, new[] { "K-1", "Key" }, new[] { "K-2", "Lock" } };
            for (int i = 0; i < cells.Length; i++)
                for (int j = 0; j < 2; j++)
                    (sheet.GetRow(i) ?? sheet.CreateRow(i)).CreateCell(j + 1).SetCellValue(cells[i][j]);
            // A cell in column A, left of the header, which the expected table leaves out.
            sheet.GetRow(1).CreateCell(0).SetCellValue("note");
            // A repeated header gets a name of its own, and an empty sheet gives an empty table.
            sheet.GetRow(0).CreateCell(3).SetCellValue("Code");
            workbook.CreateSheet("Empty");
            using (FileStream fs = File.Create(offset))
                workbook.Write(fs);
            DataTable table = Preview.GetSheetDataFrom(offset, "Offset");
            // The repeated header becomes Column1.
            Assert.Equal(new[] { "Code", "Name", "Column1" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // Data rows have no cell in column D, so the third value reads as DBNull.
            Assert.Equal(new object[] { "K-1", "Key", DBNull.Value, "K-2", "Lock", DBNull.Value }, table.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray));
            // A sheet with no rows gives a table with no rows.
            Assert.Empty(Preview.GetSheetDataFrom(offset, "Empty").Rows);
        }

        [Fact]
        public void CommonClassReadsXlsRowsAndWorkbookSheets()
        {
            string xls = Path.Combine(dir, "parts.xls");
            IWorkbook workbook = new HSSFWorkbook();
            IRow header = workbook.CreateSheet("Parts").CreateRow(0);
            header.CreateCell(0).SetCellValue("Code");
            header.CreateCell(1).SetCellValue("Qty");
            header.CreateCell(2).SetCellValue("Code");
            IRow row = workbook.GetSheet("Parts").CreateRow(1);
            row.CreateCell(0).SetCellValue("A1");
            row.CreateCell(1).SetCellValue(5);
            // An explicitly blank cell, unlike the never-created cells in columns D and E.
            row.CreateCell(2).SetCellType(CellType.Blank);
            // Column F is the widest cell of any row, so the table gets columns A to F.
            row.CreateCell(5).SetCellValue("x");
            workbook.CreateSheet("Stock").CreateRow(0).CreateCell(0).SetCellValue("Qty");
            workbook.CreateSheet("Empty");
            using (FileStream fs = File.Create(xls))
                workbook.Write(fs);

            // A row of six cells adds column F.
            DataTable rows = CommonClass.ExcelToDataTable(xls);
            // Columns are lettered by position, and the header row stays as data row 0.
            Assert.Equal(new[] { "A", "B", "C", "D", "E", "F" }, rows.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { "Code", "Qty", "Code", DBNull.Value, DBNull.Value, DBNull.Value }, rows.Rows[0].ItemArray);
            // The number 5 reads as the string "5", the blank cell as "[null]", and cells never
            // created as DBNull.
            Assert.Equal(new object[] { "A1", "5", "[null]", DBNull.Value, DBNull.Value, "x" }, rows.Rows[1].ItemArray);

            // A repeated header gets a name of its own, and an empty sheet an empty table.
            DataSet all = CommonClass.GetDataSet(xls);
            // Every sheet becomes a table, the empty one included.
            Assert.Equal(3, all.Tables.Count);
            // Here the first row gives the names, with the repeated Code becoming Column1.
            Assert.Equal(new[] { "Code", "Qty", "Column1" }, all.Tables[0].Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal("5", all.Tables[0].Rows[0]["Qty"]);
            // The empty sheet's table has no columns at all.
            Assert.Empty(all.Tables[2].Columns);
            // With an index, only that sheet, Stock, is read.
            DataSet stock = CommonClass.GetDataSet(xls, 1);
            Assert.Equal("Qty", stock.Tables.Cast<DataTable>().Single().Columns[0].ColumnName);
        }
    }
}
