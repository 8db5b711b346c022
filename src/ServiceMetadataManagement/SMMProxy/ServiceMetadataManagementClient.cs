namespace DALTELIX.SMM.ServiceMetadataManagement.SMMProxy {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class ServiceMetadataManagementClient : System.ServiceModel.ClientBase<MinoTia.EIS.IServiceMetadataManagement>, MinoTia.EIS.IServiceMetadataManagement {
        
        public ServiceMetadataManagementClient() {
        }
        
        public ServiceMetadataManagementClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ServiceMetadataManagementClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServiceMetadataManagementClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServiceMetadataManagementClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void CreateDomain(MinoTia.HL7.ITS.Extension.EIS.Domain domain) {
            base.Channel.CreateDomain(domain);
        }
        
        public void UpdateDomainDefinition(MinoTia.HL7.ITS.Extension.EIS.Domain domain) {
            base.Channel.UpdateDomainDefinition(domain);
        }
        
        public MinoTia.HL7.ITS.Extension.EIS.Domain RetrieveDomainDefinition(string domainIdentifier) {
            return base.Channel.RetrieveDomainDefinition(domainIdentifier);
        }
        
        public void CreateEntityTypeClassifier(MinoTia.HL7.ITS.Extension.EIS.EntityTypeClassifier classifier) {
            base.Channel.CreateEntityTypeClassifier(classifier);
        }
        
        public MinoTia.HL7.ITS.Extension.EIS.EntityTypeClassifier RetrieveEntityTypeClassifierDefinition(string etcIdentifier) {
            return base.Channel.RetrieveEntityTypeClassifierDefinition(etcIdentifier);
        }
        
        public void UpdateEntityTypeClassifierDefinition(MinoTia.HL7.ITS.Extension.EIS.EntityTypeClassifier classifier) {
            base.Channel.UpdateEntityTypeClassifierDefinition(classifier);
        }
        
        public void CreateEntityType(MinoTia.HL7.ITS.Extension.EIS.EntityType entityType) {
            base.Channel.CreateEntityType(entityType);
        }
        
        public MinoTia.HL7.ITS.Extension.EIS.EntityType RetrieveEntityTypeDefinition(string entityTypeIdentifier) {
            return base.Channel.RetrieveEntityTypeDefinition(entityTypeIdentifier);
        }
        
        public void UpdateEntityTypeDefinition(MinoTia.HL7.ITS.Extension.EIS.EntityType entityType) {
            base.Channel.UpdateEntityTypeDefinition(entityType);
        }
        
        public void AssignEntityTypeToDomain(string entityTypeIdentifier, string domainIdentifier) {
            base.Channel.AssignEntityTypeToDomain(entityTypeIdentifier, domainIdentifier);
        }
        
        public void RemoveEntityTypeFromDomain(string entityTypeIdentifier, string domainIdentifier) {
            base.Channel.RemoveEntityTypeFromDomain(entityTypeIdentifier, domainIdentifier);
        }
        
        public void CreateTrait(MinoTia.HL7.ITS.Extension.EIS.Trait trait) {
            base.Channel.CreateTrait(trait);
        }
        
        public void UpdateTraitDefinition(MinoTia.HL7.ITS.Extension.EIS.Trait trait) {
            base.Channel.UpdateTraitDefinition(trait);
        }
        
        public MinoTia.HL7.ITS.Extension.EIS.Trait RetrieveTraitDefinition(string traitIdentifier) {
            return base.Channel.RetrieveTraitDefinition(traitIdentifier);
        }
        
        public void CreateTraitAssignments(string traitIdentifier, string entityTypeIdentifier, System.Collections.Generic.List<string> domainIdentifiers, System.Collections.Generic.List<bool> is_Mandatory) {
            base.Channel.CreateTraitAssignments(traitIdentifier, entityTypeIdentifier, domainIdentifiers, is_Mandatory);
        }
        
        public void UpdateTraitAssignments(string traitIdentifier, string entityTypeIdentifier, System.Collections.Generic.List<string> domainIdentifiers, System.Collections.Generic.List<bool> is_MandatoryList) {
            base.Channel.UpdateTraitAssignments(traitIdentifier, entityTypeIdentifier, domainIdentifiers, is_MandatoryList);
        }
        
        public void RemoveTraitAssignments(string traitIdentifier, string entityTypeIdentifier, System.Collections.Generic.List<string> domainIdentifiers) {
            base.Channel.RemoveTraitAssignments(traitIdentifier, entityTypeIdentifier, domainIdentifiers);
        }

        public void CreateTraitAssignment(string traitIdentifier, string entityTypeIdentifier, bool isMandatory)
        {
            base.Channel.CreateTraitAssignment(traitIdentifier, entityTypeIdentifier, isMandatory);
        }

        public void RemoveTraitAssignment(string traitIdentifier, string entityTypeIdentifier)
        {
            base.Channel.RemoveTraitAssignment(traitIdentifier, entityTypeIdentifier);
        }

        public void UpdateTraitAssignment(string traitIdentifier, string entityTypeIdentifier, bool isMandatory)
        {
            base.Channel.UpdateTraitAssignment(traitIdentifier, entityTypeIdentifier, isMandatory);
        }
    }
}
