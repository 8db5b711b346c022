/*
 * An MMC snap-in whose constructor loads icons, builds a root scope node with two task-menu
 * commands, and hangs seven form nodes under it, each set to host a WinForms UserControl type. The
 * root's caption comes from the current UtilSMM endpoint server and port, so it is rebuilt after
 * the connection dialog changes them. The menu handlers either reload caches and proxies through
 * UtilSMM or edit connection settings and apply them. The two assignment nodes warn on deselection
 * when their control reports unsaved changes. RootNode must be assigned before any CreateForm
 * method runs, because each one adds its node through RootNode.AddChild.
 */
using System;
using Ironring.Management.MMC;
using MenuItem = Ironring.Management.MMC.MenuItem;
using ImageList = Ironring.Management.MMC.ImageList;
using System.Windows.Forms;
using System.Diagnostics;
using DALTELIX.SMM.ServiceMetadataManagement;
using DALTELIX.SMM.User_Controls;
using Common;

namespace DALTELIX.SMM
{
	[SnapinInAttribute("EIS Service Metadata Management", "MinoTia", "1.0.0.1")]
	[System.Runtime.InteropServices.ProgId("MMCLibrary.TestSnapin")]
	[System.Runtime.InteropServices.Guid("37FFACF5-11A6-42ED-8A08-C545B3EC602E")]
    public class TestSnapin : SnapinBase
	{
		/// <summary>
		/// Filled in the constructor and assigned to BaseNode.DefaultResultPaneImages, a member
		/// reached through the type rather than through one node.
		/// </summary>
		protected ImageList m_SharedResultViewImages;
        /// <summary>
        /// Recomputed on every read, so it always reflects the current UtilSMM values; with server
        /// "srv" and port 8080 it yields "Service Management (srv:8080) ", with a trailing space.
        /// </summary>
        private string DisplayName
        {
            get
            {
                return ConsoleName + "(" + UtilSMM.ServiceEndpointServer + ":" + UtilSMM.ServiceEndpointPort + ") ";
            }
        }

        protected bool showWiz = true;
        /// <summary>
        /// The field initializer runs before the constructor body, so DisplayName is already usable
        /// when the root node is named.
        /// </summary>
        private string ConsoleName = "Service Management ";

        public TestSnapin()
		{
            // The whole setup sits in one try block, so a failure at any step skips every later
            // step.
            try
            {
                // Icons are added to the snap-in's image list by resource name, in this order.
                AddImage("MMC.SMM.images.Closed.ico");
                AddImage("MMC.SMM.images.Open.ico");
                AddImage("MMC.SMM.images.Happy.ico");
                AddImage("MMC.SMM.images.snapin.Ico");

                // image list shared by all views in the snapin
                m_SharedResultViewImages = new Ironring.Management.MMC.ImageList();
                m_SharedResultViewImages.Add("MMC.SMM.images.Open.ico");
                m_SharedResultViewImages.Add("MMC.SMM.images.Happy.ico");
                m_SharedResultViewImages.Add("MMC.SMM.images.snapin.Ico");
                // Set before any node is created.
                BaseNode.DefaultResultPaneImages = m_SharedResultViewImages;

                // create the root node of the scope tree
                BaseNode nodeRoot = new BaseNode(this);
                nodeRoot.Pasteable = true;

                nodeRoot.DisplayName = DisplayName;

                //	Create a menu to allow refreshing of the cache
                MenuItem mnuRefreshCache = new MenuItem(
                    "Refresh cache",			//display name
                    "Refresh cache",			//accessible name (announced by screenreaders)
                    new MenuCommandHandler(RefreshCache));


                //	Create a menu to allow showing server connection information
                MenuItem mnuConnectionConfiguration = new MenuItem(
                    "Connection Configuration",			//display name
                    "Connection Configuration",			//accessible name (announced by screenreaders)
                    new MenuCommandHandler(ConnectionConfiguration));


                nodeRoot.AddTaskMenuItem(mnuRefreshCache);
                nodeRoot.AddTaskMenuItem(mnuConnectionConfiguration);
                
                // Must precede the CreateForm calls below, which all add their nodes through
                // RootNode; the children are added in the order these calls run.
                RootNode = nodeRoot;

                // add child nodes
                this.CreateFormETClassifierNode();
                this.CreateFormDomainNode();
                this.CreateFormEntityTypeNode();
                this.CreateFormTraitNode();
                this.CreateFormEntityTypeAssignmentsNode();
                this.CreateFormTraitAssignmentsNode();
                this.CreateFormBulkImport();
            }
            catch (Exception Error)
            {
                // The exception is shown and logged but not rethrown, so the snap-in still loads,
                // keeping whatever nodes were added before the failure.
                MessageBox.Show(Error.Message);
                Debug.WriteLine("Initialization exception - " + Error.ToString());
            }
        }

        #region ---------------- Protected and private methods -------------
        // create the FormNode and child nodes
        protected void CreateFormDomainNode()
        {
            // Only the control's type is stored here; the FormNode is left to create the
            // UserControl itself.
            FormNode nodeForm = new FormNode(this);
            nodeForm.DisplayName = "Domain Administration";

            // point control type to a UserControl
            nodeForm.ControlType = typeof(DALTELIX.SMM.ServiceMetadataManagement.DomainManagementControl);

            // add the form node to the scope tree
            RootNode.AddChild(nodeForm);
        }

        protected void CreateFormETClassifierNode()
        {
            FormNode nodeForm = new FormNode(this);
            nodeForm.DisplayName = "EntityTypeClassifier Administration";

            // point control type to a UserControl
            nodeForm.ControlType = typeof(DALTELIX.SMM.ServiceMetadataManagement.EntityTypeClassifierManagementControl);

            // add the form node to the scope tree
            RootNode.AddChild(nodeForm);
        }

        protected void CreateFormEntityTypeNode()
        {
            FormNode nodeForm = new FormNode(this);
            nodeForm.DisplayName = "EntityType Administration";

            // point control type to a UserControl
            nodeForm.ControlType = typeof(DALTELIX.SMM.ServiceMetadataManagement.EntityTypeManagementControl);

            // add the form node to the scope tree
            RootNode.AddChild(nodeForm);
        }

        protected void CreateFormTraitNode()
        {
            FormNode nodeForm = new FormNode(this);
            nodeForm.DisplayName = "Trait Administration";

            // point control type to a UserControl
            nodeForm.ControlType = typeof(DALTELIX.SMM.ServiceMetadataManagement.TraitManagementControl);

            // add the form node to the scope tree
            RootNode.AddChild(nodeForm);
        }

        protected void CreateFormTraitAssignmentsNode()
        {
            FormNode nodeForm = new FormNode(this);
            nodeForm.DisplayName = "Trait Assignments Administration";

            // point control type to a UserControl
            nodeForm.ControlType = typeof(DALTELIX.SMM.ServiceMetadataManagement.AssignmentsManagementNew);

            // add the form node to the scope tree
            RootNode.AddChild(nodeForm);

            // Hooks the deselect event so leaving this node can warn about unsaved edits in its
            // control.
            nodeForm.OnDeselectScopeEvent += new NodeNotificationHandler(nodeTrait_OnDeselectScopeEvent);
        }

        private void nodeTrait_OnDeselectScopeEvent(object sender, NodeEventArgs args)
        {
            FormNode node = sender as FormNode;
            // The "as" casts yield null when the node holds no control of the expected type, which
            // the next check handles.
            AssignmentsManagementNew control = node.UserControl as AssignmentsManagementNew;

            if (control == null)
                return;

            // Only a warning: the changes are not saved and the selection change is not stopped.
            if (control.HasChanges)
                System.Windows.Forms.MessageBox.Show("Your assignments were not saved!\nChanges are lost.");

        }

        protected void CreateFormEntityTypeAssignmentsNode()
        {
            FormNode nodeForm = new FormNode(this);
            nodeForm.DisplayName = "Entity Type Assignments Administration";

            // point control type to a UserControl
            nodeForm.ControlType = typeof(DALTELIX.SMM.ServiceMetadataManagement.AssignmentsManagement);

            // add the form node to the scope tree
            RootNode.AddChild(nodeForm);

            // Same deselect warning as the trait assignments node, but bound to the
            // AssignmentsManagement control type.
            nodeForm.OnDeselectScopeEvent += new NodeNotificationHandler(nodeEntityType_OnDeselectScopeEvent);
        }

        private void nodeEntityType_OnDeselectScopeEvent(object sender, NodeEventArgs args)
        {
            FormNode node = sender as FormNode;
            // Mirrors the trait handler, checking HasChanges on the AssignmentsManagement control.
            AssignmentsManagement control = node.UserControl as AssignmentsManagement;

            if (control == null)
                return;

            if (control.HasChanges)
                System.Windows.Forms.MessageBox.Show("Your assignments were not saved!\nChanges are lost.");
        }

        protected void CreateFormBulkImport()
        {
            FormNode nodeForm = new FormNode(this);
            nodeForm.DisplayName = "Import physicians";

            // point control type to a UserControl
            nodeForm.ControlType = typeof(DALTELIX.SMM.User_Controls.BulkEntityManagementControl);

            // add the form node to the scope tree
            RootNode.AddChild(nodeForm);
        }

        //	Refresh the service cache and proxies
        protected void RefreshCache(Object sender, BaseNode arg)
        {
            // Runs the three refresh calls before LoadCache, so the cache is loaded only after the
            // service cache and both proxies have been refreshed.
            UtilSMM.RefreshServiceCache();
            UtilSMM.RefreshProxy();
            UtilSMM.RefreshBulkImportProxy();
            UtilSMM.LoadCache();
        }

        protected void ConnectionConfiguration(Object sender, BaseNode arg)
        {
            // The dialog edits this BO; UtilSMM is changed only if the user confirms with OK.
            BO bo = new BO(UtilSMM.ServiceEndpointServer, UtilSMM.ServiceEndpointPort, UtilSMM.STSServer, UtilSMM.STSPort);
            ConnectionConfigurationView conn = new ConnectionConfigurationView(bo);
            // Any other result discards the edits, leaving UtilSMM untouched.
            if (conn.ShowDialog() == DialogResult.OK)
            {
                UtilSMM.ServiceEndpointServer = bo.Server;
                UtilSMM.ServiceEndpointPort = bo.Port;
                UtilSMM.STSServer = bo.StsServer;
                UtilSMM.STSPort = bo.StsPort;
                // Passes the new STS host and port, together with the DLL path and file name, to
                // Util.SetConfigSTS.
                Util.SetConfigSTS(UtilSMM.STSServer, UtilSMM.STSPort, UtilSMM.DllPath, UtilSMM.DllFile);
                // Rebuilt only after the new endpoint values are stored, so the proxy uses them.
                UtilSMM.RefreshProxy();
                // When the dialog sets Restart, the application is told to exit instead of
                // continuing with the new settings.
                if (bo.Restart) Application.Exit();
                conn.Close();
                // DisplayName now reads the updated server and port, so the root node's caption
                // shows the new endpoint.
                this.RootNode.UpdateThisNode(DisplayName, null);
                this.Refresh();
                RootNode.Snapin.Refresh();

            }
            // Runs whether or not the dialog returned OK.
            conn.Dispose();
        }
        #endregion ---------------- Protected and private methods -------------
    }
}
