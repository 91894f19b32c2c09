/*
 * Dialog that collects the settings of a new data source and adds it to the shared connection
 * history. The type combo and the Windows-login box both call SetUI, which enables only the fields
 * that type uses. OK copies those fields into a new DataSourceConnItem, makes it the sole selected
 * item, stores and saves the history, and closes with OK. Cancel closes with Cancel and leaves the
 * history as it was.
 */
using System;
using System.Windows.Forms;
using DataSourceManager.XML;
using MultiLingual;

namespace DataSourceManager.UI
{
    /// <summary>
    /// 新建数据源：SQL Server 的服务器和登录，或 Excel、Access 文件。
    /// </summary>
    public class FrmDsconn : Form
    {
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.ComboBox cboType;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.Label lblDatabase;
        private System.Windows.Forms.TextBox txtDatabase;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.CheckBox chkWinLogin;
        private System.Windows.Forms.Label lblFile;
        private System.Windows.Forms.TextBox txtFile;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public FrmDsconn()
        {
            InitializeComponent();
            Localization.RefreshDialogLanguage(this);
            // Runs after InitializeComponent has wired SelectedIndexChanged, so picking the first
            // item, SQL Server, also calls SetUI and sets the fields for that type.
            cboType.SelectedIndex = 0;
        }

        /// <summary>
        /// Only the selected type's fields can be filled.
        /// </summary>
        private void SetUI()
        {
            bool isSql = cboType.Text == ConnectionHistory.SqlServer;
            txtServer.Enabled = txtDatabase.Enabled = chkWinLogin.Enabled = isSql;
            txtUser.Enabled = txtPassword.Enabled = isSql && !chkWinLogin.Checked;
            // Excel and Access both count as not SQL and share the file box.
            txtFile.Enabled = btnBrowse.Enabled = !isSql;
        }

        private void cboType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetUI();
        }

        private void chkWinLogin_CheckedChanged(object sender, EventArgs e)
        {
            SetUI();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // Any type other than Excel gets the Access filter.
            if (cboType.Text == ConnectionHistory.ExcelFile)
                dlg.Filter = "Excel|*.xls;*.xlsx";
            else
                dlg.Filter = "Access|*.mdb;*.accdb";
            if (dlg.ShowDialog() == DialogResult.OK)
                txtFile.Text = dlg.FileName;
        }

        /// <summary>
        /// The new item goes to the front of the history as the only selected one, and the history
        /// is saved, so that FrmSelect's tree shows it first.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            DataSourceConnItem item = new DataSourceConnItem();
            item.Type = cboType.Text;
            if (item.Type == ConnectionHistory.SqlServer)
            {
                item.Server = txtServer.Text;
                item.DatabaseName = txtDatabase.Text;
                item.IsWinLogin = chkWinLogin.Checked;
                // With Windows login, no user name or password is stored in the item.
                if (!item.IsWinLogin)
                {
                    item.UserName = txtUser.Text;
                    item.Password = txtPassword.Text;
                }
            }
            else
            {
                // The Excel field holds the file path for Access sources as well.
                item.Excel = txtFile.Text;
            }
            foreach (DataSourceConnItem connItem in ConnectionHistory.GetInstance().ConnList)
            {
                // GetLastConn returns a selected item ahead of the newest one, so the old flags
                // must be cleared.
                connItem.IsSelected = false;
            }
            item.IsSelected = true;
            ConnectionHistory.GetInstance().AddItem(item);
            ConnectionHistory.GetInstance().SaveConnHistory();
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Designer layout: the type combo lists SqlServer, ExcelFile and Access in that order, so
        /// index 0 is SQL Server, and Cancel returns DialogResult.Cancel through its own property.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblType = new System.Windows.Forms.Label();
            this.cboType = new System.Windows.Forms.ComboBox();
            this.lblServer = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.chkWinLogin = new System.Windows.Forms.CheckBox();
            this.lblFile = new System.Windows.Forms.Label();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(12, 15);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(85, 20);
            this.lblType.Text = "Type:";
            // 
            // cboType
            // 
            this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboType.Items.AddRange(new object[] { ConnectionHistory.SqlServer, ConnectionHistory.ExcelFile, ConnectionHistory.Access });
            this.cboType.Location = new System.Drawing.Point(100, 12);
            this.cboType.Name = "cboType";
            this.cboType.Size = new System.Drawing.Size(260, 21);
            this.cboType.SelectedIndexChanged += new System.EventHandler(this.cboType_SelectedIndexChanged);
            // 
            // lblServer
            // 
            this.lblServer.Location = new System.Drawing.Point(12, 45);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(85, 20);
            this.lblServer.Text = "Server:";
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(100, 42);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(260, 20);
            // 
            // lblDatabase
            // 
            this.lblDatabase.Location = new System.Drawing.Point(12, 75);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new System.Drawing.Size(85, 20);
            this.lblDatabase.Text = "Database:";
            // 
            // txtDatabase
            // 
            this.txtDatabase.Location = new System.Drawing.Point(100, 72);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(260, 20);
            // 
            // lblUser
            // 
            this.lblUser.Location = new System.Drawing.Point(12, 105);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(85, 20);
            this.lblUser.Text = "User:";
            // 
            // txtUser
            // 
            this.txtUser.Location = new System.Drawing.Point(100, 102);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(260, 20);
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(12, 135);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(85, 20);
            this.lblPassword.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(100, 132);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(260, 20);
            // 
            // chkWinLogin
            // 
            this.chkWinLogin.Location = new System.Drawing.Point(100, 160);
            this.chkWinLogin.Name = "chkWinLogin";
            this.chkWinLogin.Size = new System.Drawing.Size(260, 22);
            this.chkWinLogin.Text = "Windows login";
            this.chkWinLogin.CheckedChanged += new System.EventHandler(this.chkWinLogin_CheckedChanged);
            // 
            // lblFile
            // 
            this.lblFile.Location = new System.Drawing.Point(12, 195);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(85, 20);
            this.lblFile.Text = "File:";
            // 
            // txtFile
            // 
            this.txtFile.Location = new System.Drawing.Point(100, 192);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(180, 20);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(285, 190);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 24);
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(204, 230);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(285, 230);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FrmDsconn
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(372, 265);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.lblType, this.cboType, this.lblServer, this.txtServer, this.lblDatabase, this.txtDatabase,
                this.lblUser, this.txtUser, this.lblPassword, this.txtPassword, this.chkWinLogin,
                this.lblFile, this.txtFile, this.btnBrowse, this.btnOK, this.btnCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDsconn";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New data source";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
