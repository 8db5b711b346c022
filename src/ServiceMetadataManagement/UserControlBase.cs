/*
 * A WinForms base control that shows a management panel with Save New and Update buttons beside a
 * grid list with a Load button. On load it makes sure the shared UtilSMM cache is loaded, binds
 * the grid to sourceTable, then data-binds the tagged edit controls to currentObject.
 * Double-clicking a row or pressing Load passes that row's DataRowView to LoadData. LoadData and
 * the save and update handlers are empty here and are meant to be overridden by subclasses.
 */
using System.Data;
using System.Windows.Forms;

namespace DALTELIX.SMM.ServiceMetadataManagement
{
    public class UserControlBase : UserControl
    {
        #region Fields and Constructor
        public UserControlBase()
        {
            // This call is required by the designer.
            InitializeComponent();
            // sourceTable starts with three string columns and no rows, and FillGrid binds the
            // grid to it.
            sourceTable = new DataTable("Domain");
            sourceTable.Columns.Add("Index", typeof(string));
            sourceTable.Columns.Add("Identifier", typeof(string));
            sourceTable.Columns.Add("Name", typeof(string));

        }
        protected Janus.Windows.EditControls.UIGroupBox uiGroupBoxManagement;
        protected Janus.Windows.EditControls.UIButton saveNewButton;
        protected Janus.Windows.EditControls.UIButton updateButton;
        protected Janus.Windows.EditControls.UIGroupBox uiGroupBoxList;
        protected Janus.Windows.GridEX.GridEX gridList;
        protected Janus.Windows.EditControls.UIButton loadButton;
        protected SplitContainer splitContainer1;
        protected DataTable sourceTable;
        protected object currentObject;
        #endregion Fields and Constructor

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the bindings that BindSimpleControls added, before the components are
                // disposed.
                foreach (Control item in uiGroupBoxManagement.Controls)
                {
                    item.DataBindings.Clear();
                }
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Initialize Visual Components
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout gridEXLayout1 = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlBase));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.uiGroupBoxManagement = new Janus.Windows.EditControls.UIGroupBox();
            this.saveNewButton = new Janus.Windows.EditControls.UIButton();
            this.updateButton = new Janus.Windows.EditControls.UIButton();
            this.uiGroupBoxList = new Janus.Windows.EditControls.UIGroupBox();
            this.gridList = new Janus.Windows.GridEX.GridEX();
            this.loadButton = new Janus.Windows.EditControls.UIButton();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxManagement)).BeginInit();
            this.uiGroupBoxManagement.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxList)).BeginInit();
            this.uiGroupBoxList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridList)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(2, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.uiGroupBoxManagement);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.uiGroupBoxList);
            this.splitContainer1.Size = new System.Drawing.Size(594, 271);
            this.splitContainer1.SplitterDistance = 383;
            this.splitContainer1.TabIndex = 1;
            // 
            // uiGroupBoxManagement
            // 
            this.uiGroupBoxManagement.BackColor = System.Drawing.Color.OldLace;
            this.uiGroupBoxManagement.Controls.Add(this.saveNewButton);
            this.uiGroupBoxManagement.Controls.Add(this.updateButton);
            this.uiGroupBoxManagement.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiGroupBoxManagement.Location = new System.Drawing.Point(0, 0);
            this.uiGroupBoxManagement.Name = "uiGroupBoxManagement";
            this.uiGroupBoxManagement.Size = new System.Drawing.Size(383, 271);
            this.uiGroupBoxManagement.TabIndex = 0;
            this.uiGroupBoxManagement.Text = "management";
            this.uiGroupBoxManagement.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
            // 
            // saveNewButton
            // 
            this.saveNewButton.Location = new System.Drawing.Point(198, 242);
            this.saveNewButton.Name = "saveNewButton";
            this.saveNewButton.Size = new System.Drawing.Size(75, 23);
            this.saveNewButton.TabIndex = 0;
            this.saveNewButton.Text = "Save New";
            this.saveNewButton.Click += new System.EventHandler(this.saveNewButton_Click);
            // 
            // updateButton
            // 
            this.updateButton.Location = new System.Drawing.Point(278, 242);
            this.updateButton.Name = "updateButton";
            this.updateButton.Size = new System.Drawing.Size(75, 23);
            this.updateButton.TabIndex = 1;
            this.updateButton.Text = "Update";
            this.updateButton.Click += new System.EventHandler(this.updateButton_Click);
            // 
            // uiGroupBoxList
            // 
            this.uiGroupBoxList.BackColor = System.Drawing.Color.OldLace;
            this.uiGroupBoxList.Controls.Add(this.gridList);
            this.uiGroupBoxList.Controls.Add(this.loadButton);
            this.uiGroupBoxList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiGroupBoxList.Location = new System.Drawing.Point(0, 0);
            this.uiGroupBoxList.Name = "uiGroupBoxList";
            this.uiGroupBoxList.Size = new System.Drawing.Size(207, 271);
            this.uiGroupBoxList.TabIndex = 0;
            this.uiGroupBoxList.Text = "Supported";
            this.uiGroupBoxList.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
            // 
            // gridList
            // 
            this.gridList.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.True;
            this.gridList.AutomaticSort = false;
            this.gridList.ColumnAutoResize = true;
            gridEXLayout1.LayoutString = resources.GetString("gridEXLayout1.LayoutString");
            this.gridList.DesignTimeLayout = gridEXLayout1;
            this.gridList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridList.FocusStyle = Janus.Windows.GridEX.FocusStyle.Solid;
            this.gridList.GridLineStyle = Janus.Windows.GridEX.GridLineStyle.Solid;
            this.gridList.GroupByBoxVisible = false;
            this.gridList.Location = new System.Drawing.Point(3, 16);
            this.gridList.Name = "gridList";
            this.gridList.Size = new System.Drawing.Size(201, 230);
            this.gridList.TabIndex = 0;
            this.gridList.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.gridList.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(this.gridList_RowDoubleClick);
            // 
            // loadButton
            // 
            this.loadButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.loadButton.Location = new System.Drawing.Point(3, 246);
            this.loadButton.Name = "loadButton";
            this.loadButton.Size = new System.Drawing.Size(201, 22);
            this.loadButton.TabIndex = 1;
            this.loadButton.Text = "Load data";
            this.loadButton.Click += new System.EventHandler(this.loadButton_Click);
            // 
            // UserControlBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Cornsilk;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.splitContainer1);
            this.MaximumSize = new System.Drawing.Size(752, 318);
            this.Name = "UserControlBase";
            this.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.Size = new System.Drawing.Size(598, 271);
            this.Load += new System.EventHandler(this.UserControlBase_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxManagement)).EndInit();
            this.uiGroupBoxManagement.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxList)).EndInit();
            this.uiGroupBoxList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridList)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Initialize Visual Components

        #region Events
        protected virtual void UserControlBase_Load(object sender, System.EventArgs e)
        {
            // The cache is loaded only once. BindSimpleControls does nothing until currentObject
            // is set.
            if (!UtilSMM.IsCacheLoaded)
                UtilSMM.LoadCache();
            FillGrid();
            BindSimpleControls();
        }

        protected virtual void saveNewButton_Click(object sender, System.EventArgs e)
        {
        }

        protected virtual void updateButton_Click(object sender, System.EventArgs e)
        {
        }

        protected virtual void loadButton_Click(object sender, System.EventArgs e)
        {
            // gridList.Row is negative when no row is current, so Load does nothing in that case.
            int index = gridList.Row;
            if (index >= 0)
                LoadData((DataRowView)gridList.GetRow(index).DataRow);
        }

        private void gridList_RowDoubleClick(object sender, Janus.Windows.GridEX.RowActionEventArgs e)
        {
            LoadData((DataRowView)e.Row.DataRow);
        }
        #endregion Events

        #region Methods
        protected virtual void LoadData(DataRowView dataRowView)
        {
        }

        protected virtual void FillGrid()
        {
            gridList.SetDataBinding(sourceTable, "");
        }

        protected virtual void BindSimpleControls()
        {
            if (currentObject == null) return;
            foreach (Control item in uiGroupBoxManagement.Controls)
            {
                if ((item is Janus.Windows.EditControls.UIComboBox)
                    || (item is Janus.Windows.GridEX.EditControls.EditBox))
                {
                    // Tag names the property on currentObject to bind to. Controls with no tag or
                    // an empty tag are left unbound.
                    string tag = (string)item.Tag;
                    if ((tag != null) && (tag != ""))
                    {
                        // Clearing first stops a repeat call from adding a second binding to the
                        // same property, which WinForms rejects.
                        item.DataBindings.Clear();
                        if (item is Janus.Windows.GridEX.EditControls.EditBox)
                            item.DataBindings.Add("Text", currentObject, tag);
                        else
                            item.DataBindings.Add("SelectedValue", currentObject, tag);
                    }
                }
            }
        }

        protected void LoadStatusCombo(Janus.Windows.EditControls.UIComboBox cmbStatus)
        {
            // This local table hides the sourceTable field, so the grid's data is not changed. The
            // Type column serves as both the value and the display text.
            DataTable sourceTable = new DataTable("Status");
            sourceTable.Columns.Add("Type", typeof(string));
            sourceTable.Rows.Add(new object[] { "active" });
            sourceTable.Rows.Add(new object[] { "inactive" });
            cmbStatus.DataSource = sourceTable;
            cmbStatus.ValueMember = "Type";
            cmbStatus.DisplayMember = "Type";
        }
        #endregion Methods
    }
}
