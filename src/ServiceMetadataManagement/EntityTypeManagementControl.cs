/*
 * A Windows Forms control for viewing, creating and updating entity types. FillGrid fills the grid
 * from the cached classifier list in UtilSMM, and each row is tagged with a "classifier/type"
 * position string. LoadData turns that string back into an EntityType, stores it in currentObject
 * and rebinds the edit controls. On load, a default active EntityType becomes currentObject. The
 * save and update handlers send currentObject through UtilSMM.smmProxy, then reload the cached
 * classifiers and refill the grid, so grid positions keep matching the cache; service faults are
 * shown in message boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ServiceModel;

using Janus.Windows.GridEX;

using HL7Types = MinoTia.HL7.ITS;
using EIS_Extension = MinoTia.HL7.ITS.Extension.EIS;
using EIS_Faults = MinoTia.EIS.FaultContracts;

using MinoTia.DllConfig;

namespace DALTELIX.SMM.ServiceMetadataManagement
{
    /// <summary>
    /// Management component for entity types.
    /// </summary>
    public class EntityTypeManagementControl : UserControlBase
    {
        /// <summary>
        /// In InitializeComponent, the Tag of each edit control is set to an EntityType property
        /// name, except cmbStatus, whose Tag is empty; cmbStatus is instead bound explicitly to
        /// Status.code in BindSimpleControls.
        /// </summary>
        private Janus.Windows.EditControls.UIComboBox cmbClassifier;
        private System.Windows.Forms.Label label5;
        private Janus.Windows.EditControls.UIComboBox cmbStatus;
        private System.Windows.Forms.Label label4;
        private Janus.Windows.GridEX.EditControls.EditBox txtBoxName;
        private System.Windows.Forms.Label label3;
        private Janus.Windows.GridEX.EditControls.EditBox txtBoxDescription;
        private System.Windows.Forms.Label label2;
        private Janus.Windows.GridEX.EditControls.EditBox txtBoxIdentifier;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public EntityTypeManagementControl()
        {
            //Initializes the components
            InitializeComponent();
        }

        #region Overrides

        /// <summary>
        /// Overrides the UserControlBase.Load event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void UserControlBase_Load(object sender, EventArgs e)
        {
            //Sets the focus
            this.txtBoxIdentifier.Focus();

            // Status choices are loaded before the default object exists and before the base load
            // runs.
            LoadStatusCombo(this.cmbStatus);

            // Runs before base.UserControlBase_Load, so the base load already sees a non-null
            // EntityType in currentObject.
            CreateCurrentObject();

            base.UserControlBase_Load(sender, e);
        }

        /// <summary>
        /// Overrides the UserControlBase.BindSimpleControls method.
        /// </summary>
        protected override void BindSimpleControls()
        {
            //Check if current object is defined
            if (this.currentObject == null) return;

            //Sets the Binding of the current object to the combo control
            this.cmbStatus.DataBindings.Clear();
            // The binding targets the Status instance of the current object, so it is cleared and
            // added again each time currentObject changes; otherwise the combo would keep writing
            // into the previous object's Status. The cast throws if currentObject holds anything
            // other than an EntityType.
            this.cmbStatus.DataBindings.Add("SelectedValue", ((EIS_Extension.EntityType)this.currentObject).Status, "code");

            // Binding of the controls other than the status combo is left to the base class.
            base.BindSimpleControls();
        }

        /// <summary>
        /// Overrides the UserControlBase.FillGrid method.
        /// </summary>
        protected override void FillGrid()
        { 
            //Check if the supported entity classifiers are defined
            if (UtilSMM.SupportedEntityClassifiers == null) return;

            //Clears the source table
            this.sourceTable.Rows.Clear();

            // One row per classifier, with only its Identifier, used as the choice list of
            // cmbClassifier; classifiers with no entity types still get a row.
            DataTable collectionTable = new DataTable();
            collectionTable.Columns.Add("Identifier", typeof(string));

            // Example: if classifier 0 has two types and classifier 1 has one, the grid gets rows
            // "0/0", "0/1" and "1/0", and collectionTable gets two rows.
            for (int i = 0; i < UtilSMM.SupportedEntityClassifiers.Count; i++)
            {
                // Supported entity types
                for (int j = 0; j < UtilSMM.SupportedEntityClassifiers[i].SupportedEntityTypes.Count; j++)
                {
                    DataRow row = this.sourceTable.NewRow();
                    // The position string is the only link LoadData has back to the cached
                    // objects, so it stays valid only while UtilSMM.SupportedEntityClassifiers is
                    // unchanged.
                    row["Index"] = i.ToString() + "/" + j.ToString();
                    row["Identifier"] = UtilSMM.SupportedEntityClassifiers[i].SupportedEntityTypes[j].Identifier;
                    row["Name"] = UtilSMM.SupportedEntityClassifiers[i].SupportedEntityTypes[j].Name;

                    this.sourceTable.Rows.Add(row);
                }

                collectionTable.Rows.Add(new object[] { UtilSMM.SupportedEntityClassifiers[i].Identifier });
            }

            // Value and display both use the classifier identifier, so the value the combo selects
            // is the identifier string itself.
            this.cmbClassifier.ValueMember = "Identifier";
            this.cmbClassifier.DisplayMember = "Identifier";
            this.cmbClassifier.DataSource = collectionTable;

            // Called last, after sourceTable has been refilled.
            base.FillGrid();
        }


        /// <summary>
        /// Overrides the UserControlBase.LoadData method.
        /// </summary>
        /// <param name="dataRowView"></param>
        protected override void LoadData(DataRowView dataRowView)
        {
            // For "1/0", classifier index 1 and type index 0 are parsed; a stale or malformed
            // string makes int.Parse or the list indexers throw.
            string[] splitInfo = ((string)dataRowView.Row["Index"]).Split('/');
            EIS_Extension.SupportedEntityClassifier supportedEntityClassifier = UtilSMM.SupportedEntityClassifiers[int.Parse(splitInfo[0])];
            EIS_Extension.SupportedEntityType supportedEntityType = supportedEntityClassifier.SupportedEntityTypes[int.Parse(splitInfo[1])];

            // The status is copied field by field into a new CE, so edits made through the bound
            // combo change this copy and not the Status held in the cached SupportedEntityType.
            HL7Types.CE status = new HL7Types.CE();
            status.code = supportedEntityType.Status.code;
            status.codeSystem = supportedEntityType.Status.codeSystem;
            status.codeSystemName = supportedEntityType.Status.codeSystemName;
            status.displayName = supportedEntityType.Status.displayName;

            // Create entity type
            EIS_Extension.EntityType entityType = new EIS_Extension.EntityType(
                supportedEntityType.Identifier,
                supportedEntityType.Name,
                supportedEntityType.Description,
                status);
            // The classifier identifier comes from the parent classifier in the cache, not from
            // the type entry.
            entityType.EntityTypeClassifierIdentifier = supportedEntityClassifier.Identifier;

            // Replacing currentObject needs the rebinding that follows; the old bindings still
            // point at the previous object.
            currentObject = entityType;

            BindSimpleControls();
        }



        /// <summary>
        /// Overrides the UserControlBase.saveNewButton_Click method.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void saveNewButton_Click(object sender, EventArgs e)
        {
            //If valid object chosen in grid
            if (this.currentObject != null)
            {
                // The cast is unchecked; currentObject is set only to EntityType instances in this
                // class.
                EIS_Extension.EntityType entityType = (EIS_Extension.EntityType)this.currentObject;
                // The display name is overwritten with whatever code the combo wrote, e.g. code
                // "Inactive" is also sent as displayName "Inactive".
                entityType.Status.displayName = entityType.Status.code;
                
                // Created before the try block, so it is disposed in finally whatever the outcome
                // of the service call.
                DllConfig dllConfigObject = new DllConfig(UtilSMM.DllPath, UtilSMM.ConfigFile);

                try
                {
                    // Sends the whole bound object, including the classifier identifier taken from
                    // cmbClassifier.
                    UtilSMM.smmProxy.CreateEntityType(
                        entityType);

                    // The cache is reloaded before FillGrid, so the new position strings match the
                    // refreshed list.
                    UtilSMM.LoadSupportedEntityClassifiers();
                    this.FillGrid();
                }
                catch (FaultException<EIS_Faults.UnexpectedError> ex)
                {
                    // For this fault, only Possible_cause from the detail is shown.
                    MessageBox.Show(
                        ex.Detail.Possible_cause,
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                catch (FaultException<EIS_Faults.NullMethodeParameterOrNoValueStored> ex)
                {
                    // This fault and the ones below show the detail message followed on a new line
                    // by the offending value.
                    MessageBox.Show(
                        ex.Detail.Message + "\n" + ex.Detail.ParameterName,
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                catch (FaultException<EIS_Faults.IdentifierMustBeUnique> ex)
                {
                    // Raised when the identifier entered already exists.
                    MessageBox.Show(
                        ex.Detail.Message + "\n" + ex.Detail.Identifier,
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                catch (FaultException<EIS_Faults.DomainIdentifierDoesNotExist> ex)
                {
                    MessageBox.Show(
                        ex.Detail.Message + "\n" + ex.Detail.DomainIdentifier,
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                catch (FaultException<EIS_Faults.EntityTypeClassifierIdentifierDoesNotExist> ex)
                {
                    // Raised when the chosen classifier identifier is unknown to the service.
                    MessageBox.Show(
                        ex.Detail.Message + "\n" + ex.Detail.EntityTypeClassifierIdentifier,
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    // The general handler must come after the typed FaultException handlers, since
                    // it catches every exception they would.
                    MessageBox.Show(
                        ex.Message,
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                finally
                {
                    // Disposes the DLL config object
                    if (dllConfigObject != null) dllConfigObject.Dispose();
                }
            }
        }

        /// <summary>
        /// Overrides the UserControlBase.updateButton_Click method.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void updateButton_Click(object sender, EventArgs e)
        {
            //If valid object chosen in grid
            if (this.currentObject != null)
            {
                // Same flow as saveNewButton_Click, but the service call differs and so does the
                // set of faults handled.
                EIS_Extension.EntityType entityType = (EIS_Extension.EntityType)this.currentObject;
                // As on save, the display name is set equal to the chosen code before sending.
                entityType.Status.displayName = entityType.Status.code;

                DllConfig dllConfigObject = new DllConfig(UtilSMM.DllPath, UtilSMM.ConfigFile);

                try
                {
                    // Updates the existing definition matched by the identifier in the bound
                    // object.
                    UtilSMM.smmProxy.UpdateEntityTypeDefinition(
                        entityType);

                    // The cache is reloaded before the grid is refilled, as on save.
                    UtilSMM.LoadSupportedEntityClassifiers();
                    this.FillGrid();
                }
                catch (FaultException<EIS_Faults.UnexpectedError> ex)
                {
                    MessageBox.Show(
                        ex.Detail.Possible_cause,
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                catch (FaultException<EIS_Faults.NullMethodeParameterOrNoValueStored> ex)
                {
                    MessageBox.Show(
                        ex.Detail.Message + "\n" + ex.Detail.ParameterName,
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                catch (FaultException<EIS_Faults.EntityTypeIdentifierDoesNotExist> ex)
                {
                    // Raised when the identifier does not match an existing entity type.
                    MessageBox.Show(
                        ex.Detail.Message + "\n" + ex.Detail.EntityTypeIdentifier,
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                catch (FaultException<EIS_Faults.DomainIdentifierDoesNotExist> ex)
                {
                    MessageBox.Show(
                        ex.Detail.Message + "\n" + ex.Detail.DomainIdentifier,
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    // Shows the plain exception message for any failure not handled above.
                    MessageBox.Show(
                        ex.Message,
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                finally
                {
                    // Disposes the DLL config object
                    if (dllConfigObject != null) dllConfigObject.Dispose();
                }
            }
        }

        #endregion        
        #region Private methods

        /// <summary>
        /// Creates the current object.
        /// </summary>
        private void CreateCurrentObject()
        {
            // Builds the blank object the form edits before any grid row has been loaded.
            EIS_Extension.EntityType entityType = new EIS_Extension.EntityType();

            //Loads status of the object

            entityType.Status = new HL7Types.CE();
            // Default status is "active" in the code system named "EntityTypeStatus", with the
            // display name equal to the code.
            entityType.Status.code = "active";
            entityType.Status.codeSystem = "EntityTypeStatus";
            entityType.Status.codeSystemName = "EntityTypeStatus";
            entityType.Status.displayName = "active";

            // Identifier, name and description are left at the values set by the parameterless
            // EntityType constructor.
            this.currentObject = entityType;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not on finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Always called, so the base class releases its own controls in both cases.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout gridList_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EntityTypeManagementControl));
            Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem1 = new Janus.Windows.EditControls.UIComboBoxItem();
            Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem2 = new Janus.Windows.EditControls.UIComboBoxItem();
            this.cmbClassifier = new Janus.Windows.EditControls.UIComboBox();
            this.label5 = new System.Windows.Forms.Label();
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
            this.uiGroupBoxManagement.Controls.Add(this.cmbClassifier);
            this.uiGroupBoxManagement.Controls.Add(this.label5);
            this.uiGroupBoxManagement.Controls.Add(this.cmbStatus);
            this.uiGroupBoxManagement.Controls.Add(this.label4);
            this.uiGroupBoxManagement.Controls.Add(this.txtBoxName);
            this.uiGroupBoxManagement.Controls.Add(this.label3);
            this.uiGroupBoxManagement.Controls.Add(this.txtBoxDescription);
            this.uiGroupBoxManagement.Controls.Add(this.label2);
            this.uiGroupBoxManagement.Controls.Add(this.txtBoxIdentifier);
            this.uiGroupBoxManagement.Controls.Add(this.label1);
            this.uiGroupBoxManagement.Size = new System.Drawing.Size(342, 230);
            this.uiGroupBoxManagement.Text = "Entity type management";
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
            this.uiGroupBoxManagement.Controls.SetChildIndex(this.cmbClassifier, 0);
            // 
            // saveNewButton
            // 
            this.saveNewButton.Location = new System.Drawing.Point(171, 191);
            this.saveNewButton.TabIndex = 5;
            // 
            // updateButton
            // 
            this.updateButton.Location = new System.Drawing.Point(252, 191);
            this.updateButton.TabIndex = 6;
            // 
            // uiGroupBoxList
            // 
            this.uiGroupBoxList.Size = new System.Drawing.Size(219, 230);
            this.uiGroupBoxList.Text = "Supported entity types";
            // 
            // gridList
            // 
            this.gridList.DataSource = this.sourceTable;
            gridList_DesignTimeLayout.LayoutString = resources.GetString("gridEXLayout1.LayoutString");
            this.gridList.DesignTimeLayout = gridList_DesignTimeLayout;
            this.gridList.Size = new System.Drawing.Size(213, 189);
            // 
            // loadButton
            // 
            this.loadButton.Location = new System.Drawing.Point(3, 205);
            this.loadButton.Size = new System.Drawing.Size(213, 22);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Size = new System.Drawing.Size(565, 230);
            this.splitContainer1.SplitterDistance = 342;
            // 
            // cmbClassifier
            // 
            this.cmbClassifier.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cmbClassifier.Location = new System.Drawing.Point(75, 99);
            this.cmbClassifier.Name = "cmbClassifier";
            this.cmbClassifier.Size = new System.Drawing.Size(255, 20);
            this.cmbClassifier.TabIndex = 3;
            this.cmbClassifier.Tag = "EntityTypeClassifierIdentifier";
            this.cmbClassifier.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(12, 96);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(63, 19);
            this.label5.TabIndex = 21;
            this.label5.Text = "Classifier";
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
            this.cmbStatus.Location = new System.Drawing.Point(75, 73);
            this.cmbStatus.Name = "cmbStatus";
            this.cmbStatus.Size = new System.Drawing.Size(255, 20);
            this.cmbStatus.TabIndex = 2;
            this.cmbStatus.Tag = "";
            this.cmbStatus.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(12, 70);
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
            this.txtBoxName.Location = new System.Drawing.Point(75, 47);
            this.txtBoxName.Name = "txtBoxName";
            this.txtBoxName.Size = new System.Drawing.Size(255, 20);
            this.txtBoxName.TabIndex = 1;
            this.txtBoxName.Tag = "Name";
            this.txtBoxName.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.txtBoxName.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 46);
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
            this.txtBoxDescription.Location = new System.Drawing.Point(75, 125);
            this.txtBoxDescription.Multiline = true;
            this.txtBoxDescription.Name = "txtBoxDescription";
            this.txtBoxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtBoxDescription.Size = new System.Drawing.Size(255, 50);
            this.txtBoxDescription.TabIndex = 4;
            this.txtBoxDescription.Tag = "Description";
            this.txtBoxDescription.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.txtBoxDescription.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 122);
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
            this.txtBoxIdentifier.Location = new System.Drawing.Point(75, 21);
            this.txtBoxIdentifier.Name = "txtBoxIdentifier";
            this.txtBoxIdentifier.Size = new System.Drawing.Size(255, 20);
            this.txtBoxIdentifier.TabIndex = 0;
            this.txtBoxIdentifier.Tag = "Identifier";
            this.txtBoxIdentifier.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.txtBoxIdentifier.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 19);
            this.label1.TabIndex = 13;
            this.label1.Text = "Identifier";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EntityTypeManagementControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.Name = "EntityTypeManagementControl";
            this.Size = new System.Drawing.Size(569, 230);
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
        #endregion        
    }
}
