/*
 * Drives the snap-in through the console form as a user would. SetUp loads the test snap-in's
 * assembly into a new ConsoleForm, shows it and takes the tree's first node as root; TearDown
 * disposes the console. RootTask finds an entry of the root's task menu by its text, Configure
 * answers the Connection Configuration dialog, and Select selects a tree node while answering
 * message boxes. The tests check the tree and About box, a cache refresh through new proxies, and
 * connection settings written to the snap-in's configuration and used by the static UtilSMM
 * proxies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DALTELIX.SMM;
using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;
using MMCConsole;
using NUnit.Framework;

namespace MMC.SMM.Tests
{
    /// <summary>
    /// The snap-in as the console opens it: its tree, About box and the root's task menu.
    /// </summary>
    [TestFixture]
    public class SnapinTests
    {
        private ConsoleForm console;
        private TreeNode root;

        [SetUp]
        public void OpenConsole()
        {
            // The console loads the snap-in from the file of the assembly that holds TestSnapin.
            console = new ConsoleForm(typeof(TestSnapin).Assembly.Location);
            console.Show();
            // Lets the console build its tree before the root is read.
            Ui.Pump();
            // Single throws unless the console has exactly one TreeView.
            root = console.Controls.OfType<TreeView>().Single().Nodes[0];
        }

        [TearDown]
        public void CloseConsole()
        {
            console.Dispose();
        }

        private MenuItem RootTask(string name)
        {
            // The first top-level menu holds the root's tasks; Single throws when no item, or more
            // than one item, has that text.
            return console.Menu.MenuItems[0].MenuItems.Cast<MenuItem>().Single(item => item.Text == name);
        }

        [Test]
        public void OpeningShowsTheRootWithItsNodesIconsAndAbout()
        {
            // The root's text carries the configured port and ends with a space.
            Assert.That(root.Text, Is.EqualTo("Service Management (localhost:" + Setup.Port + ") "));
            Assert.That(root.Nodes.Cast<TreeNode>().Select(node => node.Text), Is.EqualTo(new[] {
                "EntityTypeClassifier Administration", "Domain Administration", "EntityType Administration",
                "Trait Administration", "Entity Type Assignments Administration",
                "Trait Assignments Administration", "Import physicians" }));
            Assert.That(root.TreeView.ImageList.Images.Count, Is.EqualTo(4));

            List<string> about = new List<string>();
            // The About entry is the first item of the second menu; the handler records each
            // control's text, writes "icon" for a picture box, and closes the dialog.
            Ui.Handling(() => console.Menu.MenuItems[1].MenuItems[0].PerformClick(), delegate(Form dialog, int index)
            {
                foreach (Control control in dialog.Controls)
                    about.Add(control is PictureBox ? "icon" : control.Text);
                dialog.Close();
            });
            Assert.That(about, Does.Contain("Service Metadata Management").And.Contain("icon"));
        }

        [Test]
        public void RefreshCacheRefreshesTheServerAndReloadsTheListsThroughNewProxies()
        {
            string id = Setup.NewId("C");
            // Created through a separate client, so the snap-in's cache lacks it until the
            // refresh.
            Setup.AsOtherAdministrator(a => a.CreateEntityTypeClassifier(new EntityTypeClassifier(id, "Added meanwhile", "") { Status = new CE { code = "active" } }));
            // The old proxies are kept so they can be compared by reference after the refresh.
            object[] proxies = { UtilSMM.queryProxy, UtilSMM.smmProxy, UtilSMM.admProxy, UtilSMM.bulkProxy };
            // Counts the server's RefreshCache log lines before the click, so exactly one more is
            // expected.
            int refreshes = Setup.ServerSaid("RefreshCache");

            Assert.That(Ui.Answering(() => RootTask("Refresh cache").PerformClick()), Is.Empty);

            // None of the four new proxies may be the same object as any old one.
            Assert.That(new object[] { UtilSMM.queryProxy, UtilSMM.smmProxy, UtilSMM.admProxy, UtilSMM.bulkProxy }, Has.None.AnyOf(proxies));
            Assert.That(UtilSMM.SupportedEntityClassifiers.Select(c => c.Identifier), Does.Contain(id));
            // The server's log line can arrive late, so this polls every 100 ms for up to 5
            // seconds.
            Assert.That(() => Setup.ServerSaid("RefreshCache"), Is.EqualTo(refreshes + 1).After(5000, 100));
        }

        /// <summary>
        /// Answers the Connection Configuration dialog with port and stsServer, then presses
        /// button.
        /// </summary>
        private void Configure(string port, string stsServer, string button)
        {
            // Is.Empty means the dialog closed without any message box appearing.
            Assert.That(Ui.Handling(() => RootTask("Connection Configuration").PerformClick(), delegate(Form dialog, int index)
            {
                Ui.Find<TextBox>(dialog, "txtServiceport").Text = port;
                Ui.Find<TextBox>(dialog, "txtSTSserver").Text = stsServer;
                Ui.Find<Button>(dialog, button).PerformClick();
            }), Is.Empty);
        }

        private static string Setting(string key)
        {
            return Common.Util.GetConfigSetting(key, UtilSMM.DllPath, UtilSMM.DllFile);
        }

        /// <summary>
        /// Selects node; returns the messages shown, and the node's screen's domain list.
        /// </summary>
        private List<string> Select(TreeNode node, out ComboBox domains)
        {
            List<string> shown = Ui.Answering(() => root.TreeView.SelectedNode = node);
            // The node's Tag is the FormNode whose UserControl is the screen just loaded.
            domains = Ui.Find<ComboBox>(((Ironring.Management.MMC.FormNode)node.Tag).UserControl, "cmbDomain");
            return shown;
        }

        /// <summary>
        /// Pointed at a port where nothing answers, the assignments screen tells so and opens
        /// empty; pointed back, it loads again.
        /// </summary>
        [Test]
        public void ConnectionConfigurationSavesTheSettingsRebuildsTheProxiesAndRenamesTheRoot()
        {
            // The original settings are kept so the finally block can restore them.
            string port = Setup.Port.ToString();
            string stsServer = Setting("STSServer");
            // Ensures at least one domain exists, so the reloaded list at the end cannot be empty.
            Setup.AsOtherAdministrator(a => a.CreateDomain(new Domain { Identifier = Setup.NewId("D"), Name = "Ward", Status = new CE { code = "active" } }));
            TreeNode assignments = root.Nodes.Cast<TreeNode>().Single(node => node.Text == "Entity Type Assignments Administration");
            ComboBox domains;
            Assert.That(Select(assignments, out domains), Is.Empty);
            Ui.Answering(() => root.TreeView.SelectedNode = root);
            // Cancel must leave both the saved port and the proxies' port unchanged.
            Configure("8799", "sts.example", "cancelButton");
            Assert.That(Setting("ServiceEndpointPort"), Is.EqualTo(port));
            Assert.That(UtilSMM.smmProxy.Endpoint.Address.Uri.Port, Is.EqualTo(Setup.Port));
            try
            {
                Configure("8799", "sts.example", "okButton");
                Assert.That(Setting("ServiceEndpointPort"), Is.EqualTo("8799"));
                Assert.That(Setting("STSServer"), Is.EqualTo("sts.example"));
                Assert.That(UtilSMM.smmProxy.Endpoint.Address.Uri.Port, Is.EqualTo(8799));
                Assert.That(UtilSMM.queryProxy.Endpoint.Address.Uri.Port, Is.EqualTo(8799));
                Assert.That(root.Text, Is.EqualTo("Service Management (localhost:8799) "));
                // On the dead port, selecting the screen shows two message boxes and leaves its
                // domain list empty.
                Assert.That(Select(assignments, out domains), Has.Count.EqualTo(2));
                Assert.That(domains.Items, Is.Empty);
            }
            finally
            {
                Ui.Answering(() => root.TreeView.SelectedNode = root);
                Configure(port, stsServer, "okButton");
            }
            Assert.That(Setting("ServiceEndpointPort"), Is.EqualTo(port));
            Assert.That(UtilSMM.smmProxy.Endpoint.Address.Uri.Port, Is.EqualTo(Setup.Port));
            Assert.That(Select(assignments, out domains), Is.Empty);
            Assert.That(domains.Items, Is.Not.Empty);
        }
    }
}
