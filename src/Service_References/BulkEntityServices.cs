/*
 * A WCF client for the bulk entity service. BulkImportManagementProxy derives from ClientBase over
 * the IBulkEntityManagement contract and passes each call unchanged to the channel that ClientBase
 * opens. Physician import runs either blocking through ImportPhysicians or as a Begin/End pair,
 * where EndImportPhysicians must receive the IAsyncResult that BeginImportPhysicians returned.
 */
using System.Data;
 
namespace DALTELIX.SMM.Service_References
{
    public class BulkImportManagementProxy : System.ServiceModel.ClientBase<IBulkEntityManagement>, IBulkEntityManagement
    {
    
        /// <summary>
        /// Takes the endpoint for this contract from the application's configuration.
        /// </summary>
        public BulkImportManagementProxy()
        {
        }
        
        /// <summary>
        /// Selects a named endpoint element from configuration.
        /// </summary>
        public BulkImportManagementProxy(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        /// <summary>
        /// Uses the named configuration but replaces its address.
        /// </summary>
        public BulkImportManagementProxy(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public BulkImportManagementProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        /// <summary>
        /// Builds the client from code alone, without reading configuration.
        /// </summary>
        public BulkImportManagementProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Import physicians
        /// </summary>
        /// <param name="file">file bytes</param>
        /// <param name="domain">Current domain selected</param>
        /// <param name="importOption">Option selected for import: Add, Add-Delete, or Add-Delete-Update</param>
        /// <param name="priority">Priority for delete. None, Data Base, or Import file</param>
        /// <returns>Filled datatable</returns>
        public DataTable ImportPhysicians(byte[] file, string domain, string importOption, string priority)
        {
            // The service fills the DataTable, and the proxy returns it without checking or
            // changing it.
            return base.Channel.ImportPhysicians(file, domain, importOption, priority);
        }

        public System.IAsyncResult BeginImportPhysicians(byte[] file, string domain, string importOption, string priority, System.AsyncCallback callback, object asyncState)
        {
            // callback and asyncState pass through to the channel, and the state comes back as
            // IAsyncResult.AsyncState.
            return base.Channel.BeginImportPhysicians(file, domain, importOption, priority, callback, asyncState);
        }

        public DataTable EndImportPhysicians(System.IAsyncResult result)
        {
            // Waits until the call completes and rethrows any fault it raised.
            return base.Channel.EndImportPhysicians(result);
        }
    }
}
namespace DALTELIX.SMM.Service_References
{
    /// <summary>
    /// Endpoint elements in configuration must use this ConfigurationName as their contract name to
    /// bind to this interface.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName = "DALTELIX.SMM.Service_References.IBulkEntityManagement")]
    public interface IBulkEntityManagement
    {
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IBulkEntityManagement/ImportPhysicians", ReplyAction = "http://tempuri.org/IBulkEntityManagement/ImportPhysiciansResponse")]
        System.Data.DataTable ImportPhysicians(byte[] file, string domain, string importOption, string priority);

        /// <summary>
        /// AsyncPattern marks this Begin/End pair as the asynchronous form of the ImportPhysicians
        /// operation, so both forms share one Action and one ReplyAction.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://tempuri.org/IBulkEntityManagement/ImportPhysicians", ReplyAction = "http://tempuri.org/IBulkEntityManagement/ImportPhysiciansResponse")]
        System.IAsyncResult BeginImportPhysicians(byte[] file, string domain, string importOption, string priority, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Needs no attribute of its own, because under AsyncPattern the End method is paired with
        /// its Begin method by name.
        /// </summary>
        System.Data.DataTable EndImportPhysicians(System.IAsyncResult result);
    }
}
