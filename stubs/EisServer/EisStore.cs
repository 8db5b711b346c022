// Stands in for the EIS server's data: service metadata, assignments, the entities of each domain,
// the cache the query functions read and the running state, kept in memory for the four services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using MinoTia.EIS.FaultContracts;
using MinoTia.HL7.ITS.Extension.EIS;

namespace EisServer;

// An entity of a domain, e.g. an imported physician.
public sealed class EisEntity
{
    public EisEntity(string entityType, string identifier, string name) { EntityType = entityType; Identifier = identifier; Name = name; }
    public string EntityType { get; }
    public string Identifier { get; }
    public string Name { get; }
}

internal sealed class TraitAssignment
{
    public string Trait, EntityType, Domain; // Domain null: assigned with no domain
    public bool Mandatory;
}

internal sealed class QueryCache
{
    public List<SupportDomain> Domains;
    public List<SupportedEntityClassifier> Classifiers;
    public List<SupportedTrait> Traits;
}

public class EisStore
{
    internal readonly object Gate = new();
    internal readonly List<Domain> Domains = new();
    internal readonly List<EntityTypeClassifier> Classifiers = new();
    internal readonly List<EntityType> EntityTypes = new();
    internal readonly List<Trait> Traits = new();
    internal readonly List<KeyValuePair<string, string>> DomainEntityTypes = new(); // domain, entity type
    internal readonly List<TraitAssignment> TraitAssignments = new();
    readonly Dictionary<string, List<EisEntity>> entities = new();
    QueryCache cache;
    bool running = true;
    int refreshCount;
    DateTime? lastRefresh;

    // False between Administration's Stop and Start.
    public bool Running { get { lock (Gate) return running; } internal set { lock (Gate) running = value; } }
    // How many times RefreshCache ran, and when it last did.
    public int RefreshCount { get { lock (Gate) return refreshCount; } }
    public DateTime? LastRefresh { get { lock (Gate) return lastRefresh; } }

    // A snapshot of a domain's entities in insertion order (empty for an unknown domain).
    public IList<EisEntity> GetEntities(string domainIdentifier)
    {
        lock (Gate)
            return (domainIdentifier != null && entities.ContainsKey(domainIdentifier) ? entities[domainIdentifier].ToList() : new List<EisEntity>()).AsReadOnly();
    }

    internal List<EisEntity> EntitiesOf(string domain)
    {
        if (!entities.ContainsKey(domain)) entities[domain] = new List<EisEntity>();
        return entities[domain];
    }

    // What the query functions read: built again after a change, or by RefreshCache.
    internal QueryCache Cache => cache ?? (cache = Build());

    internal void Refresh()
    {
        cache = Build();
        refreshCount++;
        lastRefresh = DateTime.Now;
        Console.WriteLine("{0:T} RefreshCache #{1}: {2} domains, {3} classifiers, {4} traits", lastRefresh, refreshCount, cache.Domains.Count, cache.Classifiers.Count, cache.Traits.Count);
    }

    QueryCache Build() => new QueryCache
    {
        Domains = Domains.Select(d =>
        {
            List<AssociatedEntityType> types = DomainEntityTypes.Where(p => p.Key == d.Identifier).Select(p => EntityTypes.Find(e => e.Identifier == p.Value))
                .Select(e => new AssociatedEntityType { EntityTypeIdentifier = e.Identifier, EntityTypeName = e.Name }).ToList();
            return new SupportDomain { domain = Copy(d), EntityTypeList = types.Count == 0 ? null : types };
        }).ToList(),
        Classifiers = Classifiers.Select(c => new SupportedEntityClassifier
        {
            Identifier = c.Identifier, Name = c.Name, Status = Copy(c.Status),
            SupportedEntityTypes = EntityTypes.Where(e => e.EntityTypeClassifierIdentifier == c.Identifier)
                .Select(e => new SupportedEntityType { Identifier = e.Identifier, Name = e.Name, Description = e.Description, Status = Copy(e.Status) }).ToList()
        }).ToList(),
        Traits = Traits.Select(t => new SupportedTrait
        {
            trait = Copy(t),
            AssignedEntityTypes = TraitAssignments.Where(a => a.Trait == t.Identifier).Select(a => a.EntityType).Distinct()
                .Select(e => new AssignedEntityTypeAndDomain { EntityTypeIdentifier = e }).ToList()
        }).ToList()
    };

    // Runs one operation: refused while stopped; unforeseen exceptions become UnexpectedError.
    internal T Get<T>(Func<T> work, bool changes = false)
    {
        lock (Gate)
        {
            if (!running) throw Fault(new UnexpectedError { Possible_cause = "service stopped" }, "service stopped");
            try
            {
                T result = work();
                if (changes) cache = null;
                return result;
            }
            catch (FaultException) { throw; }
            catch (Exception e) { throw Unexpected(e.Message); }
        }
    }

    internal void Do(Action work, bool changes = true) => Get<object>(() => { work(); return null; }, changes);

    // Lookups, each refusing an unknown identifier with its own fault.
    internal Domain Domain(string id) => Find(Domains, id, x => x.Identifier, new DomainIdentifierDoesNotExist { DomainIdentifier = id }, "domain");
    internal EntityTypeClassifier Classifier(string id) =>
        Find(Classifiers, id, x => x.Identifier, new EntityTypeClassifierIdentifierDoesNotExist { EntityTypeClassifierIdentifier = id }, "entity type classifier");
    internal EntityType EntityType(string id) => Find(EntityTypes, id, x => x.Identifier, new EntityTypeIdentifierDoesNotExist { EntityTypeIdentifier = id }, "entity type");
    internal Trait Trait(string id) => Find(Traits, id, x => x.Identifier, new TraitIdentifierDoesNotExist { TraitIdentifier = id }, "trait");

    static T Find<T, F>(List<T> list, string id, Func<T, string> key, F fault, string what) where T : class
    {
        T found = list.Find(x => key(x) == id);
        if (found == null) throw Fault(fault, "The " + what + " does not exist.");
        return found;
    }

    // Refuses a null or empty value.
    internal static T Need<T>(T value, string parameter)
    {
        if (value == null || value as string == "") throw Fault(new NullMethodeParameterOrNoValueStored { ParameterName = parameter }, "A parameter is null or has no value.");
        return value;
    }

    // Fills the detail's Message and makes the typed fault.
    internal static FaultException<T> Fault<T>(T detail, string message)
    {
        typeof(T).GetProperty("Message").SetValue(detail, message);
        return new FaultException<T>(detail, message);
    }

    internal static FaultException<UnexpectedError> Unexpected(string cause) => Fault(new UnexpectedError { Possible_cause = cause }, "Unexpected error: " + cause);

    // A deep copy through the data contract serializer (null stays null).
    internal static T Copy<T>(T value) where T : class
    {
        if (value == null) return null;
        DataContractSerializer serializer = new DataContractSerializer(typeof(T));
        using (MemoryStream stream = new MemoryStream())
        {
            serializer.WriteObject(stream, value);
            stream.Position = 0;
            return (T)serializer.ReadObject(stream);
        }
    }
}
