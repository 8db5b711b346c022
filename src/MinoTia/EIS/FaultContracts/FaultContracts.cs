using System.Runtime.Serialization;

namespace MinoTia.EIS.FaultContracts
{
    // Fault details of the EIS services. Each carries a Message and the value it is about; the
    // screens show both.

    /// <summary>
    /// The service failed for a reason it did not foresee.
    /// </summary>
    [DataContract]
    public class UnexpectedError
    {
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string Possible_cause { get; set; }
    }

    /// <summary>
    /// A required parameter was null or empty.
    /// </summary>
    [DataContract]
    public class NullMethodeParameterOrNoValueStored
    {
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string ParameterName { get; set; }
    }

    /// <summary>
    /// The identifier is already in use.
    /// </summary>
    [DataContract]
    public class IdentifierMustBeUnique
    {
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string Identifier { get; set; }
    }

    /// <summary>
    /// The trait's data type code is not a supported one.
    /// </summary>
    [DataContract]
    public class InvalidDataTypeForTrait
    {
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string TraitIdentifier { get; set; }
        [DataMember]
        public string DataType { get; set; }
    }

    /// <summary>
    /// The trait identifier is unknown.
    /// </summary>
    [DataContract]
    public class TraitIdentifierDoesNotExist
    {
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string TraitIdentifier { get; set; }
    }

    /// <summary>
    /// The domain identifier is unknown.
    /// </summary>
    [DataContract]
    public class DomainIdentifierDoesNotExist
    {
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string DomainIdentifier { get; set; }
    }

    /// <summary>
    /// The entity type identifier is unknown.
    /// </summary>
    [DataContract]
    public class EntityTypeIdentifierDoesNotExist
    {
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string EntityTypeIdentifier { get; set; }
    }

    /// <summary>
    /// The entity type classifier identifier is unknown.
    /// </summary>
    [DataContract]
    public class EntityTypeClassifierIdentifierDoesNotExist
    {
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string EntityTypeClassifierIdentifier { get; set; }
    }

    /// <summary>
    /// The entity type is not assigned to the domain.
    /// </summary>
    [DataContract]
    public class EntityTypeNotAssignedToDomain
    {
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string DomainIdentifier { get; set; }
        [DataMember]
        public string EntityTypeIdentifier { get; set; }
    }

    /// <summary>
    /// The trait is not assigned to the entity type.
    /// </summary>
    [DataContract]
    public class TraitNotAssignedToEntityTypeOnDomain
    {
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string DomainIdentifier { get; set; }
        [DataMember]
        public string EntityTypeIdentifier { get; set; }
        [DataMember]
        public string TraitIdentifier { get; set; }
    }
}
