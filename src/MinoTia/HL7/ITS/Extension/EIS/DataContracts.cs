using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MinoTia.HL7.ITS.Extension.EIS
{
    /// <summary>
    /// A domain of the EIS. The screens bind Identifier, Name and Description by the controls'
    /// Tag, and the status combo to Status.code.
    /// </summary>
    [DataContract]
    public class Domain
    {
        [DataMember]
        public string Identifier { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public CE Status { get; set; }
    }

    [DataContract]
    public class EntityTypeClassifier
    {
        public EntityTypeClassifier()
        {
        }

        public EntityTypeClassifier(string identifier, string name, string description)
        {
            Identifier = identifier;
            Name = name;
            Description = description;
        }

        [DataMember]
        public string Identifier { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public CE Status { get; set; }
    }

    [DataContract]
    public class EntityType
    {
        public EntityType()
        {
        }

        public EntityType(string identifier, string name, string description, CE status)
        {
            Identifier = identifier;
            Name = name;
            Description = description;
            Status = status;
        }

        [DataMember]
        public string Identifier { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public CE Status { get; set; }
        [DataMember]
        public string EntityTypeClassifierIdentifier { get; set; }
    }

    [DataContract]
    public class Trait
    {
        public Trait()
        {
        }

        public Trait(string identifier, string name, string description, CE status, CE dataType)
        {
            Identifier = identifier;
            Name = name;
            Description = description;
            Status = status;
            DataType = dataType;
        }

        [DataMember]
        public string Identifier { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public CE Status { get; set; }
        [DataMember]
        public CE DataType { get; set; }
    }

    /// <summary>
    /// A domain with the entity types assigned to it (null when it has none).
    /// </summary>
    [DataContract]
    public class SupportDomain
    {
        [DataMember]
        public Domain domain { get; set; }
        [DataMember]
        public List<AssociatedEntityType> EntityTypeList { get; set; }
    }

    [DataContract]
    public class AssociatedEntityType
    {
        [DataMember]
        public string EntityTypeIdentifier { get; set; }
        [DataMember]
        public string EntityTypeName { get; set; }
    }

    /// <summary>
    /// A classifier with the entity types it classifies.
    /// </summary>
    [DataContract]
    public class SupportedEntityClassifier
    {
        [DataMember]
        public string Identifier { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public CE Status { get; set; }
        [DataMember]
        public List<SupportedEntityType> SupportedEntityTypes { get; set; }
    }

    [DataContract]
    public class SupportedEntityType
    {
        [DataMember]
        public string Identifier { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public CE Status { get; set; }
    }

    /// <summary>
    /// A trait with the entity types it is assigned to.
    /// </summary>
    [DataContract]
    public class SupportedTrait
    {
        [DataMember]
        public Trait trait { get; set; }
        [DataMember]
        public List<AssignedEntityTypeAndDomain> AssignedEntityTypes { get; set; }
    }

    [DataContract]
    public class AssignedEntityTypeAndDomain
    {
        [DataMember]
        public string EntityTypeIdentifier { get; set; }
    }
}
