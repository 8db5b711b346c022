// Stands in for the EIS server's four services (query functions, service metadata management,
// administration, bulk entity management), all working on one shared EisStore.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.ServiceModel;
using System.Text;
using MinoTia.EIS;
using MinoTia.EIS.FaultContracts;
using MinoTia.EIS.ServiceMetadataManagement;
using MinoTia.HL7.ITS.Extension.EIS;
using static EisServer.EisStore;

namespace EisServer;

[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
public class QueryFunctionsService : IQueryFunctions
{
    readonly EisStore s;
    public QueryFunctionsService(EisStore store) { s = store; }

    public List<SupportDomain> ListSupportedDomains() => s.Get(() => s.Cache.Domains);
    public List<SupportedEntityClassifier> ListSupportedEntityTypesClassifiers(string filter) =>
        s.Get(() => s.Cache.Classifiers.FindAll(c => filter == null || c.Identifier == filter));
    public List<SupportedTrait> ListTraitDefinitions(string filter) =>
        s.Get(() => s.Cache.Traits.FindAll(t => filter == null || t.trait.Identifier == filter));
}

[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
public class ServiceMetadataManagementService : IServiceMetadataManagement
{
    static readonly string[] DataTypes = { "INT", "REAL", "ST", "TS", "BYTE" };
    readonly EisStore s;
    public ServiceMetadataManagementService(EisStore store) { s = store; }

    // Create/Update/Retrieve of the four definitions; the store keeps copies.
    static void Add<T>(List<T> list, T item, string name, Func<T, string> id, Action<T> check = null) where T : class
    {
        Need(item, name);
        string key = Need(id(item), name + ".Identifier");
        if (list.Exists(x => id(x) == key))
            throw Fault(new IdentifierMustBeUnique { Identifier = key }, "The identifier is already in use.");
        check?.Invoke(item);
        list.Add(Copy(item));
    }

    static void Replace<T>(List<T> list, T item, string name, Func<T, string> id, Func<string, T> find, Action<T> check = null) where T : class
    {
        Need(item, name);
        T old = find(Need(id(item), name + ".Identifier"));
        check?.Invoke(item);
        list[list.IndexOf(old)] = Copy(item);
    }

    T Retrieve<T>(Func<string, T> find, string id, string name) where T : class => s.Get(() => Copy(find(Need(id, name))));

    void CheckClassifier(EntityType e) => s.Classifier(e.EntityTypeClassifierIdentifier);

    static void CheckDataType(Trait t)
    {
        string code = t.DataType?.code;
        if (Array.IndexOf(DataTypes, code) < 0)
            throw Fault(new InvalidDataTypeForTrait { TraitIdentifier = t.Identifier, DataType = code }, "The data type of a trait is one of INT, REAL, ST, TS, BYTE.");
    }

    public void CreateDomain(Domain x) => s.Do(() => Add(s.Domains, x, "domain", d => d.Identifier));
    public void UpdateDomainDefinition(Domain x) => s.Do(() => Replace(s.Domains, x, "domain", d => d.Identifier, s.Domain));
    public Domain RetrieveDomainDefinition(string id) => Retrieve(s.Domain, id, "domainIdentifier");
    public void CreateEntityTypeClassifier(EntityTypeClassifier x) => s.Do(() => Add(s.Classifiers, x, "classifier", c => c.Identifier));
    public void UpdateEntityTypeClassifierDefinition(EntityTypeClassifier x) => s.Do(() => Replace(s.Classifiers, x, "classifier", c => c.Identifier, s.Classifier));
    public EntityTypeClassifier RetrieveEntityTypeClassifierDefinition(string id) => Retrieve(s.Classifier, id, "etcIdentifier");
    public void CreateEntityType(EntityType x) => s.Do(() => Add(s.EntityTypes, x, "entityType", e => e.Identifier, CheckClassifier));
    public void UpdateEntityTypeDefinition(EntityType x) => s.Do(() => Replace(s.EntityTypes, x, "entityType", e => e.Identifier, s.EntityType, CheckClassifier));
    public EntityType RetrieveEntityTypeDefinition(string id) => Retrieve(s.EntityType, id, "entityTypeIdentifier");
    public void CreateTrait(Trait x) => s.Do(() => Add(s.Traits, x, "trait", t => t.Identifier, CheckDataType));
    public void UpdateTraitDefinition(Trait x) => s.Do(() => Replace(s.Traits, x, "trait", t => t.Identifier, s.Trait, CheckDataType));
    public Trait RetrieveTraitDefinition(string id) => Retrieve(s.Trait, id, "traitIdentifier");

    // Entity types assigned to domains.
    bool IsAssigned(string entityType, string domain) => s.DomainEntityTypes.Contains(new(domain, entityType));

    void CheckPair(string entityType, string domain)
    {
        s.EntityType(Need(entityType, "entityTypeIdentifier"));
        s.Domain(Need(domain, "domainIdentifier"));
    }

    static FaultException<EntityTypeNotAssignedToDomain> NotAssigned(string entityType, string domain) =>
        Fault(new EntityTypeNotAssignedToDomain { EntityTypeIdentifier = entityType, DomainIdentifier = domain }, "The entity type is not assigned to the domain.");

    public void AssignEntityTypeToDomain(string e, string d) => s.Do(() =>
    {
        CheckPair(e, d);
        if (!IsAssigned(e, d))
            s.DomainEntityTypes.Add(new(d, e));
    });

    // Also drops the trait assignments of that entity type on that domain.
    public void RemoveEntityTypeFromDomain(string e, string d) => s.Do(() =>
    {
        CheckPair(e, d);
        if (!s.DomainEntityTypes.Remove(new(d, e)))
            throw NotAssigned(e, d);
        s.TraitAssignments.RemoveAll(a => a.EntityType == e && a.Domain == d);
    });

    // Trait assignments, keyed by trait, entity type and domain (null for the singular operations).
    TraitAssignment Find(string trait, string entityType, string domain) =>
        s.TraitAssignments.Find(a => a.Trait == trait && a.EntityType == entityType && a.Domain == domain);

    void Check(string trait, string entityType, string domain, bool mustExist)
    {
        s.Trait(Need(trait, "traitIdentifier"));
        s.EntityType(Need(entityType, "entityTypeIdentifier"));
        if (domain != null && !IsAssigned(entityType, s.Domain(domain).Identifier))
            throw NotAssigned(entityType, domain);
        if (mustExist && Find(trait, entityType, domain) == null)
            throw Fault(new TraitNotAssignedToEntityTypeOnDomain { TraitIdentifier = trait, EntityTypeIdentifier = entityType, DomainIdentifier = domain },
                "The trait is not assigned to the entity type" + (domain == null ? "." : " on the domain."));
    }

    // Creating an existing assignment keeps it and sets its mandatory flag.
    void Set(string trait, string entityType, string domain, bool mandatory)
    {
        TraitAssignment a = Find(trait, entityType, domain);
        if (a == null)
            s.TraitAssignments.Add(a = new TraitAssignment { Trait = trait, EntityType = entityType, Domain = domain });
        a.Mandatory = mandatory;
    }

    void Remove(string trait, string entityType, string domain) => s.TraitAssignments.Remove(Find(trait, entityType, domain));

    // Checks every domain first, then acts on each: all or nothing.
    void EachDomain(string trait, string entityType, List<string> domains, List<bool> flags, string flagsName, bool mustExist, Action<string, bool> act) => s.Do(() =>
    {
        Need(domains?.Count > 0 ? domains : null, "domainIdentifiers");
        if (flagsName != null && (flags == null || flags.Count != domains.Count))
            throw Fault(new NullMethodeParameterOrNoValueStored { ParameterName = flagsName }, "One mandatory flag per domain is needed.");
        foreach (string d in domains)
            Check(trait, entityType, Need(d, "domainIdentifiers"), mustExist);
        for (int i = 0; i < domains.Count; i++)
            act(domains[i], flagsName != null && flags[i]);
    });

    // (WCF takes the parameter names from the contract, so the short names here do not matter.)
    public void CreateTraitAssignments(string t, string e, List<string> ds, List<bool> ms) => EachDomain(t, e, ds, ms, "is_Mandatory", false, (d, m) => Set(t, e, d, m));
    public void UpdateTraitAssignments(string t, string e, List<string> ds, List<bool> ms) => EachDomain(t, e, ds, ms, "is_MandatoryList", true, (d, m) => Set(t, e, d, m));
    public void RemoveTraitAssignments(string t, string e, List<string> ds) => EachDomain(t, e, ds, null, null, true, (d, m) => Remove(t, e, d));
    public void CreateTraitAssignment(string t, string e, bool m) => s.Do(() => { Check(t, e, null, false); Set(t, e, null, m); });
    public void UpdateTraitAssignment(string t, string e, bool m) => s.Do(() => { Check(t, e, null, true); Set(t, e, null, m); });
    public void RemoveTraitAssignment(string t, string e) => s.Do(() => { Check(t, e, null, true); Remove(t, e, null); });
}

[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
public class AdministrationService : IAdministration
{
    readonly EisStore s;
    public AdministrationService(EisStore store) { s = store; }

    public void RefreshCache() => s.Do(s.Refresh, false);
    public void Start() { s.Running = true; Console.WriteLine("{0:T} Start: the services work", DateTime.Now); }
    public void Stop() { s.Running = false; Console.WriteLine("{0:T} Stop: the services refuse work until Start", DateTime.Now); }

    public void PurgeEntity(string d, string type, string id) => s.Do(() =>
    {
        if (s.EntitiesOf(s.Domain(d).Identifier).RemoveAll(e => e.EntityType == type && e.Identifier == id) == 0)
            throw Unexpected("The entity " + type + " " + id + " is not in the domain " + d + ".");
    }, false);
}

// The server side of the client's IBulkEntityManagement (whose Begin/End pair maps to this
// one operation): same contract name, namespace and actions, declared synchronously.
[ServiceContract(Name = "IBulkEntityManagement", Namespace = "http://tempuri.org/")]
public interface IBulkEntityManagementService
{
    [OperationContract(Action = "http://tempuri.org/IBulkEntityManagement/ImportPhysicians", ReplyAction = "http://tempuri.org/IBulkEntityManagement/ImportPhysiciansResponse")]
    DataTable ImportPhysicians(byte[] file, string domain, string importOption, string priority);
}

[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
public class BulkEntityManagementService : IBulkEntityManagementService
{
    public const string Physician = "Physician";
    static readonly string[] Options = { "Add", "Add-Delete", "Add-Delete-Update" }, Priorities = { "None", "Data Base", "Import file" };
    readonly EisStore s;
    public BulkEntityManagementService(EisStore store) { s = store; }

    // The file has one physician a line, "identifier;name". Returns "Messages" (Line, Identifier,
    // Message): a row per non-blank line, and per physician of the domain missing from the file
    // (Line 0) when the option deletes. The client declares no faults and Mono's client fails on
    // an unknown detail, so faults go out plain (arriving as FaultException<ExceptionDetail>).
    public DataTable ImportPhysicians(byte[] file, string domain, string importOption, string priority)
    {
        try { return s.Get(() => Import(file, domain, importOption, priority)); }
        catch (FaultException<UnexpectedError> e) { throw new FaultException(e.Detail.Possible_cause); }
        catch (FaultException<DomainIdentifierDoesNotExist> e) { throw new FaultException(e.Message.TrimEnd('.') + ": " + e.Detail.DomainIdentifier); }
    }

    private DataTable Import(byte[] file, string domain, string importOption, string priority)
    {
        s.Domain(domain);
        int option = Array.IndexOf(Options, importOption);
        if (option < 0) throw Unexpected("Unknown import option '" + importOption + "' (Add, Add-Delete or Add-Delete-Update).");
        if (Array.IndexOf(Priorities, priority) < 0) throw Unexpected("Unknown priority '" + priority + "' (None, Data Base or Import file).");
        if (file == null) throw Unexpected("No file.");
        DataTable table = new("Messages");
        table.Columns.Add("Line", typeof(int));
        table.Columns.Add("Identifier", typeof(string));
        table.Columns.Add("Message", typeof(string));
        List<EisEntity> physicians = s.EntitiesOf(domain);
        HashSet<string> inFile = new(), done = new();
        Dictionary<string, int> at = new(); // identifier -> index
        for (int k = 0; k < physicians.Count; k++)
            if (physicians[k].EntityType == Physician) at[physicians[k].Identifier] = k;
        using (StreamReader reader = new(new MemoryStream(file), Encoding.UTF8, true))
        {
            string line;
            for (int n = 1; (line = reader.ReadLine()) != null; n++)
            {
                if (line.Trim().Length == 0) continue;
                string[] parts = line.Split(';');
                string id = parts[0].Trim(), name = parts.Length == 2 ? parts[1].Trim() : "", message;
                if (id.Length > 0) inFile.Add(id);
                if (!at.TryGetValue(id, out int i)) i = -1;
                if (id.Length == 0 || name.Length == 0) message = "Malformed line (expected identifier;name): not imported";
                else if (!done.Add(id)) message = "Repeated in the file: ignored";
                else if (i < 0) { at[id] = physicians.Count; physicians.Add(new EisEntity(Physician, id, name)); message = "Added"; }
                else if (physicians[i].Name == name) message = "Already in the domain: unchanged";
                else if (option < 2) message = "Already in the domain with another name: not updated";
                else
                {
                    message = "Updated: renamed from '" + physicians[i].Name + "'";
                    physicians[i] = new EisEntity(Physician, id, name);
                }
                table.Rows.Add(n, id, message);
            }
        }
        if (option > 0)
        {
            bool keep = priority == "Data Base";
            Predicate<EisEntity> missing = p => p.EntityType == Physician && !inFile.Contains(p.Identifier);
            foreach (EisEntity e in physicians.FindAll(missing))
                table.Rows.Add(0, e.Identifier, keep ? "Not in the file: kept (the data base has priority)" : "Not in the file: deleted");
            if (!keep) physicians.RemoveAll(missing);
        }
        return table;
    }
}
