using DALTELIX.SMM.Service_References;
using System.Windows.Forms;
using Common;
using DALTELIX.SMM.ServiceMetadataManagement;

namespace DALTELIX.SMM.User_Controls
{
    /// <summary>
    /// Container for Asynchronous methods
    /// </summary>
    public class ImportState
    {
        /// <summary>
        /// Form that started the Step three operation
        /// </summary>
        public BulkEntityManagementControl form;
        /// <summary>
        /// Proxy used to communicate with the back-end
        /// </summary>
        public BulkImportManagementProxy proxy;
        /// <summary>
        /// Path of the file on the local file sytem
        /// </summary>
        public string fileName;
        /// <summary>
        /// Value of the domain combobox
        /// </summary>
        public int? domainSelectedIndex;
        /// <summary>
        /// Value of the import combobox 
        /// </summary>
        public int? importOptionSelectedIndex;

        /// <summary>
        /// Basic constructor of class ImportState
        /// </summary>
        /// <param name="form">Form that started the operation</param>
        /// <param name="proxy">Proxy used to communicate with back-end</param>
        /// <param name="fileName">Path on the local file system of the file that has been loaded for the operation to be performed on</param>
        /// <param name="domainSelectedIndex">value of the domain combobox</param>
        /// <param name="importOptionSelectedIndex">value of the import combobox</param>
        public ImportState(BulkEntityManagementControl form, BulkImportManagementProxy proxy, string fileName, int? domainSelectedIndex, int? importOptionSelectedIndex)
        {
            // Arguments are stored as given with no checks, so any of them may be null. The object
            // travels as asyncState to BeginImportPhysicians and comes back through
            // IAsyncResult.AsyncState. The callback must use this same proxy for
            // EndImportPhysicians.
            this.domainSelectedIndex = domainSelectedIndex;
            this.proxy = proxy;
            this.fileName = fileName;
            this.form = form;
            this.importOptionSelectedIndex = importOptionSelectedIndex;
        }
    }
}
