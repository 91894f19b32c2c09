/*
 * Drives the data-source selection form against a SQL Server endpoint. Each test recreates the
 * Parts table and opens FrmSelect with an empty connection history. It then fills in the FrmDsconn
 * dialog that the reconnect button opens and waits for the status line. One test reads print data
 * straight from a query through Preview.GetPrintData. Forms opened during a test are kept in a
 * list so that Dispose can close them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using DataSourceManager.UI;
using DataSourceManager.XML;
using MultiLingual;
using NorviTra.Hepler;
using Xunit;
using static LabelBackend.Tests.UiTestHelper;

namespace LabelBackend.Tests
{
    /// <summary>
    /// The SQL Server jobs against the stand-in in stubs/, which .ci/run starts on the port in
    /// SQLSERVER_STANDIN_PORT (14330 when unset).
    /// </summary>
    public class SqlServerTests : IDisposable
    {
        private static readonly string Port = Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_PORT") ?? "14330";
        private readonly List<Form> forms = new List<Form>();

        public SqlServerTests()
        {
            TestHost.Prepare();
            // The status strings are loaded in English so that WaitForStatus compares against the
            // same texts the form shows.
            PublicLanguage.GetXMLValue("en-US");
            using (SqlConnection conn = new SqlConnection("Server=localhost," + Port + ";User ID=sa;Password=pw"))
            {
                conn.Open();
                // The table is dropped and created again for every test, so each test sees exactly
                // the two rows in insertion order.
                foreach (string sql in new[] { "drop table if exists Parts", "create table Parts (Code text, Name text)",
                    "insert into Parts values ('A1', 'Bolt')", "insert into Parts values ('A2', 'Nut')" })
                    new SqlCommand(sql, conn).ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            foreach (Form form in forms)
                form.Close();
        }

        private FrmSelect OpenEmpty()
        {
            // The cleared history is saved as well, so the new form finds no stored sources to
            // connect to.
            ConnectionHistory.GetInstance().Clear();
            ConnectionHistory.GetInstance().SaveConnHistory();
            FrmSelect form = new FrmSelect();
            forms.Add(form);
            form.Show();
            return form;
        }

        private static void AddSqlSource(FrmSelect form, string server)
        {
            // The dialog handler is registered before the click that opens the dialog, so it is in
            // place when FrmDsconn appears.
            OnDialog<FrmDsconn>(dialog =>
            {
                Find<ComboBox>(dialog, "cboType").SelectedItem = ConnectionHistory.SqlServer;
                Find<TextBox>(dialog, "txtServer").Text = server;
                Find<TextBox>(dialog, "txtDatabase").Text = "labels";
                Find<TextBox>(dialog, "txtUser").Text = "sa";
                Find<TextBox>(dialog, "txtPassword").Text = "pw";
                Find<Button>(dialog, "btnOK").PerformClick();
            });
            Find<Button>(form, "BtnReConn").PerformClick();
        }

        [Fact]
        public void ASqlServerSourceListsItsTablesAndShowsTheFirst()
        {
            FrmSelect form = OpenEmpty();
            AddSqlSource(form, "127.0.0.1," + Port);
            WaitForStatus(form, PublicLanguage._DataQueryQuccessful);

            // Parts is the only table, so it is the one selected and shown first.
            Assert.Equal("Parts", Find<ComboBox>(form, "cboTable").Text);
            DataTable grid = (DataTable)Find<DataGridView>(form, "DgvTableContain").DataSource;
            Assert.Equal(new object[] { "Bolt", "Nut" }, grid.Rows.Cast<DataRow>().Select(r => r["Name"]));
        }

        [Fact]
        public void AServerThatCannotBeReachedEndsInTheConnectionFailedStatus()
        {
            FrmSelect form = OpenEmpty();
            // Nothing listens on port 1, so the attempt fails and the status ends as connection
            // failed.
            AddSqlSource(form, "127.0.0.1,1");
            WaitForStatus(form, PublicLanguage._DSCF);
        }

        [Fact]
        public void PrintDataKeepsTheFirstColumnOfAQuery()
        {
            string connection = "Server=localhost," + Port + ";Database=labels;User ID=sa;Password=pw";
            // The query returns one column, and its values come back in row order as the print
            // data.
            Assert.Equal(new object[] { "A1", "A2" }, Preview.GetPrintData(new[] { "1", "Code", "select Code from Parts", connection, "", "" }));
        }
    }
}
