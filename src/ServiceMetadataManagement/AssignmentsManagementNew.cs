using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;


namespace DALTELIX.SMM.ServiceMetadataManagement
{
    /// <summary>
    /// Control for assigning traits to entities
    /// </summary>
    public partial class AssignmentsManagementNew : UserControl
    {
        /// <summary>
        /// Is there any changes to be saved
        /// </summary>
        public bool HasChanges { get { return assignmentDS.HasChanges(); } }

        /// <summary>
        /// Identifier of the entity type the grid is showing. Saves are sent for this type, so it
        /// must still hold the old type while a save runs during a switch.
        /// </summary>
        private string currentEntityType = "";
        /// <summary>
        /// One-shot flag. It is set just before the code assigns cmbEntityType.Value itself, so the
        /// ValueChanged raised by that assignment is skipped and the flag cleared.
        /// </summary>
        private bool ignoreValueChanged = false;

        /// <summary>
        /// Assignment constructor
        /// </summary>
        public AssignmentsManagementNew()
        {
            InitializeComponent();
            // All bindings are set at run time against this field, so they use this instance.
            assignmentDS = new AssignmentDS();
        }

        /// <summary>
        /// Fills trait grid
        /// </summary>
        private void FillAllSupportedTraits()
        {
            // ASSIGNED_DET rows point at TRAIT_ALL rows through TRAIT_ID, so the children are
            // cleared before their parents.
            this.assignmentDS.ASSIGNED_DET.Rows.Clear();
            this.assignmentDS.TRAIT_ALL.Rows.Clear();
            // Synthetic 1-based key in SupportedTraits order. The third trait gets 3, and its
            // ASSIGNED_DET rows carry TRAIT_ID 3. The key is only valid until the next reload.
            int traitCounter = 1;
            foreach (SupportedTrait trait in UtilSMM.SupportedTraits)
            {
                this.assignmentDS.TRAIT_ALL.AddTRAIT_ALLRow(trait.trait.Identifier, trait.trait.DataType.code, traitCounter);
                foreach (AssignedEntityTypeAndDomain at in trait.AssignedEntityTypes)
                {
                    AssignmentDS.ASSIGNED_DETRow ad_row = this.assignmentDS.ASSIGNED_DET.NewASSIGNED_DETRow();
                    ad_row.TRAIT_ID = traitCounter;
                    ad_row.ENTITY_TYPE_IDENTIFIER = at.EntityTypeIdentifier;
                    this.assignmentDS.ASSIGNED_DET.AddASSIGNED_DETRow(ad_row);
                }
                traitCounter++;
            }
        }

        /// <summary>
        /// Fills entity type combo
        /// </summary>
        private void FillAllSupportedEntityTypes()
        {
            this.assignmentDS.ENTITY_TYPE_ALL.Rows.Clear();
            for (int i = 0; i < UtilSMM.SupportedEntityClassifiers.Count; i++)
            {
                for (int j = 0; j < UtilSMM.SupportedEntityClassifiers[i].SupportedEntityTypes.Count; j++)
                    this.assignmentDS.ENTITY_TYPE_ALL.AddENTITY_TYPE_ALLRow(UtilSMM.SupportedEntityClassifiers[i].SupportedEntityTypes[j].Identifier, UtilSMM.SupportedEntityClassifiers[i].SupportedEntityTypes[j].Name);
            }
            cmbEntityType.SetDataBinding(assignmentDS, "ENTITY_TYPE_ALL");
            // Display and value are both the identifier string, which ValueChanged casts with
            // (string).
            cmbEntityType.DisplayMember = "IDENTIFIER";
            cmbEntityType.ValueMember = "IDENTIFIER";
        }

        /// <summary>
        /// Fill entity types that are fixed on the combo box from SMM
        /// </summary>
        /// <param name="entityTypeIdentifier"></param>
        private void FillGrid(string entityTypeIdentifier)
        {
            this.assignmentDS.TRAIT.Rows.Clear();
            this.assignmentDS.ENTITY_TYPE.Rows.Clear();
            if (UtilSMM.SupportedEntityClassifiers.Count > 0)
            {
                foreach (SupportedEntityClassifier classifier in UtilSMM.SupportedEntityClassifiers)
                {
                    foreach (SupportedEntityType entityType in classifier.SupportedEntityTypes)
                    {
                        if (entityType.Identifier == entityTypeIdentifier)
                        {
                            AssignmentDS.ENTITY_TYPERow r = this.assignmentDS.ENTITY_TYPE.NewENTITY_TYPERow();
                            r.IDENTIFIER = entityType.Identifier;
                            r.NAME = entityType.Name;
                            this.assignmentDS.ENTITY_TYPE.AddENTITY_TYPERow(r);
                            // Seeded rows are accepted so they do not count toward HasChanges or
                            // get coloured as new.
                            r.AcceptChanges();
                        }
                    }
                }
            }
            // add to entity types that are fixed on combo box those traits that are allowed for that entity type by SMM
            foreach (AssignmentDS.ENTITY_TYPERow r in this.assignmentDS.ENTITY_TYPE.Rows)
            {
                DataRow[] assigned_rows = this.assignmentDS.ASSIGNED_DET.Select("ENTITY_TYPE_IDENTIFIER = '" + entityTypeIdentifier + "'");
                foreach (AssignmentDS.ASSIGNED_DETRow asd in assigned_rows)
                {
                    AssignmentDS.TRAITRow trait_r = this.assignmentDS.TRAIT.NewTRAITRow();
                    // Follows the relation set up by TRAIT_ID in FillAllSupportedTraits.
                    trait_r.IDENTIFIER = asd.TRAIT_ALLRow.IDENTIFIER;
                    trait_r.IS_MANDATORY = false;
                    trait_r.DATA_TYPE = asd.TRAIT_ALLRow.DATA_TYPE;
                    trait_r.ENTITY_TYPE_ID = r.ENTITY_TYPE_ID;
                    this.assignmentDS.TRAIT.AddTRAITRow(trait_r);
                    // Accepted at once, so only user edits leave TRAIT rows Added, Modified or
                    // Deleted for SaveChanges.
                    trait_r.AcceptChanges();
                }
            }

            // Binding to the relation path shows only the TRAIT rows of the current ENTITY_TYPE
            // row.
            gridEX2.SetDataBinding(assignmentDS, "ENTITY_TYPE.ENTITY_TYPE_TRAIT");
            ((GridEX)gridEX2.DropDowns["TraitDropDown"]).SetDataBinding(assignmentDS, "TRAIT_ALL");
        }

        /// <summary>
        /// Load all supported traits and entity types
        /// </summary>
        private void LoadAll()
        {
            FillAllSupportedEntityTypes();
            FillAllSupportedTraits();
            // Marks everything just loaded as unchanged, so HasChanges is false after a load.
            this.assignmentDS.AcceptChanges();
        }
        
        /// <summary>
        /// Fill entity type and if there are changes ask user to save or discard
        /// </summary>
        private void cmbEntityType_ValueChanged(object sender, EventArgs e)
        {
            if (ignoreValueChanged)
                ignoreValueChanged = false;
            else
            {
                // Prompts only when switching to a different type while edits are pending.
                // Choosing No falls through, and FillGrid clears the TRAIT rows, which drops the
                // edits.
                if (currentEntityType != (string)cmbEntityType.Value && assignmentDS.HasChanges())
                {
                    DialogResult result = MessageBox.Show("There are changes in " + currentEntityType + " entity type!\nSave changes/Discard changes/Cancel", "Warning", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        // A failed save puts the combo back on the old type and keeps the edits.
                        if (!SaveChanges())
                        {
                            gridEX2.Refresh();
                            ignoreValueChanged = true;
                            cmbEntityType.Value = currentEntityType;
                            return;
                        }
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        // Cancel restores the previous selection without reloading, so pending
                        // edits remain.
                        ignoreValueChanged = true;
                        cmbEntityType.Value = currentEntityType;
                        return;
                    }
                    gridEX2.Focus();
                }
                // Updated only after any save above, because SaveChanges sends currentEntityType.
                currentEntityType = (string)cmbEntityType.Value;
                FillGrid((string)cmbEntityType.Value);
            }
        }

        /// <summary>
        /// Grid keypress - casts keys such as escape and enter
        /// </summary>
        private void gridEX2_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                // Focus leaves the grid and comes back, which ends the cell edit in progress on
                // Enter.
                panel1.Focus();
                this.gridEX2.Focus();
            }
            else if (e.KeyChar == (char)Keys.Escape)
                gridEX2.CancelCurrentEdit();
        }

        /// <summary>
        /// Colors new added row pink and modified rows brown
        /// </summary>
        private void gridEX2_LoadingRow(object sender, RowLoadEventArgs e)
        {
            // Colour follows the DataRow state, so only edits since the last load or save are
            // highlighted.
            DataRowState state = ((DataRowView)e.Row.DataRow).Row.RowState;
            if (state == DataRowState.Added)
            {
                e.Row.RowStyle = new GridEXFormatStyle();
                e.Row.RowStyle.BackColor = System.Drawing.Color.Pink;
            }
            else if (state == DataRowState.Modified)
            {
                e.Row.RowStyle = new Janus.Windows.GridEX.GridEXFormatStyle();
                e.Row.RowStyle.BackColor = System.Drawing.Color.PeachPuff;
            }
        }

        /// <summary>
        /// Checks if there is empty trait assignment or if that trait already is assigned to current entity type
        /// </summary>
        private void gridEX2_AddingRecord(object sender, CancelEventArgs e)
        {
            Janus.Windows.GridEX.GridEXRow row = gridEX2.GetRow(gridEX2.Row);

            bool cancel = false;

            // No trait was picked from the drop-down, so the new row is dropped without a message.
            if (row.Cells["IDENTIFIER"].Value is System.DBNull)
                cancel = true;                                                  // new trait is not selected
            else
            {
                DataRow[] rows = assignmentDS.ENTITY_TYPE.Select("IDENTIFIER='" + this.currentEntityType + "'");
                if (rows.Length == 0)
                    cancel = true;
                else
                {
                    int entity_type_id = (int)rows[0]["ENTITY_TYPE_ID"];
                    string trait_identifier = (string)row.Cells["IDENTIFIER"].Value;
                    // Select skips deleted rows, so a trait deleted earlier in this session can be
                    // added again.
                    DataRow[] current_rows = assignmentDS.TRAIT.Select("IDENTIFIER = '" + trait_identifier + "' AND ENTITY_TYPE_ID = " + entity_type_id);
                    if (current_rows.Length > 0)                          //trait that is trying to add (new trait in the grid) is already assigned to current entity type
                    {
                        cancel = true;
                        MessageBox.Show("This trait is already assigned to current entity type.");
                    }
                    else
                    {
                        // Copies DATA_TYPE from the trait catalog. A trait missing from the
                        // catalog cancels the add.
                        DataRow[] rows_traits = assignmentDS.TRAIT_ALL.Select("IDENTIFIER = '" + trait_identifier + "'");
                        if (rows_traits.Length > 0)                         // fill datatype and mandatory columns for trait that is being added (new trait in the grid)
                        {
                            AssignmentDS.TRAIT_ALLRow r = (AssignmentDS.TRAIT_ALLRow)rows_traits[0];
                            row.Cells["DATA_TYPE"].Value = r.DATA_TYPE;
                            if(row.Cells["IS_MANDATORY"].Value is System.DBNull)
                                row.Cells["IS_MANDATORY"].Value = false;
                        }
                        else
                            cancel = true;
                    }
                }
            }
            if (cancel)
            {
                e.Cancel = true;
                // Cancelling the event alone can leave the new row in edit, so the edit is
                // cancelled as well.
                gridEX2.CancelCurrentEdit();
            }
        }
      
        /// <summary>
        /// Button save assignments
        /// </summary>
        private void uiButton1_Click(object sender, EventArgs e)
        {
            SaveChanges();
            // Redraws the grid so LoadingRow runs again and the colours match the saved state.
            gridEX2.Refresh();
        }

        /// <summary>
        /// Load the supported entity types and traits when starting the program
        /// </summary>
        private void AssignmentsManagementNew_Load(object sender, EventArgs e)
        {
            if(!UtilSMM.IsCacheLoaded)
                UtilSMM.LoadCache();
            try
            {
                LoadAll();
            }
            catch (Exception ex)
            {
                // The rows loaded before the error stay, unchanged, and the user is told.
                this.assignmentDS.AcceptChanges();
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (assignmentDS.ENTITY_TYPE_ALL.Count > 0)
            {
                // currentEntityType is set first. The ValueChanged raised by the next line then
                // sees no switch and only fills the grid. If the list is empty, nothing is
                // selected and the grid stays unbound.
                this.currentEntityType = (string)this.assignmentDS.ENTITY_TYPE_ALL.Rows[0]["IDENTIFIER"];
                cmbEntityType.Value = currentEntityType;
            }
        }

        /// <summary>
        /// Call SMM BL to save changes. First save then check the statuses and finally loadAll().
        /// </summary>
        private bool SaveChanges()
        {
            bool someChanges = false;
            // The changed rows of assignmentDS itself, in row order: AcceptChanges below acts on
            // them, so rows sent before a failed call are not sent again, and a trait deleted and
            // then added again is removed before it is created again.
            DataRow[] changes = this.assignmentDS.TRAIT.Select("", "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent | DataViewRowState.Deleted);
            if (changes.Length > 0)
            {
                for (int i = 0; i < changes.Length; i++)
                {
                    AssignmentDS.TRAITRow r = (AssignmentDS.TRAITRow)changes[i];
                    if (r.RowState == DataRowState.Deleted)
                    {
                        // A deleted row's current values cannot be read. The row is restored to
                        // read IDENTIFIER, then deleted again so AcceptChanges removes it.
                        r.RejectChanges();
                        string traitIdentifier = r.IDENTIFIER;
                        r.Delete();

                        // The first back-end call that fails stops the loop and returns false.
                        if (!UtilSMM.RemoveTraitAssignments(traitIdentifier, currentEntityType))
                            return false;
                    }
                    else if (r.RowState == DataRowState.Added)
                    {
                        if(!UtilSMM.CreateTraitAssignments(r.IDENTIFIER, currentEntityType, r.IS_MANDATORY))
                            return false;
                    }
                    // Every row reaches this check. Added and deleted rows keep those states, so
                    // only modified rows send an update.
                    if (r.RowState == DataRowState.Modified)
                    {
                        if (!UtilSMM.UpdateTraitAssignments(r.IDENTIFIER, currentEntityType, r.IS_MANDATORY))
                            return false;
                    }
                    r.AcceptChanges();
                }
                someChanges = true;
            }
            if (someChanges)
            {
                // Reloads the caches and lookup tables. The AcceptChanges in LoadAll also marks
                // the edited TRAIT rows unchanged, which clears HasChanges.
                UtilSMM.LoadSupportedEntityClassifiers();
                UtilSMM.LoadSupportedTraits();
                LoadAll();
            }

            // Also true when there was nothing to save.
            return true;
        }
    }
}
