/*
 * FrmSelect lets the user pick a saved data source connection from a tree, connect to it on a
 * worker thread and view one of its tables or sheets in a grid. Load fills the tree from
 * ConnectionHistory, and selecting a node sets lastConnItem and calls StartConnect. StartConnect
 * takes a connection object for that item into conn and runs Connect on a new thread, which passes
 * a ThreadData back through BeginInvoke to ConnectResult. ConnectResult drops stale results and
 * calls GetData, which fills the table combo box and binds the grid. The worker thread reads conn
 * and lastConnItem while the UI thread can change them, so conn must be set before each thread
 * starts; on close, the tree's items and selection flags are written back to the history and
 * saved.
 */
using System;
using System.Collections.Generic;
using NPOI.SS.Format;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using System.Windows.Forms;
using DataSourceManager.XML;
using System.Threading;
using DataSourceManager.Models;
using NPOI.SS.Converter;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.OracleClient;
using MultiLingual;

namespace DataSourceManager.UI
{
    public class FrmSelect : Form
    {
        /// <summary>
        /// Connection object for the current item, reassigned by every StartConnect and read both
        /// by the worker thread and by GetData.
        /// </summary>
        private BaseDataConnection conn = null;
        /// <summary>
        /// Item currently shown and connected; null after BtnCancelsel, which ConnectResult treats
        /// as "ignore every pending result".
        /// </summary>
        private DataSourceConnItem lastConnItem = null;
 
        /// <summary>
        /// Holds the most recent worker only: each StartConnect replaces it without waiting for or
        /// stopping an earlier one, so several may be in flight, which is why ConnectResult
        /// compares names.
        /// </summary>
        private Thread threadConnect = null;
        /// <summary>
        /// Name of the chosen table or sheet; an empty string makes GetData pick the first table
        /// that the connection lists.
        /// </summary>
        private string Sheet = "";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button BtnCancelsel;
        private System.Windows.Forms.TreeView tvConnectionItem;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button BtnReConn;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.DataGridView DgvTableContain;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lblTable;
        private System.Windows.Forms.ComboBox cboTable;
        private System.Windows.Forms.Label lblTips;
        private System.Windows.Forms.Label lblDataSource;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button BtnReQuery;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        public FrmSelect()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so every control this form passes in already exists.
            Localization.RefreshDialogLanguage(this);
        }
        #region  窗口事件
        private void FrmSelect_Load(object sender, EventArgs e)
        {
            // InitTree's selection starts the first connection; its result is queued through
            // BeginInvoke and so replaces the status text set on the next line only later.
            InitTree();
            this.lblStatus.Text = PublicLanguage._Initializer;
        }
        private void FrmSelect_FormClosed(object sender, FormClosedEventArgs e)
        {
            // History is cleared and rebuilt from the tree so it matches the tree exactly. If the
            // tree was emptied by cancelling the selection, an empty history is saved.
            ConnectionHistory.GetInstance().Clear();
            // Nodes are walked from last to first, so items reach AddItem in reverse tree order.
            for (int i = tvConnectionItem.Nodes.Count - 1; i >= 0; i--)
            {
                TreeNode tn = tvConnectionItem.Nodes[i];
                // The cast relies on every node's Tag holding a DataSourceConnItem, as InitTree
                // and the handlers that write Tag ensure.
                DataSourceConnItem item = (DataSourceConnItem)tn.Tag;
                // A TreeView selects at most one node, so at most one item leaves here with
                // IsSelected true.
                if (tn.IsSelected)
                {
                    item.IsSelected = true;
                }
                else
                {
                    item.IsSelected = false;
                }
                ConnectionHistory.GetInstance().AddItem(item);
            }
            // Runs once, after every node has been added, so the saved history holds the whole
            // tree.
            ConnectionHistory.GetInstance().SaveConnHistory();
        }
        #endregion
        /// <summary>
        /// Only SQL Server and Excel get a description. Access and any other type leave the label
        /// blank.
        /// </summary>
        private void SetUI(string type)
        {
            switch (type)
            {
                case ConnectionHistory.SqlServer:
                    // Reads lastConnItem, so it must be non-null; GetData calls this only after
                    // ConnectResult has checked it.
                    lblDataSource.Text = " Server：[" + lastConnItem.Server + "] Database：[" + lastConnItem.DatabaseName + "]";
                    break;
                case ConnectionHistory.ExcelFile:
                    lblDataSource.Text = " Excel file： \"" + lastConnItem.Excel + "\"";
                    break;
                default:
                    lblDataSource.Text = "";
                    break;
            }
        }
        private void ClearQueryAidColumn()
        {
        
        }
        private void ClearUI()
        {

            this.ClearQueryAidColumn();
        }
        private void InitTree()
        {
            List<DataSourceConnItem> l_colItem = ConnectionHistory.GetInstance().GetConnHistoryList();
            // With empty history the tree is left as it is and no node is selected. Otherwise the
            // last item flagged IsSelected wins, or the first node if none is flagged.
            if (l_colItem.Count == 0) return;
            this.tvConnectionItem.Nodes.Clear();
            int itemIndex = 0;
            for (int i = 0; i < l_colItem.Count; i++)
            {
                DataSourceConnItem item = l_colItem[i];
                TreeNode tn_node = new TreeNode(item.GetName());
                tn_node.Tag = item;
                this.tvConnectionItem.Nodes.Add(tn_node);
                // For flags false, true, true the index ends at 2; for all false it stays 0 and
                // the first node is selected.
                if (item.IsSelected)
                    itemIndex  =i;
            }
            // Setting SelectedNode raises AfterSelect, which starts a connection. This is how
            // loading the form triggers the first connect.
            this.tvConnectionItem.SelectedNode = tvConnectionItem.Nodes[itemIndex];
            // AfterSelect runs synchronously during the line above, so this replaces the
            // "connecting" text StartConnect has just written.
            this.lblStatus.Text = PublicLanguage._UpdateConnectioNode; //正在更新连接节点
        }
        /// <summary>
        /// 设置当前选择的树代表的连接。
        /// </summary>
        private void SetSelectNode()
        {
            lastConnItem = (DataSourceConnItem)tvConnectionItem.SelectedNode.Tag;
            this.lastConnItem.TableName = cboTable.Text;
            this.lastConnItem.Condition = "";
            this.lastConnItem.OrderBy = "";
            tvConnectionItem.SelectedNode.Tag = this.lastConnItem;
        }
        private void tvConnectionItem_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode selectNode = tvConnectionItem.SelectedNode;
            // Every selection, including one set by code in InitTree, restarts the connection for
            // that node's item.
            ResetConnectionItem((DataSourceConnItem)selectNode.Tag, true);
        }
        private void ResetConnectionItem(DataSourceConnItem Item, bool All)
        {
            // Must be set before StartConnect, because SetConnection and the worker thread both
            // read lastConnItem.
            lastConnItem = Item;
            ClearUI();
            StartConnect();
        }
        #region 重新查询按钮相关事件
        private void btnReQuery_Click(object sender, EventArgs e)
        {
            try
            {
                // Exceptions here, for example when no item or node is selected after cancelling,
                // are swallowed and no query starts.
                lastConnItem.Condition = this.GetCondition();
                lastConnItem.OrderBy = this.GetOrder();
                tvConnectionItem.SelectedNode.Tag = this.lastConnItem;
                // If this changes the tab, tabControl1_SelectedIndexChanged also starts a
                // connection before the one below.
                tabControl1.SelectedTab = tabPage1;
                StartConnect();
            }
            catch
            {
            }

        }
        private void BtnReConn_Click(object sender, EventArgs e)
        {
            lblStatus.Text = PublicLanguage._ReconnectDataSource;
            FrmDsconn frm = new FrmDsconn();
            frm.StartPosition = FormStartPosition.CenterParent;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // When the history is not empty, InitTree's node selection has already started a
                // connection, and StartConnect below starts a second one for the same item.
                InitTree();
                StartConnect();
            }
        }
        #endregion
        #region 关闭界面事件
        private void btnClose_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so the caller sees OK.
            DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion
        private void BtnCancelsel_Click(object sender, EventArgs e)
        {   
            try
            {
                // Clearing lastConnItem below also makes any in-flight connection result be
                // ignored.
                ConnectionHistory.GetInstance().Clear();
                this.tvConnectionItem.Nodes.Clear();
                this.lblStatus.Text = PublicLanguage._CTCDS; //请重新选择数据源
                this.lblDataSource.Text = "";
                this.cboTable.Items.Clear();
                this.DgvTableContain.DataSource = null;
                this.lastConnItem = null;
                this.ClearUI();              
            }
            catch (Exception ex)
            {
                // Only the message is logged; the form stays open in whatever partly cleared state
                // was reached.
                SimpleLog.Log(ex.Message);
            }

        }
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returning to the grid tab resets condition and order like btnReQuery and reconnects;
            // a null item or node after cancelling throws, and the exception is swallowed.
            if (tabControl1.SelectedTab == this.tabPage1)
            {
                try
                {
                    lastConnItem.Condition = this.GetCondition();
                    lastConnItem.OrderBy = this.GetOrder();
                    tvConnectionItem.SelectedNode.Tag = this.lastConnItem;
                    StartConnect();
                }
                catch
                { }


            }
        }
        #region 连接数据源相关方法
        private void cboTable_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted fires only on a user choice, so setting SelectedIndex in
            // GetData does not re-enter this handler.
            DataSourceConnItem item = (DataSourceConnItem)tvConnectionItem.SelectedNode.Tag;
            item.TableName = cboTable.Text;
            item.Condition = "";
            item.OrderBy = "";
            tvConnectionItem.SelectedNode.Tag = item;
            this.lblStatus.Text = PublicLanguage._ReselectTheTable;
            ResetConnectionItem(item,false);
            // Sheet is read only after ResetConnectionItem has started the new connection.
            Sheet = cboTable.Text;
        }
        private void StartConnect()
        {
            this.lblStatus.Text = PublicLanguage._ConnectDataSources; //正在连接数据源...
            SetConnection();
            // conn must already be set by SetConnection, because the thread reads the field
            // instead of receiving it as an argument.
            threadConnect = new Thread(Connect);
            threadConnect.Name = PublicLanguage._ConnectionThread; //连接线程
            threadConnect.Start();
        }
        private void SetConnection()
        {
            // Runs on the UI thread at each start, so conn belongs to the item current when the
            // thread is created.
            conn = ConnectionHistory.GetInstance().GetConnection(lastConnItem);   
        }
        /// <summary>
        /// 连接线程
        /// </summary>
        private void Connect()
        {
            // Status starts as false, so a Connection call that throws still reports a failed
            // connection. The name recorded here is what ConnectResult checks to tell whether the
            // result is stale; it is null when the selection was cancelled before this thread ran.
            ThreadData ret = new ThreadData(false, lastConnItem?.GetName());
            try
            {                
                //连接
                try
                {
                    ret.Status = conn.Connection(lastConnItem);
                }
                catch (Exception)
                {
                   
                }
            }
            finally
            {
                // The UI always receives a result, whether the connection succeeds, fails or
                // throws.
                this.SetConnectResult(ret);
            }
        }
        /// <summary>
        /// Carries one connection outcome back to the UI thread. Status is whether Connection
        /// succeeded, and Value is the item name used for the staleness check.
        /// </summary>
        public class ThreadData
        {
            public ThreadData(bool status, string value)
            {
                this.Status = status;
                this.Value = value;
            }
            public bool Status { get; set; }
            public string Value { get; set; }
        }
        /// <summary>
        /// 展示连接结果，取得数据
        /// </summary>
        private void ConnectResult(object _ret)
        {
            ThreadData ret = (ThreadData)_ret;
            // Results from an earlier connection are dropped: the name captured when the thread
            // started must match the current item, and nothing is shown once the selection has
            // been cleared.
            if ((lastConnItem == null) || lastConnItem.GetName() != ret.Value)
                return;
            // On success GetData fills the combo box and grid, and the status tells whether a
            // table came back; on failure only the status changes and the grid keeps its earlier
            // contents.
            if (ret.Status)
            {              
                if (this.GetData())
                {
                    this.lblStatus.Text = PublicLanguage._DataQueryQuccessful; 
                }
                else
                {
                    this.lblStatus.Text = PublicLanguage._DataQueryFailed;
                }
            }
            else
            {
                this.lblStatus.Text = PublicLanguage._DSCF; 
            }
        }
        /// <summary>
        /// Matches ConnectResult's signature so BeginInvoke can hand it the ThreadData as its one
        /// argument.
        /// </summary>
        delegate void ConnectResultDelegate(object entry);
        private void SetConnectResult(object _ret)
        {
            
            try
            {
                // Connect runs on a worker thread, so the result is queued to the UI thread before
                // any control is touched, and so runs after Load. BeginInvoke throws if the form's
                // handle is gone, for example after it closes mid-connect, and that exception is
                // swallowed here.
                this.BeginInvoke(new ConnectResultDelegate(this.ConnectResult), _ret);
            }
            catch
            {
            }
        }
       
        #endregion
        #region 查询数据   
        private bool GetData()
        {
            DataTable dtable = null;
            // A connection object that reports no connection leaves the combo box and grid
            // untouched.
            if (conn.IsConnected() == false)
            {               
                return false;            
            }

            SetUI(lastConnItem.Type);
            DataTable tables = conn.GetTables();          
           
            if (tables != null && tables.Rows.Count > 0)
            {
                cboTable.Enabled = true;
                // The name stored on the connection's item decides the choice; an empty name means
                // no table has been chosen yet.
                Sheet = this.conn.ConnectionItem.TableName;
                cboTable.Items.Clear();
                for (int i = 0; i < tables.Rows.Count; i++)
                {
                    // Column 0 of each row is taken as the table or sheet name, so the list
                    // follows the row order GetTables returns.
                    cboTable.Items.Add(tables.Rows[i][0]);
                }
                //如果原先Sheet为空 默认选择第一个sheet
                if (Sheet == "")
                {
                    // Setting SelectedIndex from code does not raise SelectionChangeCommitted.
                    // Trace for an empty name: the first table's name goes into the node's item,
                    // ResetConnectionItem reassigns conn through SetConnection and starts a second
                    // connection, and when that result arrives its name matches, so GetData runs
                    // again with the name set and takes the else branch.
                    cboTable.SelectedIndex = 0;
                    DataSourceConnItem Item = (DataSourceConnItem)tvConnectionItem.SelectedNode.Tag;
                    Item.TableName = tables.Rows[0][0].ToString();
                    Item.Condition = "";
                    Item.OrderBy = "";
                    tvConnectionItem.SelectedNode.Tag = Item;
                    this.lblStatus.Text = PublicLanguage._ReselectTheTable;
                    ResetConnectionItem(Item, false);
                    Sheet = cboTable.Text;

                }
                else
                {
                    // Shows the remembered table in the list without raising
                    // SelectionChangeCommitted, so no new connection starts.
                    cboTable.Text = Sheet;
                }
                try
                {
                    // Excel reads the named sheet, and SQL Server and Access read using the item's
                    // own settings. Any other type leaves dtable null, so the query reports
                    // failure.
                    switch (conn.ConnectionItem.Type)
                    {
                        case ConnectionHistory.ExcelFile:
							// Excel is read by sheet name, taken from the item attached to conn,
							// not from the combo box.
							dtable = conn.GetData(this.conn.ConnectionItem.TableName);
                            break;
                        case ConnectionHistory.SqlServer:
							dtable = conn.GetData();
                            break;
						case ConnectionHistory.Access:
						    dtable = conn.GetData();
                            break;
                    }
                }
                catch
                {
                }
            }
            else
            {
                // No tables or sheets were returned, so there is nothing to pick until a source
                // with tables is shown.
                cboTable.Enabled = false;
            }
            // Only a null table counts as failure. An empty table is still bound and reported as
            // success.
            if (dtable != null && dtable.Rows.Count >= 0)
            {
                // Binding replaces any previous table, so the grid always shows the latest
                // successful read.
                DgvTableContain.DataSource = dtable;         
          
                return true;
            }
            else
            {
                // Clearing the binding keeps the grid from showing data left over from another
                // source.
                DgvTableContain.DataSource = null;
                return false;
            }
        }
        #endregion  
        public string GetCondition()
        {
            // Always empty, so each caller that stores it clears the item's condition.
            string strWhere = string.Empty;
            return strWhere;
        }
        private string GetOrder()
        {
            // Always empty, so each caller that stores it clears the item's sort order.
            string strOrder = string.Empty;
            return strOrder;
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose, not from a
            // finalizer; base.Dispose releases the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the tree and cancel button in the split container's first panel, and
        /// the table picker panel, the grid tab and the button and status panel in the second.
        /// Properties not set in code come from the form's resources through ApplyResources, and
        /// every event handler above is connected here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSelect));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.BtnCancelsel = new System.Windows.Forms.Button();
            this.tvConnectionItem = new System.Windows.Forms.TreeView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.BtnReConn = new System.Windows.Forms.Button();
            this.BtnReQuery = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.DgvTableContain = new System.Windows.Forms.DataGridView();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblDataSource = new System.Windows.Forms.Label();
            this.lblTable = new System.Windows.Forms.Label();
            this.cboTable = new System.Windows.Forms.ComboBox();
            this.lblTips = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DgvTableContain)).BeginInit();
            this.panel3.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel1.Controls.Add(this.tvConnectionItem);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Panel2.Controls.Add(this.panel3);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.BtnCancelsel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // BtnCancelsel
            // 
            resources.ApplyResources(this.BtnCancelsel, "BtnCancelsel");
            this.BtnCancelsel.Name = "BtnCancelsel";
            this.BtnCancelsel.UseVisualStyleBackColor = true;
            this.BtnCancelsel.Click += new System.EventHandler(this.BtnCancelsel_Click);
            // 
            // tvConnectionItem
            // 
            this.tvConnectionItem.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tvConnectionItem, "tvConnectionItem");
            this.tvConnectionItem.Name = "tvConnectionItem";
            this.tvConnectionItem.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvConnectionItem_AfterSelect);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.BtnReConn);
            this.panel2.Controls.Add(this.BtnReQuery);
            this.panel2.Controls.Add(this.lblStatus);
            this.panel2.Controls.Add(this.btnClose);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // BtnReConn
            // 
            resources.ApplyResources(this.BtnReConn, "BtnReConn");
            this.BtnReConn.Name = "BtnReConn";
            this.BtnReConn.UseVisualStyleBackColor = true;
            this.BtnReConn.Click += new System.EventHandler(this.BtnReConn_Click);
            // 
            // BtnReQuery
            // 
            resources.ApplyResources(this.BtnReQuery, "BtnReQuery");
            this.BtnReQuery.Name = "BtnReQuery";
            this.BtnReQuery.UseVisualStyleBackColor = true;
            this.BtnReQuery.Click += new System.EventHandler(this.btnReQuery_Click);
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.BackColor = System.Drawing.SystemColors.Control;
            this.lblStatus.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblStatus.Name = "lblStatus";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.DgvTableContain);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // DgvTableContain
            // 
            this.DgvTableContain.AllowUserToAddRows = false;
            this.DgvTableContain.AllowUserToDeleteRows = false;
            this.DgvTableContain.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.DgvTableContain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.DgvTableContain.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.DgvTableContain, "DgvTableContain");
            this.DgvTableContain.Name = "DgvTableContain";
            this.DgvTableContain.ReadOnly = true;
            this.DgvTableContain.RowTemplate.Height = 23;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lblDataSource);
            this.panel3.Controls.Add(this.lblTable);
            this.panel3.Controls.Add(this.cboTable);
            this.panel3.Controls.Add(this.lblTips);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // lblDataSource
            // 
            resources.ApplyResources(this.lblDataSource, "lblDataSource");
            this.lblDataSource.BackColor = System.Drawing.SystemColors.Control;
            this.lblDataSource.Name = "lblDataSource";
            // 
            // lblTable
            // 
            resources.ApplyResources(this.lblTable, "lblTable");
            this.lblTable.Name = "lblTable";
            // 
            // cboTable
            // 
            this.cboTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTable.FormattingEnabled = true;
            resources.ApplyResources(this.cboTable, "cboTable");
            this.cboTable.Name = "cboTable";
            this.cboTable.SelectionChangeCommitted += new System.EventHandler(this.cboTable_SelectionChangeCommitted);
            // 
            // lblTips
            // 
            this.lblTips.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.lblTips, "lblTips");
            this.lblTips.Name = "lblTips";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.splitContainer1, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // FrmSelect
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSelect";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmSelect_FormClosed);
            this.Load += new System.EventHandler(this.FrmSelect_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DgvTableContain)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
