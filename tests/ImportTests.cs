using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.ServiceModel;
using System.Windows.Forms;
using DALTELIX.SMM;
using DALTELIX.SMM.User_Controls;
using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;
using NUnit.Framework;

namespace MMC.SMM.Tests
{
    /// <summary>
    /// Import physicians: the three steps, the asynchronous import and the screen's state.
    /// </summary>
    [TestFixture]
    public class ImportTests
    {
        /// <summary>
        /// Forms shown by Open during one test; Close disposes each of them afterwards.
        /// </summary>
        private readonly List<Form> forms = new List<Form>();
        private string file;
        private string domain;

        [SetUp]
        public void CreateDomain()
        {
            // A unique identifier keeps domains from different tests apart on the shared server.
            domain = Setup.NewId("D");
            Setup.AsOtherAdministrator(a => a.CreateDomain(new Domain { Identifier = domain, Name = domain, Status = new CE { code = "active" } }));
            // Reloads the snap-in cache after the domain exists, so a screen opened next can offer
            // it in its domain list.
            UtilSMM.LoadCache();
            // GetTempFileName creates an empty file; each test writes its own lines into it.
            file = Path.GetTempFileName();
        }

        [TearDown]
        public void Close()
        {
            foreach (Form form in forms)
                form.Dispose();
            File.Delete(file);
        }

        private BulkEntityManagementControl Open()
        {
            BulkEntityManagementControl screen = new BulkEntityManagementControl();
            forms.Add(Ui.Show(screen));
            return screen;
        }

        private static void Choose(Control screen, string fileName, string domainIdentifier, int option)
        {
            Ui.Find<Control>(screen, "txtBoxFile").Text = fileName;
            ComboBox domains = Ui.Find<ComboBox>(screen, "cmbDomain");
            // A null identifier leaves no domain selected, which is how the refusal test reaches
            // "Choose the domain.".
            if (domainIdentifier == null)
                domains.SelectedIndex = domains.SelectedIndex = -1;
            else
                domains.SelectedValue = domainIdentifier;
            // Option 0 shows as "Add"; -1 leaves no import option chosen.
            Ui.Find<ComboBox>(screen, "cmbImportOption").SelectedIndex = option;
        }

        /// <summary>
        /// Presses Import (then closes the screen at once when close is set) and waits for the
        /// import to end; returns the messages shown.
        /// </summary>
        private static List<string> Import(Control screen, bool close = false)
        {
            // With no answers given, every message box is closed as it opens, and its text is
            // collected into shown.
            List<string> shown = Ui.Answering(delegate
            {
                Ui.Find<Button>(screen, "importButton").PerformClick();
                // Disposing the form straight after the click makes the import finish with no
                // screen open.
                if (close)
                    screen.FindForm().Dispose();
                // The wait is bounded at 30 seconds; Pump keeps the message loop running so the
                // screen's work and any message boxes are handled meanwhile.
                DateTime end = DateTime.Now.AddSeconds(30);
                while (UtilBulkImport.executing && DateTime.Now < end)
                    Ui.Pump();
            });
            // Fails the test if the import is still running when the wait runs out.
            Assert.That(UtilBulkImport.executing, Is.False);
            return shown;
        }

        /// <summary>
        /// Returns the Message of the first row whose Identifier matches, or null when no row does;
        /// both columns are read as strings.
        /// </summary>
        private static string Said(DataTable messages, string identifier)
        {
            foreach (DataRow row in messages.Rows)
                if ((string)row["Identifier"] == identifier)
                    return (string)row["Message"];
            return null;
        }

        [Test]
        public void ImportAddsThePhysiciansAndAddDeleteRemovesTheMissingOne()
        {
            // Each line is identifier;name, so this file holds physicians P1 and P2.
            File.WriteAllText(file, "P1;Ann Smith\nP2;Bob Jones\n");
            BulkEntityManagementControl screen = Open();
            Choose(screen, file, domain, 0);
            // No message box is expected from a valid import.
            Assert.That(Import(screen), Is.Empty);
            Assert.That(Said(UtilBulkImport.messages, "P1"), Is.EqualTo("Added"));
            Assert.That(Said(UtilBulkImport.messages, "P2"), Is.EqualTo("Added"));
            Assert.That(Ui.Find<DataGridView>(screen, "gridMessages").Rows.Count, Is.EqualTo(2));
            Assert.That(Ui.Find<Button>(screen, "importButton").Enabled, Is.True);

            // Opened again, the screen shows what it showed.
            BulkEntityManagementControl again = Open();
            Assert.That(Ui.Find<Control>(again, "txtBoxFile").Text, Is.EqualTo(file));
            Assert.That(Ui.Find<ComboBox>(again, "cmbDomain").SelectedValue, Is.EqualTo(domain));
            Assert.That(Ui.Find<ComboBox>(again, "cmbImportOption").Text, Is.EqualTo("Add"));
            Assert.That(Ui.Find<DataGridView>(again, "gridMessages").Rows.Count, Is.EqualTo(2));

            // An import that ends after its screen was closed: the screen opened next shows it.
            File.WriteAllText(file, "P1;Ann Smith\n");
            // Option 1 is the mode that also deletes physicians missing from the file, so P2
            // should go.
            Ui.Find<ComboBox>(again, "cmbImportOption").SelectedIndex = 1;
            Assert.That(Import(again, true), Is.Empty);
            Assert.That(Said(UtilBulkImport.messages, "P2"), Does.StartWith("Not in the file: deleted"));
            BulkEntityManagementControl third = Open();
            // Two rows: P1's result and P2's deletion.
            Assert.That(Ui.Find<DataGridView>(third, "gridMessages").Rows.Count, Is.EqualTo(2));
            Assert.That(Ui.Find<Button>(third, "importButton").Enabled, Is.True);
            // The service no longer holds P2, and still holds P1.
            Assert.Throws<FaultException<MinoTia.EIS.FaultContracts.UnexpectedError>>(() => UtilSMM.admProxy.PurgeEntity(domain, "Physician", "P2"));
            UtilSMM.admProxy.PurgeEntity(domain, "Physician", "P1");
        }

        [Test]
        public void ImportRefusesAMissingFileDomainOrOptionWithoutCallingTheService()
        {
            File.WriteAllText(file, "P1;Ann Smith\n");
            BulkEntityManagementControl screen = Open();
            // Cleared so that the final assertion shows none of the four refusals started an
            // import.
            UtilBulkImport.messages = null;
            Choose(screen, "", domain, 0);
            Assert.That(Import(screen), Is.EqualTo(new[] { "Choose the physicians file." }));
            Choose(screen, file + ".missing", domain, 0);
            Assert.That(Import(screen), Is.EqualTo(new[] { "The file " + file + ".missing does not exist." }));
            Choose(screen, file, null, 0);
            Assert.That(Import(screen), Is.EqualTo(new[] { "Choose the domain." }));
            Choose(screen, file, domain, -1);
            Assert.That(Import(screen), Is.EqualTo(new[] { "Choose the import option." }));
            Assert.That(UtilBulkImport.messages, Is.Null);
        }
    }
}
