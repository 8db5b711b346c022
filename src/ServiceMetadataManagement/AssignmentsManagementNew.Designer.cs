namespace DALTELIX.SMM.ServiceMetadataManagement
{
    partial class AssignmentsManagementNew
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout cmbEntityType_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssignmentsManagementNew));
            Janus.Windows.GridEX.GridEXLayout gridEX2_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmbEntityType = new Janus.Windows.GridEX.EditControls.MultiColumnCombo();
            System.Windows.Forms.Label label1;
            label1 = new System.Windows.Forms.Label();
            this.gridEX2 = new Janus.Windows.GridEX.GridEX();
            this.uiButton1 = new Janus.Windows.EditControls.UIButton();
            this.assignmentDS = new DALTELIX.SMM.ServiceMetadataManagement.AssignmentDS();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridEX2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.assignmentDS)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(25, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(100, 23);
            label1.TabIndex = 0;
            label1.Text = "Entity Type";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cmbEntityType);
            this.panel1.Controls.Add(label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(568, 42);
            this.panel1.TabIndex = 0;
            // 
            // cmbEntityType
            // 
            this.cmbEntityType.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.cmbEntityType.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.cmbEntityType.ComboStyle = Janus.Windows.GridEX.ComboStyle.DropDownList;
            cmbEntityType_DesignTimeLayout.LayoutString = resources.GetString("gridEXLayout1.LayoutString");
            this.cmbEntityType.DesignTimeLayout = cmbEntityType_DesignTimeLayout;
            this.cmbEntityType.DisplayMember = "IDENTIFIER";
            this.cmbEntityType.Location = new System.Drawing.Point(131, 12);
            this.cmbEntityType.Name = "cmbEntityType";
            this.cmbEntityType.SelectedItem = null;
            this.cmbEntityType.Size = new System.Drawing.Size(399, 20);
            this.cmbEntityType.TabIndex = 1;
            this.cmbEntityType.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.cmbEntityType.Value = null;
            this.cmbEntityType.ValueMember = "IDENTIFIER";
            this.cmbEntityType.ValueChanged += new System.EventHandler(this.cmbEntityType_ValueChanged);
            // 
            // gridEX2
            // 
            this.gridEX2.AllowAddNew = Janus.Windows.GridEX.InheritableBoolean.True;
            this.gridEX2.ColumnAutoResize = true;
            gridEX2_DesignTimeLayout.LayoutString = resources.GetString("gridEXLayout2.LayoutString");
            this.gridEX2.DesignTimeLayout = gridEX2_DesignTimeLayout;
            this.gridEX2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridEX2.EditorsControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Flat;
            this.gridEX2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridEX2.GroupByBoxVisible = false;
            this.gridEX2.Location = new System.Drawing.Point(0, 42);
            this.gridEX2.Name = "gridEX2";
            this.gridEX2.RowHeaders = Janus.Windows.GridEX.InheritableBoolean.True;
            this.gridEX2.Size = new System.Drawing.Size(568, 448);
            this.gridEX2.TabIndex = 2;
            this.gridEX2.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
            this.gridEX2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.gridEX2_KeyPress);
            this.gridEX2.LoadingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.gridEX2_LoadingRow);
            this.gridEX2.AddingRecord += new System.ComponentModel.CancelEventHandler(this.gridEX2_AddingRecord);
            // 
            // uiButton1
            // 
            this.uiButton1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.uiButton1.Location = new System.Drawing.Point(0, 490);
            this.uiButton1.Name = "uiButton1";
            this.uiButton1.Size = new System.Drawing.Size(568, 25);
            this.uiButton1.TabIndex = 3;
            this.uiButton1.Text = "&Save assignments";
            this.uiButton1.Click += new System.EventHandler(this.uiButton1_Click);
            // 
            // assignmentDS
            // 
            this.assignmentDS.DataSetName = "AssignmentDS";
            this.assignmentDS.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // AssignmentsManagementNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Cornsilk;
            this.Controls.Add(this.gridEX2);
            this.Controls.Add(this.uiButton1);
            this.Controls.Add(this.panel1);
            this.Name = "AssignmentsManagementNew";
            this.Size = new System.Drawing.Size(568, 515);
            this.Load += new System.EventHandler(this.AssignmentsManagementNew_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridEX2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.assignmentDS)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private Janus.Windows.GridEX.EditControls.MultiColumnCombo cmbEntityType;
        private Janus.Windows.GridEX.GridEX gridEX2;
        private Janus.Windows.EditControls.UIButton uiButton1;
        private AssignmentDS assignmentDS;


    }
}
