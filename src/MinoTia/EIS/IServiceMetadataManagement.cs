using System.Collections.Generic;
using System.ServiceModel;
using MinoTia.EIS.FaultContracts;
using MinoTia.HL7.ITS.Extension.EIS;

namespace MinoTia.EIS
{
    /// <summary>
    /// Service metadata management: creates, reads and updates domains, entity type classifiers,
    /// entity types and traits, and their assignments. Each operation declares the faults its
    /// callers catch, so those arrive typed.
    /// </summary>
    [ServiceContract(Namespace = "urn://MinoTia.EIS/IServiceMetadataManagement")]
    public interface IServiceMetadataManagement
    {
        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(IdentifierMustBeUnique))]
        void CreateDomain(Domain domain);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(DomainIdentifierDoesNotExist))]
        void UpdateDomainDefinition(Domain domain);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(DomainIdentifierDoesNotExist))]
        Domain RetrieveDomainDefinition(string domainIdentifier);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(IdentifierMustBeUnique))]
        void CreateEntityTypeClassifier(EntityTypeClassifier classifier);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(EntityTypeClassifierIdentifierDoesNotExist))]
        EntityTypeClassifier RetrieveEntityTypeClassifierDefinition(string etcIdentifier);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(EntityTypeClassifierIdentifierDoesNotExist))]
        void UpdateEntityTypeClassifierDefinition(EntityTypeClassifier classifier);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(IdentifierMustBeUnique))]
        [FaultContract(typeof(DomainIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeClassifierIdentifierDoesNotExist))]
        void CreateEntityType(EntityType entityType);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(EntityTypeIdentifierDoesNotExist))]
        EntityType RetrieveEntityTypeDefinition(string entityTypeIdentifier);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(EntityTypeIdentifierDoesNotExist))]
        [FaultContract(typeof(DomainIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeClassifierIdentifierDoesNotExist))]
        void UpdateEntityTypeDefinition(EntityType entityType);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(DomainIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeIdentifierDoesNotExist))]
        void AssignEntityTypeToDomain(string entityTypeIdentifier, string domainIdentifier);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(DomainIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeNotAssignedToDomain))]
        void RemoveEntityTypeFromDomain(string entityTypeIdentifier, string domainIdentifier);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(IdentifierMustBeUnique))]
        [FaultContract(typeof(InvalidDataTypeForTrait))]
        void CreateTrait(Trait trait);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(TraitIdentifierDoesNotExist))]
        [FaultContract(typeof(InvalidDataTypeForTrait))]
        void UpdateTraitDefinition(Trait trait);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(TraitIdentifierDoesNotExist))]
        Trait RetrieveTraitDefinition(string traitIdentifier);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(DomainIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeNotAssignedToDomain))]
        [FaultContract(typeof(TraitIdentifierDoesNotExist))]
        void CreateTraitAssignments(string traitIdentifier, string entityTypeIdentifier, List<string> domainIdentifiers, List<bool> is_Mandatory);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(DomainIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeNotAssignedToDomain))]
        [FaultContract(typeof(TraitNotAssignedToEntityTypeOnDomain))]
        [FaultContract(typeof(TraitIdentifierDoesNotExist))]
        void UpdateTraitAssignments(string traitIdentifier, string entityTypeIdentifier, List<string> domainIdentifiers, List<bool> is_MandatoryList);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(DomainIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeNotAssignedToDomain))]
        [FaultContract(typeof(TraitNotAssignedToEntityTypeOnDomain))]
        [FaultContract(typeof(TraitIdentifierDoesNotExist))]
        void RemoveTraitAssignments(string traitIdentifier, string entityTypeIdentifier, List<string> domainIdentifiers);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(DomainIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeNotAssignedToDomain))]
        [FaultContract(typeof(TraitIdentifierDoesNotExist))]
        void CreateTraitAssignment(string traitIdentifier, string entityTypeIdentifier, bool isMandatory);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(DomainIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeNotAssignedToDomain))]
        [FaultContract(typeof(TraitNotAssignedToEntityTypeOnDomain))]
        [FaultContract(typeof(TraitIdentifierDoesNotExist))]
        void RemoveTraitAssignment(string traitIdentifier, string entityTypeIdentifier);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(NullMethodeParameterOrNoValueStored))]
        [FaultContract(typeof(DomainIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeNotAssignedToDomain))]
        [FaultContract(typeof(TraitNotAssignedToEntityTypeOnDomain))]
        [FaultContract(typeof(TraitIdentifierDoesNotExist))]
        void UpdateTraitAssignment(string traitIdentifier, string entityTypeIdentifier, bool isMandatory);
    }
}
