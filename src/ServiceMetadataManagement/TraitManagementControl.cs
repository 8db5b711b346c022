/*
 * Lets a user browse, create and update traits held in UtilSMM.SupportedTraits. On load it fills
 * the status and data-type combos, makes a blank active Trait the current object, and then runs
 * the base load. FillGrid lists each supported trait with its list position stored as Index.
 * LoadData uses that position to build a fresh Trait from the chosen entry and binds the combos to
 * it. Save and update fill in the data-type display fields, call the service, and on success
 * reload the trait list and refill the grid; service faults appear in message boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;
using MinoTia.EIS.FaultContracts;

namespace DALTELIX.SMM.ServiceMetadataManagement
{
    public class TraitManagementControl : UserControlBase
    {
        private Janus.Windows.EditControls.UIComboBox cmbDataType;
        private Label label5;
        private Janus.Windows.EditControls.UIComboBox cmbStatus;
        private Label label4;
        private Janus.Windows.GridEX.EditControls.EditBox txtBoxName;
        private Label label3;
        private Janus.Windows.GridEX.EditControls.EditBox txtBoxDescription;
        private Label label2;
        private Janus.Windows.GridEX.EditControls.EditBox txtBoxIdentifier;
        private Label label1;

        private System.ComponentModel.IContainer components = null;

        public TraitManagementControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The combos are filled and a current object is created before the base load runs, so the
        /// base handler always finds a Trait in currentObject.
        /// </summary>
        protected override void UserControlBase_Load(object sender, EventArgs e)
        {
            txtBoxIdentifier.Focus();

            LoadStatusCombo(cmbStatus);

            // These five codes are the only ones SetTraitDataType gives a display name; a code
            // added here without a matching case there keeps whatever display name it had.
            DataTable _dataTypes = new DataTable();
            _dataTypes.Columns.Add("Code", typeof(string));
            _dataTypes.Rows.Add("INT");
            _dataTypes.Rows.Add("REAL");
            _dataTypes.Rows.Add("ST");
            _dataTypes.Rows.Add("TS");
            _dataTypes.Rows.Add("BYTE");

            cmbDataType.ValueMember = "Code";
            cmbDataType.DisplayMember = "Code";
            cmbDataType.DataSource = _dataTypes;
            CreateCurrentObject();
            base.UserControlBase_Load(sender, e);
        }

        /// <summary>
        /// Binds each combo's SelectedValue to the code of the current trait's Status and DataType
        /// objects. The existing bindings are cleared first because LoadData calls this again for
        /// every selected row, and WinForms rejects a second binding on the same property.
        /// </summary>
        protected override void BindSimpleControls()
        {
            // Nothing to bind before a trait exists, for example if this runs before the load
            // handler has created one.
            if (currentObject == null)
                return;

            cmbStatus.DataBindings.Clear();
            cmbStatus.DataBindings.Add("SelectedValue", ((Trait)currentObject).Status, @"code");

            cmbDataType.DataBindings.Clear();
            cmbDataType.DataBindings.Add("SelectedValue", ((Trait)currentObject).DataType, @"code");

            base.BindSimpleControls();
        }

        /// <summary>
        /// Rebuilds sourceTable from UtilSMM.SupportedTraits, one row per trait in list order, and
        /// then lets the base refresh the grid.
        /// </summary>
        protected override void FillGrid()
        {
            // If the trait list has not been loaded, the grid keeps its previous rows.
            if (UtilSMM.SupportedTraits == null)
                return;

            // The DataType column is added only on the first fill; later fills reuse it.
            if (!sourceTable.Columns.Contains("DataType"))
                sourceTable.Columns.Add("DataType", typeof(string));

            // Clearing first stops a refill after save or update from duplicating rows.
            sourceTable.Rows.Clear();
            int i = 0;
            for (; i < UtilSMM.SupportedTraits.Count; i++)
            {
                DataRow row = sourceTable.NewRow();
                // Index is the position in SupportedTraits, stored as text and parsed back in
                // LoadData. Row 2 therefore maps to SupportedTraits[2] only while the list is
                // unchanged since the last fill, which is why save and update reload the list and
                // call FillGrid together.
                row["Index"] = i.ToString();
                row["Identifier"] = UtilSMM.SupportedTraits[i].trait.Identifier;
                row["Name"] = UtilSMM.SupportedTraits[i].trait.Name;
                row["DataType"] = UtilSMM.SupportedTraits[i].trait.DataType.code;
                sourceTable.Rows.Add(row);
            }
            base.FillGrid();
        }

        /// <summary>
        /// Turns the selected grid row back into a list position and builds a new Trait with newly
        /// built Status and DataType objects, so combo edits write into those objects rather than
        /// the cached entry's.
        /// </summary>
        protected override void LoadData(DataRowView dataRowView)
        {
            // The cast to string matches the text that FillGrid stored.
            int i = int.Parse((string)dataRowView.Row["Index"]);
            SupportedTrait supportedTrait = UtilSMM.SupportedTraits[i];

            MinoTia.HL7.ITS.CE _status = new MinoTia.HL7.ITS.CE();
            _status.code = supportedTrait.trait.Status.code;
            _status.codeSystem = supportedTrait.trait.Status.codeSystem;
            _status.codeSystemName = supportedTrait.trait.Status.codeSystemName;
            _status.displayName = supportedTrait.trait.Status.displayName;

            MinoTia.HL7.ITS.CE _dataType = new MinoTia.HL7.ITS.CE();
            _dataType.code = supportedTrait.trait.DataType.code;
            _dataType.codeSystem = supportedTrait.trait.DataType.codeSystem;
            _dataType.codeSystemName = supportedTrait.trait.DataType.codeSystemName;
            _dataType.displayName = supportedTrait.trait.DataType.displayName;

            Trait _trait = new Trait(supportedTrait.trait.Identifier, supportedTrait.trait.Name, supportedTrait.trait.Description, _status, _dataType);

            currentObject = _trait;
            BindSimpleControls();
        }

        /// <summary>
        /// Creates the current trait through the service. The Status display name is set from its
        /// code, and the data-type fields are derived before the call.
        /// </summary>
        protected override void saveNewButton_Click(object sender, EventArgs e)
        {
            if (currentObject != null)
            {
                Trait _trait = (Trait)currentObject;
                _trait.Status.displayName = _trait.Status.code;
                // Sets the data type's codeSystem, codeSystemName and displayName from the code
                // chosen in the combo.
                SetTraitDataType();

                try
                {
                    // The list and grid are refreshed only when the service returns true; a false
                    // result leaves them unchanged and shows no message.
                    if (UtilSMM.CreateTrait(_trait))
                    {
                        UtilSMM.LoadSupportedTraits();
                        FillGrid();
                    }
                }
                catch (System.ServiceModel.FaultException<MinoTia.EIS.FaultContracts.UnexpectedError> ex)
                {
                    // Each typed fault shows its own detail fields. The general Exception catch
                    // comes last so that these typed handlers get the first match.
                    MessageBox.Show(ex.Detail.Possible_cause,
                                    "Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
                catch (System.ServiceModel.FaultException<MinoTia.EIS.FaultContracts.NullMethodeParameterOrNoValueStored> ex)
                {
                    MessageBox.Show(ex.Detail.Message + '\n' + ex.Detail.ParameterName,
                                    "Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
                catch (System.ServiceModel.FaultException<MinoTia.EIS.FaultContracts.IdentifierMustBeUnique> ex)
                {
                    MessageBox.Show(ex.Detail.Message + '\n' + ex.Detail.Identifier,
                                    "Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
                catch (System.ServiceModel.FaultException<MinoTia.EIS.FaultContracts.InvalidDataTypeForTrait> ex)
                {
                    MessageBox.Show(ex.Detail.Message + '\n' + ex.Detail.TraitIdentifier + ":\n" + ex.Detail.DataType,
                                    "Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message,
                                    "Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Same flow as saving, but calls UpdateTraitDefinition. It handles
        /// TraitIdentifierDoesNotExist where saving handles IdentifierMustBeUnique.
        /// </summary>
        protected override void updateButton_Click(object sender, EventArgs e)
        {

            if (currentObject != null)
            {
                Trait _trait = (Trait)currentObject;
                _trait.Status.displayName = _trait.Status.code;
                // Rederives the data-type fields, because the user may have picked a different
                // code since the trait was loaded.
                SetTraitDataType();
                try
                {
                    if (UtilSMM.UpdateTraitDefinition(_trait))
                    {
                        UtilSMM.LoadSupportedTraits();
                        FillGrid();
                    }
                }
                catch (System.ServiceModel.FaultException<MinoTia.EIS.FaultContracts.UnexpectedError> ex)
                {
                    MessageBox.Show(ex.Detail.Possible_cause,
                                    "Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
                catch (System.ServiceModel.FaultException<MinoTia.EIS.FaultContracts.NullMethodeParameterOrNoValueStored> ex)
                {
                    MessageBox.Show(ex.Detail.Message + '\n' + ex.Detail.ParameterName,
                                    "Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
                catch (System.ServiceModel.FaultException<MinoTia.EIS.FaultContracts.TraitIdentifierDoesNotExist> ex)
                {
                    MessageBox.Show(ex.Detail.Message + '\n' + ex.Detail.TraitIdentifier,
                                    "Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
                catch (System.ServiceModel.FaultException<MinoTia.EIS.FaultContracts.InvalidDataTypeForTrait> ex)
                {
                    MessageBox.Show(ex.Detail.Message + '\n' + ex.Detail.TraitIdentifier + ":\n" + ex.Detail.DataType,
                                    "Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message,
                                    "Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// The default trait is active. Its DataType is an empty object rather than null, so the
        /// combo binding and SetTraitDataType have an object to write into.
        /// </summary>
        private void CreateCurrentObject()
        {
            Trait _trait = new Trait();

            _trait.Status = new MinoTia.HL7.ITS.CE();
            _trait.Status.code = "active";
            _trait.Status.codeSystem = "TraitStatus";
            _trait.Status.codeSystemName = "TraitStatus";
            _trait.Status.displayName = "active";

            _trait.DataType = new MinoTia.HL7.ITS.CE();
            currentObject = _trait;
        }

        /// <summary>
        /// Uses one fixed code system for every data type and maps the chosen code to a readable
        /// name. For example, "REAL" gets the display name "Real Number".
        /// </summary>
        private void SetTraitDataType()
        {
            Trait _trait = (Trait)currentObject;
            _trait.DataType.codeSystem = "2.16.840.1.113883.5.1007";
            _trait.DataType.codeSystemName = "DataType";

            // A null or unlisted code matches no case and leaves displayName as it was.
            switch (_trait.DataType.code)
            {
                case "INT":
                    _trait.DataType.displayName = "Integer Number";
                    break;

                case "REAL":
                    _trait.DataType.displayName = "Real Number";
                    break;

                case "ST":
                    _trait.DataType.displayName = "Character String";
                    break;

                case "TS":
                    _trait.DataType.displayName = "Point In Time";
                    break;

                case "BYTE":
                    _trait.DataType.displayName = "Byte Array";
                    break;
            }
        }

        /// <summary>
        /// Disposes the designer's component container before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Adds the trait fields to the base control's management group box and places them inside
        /// the shared split layout. The Status combo starts with Active and Inactive items, and the
        /// Description box is multiline with scroll bars.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout gridList_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraitManagementControl));
            Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem1 = new Janus.Windows.EditControls.UIComboBoxItem();
            Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem2 = new Janus.Windows.EditControls.UIComboBoxItem();
            this.cmbDataType = new Janus.Windows.EditControls.UIComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbStatus = new Janus.Windows.EditControls.UIComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtBoxName = new Janus.Windows.GridEX.EditControls.EditBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtBoxDescription = new Janus.Windows.GridEX.EditControls.EditBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtBoxIdentifier = new Janus.Windows.GridEX.EditControls.EditBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.sourceTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxManagement)).BeginInit();
            this.uiGroupBoxManagement.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxList)).BeginInit();
            this.uiGroupBoxList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridList)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // uiGroupBoxManagement
            // 
            this.uiGroupBoxManagement.Controls.Add(this.cmbDataType);
            this.uiGroupBoxManagement.Controls.Add(this.label5);
            this.uiGroupBoxManagement.Controls.Add(this.cmbStatus);
            this.uiGroupBoxManagement.Controls.Add(this.label4);
            this.uiGroupBoxManagement.Controls.Add(this.txtBoxName);
            this.uiGroupBoxManagement.Controls.Add(this.label3);
            this.uiGroupBoxManagement.Controls.Add(this.txtBoxDescription);
            this.uiGroupBoxManagement.Controls.Add(this.label2);
            this.uiGroupBoxManagement.Controls.Add(this.txtBoxIdentifier);
            this.uiGroupBoxManagement.Controls.Add(this.label1);
            this.uiGroupBoxManagement.Size = new System.Drawing.Size(348, 230);
            this.uiGroupBoxManagement.Text = "Trait management";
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
            this.uiGroupBoxManagement.Controls.SetChildIndex(this.label5, 0);
            this.uiGroupBoxManagement.Controls.SetChildIndex(this.cmbDataType, 0);
            // 
            // saveNewButton
            // 
            this.saveNewButton.Location = new System.Drawing.Point(178, 192);
            // 
            // updateButton
            // 
            this.updateButton.Location = new System.Drawing.Point(258, 192);
            // 
            // uiGroupBoxList
            // 
            this.uiGroupBoxList.Size = new System.Drawing.Size(213, 230);
            this.uiGroupBoxList.Text = "Supported traits";
            // 
            // gridList
            // 
            gridList_DesignTimeLayout.LayoutString = resources.GetString("gridEXLayout1.LayoutString");
            this.gridList.DesignTimeLayout = gridList_DesignTimeLayout;
            this.gridList.Size = new System.Drawing.Size(207, 189);
            // 
            // loadButton
            // 
            this.loadButton.Location = new System.Drawing.Point(3, 205);
            this.loadButton.Size = new System.Drawing.Size(207, 22);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Size = new System.Drawing.Size(565, 230);
            this.splitContainer1.SplitterDistance = 348;
            // 
            // cmbDataType
            // 
            this.cmbDataType.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cmbDataType.Location = new System.Drawing.Point(78, 102);
            this.cmbDataType.Name = "cmbDataType";
            this.cmbDataType.Size = new System.Drawing.Size(255, 20);
            this.cmbDataType.TabIndex = 22;
            this.cmbDataType.Tag = "";
            this.cmbDataType.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(15, 99);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(63, 19);
            this.label5.TabIndex = 21;
            this.label5.Text = "DataType";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            this.cmbStatus.Location = new System.Drawing.Point(78, 76);
            this.cmbStatus.Name = "cmbStatus";
            this.cmbStatus.Size = new System.Drawing.Size(255, 20);
            this.cmbStatus.TabIndex = 18;
            this.cmbStatus.Tag = "";
            this.cmbStatus.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(15, 73);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(63, 19);
            this.label4.TabIndex = 17;
            this.label4.Text = "Status";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtBoxName
            // 
            this.txtBoxName.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.txtBoxName.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.txtBoxName.Location = new System.Drawing.Point(78, 50);
            this.txtBoxName.Name = "txtBoxName";
            this.txtBoxName.Size = new System.Drawing.Size(255, 20);
            this.txtBoxName.TabIndex = 16;
            this.txtBoxName.Tag = "Name";
            this.txtBoxName.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.txtBoxName.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(15, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 19);
            this.label3.TabIndex = 15;
            this.label3.Text = "Name";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtBoxDescription
            // 
            this.txtBoxDescription.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.txtBoxDescription.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.txtBoxDescription.Location = new System.Drawing.Point(78, 130);
            this.txtBoxDescription.Multiline = true;
            this.txtBoxDescription.Name = "txtBoxDescription";
            this.txtBoxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtBoxDescription.Size = new System.Drawing.Size(255, 50);
            this.txtBoxDescription.TabIndex = 20;
            this.txtBoxDescription.Tag = "Description";
            this.txtBoxDescription.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.txtBoxDescription.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(15, 125);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 19);
            this.label2.TabIndex = 19;
            this.label2.Text = "Description";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtBoxIdentifier
            // 
            this.txtBoxIdentifier.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.txtBoxIdentifier.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.txtBoxIdentifier.Location = new System.Drawing.Point(78, 24);
            this.txtBoxIdentifier.Name = "txtBoxIdentifier";
            this.txtBoxIdentifier.Size = new System.Drawing.Size(255, 20);
            this.txtBoxIdentifier.TabIndex = 14;
            this.txtBoxIdentifier.Tag = "Identifier";
            this.txtBoxIdentifier.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.txtBoxIdentifier.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 19);
            this.label1.TabIndex = 13;
            this.label1.Text = "Identifier";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TraitManagementControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.Name = "TraitManagementControl";
            this.Size = new System.Drawing.Size(569, 230);
            ((System.ComponentModel.ISupportInitialize)(this.sourceTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxManagement)).EndInit();
            this.uiGroupBoxManagement.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxList)).EndInit();
            this.uiGroupBoxList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridList)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
