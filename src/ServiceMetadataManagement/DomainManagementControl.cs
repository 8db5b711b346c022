/*
 * Edits one domain at a time and lists the supported domains, building on UserControlBase, which
 * owns the grid, its source table, the buttons and currentObject. FillGrid turns
 * UtilSMM.SupportedDomains into grid rows, and LoadData maps a chosen row back to its list entry.
 * LoadData then binds a private copy of that entry, so form edits never touch the cached list.
 * Save New and Update send currentObject to the service through UtilSMM.smmProxy, refresh the
 * cached list and refill the grid. Service faults are shown in message boxes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ServiceModel;
using Janus.Windows.EditControls;

using MinoTia.DllConfig;
using MinoTia.EIS.FaultContracts;
using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;

namespace DALTELIX.SMM.ServiceMetadataManagement
{
    /// <summary>
    /// Edits one domain and lists the supported ones, sending creates and updates to the
    /// service.
    /// </summary>
    public class DomainManagementControl : UserControlBase
    {
        #region Private controls
        private System.ComponentModel.IContainer components = null;
        private UIComboBox cmbStatus;
        private Label label4;
        private Janus.Windows.GridEX.EditControls.EditBox txtBoxName;
        private Label label3;
        private Janus.Windows.GridEX.EditControls.EditBox txtBoxDescription;
        private Label label2;
        private Janus.Windows.GridEX.EditControls.EditBox txtBoxIdentifier;
        private Label label1;
        #endregion

        public DomainManagementControl()
        {
            InitializeComponent();
        }

        #region Dispose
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
        #endregion

        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout gridEXLayout1 = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DomainManagementControl));
            Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem1 = new Janus.Windows.EditControls.UIComboBoxItem();
            Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem2 = new Janus.Windows.EditControls.UIComboBoxItem();
            this.cmbStatus = new Janus.Windows.EditControls.UIComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtBoxName = new Janus.Windows.GridEX.EditControls.EditBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtBoxDescription = new Janus.Windows.GridEX.EditControls.EditBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtBoxIdentifier = new Janus.Windows.GridEX.EditControls.EditBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxManagement)).BeginInit();
            this.uiGroupBoxManagement.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxList)).BeginInit();
            this.uiGroupBoxList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridList)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sourceTable)).BeginInit();
            this.SuspendLayout();
            // 
            // uiGroupBoxManagement
            // 
            this.uiGroupBoxManagement.Controls.Add(this.cmbStatus);
            this.uiGroupBoxManagement.Controls.Add(this.label4);
            this.uiGroupBoxManagement.Controls.Add(this.txtBoxName);
            this.uiGroupBoxManagement.Controls.Add(this.label3);
            this.uiGroupBoxManagement.Controls.Add(this.txtBoxDescription);
            this.uiGroupBoxManagement.Controls.Add(this.label2);
            this.uiGroupBoxManagement.Controls.Add(this.txtBoxIdentifier);
            this.uiGroupBoxManagement.Controls.Add(this.label1);
            this.uiGroupBoxManagement.Size = new System.Drawing.Size(339, 226);
            this.uiGroupBoxManagement.Text = "Domain management";
            this.uiGroupBoxManagement.Controls.SetChildIndex(this.updateButton, 0);
            this.uiGroupBoxManagement.Controls.SetChildIndex(this.saveNewButton, 0);
            this.uiGroupBoxManagement.Controls.SetChildIndex(this.label1, 0);
            this.uiGroupBoxManagement.Controls.SetChildIndex(this.txtBoxIdentifier, 0);
            this.uiGroupBoxManagement.Controls.SetChildIndex(this.label2, 0);
            this.uiGroupBoxManagement.Controls.SetChildIndex(this.txtBoxDescription, 0);
            this.uiGroupBoxManagement.Controls.SetChildIndex(this.label3, 0);
            this.uiGroupBoxManagement.Controls.SetChildIndex(this.txtBoxName, 0);
            this.uiGroupBoxManagement.Controls.SetChildIndex(this.label4, 0);
            this.uiGroupBoxManagement.Controls.SetChildIndex(this.cmbStatus, 0);
            // 
            // saveNewButton
            // 
            this.saveNewButton.Location = new System.Drawing.Point(175, 182);
            this.saveNewButton.TabIndex = 8;
            // 
            // updateButton
            // 
            this.updateButton.Location = new System.Drawing.Point(256, 182);
            this.updateButton.TabIndex = 9;
            // 
            // uiGroupBoxList
            // 
            this.uiGroupBoxList.Size = new System.Drawing.Size(218, 226);
            this.uiGroupBoxList.Text = "Supported domains";
            // 
            // gridList
            // 
            this.gridList.DataSource = this.sourceTable;
            gridEXLayout1.LayoutString = resources.GetString("gridEXLayout1.LayoutString");
            this.gridList.DesignTimeLayout = gridEXLayout1;
            this.gridList.Size = new System.Drawing.Size(212, 185);
            // 
            // loadButton
            // 
            this.loadButton.Location = new System.Drawing.Point(3, 201);
            this.loadButton.Size = new System.Drawing.Size(212, 22);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Size = new System.Drawing.Size(561, 226);
            this.splitContainer1.SplitterDistance = 339;
            // 
            // cmbStatus
            // 
            this.cmbStatus.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            uiComboBoxItem1.FormatStyle.Alpha = 0;
            uiComboBoxItem1.Text = "Active";
            uiComboBoxItem1.Value = "Active";
            uiComboBoxItem2.FormatStyle.Alpha = 0;
            uiComboBoxItem2.Text = "Inactive";
            uiComboBoxItem2.Value = "Inactive";
            this.cmbStatus.Items.AddRange(new Janus.Windows.EditControls.UIComboBoxItem[] {
            uiComboBoxItem1,
            uiComboBoxItem2});
            this.cmbStatus.Location = new System.Drawing.Point(75, 78);
            this.cmbStatus.Name = "cmbStatus";
            this.cmbStatus.Size = new System.Drawing.Size(255, 20);
            this.cmbStatus.TabIndex = 5;
            this.cmbStatus.Tag = "";
            this.cmbStatus.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(12, 77);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(63, 19);
            this.label4.TabIndex = 4;
            this.label4.Text = "Status";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtBoxName
            // 
            this.txtBoxName.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.txtBoxName.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.txtBoxName.Location = new System.Drawing.Point(75, 50);
            this.txtBoxName.Name = "txtBoxName";
            this.txtBoxName.Size = new System.Drawing.Size(255, 20);
            this.txtBoxName.TabIndex = 3;
            this.txtBoxName.Tag = "Name";
            this.txtBoxName.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.txtBoxName.VisualStyle = Janus.Windows.GridEX.VisualStyle.VS2005;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 19);
            this.label3.TabIndex = 2;
            this.label3.Text = "Name";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtBoxDescription
            // 
            this.txtBoxDescription.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.txtBoxDescription.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.txtBoxDescription.Location = new System.Drawing.Point(75, 106);
            this.txtBoxDescription.Multiline = true;
            this.txtBoxDescription.Name = "txtBoxDescription";
            this.txtBoxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtBoxDescription.Size = new System.Drawing.Size(255, 54);
            this.txtBoxDescription.TabIndex = 7;
            this.txtBoxDescription.Tag = "Description";
            this.txtBoxDescription.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.txtBoxDescription.VisualStyle = Janus.Windows.GridEX.VisualStyle.VS2005;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 106);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 19);
            this.label2.TabIndex = 6;
            this.label2.Text = "Description";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtBoxIdentifier
            // 
            this.txtBoxIdentifier.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.txtBoxIdentifier.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.txtBoxIdentifier.Location = new System.Drawing.Point(75, 22);
            this.txtBoxIdentifier.Name = "txtBoxIdentifier";
            this.txtBoxIdentifier.Size = new System.Drawing.Size(255, 20);
            this.txtBoxIdentifier.TabIndex = 1;
            this.txtBoxIdentifier.Tag = "Identifier";
            this.txtBoxIdentifier.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.txtBoxIdentifier.VisualStyle = Janus.Windows.GridEX.VisualStyle.VS2005;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 19);
            this.label1.TabIndex = 0;
            this.label1.Text = "Identifier";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DomainManagementControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.MaximumSize = new System.Drawing.Size(569, 230);
            this.MinimumSize = new System.Drawing.Size(569, 230);
            this.Name = "DomainManagementControl";
            this.Size = new System.Drawing.Size(565, 226);
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxManagement)).EndInit();
            this.uiGroupBoxManagement.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxList)).EndInit();
            this.uiGroupBoxList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridList)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sourceTable)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The base Load runs last, after the status combo and a blank currentObject are ready.
        /// </summary>
        protected override void UserControlBase_Load(object sender, EventArgs e)
        {
            txtBoxIdentifier.Focus();
            LoadStatusCombo(cmbStatus);
            // The form starts as a new active domain.
            CreateCurrentObject();
            base.UserControlBase_Load(sender, e);
        }

        protected override void BindSimpleControls()
        {
            // With no domain there is nothing to bind, so the base binding is skipped too.
            if (currentObject == null)
                return;
            // This runs again on every row load, and WinForms refuses a second binding to the same
            // SelectedValue property, so the old binding is removed first.
            cmbStatus.DataBindings.Clear();
            // Binds to the Status object's code member, so picking a status writes that code into
            // the current domain.
            cmbStatus.DataBindings.Add("SelectedValue", ((Domain)currentObject).Status, "code");
            base.BindSimpleControls();
        }

        protected override void FillGrid()
        {
            // With no list loaded, the grid keeps whatever rows it already had.
            if (UtilSMM.SupportedDomains == null)
                return;

            // Rows are rebuilt in full each time, so each row's Index matches the list as it
            // stands now.
            sourceTable.Rows.Clear();
            for (int i = 0; i < UtilSMM.SupportedDomains.Count; i++)
            {
                DataRow dataRow = sourceTable.NewRow();
                // For a list of three domains, the rows get Index values "0", "1" and "2", and
                // LoadData reads them back as list positions.
                dataRow["Index"] = i.ToString();
                dataRow["Identifier"] = UtilSMM.SupportedDomains[i].domain.Identifier;
                dataRow["Name"] = UtilSMM.SupportedDomains[i].domain.Name;
                sourceTable.Rows.Add(dataRow);
            }

            base.FillGrid();
        }

        protected override void LoadData(DataRowView dataRowView)
        {
            // Index is the row's position in UtilSMM.SupportedDomains at the last FillGrid.
            int index = Int32.Parse((string)dataRowView.Row["Index"]);
            // Edits then change only the copy. The cached entry changes only when the list is
            // reloaded after an update.
            currentObject = Copy(UtilSMM.SupportedDomains[index].domain);

            // Rebinds the status combo to the new copy's Status.
            BindSimpleControls();
        }

        /// <summary>
        /// A copy of the domain and its status, so edits bound to the form do not change the
        /// cached one.
        /// </summary>
        private static Domain Copy(Domain supportedDomain)
        {
            Domain domain = new Domain();
            domain.Identifier = supportedDomain.Identifier;
            domain.Name = supportedDomain.Name;
            domain.Description = supportedDomain.Description;
            // Status is always a new CE, even when the source has none, so the status binding and
            // the displayName assignment on save have an object to work on.
            domain.Status = new CE();
            if (supportedDomain.Status != null)
            {
                domain.Status.code = supportedDomain.Status.code;
                domain.Status.codeSystem = supportedDomain.Status.codeSystem;
                domain.Status.codeSystemName = supportedDomain.Status.codeSystemName;
                domain.Status.displayName = supportedDomain.Status.displayName;
            }
            return domain;
        }

        protected override void saveNewButton_Click(object sender, EventArgs e)
        {
            if (currentObject != null)
            {
                Domain domain = (Domain)currentObject;
                // The display name is set equal to the code, so a status of "Inactive" is sent
                // with displayName "Inactive".
                domain.Status.displayName = domain.Status.code;

                // The proxy call runs inside this DllConfig scope, which is disposed when the
                // block ends, whether the call succeeds or a fault is caught.
                using (DllConfig dllConfig = new DllConfig(UtilSMM.DllPath, UtilSMM.ConfigFile))
                {
                    try
                    {
                        // If the service throws, nothing is added to the cache and the grid stays
                        // unchanged.
                        UtilSMM.smmProxy.CreateDomain(domain);
                        // A copy of the new domain is added to the cached list and table without a
                        // reload; the form stays bound to its own.
                        UtilSMM.AddSupportedDomain(Copy(domain));
                        FillGrid();
                    }
                    catch (FaultException<UnexpectedError> ex)
                    {
                        // Each typed fault shows its own detail fields. The general catch after
                        // them handles any other exception.
                        MessageBox.Show(ex.Detail.Possible_cause, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (FaultException<NullMethodeParameterOrNoValueStored> ex)
                    {
                        MessageBox.Show(ex.Detail.Message + "\n" + ex.Detail.ParameterName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (FaultException<IdentifierMustBeUnique> ex)
                    {
                        MessageBox.Show(ex.Detail.Message + "\n" + ex.Detail.Identifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        protected override void updateButton_Click(object sender, EventArgs e)
        {
            if (currentObject != null)
            {
                Domain domain = (Domain)currentObject;
                domain.Status.displayName = domain.Status.code;

                using (DllConfig dllConfig = new DllConfig(UtilSMM.DllPath, UtilSMM.ConfigFile))
                {
                    try
                    {
                        // After an update, the whole list is fetched again rather than patched,
                        // and FillGrid then rebuilds the row indices from it.
                        UtilSMM.smmProxy.UpdateDomainDefinition(domain);
                        UtilSMM.LoadSupportedDomains();
                        FillGrid();
                    }
                    catch (FaultException<UnexpectedError> ex)
                    {
                        MessageBox.Show(ex.Detail.Possible_cause, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (FaultException<NullMethodeParameterOrNoValueStored> ex)
                    {
                        MessageBox.Show(ex.Detail.Message + "\n" + ex.Detail.ParameterName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (FaultException<DomainIdentifierDoesNotExist> ex)
                    {
                        MessageBox.Show(ex.Detail.Message + "\n" + ex.Detail.DomainIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a blank domain whose status defaults to active.
        /// </summary>
        private void CreateCurrentObject()
        {
            // Only the status is filled in. Identifier, name and description start unset until the
            // user types into the bound boxes.
            Domain domain = new Domain();

            domain.Status = new CE();
            domain.Status.code = "active";
            domain.Status.codeSystem = "DomainStatus";
            domain.Status.codeSystemName = "DomainStatus";
            domain.Status.displayName = "active";

            currentObject = domain;
        }
    }
}
