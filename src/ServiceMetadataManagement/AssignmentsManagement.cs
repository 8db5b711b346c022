/*
 * A user control for editing which entity types are assigned to each domain, and for sending those
 * edits to the service. On load, LoadAll fills the domain combo from UtilSMM.domainDt and the
 * ENTITY_TYPE_ALL table from the supported entity classifiers, then selects the first domain. That
 * selection triggers cmbDomain_ValueChanged, which fetches the domain into suppDomain and fills
 * the grid. Grid edits become Added, Deleted or Modified rows of ENTITY_TYPE, and SaveChanges
 * pushes them through UtilSMM and mirrors them into suppDomain.EntityTypeList. The fields
 * currentDomain and ignoreValueChanged carry state between these handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DALTELIX.SMM.ServiceMetadataManagement.SMMProxy;
using MinoTia.EIS;
using Janus.Windows.GridEX;

namespace DALTELIX.SMM.ServiceMetadataManagement
   {
   public class AssignmentsManagement : UserControl
      {
      private Janus.Windows.EditControls.UIButton uiButton1;
      private System.Windows.Forms.Panel panel1;
      private Janus.Windows.GridEX.EditControls.MultiColumnCombo cmbDomain;
      private Janus.Windows.GridEX.GridEX gridEX1;
      private IContainer components = null;
      private AssignmentDS assignmentDS;
      /// <summary>
      /// The domain whose assignments the grid shows and to which saves are sent.
      /// </summary>
      private string currentDomain = "";
      /// <summary>
      /// When set, the next ValueChanged only clears it, so putting the combo back to currentDomain
      /// does not prompt or reload again.
      /// </summary>
      private bool ignoreValueChanged = false;
      /// <summary>
      /// The domain object whose EntityTypeList fills the grid; SaveChanges keeps that list in step
      /// with what it saved.
      /// </summary>
      private MinoTia.HL7.ITS.Extension.EIS.SupportDomain suppDomain;

      public AssignmentsManagement()
         {
         InitializeComponent();
         // Replaces the dataset created in InitializeComponent; all later binding and change
         // checks use this instance.
         assignmentDS = new AssignmentDS();
         }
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
      System.Windows.Forms.Label label1;
      Janus.Windows.GridEX.GridEXLayout cmbDomain_Layout_0 = new Janus.Windows.GridEX.GridEXLayout();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssignmentsManagement));
      Janus.Windows.GridEX.GridEXLayout gridEX1_Layout_0 = new Janus.Windows.GridEX.GridEXLayout();
      this.uiButton1 = new Janus.Windows.EditControls.UIButton();
      this.assignmentDS = new DALTELIX.SMM.ServiceMetadataManagement.AssignmentDS();
      this.panel1 = new System.Windows.Forms.Panel();
      this.cmbDomain = new Janus.Windows.GridEX.EditControls.MultiColumnCombo();
      this.gridEX1 = new Janus.Windows.GridEX.GridEX();
      label1 = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.assignmentDS)).BeginInit();
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridEX1)).BeginInit();
      this.SuspendLayout();
      // 
      // label1
      // 
      label1.BackColor = System.Drawing.Color.Transparent;
      label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      label1.Location = new System.Drawing.Point(25, 9);
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size(100, 23);
      label1.TabIndex = 0;
      label1.Text = "Domain";
      label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      //
      // uiButton1
      //
      this.uiButton1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.uiButton1.Location = new System.Drawing.Point(0, 490);
      this.uiButton1.Name = "uiButton1";
      this.uiButton1.Size = new System.Drawing.Size(568, 25);
      this.uiButton1.TabIndex = 1;
      this.uiButton1.Text = "&Save assignments";
      this.uiButton1.Click += new System.EventHandler(this.uiButton1_Click);
      //
      // assignmentDS
      //
      this.assignmentDS.DataSetName = "AssignmentDS";
      this.assignmentDS.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
      //
      // panel1
      //
      this.panel1.Controls.Add(this.cmbDomain);
      this.panel1.Controls.Add(label1);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel1.Location = new System.Drawing.Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(568, 42);
      this.panel1.TabIndex = 4;
      //
      // cmbDomain
      //
      this.cmbDomain.AutoScrollMargin = new System.Drawing.Size(0, 0);
      this.cmbDomain.AutoScrollMinSize = new System.Drawing.Size(0, 0);
      this.cmbDomain.ComboStyle = Janus.Windows.GridEX.ComboStyle.DropDownList;
      cmbDomain_Layout_0.LayoutString = resources.GetString("gridEXLayout1.LayoutString");
      this.cmbDomain.DesignTimeLayout = cmbDomain_Layout_0;
      this.cmbDomain.DisplayMember = "ENTITY_TYPE";
      this.cmbDomain.Location = new System.Drawing.Point(131, 12);
      this.cmbDomain.Name = "cmbDomain";
      this.cmbDomain.SelectedItem = null;
      this.cmbDomain.Size = new System.Drawing.Size(399, 20);
      this.cmbDomain.TabIndex = 5;
      this.cmbDomain.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
      this.cmbDomain.Value = null;
      this.cmbDomain.ValueMember = "IDENTIFIER";
      this.cmbDomain.ValueChanged += new System.EventHandler(this.cmbDomain_ValueChanged);
      //
      // gridEX1
      //
      this.gridEX1.AllowAddNew = Janus.Windows.GridEX.InheritableBoolean.True;
      this.gridEX1.ColumnAutoResize = true;
      gridEX1_Layout_0.LayoutString = resources.GetString("gridEXLayout2.LayoutString");
      this.gridEX1.DesignTimeLayout = gridEX1_Layout_0;
      this.gridEX1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridEX1.EditorsControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
      this.gridEX1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.gridEX1.GroupByBoxVisible = false;
      this.gridEX1.Location = new System.Drawing.Point(0, 42);
      this.gridEX1.Name = "gridEX1";
      this.gridEX1.RowHeaders = Janus.Windows.GridEX.InheritableBoolean.True;
      this.gridEX1.Size = new System.Drawing.Size(568, 448);
      this.gridEX1.TabIndex = 5;
      this.gridEX1.VisualStyle = Janus.Windows.GridEX.VisualStyle.VS2005;
      this.gridEX1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.gridEX1_KeyPress);
      this.gridEX1.LoadingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.gridEX1_LoadingRow);
      this.gridEX1.AddingRecord += new System.ComponentModel.CancelEventHandler(this.gridEX1_AddingRecord);
      //
      // AssignmentsManagement
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Cornsilk;
      this.Controls.Add(this.gridEX1);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.uiButton1);
      this.Name = "AssignmentsManagement";
      this.Size = new System.Drawing.Size(568, 515);
      this.Load += new System.EventHandler(this.AssignmentsManagement_Load);
      ((System.ComponentModel.ISupportInitialize)(this.assignmentDS)).EndInit();
      this.panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridEX1)).EndInit();
      this.ResumeLayout(false);
      }

      #endregion

      /// <summary>
      /// ENTITY_TYPE_ALL is accepted after every LoadAll, so pending changes here come from grid
      /// edits.
      /// </summary>
      public bool HasChanges {get {return assignmentDS.HasChanges();}}
      private void FillSupportedDomainsTable()
         {
			// Display and value are both the Identifier column, overriding the member names set in
			// the designer.
			cmbDomain.SetDataBinding(UtilSMM.domainDt, "");
         cmbDomain.DisplayMember = "Identifier";
         cmbDomain.ValueMember = "Identifier";
         }
      private void FillAllSupportedEntityTypes()
         {
         // Cleared first because LoadAll runs again after each save; without this the rows would
         // be duplicated.
         assignmentDS.ENTITY_TYPE_ALL.Rows.Clear();
         // Flattens every entity type of every classifier into one list, which is the choice list
         // for the grid's drop-down.
         for (int i = 0; i < UtilSMM.SupportedEntityClassifiers.Count; i++)
            for (int j = 0; j < UtilSMM.SupportedEntityClassifiers[i].SupportedEntityTypes.Count; j++)
               assignmentDS.ENTITY_TYPE_ALL.AddENTITY_TYPE_ALLRow(UtilSMM.SupportedEntityClassifiers[i].SupportedEntityTypes[j].Identifier, UtilSMM.SupportedEntityClassifiers[i].SupportedEntityTypes[j].Name);
         }
      private void FillGrid(string domainIdentifier)
         {
         assignmentDS.ENTITY_TYPE.Rows.Clear();
			// A domain with no list gets an empty grid.
			if (suppDomain.EntityTypeList != null)
				foreach (MinoTia.HL7.ITS.Extension.EIS.AssociatedEntityType entityType in suppDomain.EntityTypeList)
            {
            AssignmentDS.ENTITY_TYPERow newr = assignmentDS.ENTITY_TYPE.NewENTITY_TYPERow();
				newr.IDENTIFIER = entityType.EntityTypeIdentifier;
				newr.NAME = entityType.EntityTypeName;
            assignmentDS.ENTITY_TYPE.AddENTITY_TYPERow(newr);
            // Loaded rows become Unchanged, so only rows the user adds count as Added for
            // highlighting and saving.
            newr.AcceptChanges();
            }
         gridEX1.SetDataBinding(assignmentDS, "ENTITY_TYPE");
         ((GridEX)gridEX1.DropDowns["EntityTypeDropDown"]).SetDataBinding(assignmentDS, "ENTITY_TYPE_ALL");
         }
      private void LoadAll()
         {
         FillSupportedDomainsTable();
         FillAllSupportedEntityTypes();
         // Marks the freshly filled tables as unchanged so they do not make HasChanges true.
         assignmentDS.AcceptChanges();
         }
      private void AssignmentsManagement_Load(object sender, EventArgs e)
         {
         // The cache is loaded only once and is shared with the UtilSMM helpers used below.
         if (!UtilSMM.IsCacheLoaded)
            UtilSMM.LoadCache();
         try
            {
            LoadAll();
            }
         catch (Exception ex)
            {
            // The rows loaded before the error stay, unchanged, and the user is told.
            assignmentDS.AcceptChanges();
            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
         if (UtilSMM.domainDt != null && UtilSMM.domainDt.Rows.Count > 0)
            {
            // currentDomain is set before Value, so the handler this raises finds no domain switch
            // and just fills the grid.
            currentDomain = (string)UtilSMM.domainDt.Rows[0]["Identifier"];
            cmbDomain.Value = currentDomain;
            }
         }
      private void cmbDomain_ValueChanged(object sender, EventArgs e)
         {
         if (ignoreValueChanged)
            ignoreValueChanged = false;
         else
            {
            // Pending changes matter only when the domain really changes. Answering No falls
            // through, and FillGrid's Rows.Clear discards the edits.
            if (currentDomain != (string)cmbDomain.Value && assignmentDS.HasChanges())
               {
               DialogResult dr = MessageBox.Show("There are changes in " + currentDomain + " domain!\nSave changes/Discard changes/Cancel", "Warning", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
               if (dr == DialogResult.Yes)
                  {
                  // A failed save puts the combo back and fetches the domain again, because the
                  // save may have altered suppDomain's list before failing.
                  if (SaveChanges() == false)
                     {
                     gridEX1.Refresh();
                     ignoreValueChanged = true;
                     cmbDomain.Value = currentDomain;
                     suppDomain = UtilSMM.GetSupportedDomain(currentDomain);
                     return;
                     }
                  }
               else if (dr == DialogResult.Cancel)
                  {
                  ignoreValueChanged = true;
                  cmbDomain.Value = currentDomain;
                  return;
                  }
               gridEX1.Focus();
               }
            currentDomain = (string)cmbDomain.Value;
				suppDomain = UtilSMM.GetSupportedDomain(currentDomain);
            FillGrid((string)cmbDomain.Value);
            }
         }
      /// <summary>
      /// Saves to the current domain. Refresh redraws the rows so the highlight on saved additions
      /// goes away.
      /// </summary>
      private void uiButton1_Click(object sender, EventArgs e)
         {
         SaveChanges();
         gridEX1.Refresh();
         }
      private void gridEX1_AddingRecord(object sender, CancelEventArgs e)
         {
         GridEXRow row = gridEX1.GetRow(gridEX1.Row);
         bool isError = false;
         // A new row with no entity type chosen is rejected.
         if (row.Cells["IDENTIFIER"].Value is System.DBNull)
            isError = true;
         else
            {
            string selectedIdentifier = (string)row.Cells["IDENTIFIER"].Value;
            // Doubles single quotes for the Select filter. For example, O'X becomes IDENTIFIER =
            // 'O''X'.
            string escapedIdentifier = selectedIdentifier == null ? selectedIdentifier : selectedIdentifier.Replace("'", "''");
            // Select with only a filter matches current rows and skips deleted ones, so a type
            // deleted and not yet saved can be added again.
            DataRow[] rows = assignmentDS.ENTITY_TYPE.Select("IDENTIFIER = '" + escapedIdentifier + "'");
            if (rows.Length > 0)
               {
               isError = true;
               MessageBox.Show("This entity type is already assigned to current domain.");
               }
            else
               {
               // The name is copied from the full list. A type not in that list cancels the add.
               rows = assignmentDS.ENTITY_TYPE_ALL.Select("IDENTIFIER = '" + escapedIdentifier + "'");
               if (rows.Length > 0)
                  {
                  AssignmentDS.ENTITY_TYPE_ALLRow eRow = (AssignmentDS.ENTITY_TYPE_ALLRow)rows[0];
                  row.Cells["NAME"].Value = eRow.NAME;
                  }
               else
                  isError = true;
               }
            }
         if (isError)
            {
            // Cancels both the add and the pending edit, so no half-filled row stays.
            e.Cancel = true;
            gridEX1.CancelCurrentEdit();
            }
         }
      private void gridEX1_LoadingRow(object sender, RowLoadEventArgs e)
         {
         // Rows added since the last accept are shown in pink, which marks unsaved assignments.
         if (((System.Data.DataRowView)e.Row.DataRow).Row.RowState == DataRowState.Added)
            {
            e.Row.RowStyle = new GridEXFormatStyle();
            e.Row.RowStyle.BackColor = Color.Pink;
            }
         }
      private void gridEX1_KeyPress(object sender, KeyPressEventArgs e)
         {
         // Enter moves focus off the grid and back, so the cell being edited is left. Escape
         // drops the current edit.
         if (e.KeyChar == (char)Keys.Enter)
            {
            panel1.Focus();
            gridEX1.Focus();
            }
         else if (e.KeyChar == (char)Keys.Escape)
            gridEX1.CancelCurrentEdit();
         }
      /// <summary>
      /// Sends the pending grid changes one row at a time. Returns false at the first failed call;
      /// the rows sent before it stay applied and accepted, so a later save does not send them
      /// again. Returns true when nothing changed.
      /// </summary>
      private bool SaveChanges()
         {
         // Set only when at least one row was sent, so LoadAll runs only after a real save.
         bool changeSaved = false;
         // The changed rows of the table itself, the deleted ones first, so an entity type removed
         // and then added again, or picked on another row, is assigned after its removal.
         List<DataRow> changes = new List<DataRow>(assignmentDS.ENTITY_TYPE.Select("", "", DataViewRowState.Deleted));
         // Added rows and modified rows follow the deleted ones.
         changes.AddRange(assignmentDS.ENTITY_TYPE.Select("", "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent));
         if (changes.Count > 0)
            {
            for (int j = 0; j < changes.Count; j++)
               {
               AssignmentDS.ENTITY_TYPERow row = (AssignmentDS.ENTITY_TYPERow)changes[j];
               if (row.RowState == DataRowState.Deleted)
                  {
                  // The values of a deleted row cannot be read. RejectChanges restores them so the
                  // identifier can be read, then the row is deleted again. If the service call
                  // fails, the row stays Deleted and a later save retries it.
                  row.RejectChanges();
                  string entityTypeIdentifier = row.IDENTIFIER;
                  row.Delete();
                  if (!UtilSMM.RemoveEntityTypeFromDomain(entityTypeIdentifier, currentDomain))
                     return false;
                  
						// Only the first matching entry in the cached list is removed.
						foreach (MinoTia.HL7.ITS.Extension.EIS.AssociatedEntityType associatedEntityType in suppDomain.EntityTypeList)
							if (associatedEntityType.EntityTypeIdentifier == entityTypeIdentifier)
								{
								suppDomain.EntityTypeList.Remove(associatedEntityType);
								break;
								}
                  // Accepting a deleted row detaches it, so neither branch below matches it.
                  row.AcceptChanges();
                  }
               
					if (row.RowState == DataRowState.Added)
						{
						// On failure the row stays Added, so the next save sends it again.
						if (!UtilSMM.AssignEntityTypeToDomain(row.IDENTIFIER, currentDomain))
							return false;

						MinoTia.HL7.ITS.Extension.EIS.AssociatedEntityType associatedEntityType = new MinoTia.HL7.ITS.Extension.EIS.AssociatedEntityType();
						associatedEntityType.EntityTypeIdentifier = row.IDENTIFIER;
						associatedEntityType.EntityTypeName = row.NAME;
						
						// FillGrid allows a domain with no list, so the first assignment may have
						// to create one.
						if (suppDomain.EntityTypeList == null)
							suppDomain.EntityTypeList = new List<MinoTia.HL7.ITS.Extension.EIS.AssociatedEntityType>();

						suppDomain.EntityTypeList.Add(associatedEntityType);

						row.AcceptChanges();
						}

					// Another entity type picked on a saved row moves the assignment to it.
					if (row.RowState == DataRowState.Modified)
						{
						string originalIdentifier = (string)row["IDENTIFIER", DataRowVersion.Original];
						// The service is called only when the identifier changed. The new type is
						// assigned before the old one is removed, so a failed assign removes
						// nothing.
						if (originalIdentifier != row.IDENTIFIER && (!UtilSMM.AssignEntityTypeToDomain(row.IDENTIFIER, currentDomain) || !UtilSMM.RemoveEntityTypeFromDomain(originalIdentifier, currentDomain)))
							return false;

						// The name is taken from the first matching row of the full list.
						row.NAME = ((AssignmentDS.ENTITY_TYPE_ALLRow)assignmentDS.ENTITY_TYPE_ALL.Select("IDENTIFIER = '" + row.IDENTIFIER.Replace("'", "''") + "'")[0]).NAME;
						foreach (MinoTia.HL7.ITS.Extension.EIS.AssociatedEntityType associatedEntityType in suppDomain.EntityTypeList)
							if (associatedEntityType.EntityTypeIdentifier == originalIdentifier)
								{
								associatedEntityType.EntityTypeIdentifier = row.IDENTIFIER;
								associatedEntityType.EntityTypeName = row.NAME;
								break;
								}
						row.AcceptChanges();
						}
               }
            changeSaved = true;
            }
         if (changeSaved)
            {
            // Reloads the domain combo and the full type list; the grid rows are already accepted.
            LoadAll();
            }
         // A save with nothing to send also reports success.
         return true;
         }
      }
   }
