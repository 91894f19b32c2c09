/*
 * UI tests of the FrmSelect data-source dialog. Each test writes a workbook, seeds the shared
 * ConnectionHistory and saves it, shows the form without blocking, then waits on the status label
 * or the grid, since the form loads its data in the background. Controls are reached by name, and
 * the new-source dialog FrmDsconn is driven through OnDialog. Every shown form is closed in
 * Dispose before the temporary folder is deleted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataSourceManager.UI;
using DataSourceManager.XML;
using MultiLingual;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;
using static LabelBackend.Tests.UiTestHelper;

namespace LabelBackend.Tests
{
    /// <summary>
    /// The data-source dialog on an Excel workbook of two sheets, Parts and Stock.
    /// </summary>
    public class FrmSelectTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string book;
        /// <summary>
        /// Every shown form is kept here so that Dispose can close it, even after a failed
        /// assertion.
        /// </summary>
        private readonly List<Form> forms = new List<Form>();

        public FrmSelectTests()
        {
            TestHost.Prepare();
            Directory.CreateDirectory(dir);
            book = Path.Combine(dir, "parts.xlsx");
            WriteBook(book, 2);
            PublicLanguage.GetXMLValue("en-US");
        }

        public void Dispose()
        {
            // The forms are closed first, then the folder holding the workbook is removed.
            foreach (Form form in forms)
                form.Close();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Parts holds Code and Name with the given number of rows; Stock holds one row.
        /// </summary>
        internal static void WriteBook(string file, int parts)
        {
            IWorkbook workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Parts");
            sheet.CreateRow(0).CreateCell(0).SetCellValue("Code");
            sheet.GetRow(0).CreateCell(1).SetCellValue("Name");
            for (int i = 1; i <= parts; i++)
            {
                sheet.CreateRow(i).CreateCell(0).SetCellValue("A" + i);
                sheet.GetRow(i).CreateCell(1).SetCellValue("Part " + i);
            }
            ISheet stock = workbook.CreateSheet("Stock");
            stock.CreateRow(0).CreateCell(0).SetCellValue("Qty");
            // A numeric cell, which the tests expect to show in the grid as the string "5".
            stock.CreateRow(1).CreateCell(0).SetCellValue(5);
            using (FileStream fs = File.Create(file))
                workbook.Write(fs);
        }

        private DataSourceConnItem ExcelItem(string table, bool selected)
        {
            // TableName is the table the dialog shows on restore; selected marks the item it
            // restores.
            return new DataSourceConnItem { Type = ConnectionHistory.ExcelFile, Excel = book, TableName = table, IsSelected = selected };
        }

        private static DataSourceConnItem TextItem()
        {
            // A text source whose file the tests never write; the tests expect it to end in the
            // connection-failed status _DSCF.
            return new DataSourceConnItem { Type = ConnectionHistory.TextFile, Excel = "notes.txt" };
        }

        /// <summary>
        /// Saves the items as the history, in this order, and opens the dialog on it.
        /// </summary>
        private FrmSelect Open(params DataSourceConnItem[] items)
        {
            ConnectionHistory history = ConnectionHistory.GetInstance();
            history.Clear();
            // AddItem puts each new item first, so adding in reverse leaves the given order:
            // Open(a, b) adds b, then a, and yields a, b.
            for (int i = items.Length - 1; i >= 0; i--)
                history.AddItem(items[i]);
            // Saved so that the dialog, opened next, loads exactly this history.
            history.SaveConnHistory();
            return Show();
        }

        private FrmSelect Show()
        {
            FrmSelect form = new FrmSelect();
            forms.Add(form);
            // Show rather than ShowDialog, so the test keeps running while the form stays open.
            form.Show();
            return form;
        }

        private static DataTable Grid(Form form)
        {
            // The grid's bound table, which is null until data has loaded.
            return (DataTable)Find<DataGridView>(form, "DgvTableContain").DataSource;
        }

        [Fact]
        public void OpeningRestoresTheLastSourceAndShowsItsSavedTable()
        {
            // The Excel item is second but selected, so it is restored with its saved table,
            // Stock.
            FrmSelect form = Open(TextItem(), ExcelItem("Stock", true));
            WaitForStatus(form, PublicLanguage._DataQueryQuccessful);

            TreeView tree = Find<TreeView>(form, "tvConnectionItem");
            // Node texts are the items' GetName values, in history order.
            Assert.Equal(new[] { "TextFile_", "ExcelFile_parts" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Same(tree.Nodes[1], tree.SelectedNode);
            ComboBox cboTable = Find<ComboBox>(form, "cboTable");
            Assert.Equal(new object[] { "Parts", "Stock" }, cboTable.Items.Cast<object>());
            Assert.Equal("Stock", cboTable.Text);
            // Stock has one data row, and its numeric cell reads as "5".
            Assert.Equal("5", Grid(form).Rows.Cast<DataRow>().Single()["Qty"]);
            Assert.Contains(book, Find<Label>(form, "lblDataSource").Text);
        }

        [Fact]
        public void PickingATableShowsItsRowsAndReQueryReadsThemAgain()
        {
            FrmSelect form = Open(ExcelItem("Stock", true));
            WaitForStatus(form, PublicLanguage._DataQueryQuccessful);

            ComboBox cboTable = Find<ComboBox>(form, "cboTable");
            cboTable.SelectedIndex = 0;
            // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so the
            // protected raiser is invoked by reflection, as a user pick would do.
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cboTable, new object[] { EventArgs.Empty });
            WaitFor(() => Grid(form) != null && Grid(form).Columns.Contains("Name"));
            Assert.Equal(2, Grid(form).Rows.Count);

            // The file is rewritten with three Parts rows; ReQuery must read it again, not reuse
            // the earlier rows.
            WriteBook(book, 3);
            Find<Button>(form, "BtnReQuery").PerformClick();
            WaitFor(() => Grid(form) != null && Grid(form).Rows.Count == 3);
            // ReQuery keeps the table that was picked.
            Assert.Equal("Parts", cboTable.Text);
        }

        [Fact]
        public void ASourceAddedOnReconnectComesFirstSelectedAndShown()
        {
            FrmSelect form = Open(TextItem());
            WaitForStatus(form, PublicLanguage._DSCF);

            // The action is registered before the click that opens FrmDsconn from BtnReConn.
            OnDialog<FrmDsconn>(dialog =>
            {
                Find<ComboBox>(dialog, "cboType").SelectedItem = ConnectionHistory.ExcelFile;
                Find<TextBox>(dialog, "txtFile").Text = book;
                Find<Button>(dialog, "btnOK").PerformClick();
            });
            Find<Button>(form, "BtnReConn").PerformClick();
            WaitForStatus(form, PublicLanguage._DataQueryQuccessful);

            TreeView tree = Find<TreeView>(form, "tvConnectionItem");
            // The new source comes first, and it is selected.
            Assert.Equal(new[] { "ExcelFile_parts", "TextFile_" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Same(tree.Nodes[0], tree.SelectedNode);
            // It has no saved table, so the first sheet, Parts, is shown.
            Assert.Equal("Parts", Find<ComboBox>(form, "cboTable").Text);
            Assert.Equal(2, Grid(form).Rows.Count);
        }

        [Fact]
        public void CancellingTheNewSourceDialogChangesNothing()
        {
            FrmSelect form = Open(TextItem());
            WaitForStatus(form, PublicLanguage._DSCF);

            OnDialog<FrmDsconn>(dialog =>
            {
                Find<TextBox>(dialog, "txtServer").Text = "elsewhere";
                // Cancel ignores the typed server, so the history keeps only the text source.
                Find<Button>(dialog, "btnCancel").PerformClick();
            });
            Find<Button>(form, "BtnReConn").PerformClick();

            // Both the tree and the saved history still hold just the text source.
            Assert.Single(Find<TreeView>(form, "tvConnectionItem").Nodes);
            Assert.Equal(new[] { "TextFile_" }, ConnectionHistory.GetInstance().GetConnHistoryList().Select(i => i.GetName()));
        }

        [Fact]
        public void CancelSelectionEmptiesTheDialogAndTheHistory()
        {
            FrmSelect form = Open(ExcelItem("Parts", true));
            WaitForStatus(form, PublicLanguage._DataQueryQuccessful);

            // Cancel selection clears the tree, the table list, the grid and the stored history,
            // and sets the status to _CTCDS.
            Find<Button>(form, "BtnCancelsel").PerformClick();

            Assert.Empty(Find<TreeView>(form, "tvConnectionItem").Nodes);
            Assert.Empty(Find<ComboBox>(form, "cboTable").Items);
            Assert.Null(Find<DataGridView>(form, "DgvTableContain").DataSource);
            Assert.Empty(ConnectionHistory.GetInstance().ConnList);
            Assert.Equal(PublicLanguage._CTCDS, Find<Label>(form, "lblStatus").Text);

            // A connection thread that starts reading only after the cancel ends quietly.
            typeof(FrmSelect).GetMethod("Connect", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
            // Pumps messages so that any update the connection thread posted to the form runs
            // before the status is checked.
            Application.DoEvents();
            Assert.Equal(PublicLanguage._CTCDS, Find<Label>(form, "lblStatus").Text);
        }

        [Fact]
        public void AfterASourceWithNoSheetsTheNextSourcesTablesCanBePicked()
        {
            string empty = Path.Combine(dir, "empty.xlsx");
            using (FileStream fs = File.Create(empty))
                new XSSFWorkbook().Write(fs);
            // The selected first item points at a workbook with no sheets, so the query fails and
            // the table combo is disabled.
            DataSourceConnItem none = ExcelItem("", true);
            none.Excel = empty;
            FrmSelect form = Open(none, ExcelItem("Parts", false));
            // The failure status is shown, not the connection-failed one, since the file exists.
            WaitForStatus(form, PublicLanguage._DataQueryFailed);
            ComboBox cboTable = Find<ComboBox>(form, "cboTable");
            Assert.False(cboTable.Enabled);

            TreeView tree = Find<TreeView>(form, "tvConnectionItem");
            // Selecting the second node loads Parts and enables the table combo again.
            tree.SelectedNode = tree.Nodes[1];
            WaitFor(() => Grid(form) != null && Grid(form).Columns.Contains("Name"));
            // The empty source had disabled the combo, and loading a real table turns it back on.
            Assert.True(cboTable.Enabled);
        }

        [Fact]
        public void CloseSavesTheTreeAndTheNextOpeningRestoresIt()
        {
            FrmSelect form = Open(ExcelItem("Parts", true), TextItem());
            WaitForStatus(form, PublicLanguage._DataQueryQuccessful);
            TreeView tree = Find<TreeView>(form, "tvConnectionItem");
            tree.SelectedNode = tree.Nodes[1];
            WaitForStatus(form, PublicLanguage._DSCF);

            // Close ends the dialog with OK and saves the tree as the history.
            Find<Button>(form, "btnClose").PerformClick();
            Assert.Equal(DialogResult.OK, form.DialogResult);

            List<DataSourceConnItem> saved = ConnectionHistory.GetInstance().GetConnHistoryList();
            Assert.Equal(new[] { "ExcelFile_parts", "TextFile_" }, saved.Select(i => i.GetName()));
            // The selection moved with the tree to the text item, and the order is unchanged.
            Assert.Equal(new[] { false, true }, saved.Select(i => i.IsSelected));
            FrmSelect again = Show();
            TreeView restored = Find<TreeView>(again, "tvConnectionItem");
            Assert.Equal(2, restored.Nodes.Count);
            // A new dialog restores the saved selection at index 1.
            Assert.Same(restored.Nodes[1], restored.SelectedNode);
        }

        [Fact]
        public void AMissingFileEndsInTheConnectionFailedStatus()
        {
            DataSourceConnItem item = ExcelItem("Parts", true);
            item.Excel = Path.Combine(dir, "missing.xlsx");
            FrmSelect form = Open(item);
            // A missing workbook ends in the connection-failed status, with no data bound.
            WaitForStatus(form, PublicLanguage._DSCF);

            // No data was ever bound to the grid.
            Assert.Null(Find<DataGridView>(form, "DgvTableContain").DataSource);
            Find<Button>(form, "BtnCancelsel").PerformClick();
            Assert.Equal(PublicLanguage._CTCDS, Find<Label>(form, "lblStatus").Text);
        }
    }
}
