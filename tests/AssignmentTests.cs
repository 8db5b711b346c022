using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DALTELIX.SMM;
using DALTELIX.SMM.ServiceMetadataManagement;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;
using NUnit.Framework;

namespace MMC.SMM.Tests
{
    /// <summary>
    /// Entity Type Assignments and Trait Assignments: rows added and removed in the grid and
    /// saved to the server, refused rows, and the prompts about unsaved rows.
    /// </summary>
    [TestFixture]
    public class AssignmentTests
    {
        private const BindingFlags NP = BindingFlags.NonPublic | BindingFlags.Instance;
        private Form form;
        private string classifier, domain, otherDomain, entityType, otherType, trait;

        /// <summary>
        /// Two domains, two entity types and a trait made on the server by another administrator,
        /// then loaded into the cache the screens read.
        /// </summary>
        [SetUp]
        public void CreateData()
        {
            classifier = Setup.NewId("C");
            domain = Setup.NewId("D");
            otherDomain = Setup.NewId("D");
            entityType = Setup.NewId("E");
            otherType = Setup.NewId("E");
            trait = Setup.NewId("T");
            CE active = new CE { code = "active" };
            Setup.AsOtherAdministrator(a =>
            {
                a.CreateDomain(new Domain { Identifier = domain, Name = "Ward", Status = active });
                a.CreateDomain(new Domain { Identifier = otherDomain, Name = "Clinic", Status = active });
                a.CreateEntityTypeClassifier(new EntityTypeClassifier(classifier, "Persons", "") { Status = active });
                a.CreateEntityType(new EntityType(entityType, "Physician", "", active) { EntityTypeClassifierIdentifier = classifier });
                a.CreateEntityType(new EntityType(otherType, "Nurse", "", active) { EntityTypeClassifierIdentifier = classifier });
                a.CreateTrait(new Trait(trait, "Birth date", "", active, new CE { code = "TS" }));
            });
            UtilSMM.LoadCache();
        }

        [TearDown]
        public void Close()
        {
            if (form != null)
                form.Dispose();
            form = null;
        }

        private T Open<T>(T screen, string combo, string value) where T : Control
        {
            form = Ui.Show(screen);
            Assert.That(Pick(screen, combo, value), Is.Empty);
            return screen;
        }

        /// <summary>
        /// Picks value in the screen's MultiColumnCombo as the user does; returns the messages.
        /// </summary>
        private static List<string> Pick(Control screen, string combo, string value, params DialogResult[] answers)
        {
            ComboBox cmb = Ui.Find<MultiColumnCombo>(screen, combo);
            return Ui.Answering(() => cmb.SelectedIndex = cmb.Items.IndexOf(value), answers);
        }

        private static GridEX Grid(Control screen)
        {
            return Ui.Find<GridEX>(screen, screen is AssignmentsManagement ? "gridEX1" : "gridEX2");
        }

        /// <summary>
        /// Picks value in the drop-down of the grid's new-record line, or of the row showing
        /// replaced.
        /// </summary>
        private static void PickInNewLine(GridEX grid, string value, string replaced = null)
        {
            grid.Focus();
            grid.CurrentCell = grid.Rows[replaced == null ? grid.Rows.Count - 1 : Ui.RowOf(grid, "IDENTIFIER", replaced)].Cells["IDENTIFIER"];
            grid.BeginEdit(true);
            ((ComboBox)grid.EditingControl).SelectedValue = value;
        }

        /// <summary>
        /// Picks value in the drop-down of the grid's new-record line (or of the row showing
        /// replaced) and presses Enter.
        /// </summary>
        private static List<string> AddRow(GridEX grid, string value, string replaced = null)
        {
            return Ui.Answering(() =>
            {
                PickInNewLine(grid, value, replaced);
                typeof(Control).GetMethod("ProcessDialogKey", NP).Invoke(grid, new object[] { Keys.Enter });
            });
        }

        private static void DeleteRow(GridEX grid, string value)
        {
            grid.CurrentCell = grid.Rows[Ui.RowOf(grid, "IDENTIFIER", value)].Cells["IDENTIFIER"];
            typeof(Control).GetMethod("OnKeyDown", NP).Invoke(grid, new object[] { new KeyEventArgs(Keys.Delete) });
            Ui.Pump();
        }

        /// <summary>
        /// Clicks the Mandatory box of row: the grid moves to the cell, the message loop runs,
        /// then the box changes.
        /// </summary>
        private static void SetMandatory(GridEX grid, int row, bool value)
        {
            grid.CurrentCell = grid.Rows[row].Cells["IS_MANDATORY"];
            Ui.Pump();
            grid.CurrentCell.Value = value;
            Ui.Pump();
        }

        private static Color Colour(GridEX grid, string value)
        {
            grid.Refresh();
            Ui.Pump();
            return grid.Rows[Ui.RowOf(grid, "IDENTIFIER", value)].DefaultCellStyle.BackColor;
        }

        private static List<string> Save(Control screen)
        {
            return Ui.Answering(() => Ui.Click(screen, "uiButton1"));
        }

        private static bool Assigned(string domain, string entityType)
        {
            List<AssociatedEntityType> types = UtilSMM.queryProxy.ListSupportedDomains().Find(d => d.domain.Identifier == domain).EntityTypeList;
            return types != null && types.Exists(e => e.EntityTypeIdentifier == entityType);
        }

        private static bool TraitAssigned(string trait, string entityType)
        {
            return UtilSMM.queryProxy.ListTraitDefinitions(trait)[0].AssignedEntityTypes.Exists(a => a.EntityTypeIdentifier == entityType);
        }

        [Test]
        public void EntityTypeAssignmentsAreSavedAndRemoved()
        {
            AssignmentsManagement screen = Open(new AssignmentsManagement(), "cmbDomain", domain);
            GridEX grid = Grid(screen);
            Assert.That(AddRow(grid, entityType), Is.Empty);
            Assert.That(grid.Rows[Ui.RowOf(grid, "IDENTIFIER", entityType)].Cells["NAME"].Value, Is.EqualTo("Physician"));
            Assert.That(Colour(grid, entityType), Is.EqualTo(Color.Pink));
            Assert.That(Save(screen), Is.Empty);
            Assert.That(Assigned(domain, entityType), Is.True);
            Assert.That(screen.HasChanges, Is.False);
            Assert.That(Colour(grid, entityType), Is.EqualTo(Color.Empty));

            // Removed and added again before the save: it stays assigned.
            DeleteRow(grid, entityType);
            Assert.That(AddRow(grid, entityType), Is.Empty);
            Assert.That(AddRow(grid, otherType), Is.Empty);
            Assert.That(Save(screen), Is.Empty);
            Assert.That(Assigned(domain, entityType) && Assigned(domain, otherType), Is.True);

            // The other row removed and its entity type picked on the first: the assignment moves.
            DeleteRow(grid, otherType);
            Assert.That(AddRow(grid, otherType, entityType), Is.Empty);
            Assert.That(Save(screen), Is.Empty);
            Assert.That(new[] { Assigned(domain, entityType), Assigned(domain, otherType) }, Is.EqualTo(new[] { false, true }));
            Assert.That(grid.Rows[Ui.RowOf(grid, "IDENTIFIER", otherType)].Cells["NAME"].Value, Is.EqualTo("Nurse"));

            DeleteRow(grid, otherType);
            Assert.That(Save(screen), Is.Empty);
            Assert.That(Assigned(domain, otherType), Is.False);
            Assert.That(Ui.RowOf(grid, "IDENTIFIER", otherType), Is.EqualTo(-1));
        }

        /// <summary>
        /// A save that fails partway keeps what it sent: the next save sends only the rest.
        /// </summary>
        [Test]
        public void EntityTypeSaveThatFailsPartwayIsNotSentAgain()
        {
            Setup.AsOtherAdministrator(a => { a.AssignEntityTypeToDomain(entityType, domain); a.AssignEntityTypeToDomain(otherType, domain); });
            UtilSMM.LoadCache();
            AssignmentsManagement screen = Open(new AssignmentsManagement(), "cmbDomain", domain);
            GridEX grid = Grid(screen);
            DeleteRow(grid, entityType);
            DeleteRow(grid, otherType);
            Setup.AsOtherAdministrator(a => a.RemoveEntityTypeFromDomain(otherType, domain));
            Assert.That(Save(screen), Is.EqualTo(new[] { "The entity type is not assigned to the domain.\n" + domain }));
            Assert.That(Assigned(domain, entityType), Is.False);

            Setup.AsOtherAdministrator(a => a.AssignEntityTypeToDomain(otherType, domain));
            Assert.That(Save(screen), Is.Empty);
            Assert.That(Assigned(domain, otherType), Is.False);
            Assert.That(screen.HasChanges, Is.False);
        }

        [Test]
        public void EntityTypeAlreadyAssignedIsRefused()
        {
            Setup.AsOtherAdministrator(a => a.AssignEntityTypeToDomain(entityType, domain));
            UtilSMM.LoadCache();
            AssignmentsManagement screen = Open(new AssignmentsManagement(), "cmbDomain", domain);
            GridEX grid = Grid(screen);
            int rows = grid.Rows.Count;
            Assert.That(AddRow(grid, entityType), Is.EqualTo(new[] { "This entity type is already assigned to current domain." }));
            Assert.That(grid.Rows.Count, Is.EqualTo(rows));
            Assert.That(screen.HasChanges, Is.False);
        }

        /// <summary>
        /// Mandatory set on a new row, then changed on the saved one (Modified: an update), then
        /// the row deleted; new rows show pink, modified ones PeachPuff.
        /// </summary>
        [Test]
        public void TraitAssignmentsAreSavedChangedAndRemoved()
        {
            AssignmentsManagementNew screen = Open(new AssignmentsManagementNew(), "cmbEntityType", entityType);
            GridEX grid = Grid(screen);
            Assert.That(AddRow(grid, trait), Is.Empty);
            int row = Ui.RowOf(grid, "IDENTIFIER", trait);
            Assert.That(grid.Rows[row].Cells["DATA_TYPE"].Value, Is.EqualTo("TS"));
            SetMandatory(grid, row, true);
            Assert.That(Colour(grid, trait), Is.EqualTo(Color.Pink));
            Assert.That(Save(screen), Is.Empty);
            Assert.That(TraitAssigned(trait, entityType), Is.True);

            SetMandatory(grid, Ui.RowOf(grid, "IDENTIFIER", trait), false);
            Assert.That(screen.HasChanges, Is.True);
            Assert.That(Colour(grid, trait), Is.EqualTo(Color.PeachPuff));
            Assert.That(Save(screen), Is.Empty);
            Assert.That(screen.HasChanges, Is.False);
            Assert.That(TraitAssigned(trait, entityType), Is.True);

            // Removed and added again before the save: it stays assigned.
            DeleteRow(grid, trait);
            Assert.That(AddRow(grid, trait), Is.Empty);
            Assert.That(Save(screen), Is.Empty);
            Assert.That(TraitAssigned(trait, entityType), Is.True);

            DeleteRow(grid, trait);
            Assert.That(Save(screen), Is.Empty);
            Assert.That(TraitAssigned(trait, entityType), Is.False);
        }

        /// <summary>
        /// A trait already assigned is refused with a message, also when it was added in the grid
        /// after switching entity type; a new-record line with only the mandatory box ticked (no
        /// trait picked) is dropped without one.
        /// </summary>
        [Test]
        public void TraitAlreadyAssignedOrNotPickedIsRefused()
        {
            Setup.AsOtherAdministrator(a => a.CreateTraitAssignment(trait, entityType, false));
            UtilSMM.LoadCache();
            AssignmentsManagementNew screen = Open(new AssignmentsManagementNew(), "cmbEntityType", entityType);
            GridEX grid = Grid(screen);
            int rows = grid.Rows.Count;
            Assert.That(AddRow(grid, trait), Is.EqualTo(new[] { "This trait is already assigned to current entity type." }));

            SetMandatory(grid, rows - 1, true);
            Assert.That(Ui.Answering(() => typeof(Control).GetMethod("ProcessDialogKey", NP).Invoke(grid, new object[] { Keys.Enter })), Is.Empty);
            Assert.That(grid.Rows.Count, Is.EqualTo(rows));
            Assert.That(screen.HasChanges, Is.False);

            Assert.That(Pick(screen, "cmbEntityType", otherType), Is.Empty);
            Assert.That(AddRow(grid, trait), Is.Empty);
            Assert.That(AddRow(grid, trait), Is.EqualTo(new[] { "This trait is already assigned to current entity type." }));
        }

        /// <summary>
        /// A trait picked in the new-record line joins the list as its own row when the user,
        /// without Enter, ticks Mandatory on another row; that row keeps its trait.
        /// </summary>
        [Test]
        public void TraitPickedThenAnotherRowClickedIsAddedAsItsOwnRow()
        {
            string years = Setup.NewId("T");
            Setup.AsOtherAdministrator(a => a.CreateTrait(new Trait(years, "Years", "", new CE { code = "active" }, new CE { code = "INT" })));
            UtilSMM.LoadCache();
            AssignmentsManagementNew screen = Open(new AssignmentsManagementNew(), "cmbEntityType", entityType);
            GridEX grid = Grid(screen);
            Assert.That(AddRow(grid, trait), Is.Empty);
            PickInNewLine(grid, years);
            SetMandatory(grid, Ui.RowOf(grid, "IDENTIFIER", trait), true);

            Assert.That(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["IDENTIFIER"].Value + " " + r.Cells["DATA_TYPE"].Value + " " + r.Cells["IS_MANDATORY"].Value),
                Is.EqualTo(new[] { trait + " TS True", years + " INT False", "  " }));
            Assert.That(Save(screen), Is.Empty);
            Assert.That(TraitAssigned(trait, entityType) && TraitAssigned(years, entityType), Is.True);
        }

        /// <summary>
        /// After a refused entity type the grid has the focus back, so Enter adds the next one.
        /// The refusal comes from Enter as the keyboard gives it: KeyDown commits, and the key's
        /// character arrives while the message box is open.
        /// </summary>
        [Test]
        public void EntityTypeAddedAfterARefusedOne()
        {
            AssignmentsManagement screen = Open(new AssignmentsManagement(), "cmbDomain", domain);
            GridEX grid = Grid(screen);
            Assert.That(AddRow(grid, entityType), Is.Empty);
            List<string> shown = Ui.Handling(delegate
            {
                PickInNewLine(grid, entityType);
                typeof(Control).GetMethod("OnKeyDown", NP).Invoke(grid, new object[] { new KeyEventArgs(Keys.Enter) });
            }, delegate(Form dialog, int index)
            {
                typeof(Control).GetMethod("OnKeyPress", NP).Invoke(grid, new object[] { new KeyPressEventArgs('\r') });
                dialog.Close();
            });
            Assert.That(shown, Is.EqualTo(new[] { "This entity type is already assigned to current domain." }));
            Assert.That(grid.ContainsFocus, Is.True);
            Assert.That(AddRow(grid, otherType), Is.Empty);
            Assert.That(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["IDENTIFIER"].Value + " " + r.Cells["NAME"].Value),
                Is.EqualTo(new[] { entityType + " Physician", otherType + " Nurse", " " }));
        }

        /// <summary>
        /// Switching with an unsaved row: Cancel keeps the row and the old selection, Yes saves
        /// the row for the old selection and switches.
        /// </summary>
        private void SwitchAsks(Control screen, string combo, string from, string to, string added, string what, Func<bool> saved)
        {
            MultiColumnCombo cmb = Ui.Find<MultiColumnCombo>(Open(screen, combo, from), combo);
            GridEX grid = Grid(screen);
            Assert.That(AddRow(grid, added), Is.Empty);
            string[] prompt = { "There are changes in " + from + " " + what + "!\nSave changes/Discard changes/Cancel" };
            Assert.That(Pick(screen, combo, to, DialogResult.Cancel), Is.EqualTo(prompt));
            Assert.That(new[] { cmb.Value, cmb.Text }, Is.EqualTo(new[] { from, from }));
            Assert.That(Ui.RowOf(grid, "IDENTIFIER", added), Is.GreaterThanOrEqualTo(0));
            Assert.That(saved(), Is.False);

            Assert.That(Pick(screen, combo, to, DialogResult.Yes), Is.EqualTo(prompt));
            Assert.That(saved(), Is.True);
            Assert.That(cmb.Value, Is.EqualTo(to));
            Assert.That(Ui.RowOf(grid, "IDENTIFIER", added), Is.EqualTo(-1));
            Assert.That(Pick(screen, combo, from), Is.Empty);
            Assert.That(Ui.RowOf(grid, "IDENTIFIER", added), Is.GreaterThanOrEqualTo(0));
        }

        [Test]
        public void SwitchingDomainWithUnsavedRowsAsks()
        {
            SwitchAsks(new AssignmentsManagement(), "cmbDomain", domain, otherDomain, entityType, "domain", () => Assigned(domain, entityType));
        }

        [Test]
        public void SwitchingEntityTypeWithUnsavedRowsAsks()
        {
            SwitchAsks(new AssignmentsManagementNew(), "cmbEntityType", entityType, otherType, trait, "entity type", () => TraitAssigned(trait, entityType));
        }

        private static TreeNode Node(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode node in nodes)
            {
                TreeNode found = node.Text == text ? node : Node(node.Nodes, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Opens the console; select picks a node (returning the messages shown), screen gives
        /// the selected node's screen.
        /// </summary>
        private void OpenConsole(out Func<string, List<string>> select, out Func<Control> screen)
        {
            MMCConsole.ConsoleForm console = new MMCConsole.ConsoleForm(typeof(TestSnapin).Assembly.Location);
            form = console;
            console.Show();
            Ui.Pump();
            TreeView tree = console.Controls.OfType<TreeView>().First();
            select = name => Ui.Answering(() => tree.SelectedNode = Node(tree.Nodes, name));
            screen = () => ((Ironring.Management.MMC.FormNode)tree.SelectedNode.Tag).UserControl;
        }

        /// <summary>
        /// In the console, leaving an assignments node warns when it has unsaved rows, and only
        /// then; selected again, the node shows a new screen with the saved state.
        /// </summary>
        [Test]
        public void LeavingTheNodeWithUnsavedRowsWarns()
        {
            Func<string, List<string>> select;
            Func<Control> screen;
            OpenConsole(out select, out screen);
            string[] warning = { "Your assignments were not saved!\nChanges are lost." };

            Assert.That(select("Entity Type Assignments Administration"), Is.Empty);
            Assert.That(select("Trait Assignments Administration"), Is.Empty);
            Assert.That(Pick(screen(), "cmbEntityType", entityType), Is.Empty);
            Assert.That(AddRow(Grid(screen()), trait), Is.Empty);
            Assert.That(select("Entity Type Assignments Administration"), Is.EqualTo(warning));
            Assert.That(Pick(screen(), "cmbDomain", domain), Is.Empty);
            Assert.That(AddRow(Grid(screen()), entityType), Is.Empty);
            Assert.That(select("Domain Administration"), Is.EqualTo(warning));
            Assert.That(select("Entity Type Assignments Administration"), Is.Empty);
            Assert.That(Pick(screen(), "cmbDomain", domain), Is.Empty);
            Assert.That(Ui.RowOf(Grid(screen()), "IDENTIFIER", entityType), Is.EqualTo(-1));
            Assert.That(((AssignmentsManagement)screen()).HasChanges, Is.False);
        }

        /// <summary>
        /// An entity type saved in EntityType Administration is offered by Trait Assignments once
        /// its node is selected again.
        /// </summary>
        [Test]
        public void ANodeSelectedAgainShowsWhatAnotherScreenSaved()
        {
            Func<string, List<string>> select;
            Func<Control> screen;
            OpenConsole(out select, out screen);
            string id = Setup.NewId("E");
            Assert.That(select("Trait Assignments Administration"), Is.Empty);
            Assert.That(Ui.Find<MultiColumnCombo>(screen(), "cmbEntityType").Items, Does.Not.Contain(id));
            Assert.That(select("EntityType Administration"), Is.Empty);
            Ui.Type(Ui.Find<Control>(screen(), "txtBoxIdentifier"), id);
            Ui.Type(Ui.Find<Control>(screen(), "txtBoxName"), "Midwife");
            Ui.Choose(Ui.Find<ComboBox>(screen(), "cmbClassifier"), classifier);
            Assert.That(Ui.Answering(() => Ui.Click(screen(), "saveNewButton")), Is.Empty);
            Assert.That(select("Trait Assignments Administration"), Is.Empty);
            Assert.That(Ui.Find<MultiColumnCombo>(screen(), "cmbEntityType").Items, Does.Contain(id));
        }
    }
}
