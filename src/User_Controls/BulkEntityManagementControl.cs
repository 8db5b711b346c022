/*
 * Moves the bulk import through the three screen steps. Load restores the saved state and binds
 * the domain list from the UtilSMM cache. Import checks the inputs, saves the choices in
 * UtilBulkImport and starts the service call with an ImportState. ImportCallback runs when the
 * call ends and hands the result to ImportFinished on the UI thread. If the screen is gone by
 * then, the callback writes the result into UtilBulkImport, so the static fields there are the
 * only state shared between screen instances.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace DALTELIX.SMM.User_Controls
{
    /// <summary>
    /// Imports a physicians file into a domain in three steps: the file, the domain and import
    /// option, then the import, which runs asynchronously on the bulk entity service. The state
    /// is kept in UtilBulkImport, so the screen opened again shows the same file, choices and
    /// messages, and knows an import is still running.
    /// </summary>
    public class BulkEntityManagementControl : UserControl
    {
        #region Private controls
        private System.ComponentModel.IContainer components = null;
        private Janus.Windows.EditControls.UIGroupBox uiGroupBoxFile;
        private Janus.Windows.GridEX.EditControls.EditBox txtBoxFile;
        private Janus.Windows.EditControls.UIButton browseButton;
        private Janus.Windows.EditControls.UIGroupBox uiGroupBoxDomain;
        private Label label1;
        private Janus.Windows.EditControls.UIComboBox cmbDomain;
        private Label label2;
        private Janus.Windows.EditControls.UIComboBox cmbImportOption;
        private Janus.Windows.EditControls.UIGroupBox uiGroupBoxImport;
        private Janus.Windows.EditControls.UIButton importButton;
        private Janus.Windows.GridEX.GridEX gridMessages;
        #endregion

        public BulkEntityManagementControl()
        {
            InitializeComponent();
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// The selected import option's text, such as "Add-Delete", is sent to the service as is.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout gridMessages_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BulkEntityManagementControl));
            Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem1 = new Janus.Windows.EditControls.UIComboBoxItem();
            Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem2 = new Janus.Windows.EditControls.UIComboBoxItem();
            Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem3 = new Janus.Windows.EditControls.UIComboBoxItem();
            this.uiGroupBoxFile = new Janus.Windows.EditControls.UIGroupBox();
            this.txtBoxFile = new Janus.Windows.GridEX.EditControls.EditBox();
            this.browseButton = new Janus.Windows.EditControls.UIButton();
            this.uiGroupBoxDomain = new Janus.Windows.EditControls.UIGroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbDomain = new Janus.Windows.EditControls.UIComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbImportOption = new Janus.Windows.EditControls.UIComboBox();
            this.uiGroupBoxImport = new Janus.Windows.EditControls.UIGroupBox();
            this.importButton = new Janus.Windows.EditControls.UIButton();
            this.gridMessages = new Janus.Windows.GridEX.GridEX();
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxFile)).BeginInit();
            this.uiGroupBoxFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxDomain)).BeginInit();
            this.uiGroupBoxDomain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxImport)).BeginInit();
            this.uiGroupBoxImport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridMessages)).BeginInit();
            this.SuspendLayout();
            // 
            // uiGroupBoxFile
            // 
            this.uiGroupBoxFile.BackColor = System.Drawing.Color.OldLace;
            this.uiGroupBoxFile.Controls.Add(this.txtBoxFile);
            this.uiGroupBoxFile.Controls.Add(this.browseButton);
            this.uiGroupBoxFile.Location = new System.Drawing.Point(3, 3);
            this.uiGroupBoxFile.Name = "uiGroupBoxFile";
            this.uiGroupBoxFile.Size = new System.Drawing.Size(560, 50);
            this.uiGroupBoxFile.TabIndex = 0;
            this.uiGroupBoxFile.Text = "Step 1: physicians file";
            this.uiGroupBoxFile.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
            // 
            // txtBoxFile
            // 
            this.txtBoxFile.Location = new System.Drawing.Point(12, 20);
            this.txtBoxFile.Name = "txtBoxFile";
            this.txtBoxFile.Size = new System.Drawing.Size(450, 20);
            this.txtBoxFile.TabIndex = 0;
            this.txtBoxFile.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.txtBoxFile.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(470, 18);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(75, 23);
            this.browseButton.TabIndex = 1;
            this.browseButton.Text = "Browse...";
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // uiGroupBoxDomain
            // 
            this.uiGroupBoxDomain.BackColor = System.Drawing.Color.OldLace;
            this.uiGroupBoxDomain.Controls.Add(this.label1);
            this.uiGroupBoxDomain.Controls.Add(this.cmbDomain);
            this.uiGroupBoxDomain.Controls.Add(this.label2);
            this.uiGroupBoxDomain.Controls.Add(this.cmbImportOption);
            this.uiGroupBoxDomain.Location = new System.Drawing.Point(3, 59);
            this.uiGroupBoxDomain.Name = "uiGroupBoxDomain";
            this.uiGroupBoxDomain.Size = new System.Drawing.Size(560, 78);
            this.uiGroupBoxDomain.TabIndex = 1;
            this.uiGroupBoxDomain.Text = "Step 2: domain and import option";
            this.uiGroupBoxDomain.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 19);
            this.label1.TabIndex = 0;
            this.label1.Text = "Domain";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbDomain
            // 
            this.cmbDomain.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cmbDomain.Location = new System.Drawing.Point(105, 20);
            this.cmbDomain.Name = "cmbDomain";
            this.cmbDomain.Size = new System.Drawing.Size(255, 20);
            this.cmbDomain.TabIndex = 1;
            this.cmbDomain.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 47);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 19);
            this.label2.TabIndex = 2;
            this.label2.Text = "Import option";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbImportOption
            // 
            this.cmbImportOption.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            uiComboBoxItem1.Text = "Add";
            uiComboBoxItem1.Value = "Add";
            uiComboBoxItem2.Text = "Add-Delete";
            uiComboBoxItem2.Value = "Add-Delete";
            uiComboBoxItem3.Text = "Add-Delete-Update";
            uiComboBoxItem3.Value = "Add-Delete-Update";
            this.cmbImportOption.Items.AddRange(new Janus.Windows.EditControls.UIComboBoxItem[] {
            uiComboBoxItem1,
            uiComboBoxItem2,
            uiComboBoxItem3});
            this.cmbImportOption.Location = new System.Drawing.Point(105, 47);
            this.cmbImportOption.Name = "cmbImportOption";
            this.cmbImportOption.Size = new System.Drawing.Size(255, 20);
            this.cmbImportOption.TabIndex = 3;
            this.cmbImportOption.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // uiGroupBoxImport
            // 
            this.uiGroupBoxImport.BackColor = System.Drawing.Color.OldLace;
            this.uiGroupBoxImport.Controls.Add(this.gridMessages);
            this.uiGroupBoxImport.Controls.Add(this.importButton);
            this.uiGroupBoxImport.Location = new System.Drawing.Point(3, 143);
            this.uiGroupBoxImport.Name = "uiGroupBoxImport";
            this.uiGroupBoxImport.Size = new System.Drawing.Size(560, 280);
            this.uiGroupBoxImport.TabIndex = 2;
            this.uiGroupBoxImport.Text = "Step 3: import";
            this.uiGroupBoxImport.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
            // 
            // importButton
            // 
            this.importButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.importButton.Name = "importButton";
            this.importButton.Size = new System.Drawing.Size(554, 23);
            this.importButton.TabIndex = 0;
            this.importButton.Text = "Import";
            this.importButton.Click += new System.EventHandler(this.importButton_Click);
            // 
            // gridMessages
            // 
            this.gridMessages.ColumnAutoResize = true;
            gridMessages_DesignTimeLayout.LayoutString = resources.GetString("gridEXLayout1.LayoutString");
            this.gridMessages.DesignTimeLayout = gridMessages_DesignTimeLayout;
            this.gridMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridMessages.GroupByBoxVisible = false;
            this.gridMessages.Name = "gridMessages";
            this.gridMessages.TabIndex = 1;
            this.gridMessages.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // BulkEntityManagementControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Cornsilk;
            this.Controls.Add(this.uiGroupBoxFile);
            this.Controls.Add(this.uiGroupBoxDomain);
            this.Controls.Add(this.uiGroupBoxImport);
            this.Name = "BulkEntityManagementControl";
            this.Size = new System.Drawing.Size(568, 428);
            this.Load += new System.EventHandler(this.BulkEntityManagementControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxFile)).EndInit();
            this.uiGroupBoxFile.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxDomain)).EndInit();
            this.uiGroupBoxDomain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxImport)).EndInit();
            this.uiGroupBoxImport.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridMessages)).EndInit();
            this.ResumeLayout(false);
        }

        private void BulkEntityManagementControl_Load(object sender, EventArgs e)
        {
            // The cache is loaded first when needed, because the domain list is bound to
            // UtilSMM.domainDt right after.
            if (!UtilSMM.IsCacheLoaded)
                UtilSMM.LoadCache();
            cmbDomain.DataSource = UtilSMM.domainDt;
            cmbDomain.DisplayMember = "Name";
            cmbDomain.ValueMember = "Identifier";

            // What the screen showed when it was last open.
            txtBoxFile.Text = UtilBulkImport.fileName;
            // A null saved index becomes -1, meaning nothing is selected, as on the first open.
            cmbDomain.SelectedIndex = UtilBulkImport.domainSelectedIndex ?? -1;
            cmbImportOption.SelectedIndex = UtilBulkImport.importOptionSelectedIndex ?? -1;
            // While an import is running, the button stays disabled, so a reopened screen cannot
            // start a second import.
            importButton.Enabled = !UtilBulkImport.executing;
            gridMessages.SetDataBinding(UtilBulkImport.messages, "");
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Physicians file";
                dialog.Filter = "Text files (*.txt;*.csv)|*.txt;*.csv|All files (*.*)|*.*";
                if (dialog.ShowDialog() == DialogResult.OK)
                    txtBoxFile.Text = dialog.FileName;
            }
        }

        private void importButton_Click(object sender, EventArgs e)
        {
            string fileName = txtBoxFile.Text;
            // An empty or whitespace-only path is rejected before the disk is checked.
            if (fileName == null || fileName.Trim() == "")
            {
                MessageBox.Show("Choose the physicians file.", "Import physicians", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!File.Exists(fileName))
            {
                MessageBox.Show("The file " + fileName + " does not exist.", "Import physicians", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (cmbDomain.SelectedIndex < 0)
            {
                MessageBox.Show("Choose the domain.", "Import physicians", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (cmbImportOption.SelectedIndex < 0)
            {
                MessageBox.Show("Choose the import option.", "Import physicians", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The choices are saved before the call so a reopened screen shows them. Old messages
            // are cleared so earlier results are not shown as this import's.
            UtilBulkImport.fileName = fileName;
            UtilBulkImport.domainSelectedIndex = cmbDomain.SelectedIndex;
            UtilBulkImport.importOptionSelectedIndex = cmbImportOption.SelectedIndex;
            UtilBulkImport.messages = null;
            gridMessages.SetDataBinding(null, "");
            try
            {
                // The whole file is read into memory and sent as one byte array.
                byte[] file = File.ReadAllBytes(fileName);
                // SelectedValue is the domain's Identifier because of ValueMember. ImportState
                // carries this control and the same proxy so the static callback can end the call
                // and reach the screen.
                UtilSMM.bulkProxy.BeginImportPhysicians(file, (string)cmbDomain.SelectedValue, cmbImportOption.Text, UtilSMM.ImportPriority,
                    new AsyncCallback(ImportCallback),
                    new ImportState(this, UtilSMM.bulkProxy, fileName, UtilBulkImport.domainSelectedIndex, UtilBulkImport.importOptionSelectedIndex));
                // These lines run only if the call started without an exception; otherwise the
                // button stays enabled.
                UtilBulkImport.executing = true;
                importButton.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs on a WCF worker thread when the import ends; the result is handed to the screen on
        /// the UI thread, or, when the screen was closed meanwhile, only kept in UtilBulkImport.
        /// </summary>
        private static void ImportCallback(IAsyncResult result)
        {
            ImportState state = (ImportState)result.AsyncState;
            DataTable messages = null;
            string error = null;
            try
            {
                // Service faults are rethrown here on the worker thread, so only the message is
                // kept to show on the UI thread.
                messages = state.proxy.EndImportPhysicians(result);
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            try
            {
                // Invoke waits until ImportFinished has run on the UI thread. It throws
                // InvalidOperationException, or ObjectDisposedException, which derives from it,
                // when the control is disposed or has no handle.
                state.form.Invoke(new MethodInvoker(delegate { state.form.ImportFinished(messages, error); }));
            }
            catch (InvalidOperationException)
            {
                // The screen was closed (disposed, or its handle gone): the one opened next shows
                // the result from UtilBulkImport.
                UtilBulkImport.messages = messages;
                UtilBulkImport.executing = false;
            }
        }

        private void ImportFinished(DataTable messages, string error)
        {
            // When the call failed, messages is null, so the grid empties before the error is
            // shown.
            UtilBulkImport.executing = false;
            UtilBulkImport.messages = messages;
            importButton.Enabled = true;
            gridMessages.SetDataBinding(messages, "");
            if (error != null)
                MessageBox.Show(error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
