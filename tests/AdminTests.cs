/*
 * Drives the four administration screens as a user would and checks the results on the server.
 * Open puts a screen in a window made by Ui.Show and keeps that window in the form field, which
 * Close disposes after each test. Fill types into the identifier, name and description boxes, and
 * Load brings a grid row back into those boxes. Ui.Answering runs a click and returns the messages
 * shown during it, so an empty list means the save raised no message. Records a screen must
 * collide with are created first through Setup.AsOtherAdministrator.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DALTELIX.SMM;
using DALTELIX.SMM.ServiceMetadataManagement;
using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;
using NUnit.Framework;

namespace MMC.SMM.Tests
{
    /// <summary>
    /// The four administration screens: list, load, Save New, Update, and the server's refusals.
    /// </summary>
    [TestFixture]
    public class AdminTests
    {
        /// <summary>
        /// The window holding the screen under test; null when none is open.
        /// </summary>
        private Form form;

        /// <summary>
        /// Runs after each test and is also called inside the loops between screens; the null check
        /// and reset make the second call at teardown do nothing.
        /// </summary>
        [TearDown]
        public void Close()
        {
            if (form != null)
                form.Dispose();
            form = null;
        }

        /// <summary>
        /// Returns the screen rather than the window, because every lookup by control name starts
        /// from the screen.
        /// </summary>
        private Control Open(Control screen)
        {
            form = Ui.Show(screen);
            return screen;
        }

        /// <summary>
        /// An empty string for identifier leaves that box blank, which the refused-save test uses
        /// to send Save New without one.
        /// </summary>
        private static void Fill(Control screen, string identifier, string name, string description)
        {
            Ui.Type(Ui.Find<Control>(screen, "txtBoxIdentifier"), identifier);
            Ui.Type(Ui.Find<Control>(screen, "txtBoxName"), name);
            Ui.Type(Ui.Find<Control>(screen, "txtBoxDescription"), description);
        }

        private static DataGridView Grid(Control screen)
        {
            return Ui.Find<DataGridView>(screen, "gridList");
        }

        /// <summary>
        /// Loads the grid row of identifier into the form, by double-click.
        /// </summary>
        private static void Load(Control screen, string identifier)
        {
            // RowOf gives -1 when no row matches, so this assert turns a missing row into a
            // readable failure instead of an index error in DoubleClick.
            int row = Ui.RowOf(Grid(screen), "Identifier", identifier);
            Assert.That(row, Is.GreaterThanOrEqualTo(0), identifier + " is not listed");
            Ui.DoubleClick(Grid(screen), row);
            // Confirms the double-click copied the row into the form before the caller edits it.
            Assert.That(Ui.Find<Control>(screen, "txtBoxIdentifier").Text, Is.EqualTo(identifier));
        }

        [Test]
        public void DomainAdministrationSavesNewAndUpdates()
        {
            Control screen = Open(new DomainManagementControl());
            string id = Setup.NewId("D");
            Fill(screen, id, "Cardiology", "Heart");
            Assert.That(Ui.Answering(() => Ui.Click(screen, "saveNewButton")), Is.Empty);

            // The save is checked three ways: on the server, in the screen's grid and in the
            // cached domainDt table. The Select filter quotes id, so this check holds only while
            // id contains no apostrophe.
            Assert.That(UtilSMM.smmProxy.RetrieveDomainDefinition(id).Name, Is.EqualTo("Cardiology"));
            Assert.That(Ui.RowOf(Grid(screen), "Identifier", id), Is.GreaterThanOrEqualTo(0));
            Assert.That(UtilSMM.domainDt.Select("Identifier = '" + id + "'"), Has.Length.EqualTo(1));

            // A second domain saved from the same form, then edited, leaves the first as it is.
            string second = Setup.NewId("D");
            Fill(screen, second, "Neurology", "Brain");
            Assert.That(Ui.Answering(() => Ui.Click(screen, "saveNewButton")), Is.Empty);
            // The name is edited but not saved, and Load of the second domain must replace it with
            // the saved "Neurology". The first domain's grid row must still show "Cardiology".
            Ui.Type(Ui.Find<Control>(screen, "txtBoxName"), "Unsaved");
            Load(screen, second);
            Assert.That(Ui.Find<Control>(screen, "txtBoxName").Text, Is.EqualTo("Neurology"));
            Assert.That(Grid(screen).Rows[Ui.RowOf(Grid(screen), "Identifier", id)].Cells["Name"].Value, Is.EqualTo("Cardiology"));

            Load(screen, id);
            Ui.Type(Ui.Find<Control>(screen, "txtBoxName"), "Cardiology ward");
            // Status is changed together with the name, so one Update must carry both fields.
            Ui.Choose(Ui.Find<ComboBox>(screen, "cmbStatus"), "inactive");
            Assert.That(Ui.Answering(() => Ui.Click(screen, "updateButton")), Is.Empty);
            Domain saved = UtilSMM.smmProxy.RetrieveDomainDefinition(id);
            Assert.That(saved.Name, Is.EqualTo("Cardiology ward"));
            Assert.That(saved.Status.code, Is.EqualTo("inactive"));
            // The grid row shows the updated name after Update, without any reload by the test.
            Assert.That(Grid(screen).Rows[Ui.RowOf(Grid(screen), "Identifier", id)].Cells["Name"].Value, Is.EqualTo("Cardiology ward"));
        }

        [Test]
        public void ClassifierAdministrationSavesNewAndUpdates()
        {
            Control screen = Open(new EntityTypeClassifierManagementControl());
            string id = Setup.NewId("C");
            Fill(screen, id, "Persons", "People");
            Assert.That(Ui.Answering(() => Ui.Click(screen, "saveNewButton")), Is.Empty);
            // No status was chosen on this screen, yet the server holds "active".
            Assert.That(UtilSMM.smmProxy.RetrieveEntityTypeClassifierDefinition(id).Status.code, Is.EqualTo("active"));

            Load(screen, id);
            Ui.Type(Ui.Find<Control>(screen, "txtBoxName"), "People");
            Assert.That(Ui.Answering(() => Ui.Click(screen, "updateButton")), Is.Empty);
            Assert.That(UtilSMM.smmProxy.RetrieveEntityTypeClassifierDefinition(id).Name, Is.EqualTo("People"));
            Assert.That(Grid(screen).Rows[Ui.RowOf(Grid(screen), "Identifier", id)].Cells["Name"].Value, Is.EqualTo("People"));
        }

        [Test]
        public void EntityTypeAdministrationSavesNewAndUpdatesWithItsClassifier()
        {
            string classifier = Setup.NewId("C");
            string other = Setup.NewId("C");
            // The classifiers are made outside the screen, so the cache is reloaded before the
            // screen is created, letting cmbClassifier offer both.
            Setup.AsOtherAdministrator(a => a.CreateEntityTypeClassifier(new EntityTypeClassifier(classifier, "Persons", "") { Status = new CE { code = "active" } }));
            Setup.AsOtherAdministrator(a => a.CreateEntityTypeClassifier(new EntityTypeClassifier(other, "Things", "") { Status = new CE { code = "active" } }));
            UtilSMM.LoadSupportedEntityClassifiers();

            Control screen = Open(new EntityTypeManagementControl());
            string id = Setup.NewId("E");
            Fill(screen, id, "Physician", "Doctor");
            Ui.Choose(Ui.Find<ComboBox>(screen, "cmbClassifier"), classifier);
            Assert.That(Ui.Answering(() => Ui.Click(screen, "saveNewButton")), Is.Empty);
            EntityType saved = UtilSMM.smmProxy.RetrieveEntityTypeDefinition(id);
            Assert.That(saved.EntityTypeClassifierIdentifier, Is.EqualTo(classifier));

            Load(screen, id);
            // SelectedValue is compared with the classifier identifier, so after Load the combo
            // holds identifiers as values.
            Assert.That(Ui.Find<ComboBox>(screen, "cmbClassifier").SelectedValue, Is.EqualTo(classifier));
            Ui.Choose(Ui.Find<ComboBox>(screen, "cmbClassifier"), other);
            Ui.Type(Ui.Find<Control>(screen, "txtBoxDescription"), "Medical doctor");
            Assert.That(Ui.Answering(() => Ui.Click(screen, "updateButton")), Is.Empty);
            saved = UtilSMM.smmProxy.RetrieveEntityTypeDefinition(id);
            Assert.That(saved.EntityTypeClassifierIdentifier, Is.EqualTo(other));
            Assert.That(saved.Description, Is.EqualTo("Medical doctor"));
        }

        [Test]
        public void TraitAdministrationSavesNewAndUpdatesWithDataType()
        {
            Control screen = Open(new TraitManagementControl());
            string id = Setup.NewId("T");
            Fill(screen, id, "Birth date", "");
            // Only the code "TS" is chosen; the server-side record and the grid are then checked
            // for the display name "Point In Time" and the code "TS".
            Ui.Choose(Ui.Find<ComboBox>(screen, "cmbDataType"), "TS");
            Assert.That(Ui.Answering(() => Ui.Click(screen, "saveNewButton")), Is.Empty);
            Trait saved = UtilSMM.smmProxy.RetrieveTraitDefinition(id);
            Assert.That(saved.DataType.code, Is.EqualTo("TS"));
            Assert.That(saved.DataType.displayName, Is.EqualTo("Point In Time"));
            Assert.That(Grid(screen).Rows[Ui.RowOf(Grid(screen), "Identifier", id)].Cells["DataType"].Value, Is.EqualTo("TS"));

            Load(screen, id);
            Assert.That(Ui.Find<ComboBox>(screen, "cmbDataType").SelectedValue, Is.EqualTo("TS"));
            Ui.Choose(Ui.Find<ComboBox>(screen, "cmbDataType"), "ST");
            Assert.That(Ui.Answering(() => Ui.Click(screen, "updateButton")), Is.Empty);
            // Changing the code to "ST" also changes the stored display name, to "Character
            // String".
            Assert.That(UtilSMM.smmProxy.RetrieveTraitDefinition(id).DataType.displayName, Is.EqualTo("Character String"));
        }

        /// <summary>
        /// Each screen shows the server's IdentifierMustBeUnique message for a duplicate, and
        /// nothing changes on the server.
        /// </summary>
        [Test]
        public void SaveNewOfADuplicateShowsTheServersMessage()
        {
            string id = Setup.NewId("X");
            // The same id is used for a domain, a classifier and a trait, so Save New collides on
            // each of the three screens.
            Setup.AsOtherAdministrator(a => a.CreateDomain(new Domain { Identifier = id, Name = "First", Status = new CE { code = "active" } }));
            Setup.AsOtherAdministrator(a => a.CreateEntityTypeClassifier(new EntityTypeClassifier(id, "First", "") { Status = new CE { code = "active" } }));
            Setup.AsOtherAdministrator(a => a.CreateTrait(new Trait(id, "First", "", new CE { code = "active" }, new CE { code = "ST" })));
            // Each screen gets its own window and is closed before the next, so a failure message
            // names the screen type.
            foreach (Control screen in new Control[] { new DomainManagementControl(), new EntityTypeClassifierManagementControl(), new TraitManagementControl() })
            {
                Open(screen);
                Fill(screen, id, "Second", "");
                List<string> messages = Ui.Answering(() => Ui.Click(screen, "saveNewButton"));
                Assert.That(messages, Has.Count.EqualTo(1), screen.GetType().Name);
                StringAssert.Contains(id, messages[0]);
                // The message must contain both the identifier and "already".
                StringAssert.Contains("already", messages[0]);
                Close();
            }
            // After all three refusals, every record still has the name "First" it was created
            // with.
            Assert.That(UtilSMM.smmProxy.RetrieveDomainDefinition(id).Name, Is.EqualTo("First"));
            Assert.That(UtilSMM.smmProxy.RetrieveEntityTypeClassifierDefinition(id).Name, Is.EqualTo("First"));
            Assert.That(UtilSMM.smmProxy.RetrieveTraitDefinition(id).Name, Is.EqualTo("First"));
        }

        /// <summary>
        /// Update of an identifier the server does not know shows the server's *DoesNotExist
        /// message on each screen, and the form keeps the edits; Save New without an identifier
        /// shows the missing parameter.
        /// </summary>
        [Test]
        public void RefusedSavesShowTheServersMessageAndKeepTheEdits()
        {
            // This loop also covers EntityTypeManagementControl, which the duplicate test leaves
            // out.
            foreach (Control screen in new Control[] { new DomainManagementControl(), new EntityTypeClassifierManagementControl(), new EntityTypeManagementControl(), new TraitManagementControl() })
            {
                Open(screen);
                string id = Setup.NewId("U");
                Fill(screen, id, "Unknown", "Never saved");
                // Update of an identifier never saved must bring exactly one message that ends
                // with that identifier.
                List<string> messages = Ui.Answering(() => Ui.Click(screen, "updateButton"));
                Assert.That(messages, Has.Count.EqualTo(1), screen.GetType().Name);
                StringAssert.Contains("does not exist", messages[0]);
                StringAssert.EndsWith(id, messages[0]);
                // The typed name stays in the form, and no grid row is added for the refused
                // identifier.
                Assert.That(Ui.Find<Control>(screen, "txtBoxName").Text, Is.EqualTo("Unknown"));
                Assert.That(Ui.RowOf(Grid(screen), "Identifier", id), Is.EqualTo(-1));

                // The same screen is reused with a blank identifier; the single message must end
                // with "Identifier".
                Fill(screen, "", "Unknown", "");
                messages = Ui.Answering(() => Ui.Click(screen, "saveNewButton"));
                Assert.That(messages, Has.Count.EqualTo(1), screen.GetType().Name);
                StringAssert.EndsWith("Identifier", messages[0]);
                // Disposes this screen's window before the next screen opens.
                Close();
            }
        }
    }
}
