namespace DALTELIX.SMM.Service_References {
    
    
    /// <summary>
    /// This namespace must match the service's contract namespace, or calls will not be dispatched.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn://MinoTia.EIS/IBulkEntityManagement")]
    public interface IBulkEntityManagement {
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Data.DataTable ImportPhysicians(byte[] file, string domain, string importOption, string priority);
        
        /// <summary>
        /// Async begin/end pair for the same operation; EndImportPhysicians returns the same table
        /// as the synchronous call.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginImportPhysicians(byte[] file, string domain, string importOption, string priority, System.AsyncCallback callback, object asyncState);
        
        System.Data.DataTable EndImportPhysicians(System.IAsyncResult result);
    }
}
