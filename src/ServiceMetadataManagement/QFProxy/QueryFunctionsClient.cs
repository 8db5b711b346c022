namespace DALTELIX.SMM.ServiceMetadataManagement.QFProxy {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class QueryFunctionsClient : System.ServiceModel.ClientBase<MinoTia.EIS.IQueryFunctions>, MinoTia.EIS.IQueryFunctions {
        
        public QueryFunctionsClient() {
        }
        
        public QueryFunctionsClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public QueryFunctionsClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public QueryFunctionsClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public QueryFunctionsClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Collections.Generic.List<MinoTia.HL7.ITS.Extension.EIS.SupportDomain> ListSupportedDomains() {
            return base.Channel.ListSupportedDomains();
        }
        
        public System.Collections.Generic.List<MinoTia.HL7.ITS.Extension.EIS.SupportedEntityClassifier> ListSupportedEntityTypesClassifiers(string filter) {
            return base.Channel.ListSupportedEntityTypesClassifiers(filter);
        }
        
        public System.Collections.Generic.List<MinoTia.HL7.ITS.Extension.EIS.SupportedTrait> ListTraitDefinitions(string filter) {
            return base.Channel.ListTraitDefinitions(filter);
        }
    }
}
