/*
 * Holds shared static client state for a Windows Forms tool that edits traits, trait assignments
 * and entity-type-to-domain assignments on a remote WCF service. It keeps endpoint settings from
 * the config file next to this DLL, four service proxies built from those settings, and cached
 * lists of domains, entity classifiers and traits. Endpoint addresses are rebuilt from the current
 * server and port each time a proxy is created, so changing a setting and then calling
 * RefreshProxy points the proxies at the new host and empties the caches. LoadCache fills the
 * caches through the query proxy, replacing a faulted proxy once and retrying. The create, update,
 * assign and remove wrappers forward to the metadata proxy, show any fault in a message box and
 * report success as a bool.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using DALTELIX.SMM.ServiceMetadataManagement.QFProxy;
using DALTELIX.SMM.ServiceMetadataManagement.SMMProxy;
using MinoTia.HL7.ITS.Extension.EIS;
using MinoTia.EIS.FaultContracts;
using MinoTia.DllConfig;
using System.IO;
using System.Reflection;
using MinoTia.EIS.ServiceMetadataManagement;
using DALTELIX.SMM.Service_References; 
using Common.Logging;
using System.Windows.Forms;
using Common;



namespace DALTELIX.SMM
{
    internal class UtilSMM
    {
        #region Config Settings

        /// <summary>
        /// Every settings read and write here passes DllPath and this file name, and ConfigFile
        /// derives from it, giving "MMC.SMM.dll.config".
        /// </summary>
        public const string DllFile = "MMC.SMM.dll";
        public static string ConfigFile
        {
            get { return DllFile + ".config"; }
        }
        /// <summary>
        /// The directory of the assembly running this code, taken from its file location. It
        /// locates the config file, so moving the DLL changes where settings are read and written.
        /// </summary>
        public static string DllPath
        {
            get { return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }
        /// <summary>
        /// Setters ignore null, so a caller cannot clear a stored value. A non-null value updates
        /// memory and the config file immediately. Open proxies keep their old address until
        /// RefreshProxy builds new ones.
        /// </summary>
        public static string ServiceEndpointServer
        {
            get { return serviceEndpointServer; }
            set
            {
                if (value != null)
                {
                    serviceEndpointServer = value;
                    Common.Util.SetConfigSetting("ServiceEndpointServer", value, DllPath, DllFile);
                }
            }
        }
        public static string ServiceEndpointPort
        {
            get { return serviceEndpointPort; }
            set
            {
                if (value != null)
                {
                    serviceEndpointPort = value;
                    Common.Util.SetConfigSetting("ServiceEndpointPort", value, DllPath, DllFile);
                }
            }
        }

        public static string STSServer
        {
            get { return stsServer; }
            set
            {
                if (value != null)
                {
                    stsServer = value;
                    Common.Util.SetConfigSetting("STSServer", value, DllPath, DllFile);
                }
            }
        }
        public static string STSPort
        {
            get { return stsPort; }
            set
            {
                if (value != null)
                {
                    stsPort = value;
                    Common.Util.SetConfigSetting("STSPort", value, DllPath, DllFile);
                }
            }
        }

        /// <summary>
        /// Static initializers run in textual order, so these settings are read once, when the
        /// class is first used, and before the proxy fields further down whose initializers build
        /// addresses from them. Moving the proxy fields above this block would build addresses from
        /// null settings. After start-up only the property setters change these fields.
        /// </summary>
        private static string serviceEndpointServer = Common.Util.GetConfigSetting("ServiceEndpointServer", DllPath, DllFile);
        private static string serviceEndpointPort = Common.Util.GetConfigSetting("ServiceEndpointPort", DllPath, DllFile);
        private static string stsServer = Common.Util.GetConfigSetting("STSServer", DllPath, DllFile);
        private static string stsPort = Common.Util.GetConfigSetting("STSPort", DllPath, DllFile);
        /// <summary>
        /// DNSIdentity has no setter, so the identity placed in every endpoint address keeps the
        /// value read at start-up, even after RefreshProxy.
        /// </summary>
        private static string dnsIdentity = Common.Util.GetConfigSetting("DNSIdentity", DllPath, DllFile);

        /// <summary>
        /// Read once at type initialization and exposed without a setter, so a changed value in the
        /// file is seen only by a new process.
        /// </summary>
        private static string importPriority = Common.Util.GetConfigSetting("ImportPhysiciansPriority", DllPath, DllFile);
        public static string ImportPriority
        {
            get { return importPriority; }
        }


        #region Defining endpoints


        static System.ServiceModel.EndpointAddress endpointAddressQuery
        {
            get
            {
                // The DNS identity tells WCF which identity the service must prove when the
                // channel authenticates. The empty header collection adds no address headers to
                // outgoing messages.
                return new System.ServiceModel.EndpointAddress(new Uri("http://" + serviceEndpointServer + ":" + serviceEndpointPort + "/QueryFunctions/win"), System.ServiceModel.EndpointIdentity.CreateDnsIdentity(dnsIdentity), new System.ServiceModel.Channels.AddressHeaderCollection());
            }
        }

        static System.ServiceModel.EndpointAddress endpointAddressSmm
        {
            get
            {
                return new System.ServiceModel.EndpointAddress(new Uri("http://" + serviceEndpointServer + ":" + serviceEndpointPort + "/ServiceMetadataManagement/win"), System.ServiceModel.EndpointIdentity.CreateDnsIdentity(dnsIdentity), new System.ServiceModel.Channels.AddressHeaderCollection());
            }
        }
 
        static System.ServiceModel.EndpointAddress endpointAddressAdm
        {
            get
            {
                return new System.ServiceModel.EndpointAddress(new Uri("http://" + serviceEndpointServer + ":" + serviceEndpointPort + "/Administration/win"), System.ServiceModel.EndpointIdentity.CreateDnsIdentity(dnsIdentity), new System.ServiceModel.Channels.AddressHeaderCollection());
            }
        }

        static System.ServiceModel.EndpointAddress endpointAddressBulk
        {
            get
            {
                return new System.ServiceModel.EndpointAddress(new Uri("http://" + serviceEndpointServer + ":" + serviceEndpointPort + "/BulkEntityManagement/win"), System.ServiceModel.EndpointIdentity.CreateDnsIdentity(dnsIdentity), new System.ServiceModel.Channels.AddressHeaderCollection());
            }
        }
        #endregion


        /// <summary>
        /// Replaces every proxy with one built from the current settings and drops all cached
        /// lookups, which is what makes a changed server or port take effect. After it returns,
        /// IsCacheLoaded is false and LoadCache must run again before the lists or domainDt are
        /// read.
        /// </summary>
        public static void RefreshProxy()
        {
            // Close can throw, for example on a faulted channel. That proxy is aborted instead, so
            // every old proxy is released and the new proxies are still created.
            try { queryProxy.Close(); } catch { queryProxy.Abort(); }
            try { smmProxy.Close(); } catch { smmProxy.Abort(); }
            try { admProxy.Close(); } catch { admProxy.Abort(); }
            // New proxies are created only after the old ones are released. The load methods read
            // the endpoint properties now, so they pick up any server or port set since start-up.
            queryProxy = loadQueryProxy();
            smmProxy = loadSmmProxy();
            admProxy = loadAdmProxy();
            RefreshBulkImportProxy();
            // The flag is cleared along with the lists, so IsCacheLoaded cannot report data
            // fetched from the previous host.
            isCacheLoaded = false;
            domainDt = null;
            SupportedDomains = null;
            SupportedEntityClassifiers = null;
            SupportedTraits = null;
        }

        /// <summary>
        /// Also callable on its own, so the bulk proxy can be renewed without discarding the other
        /// proxies or the caches. As in RefreshProxy, a failed Close falls back to Abort.
        /// </summary>
        public static void RefreshBulkImportProxy()
        {
            try
            {
                bulkProxy.Close();
            }     
            catch { bulkProxy.Abort(); }       
            bulkProxy = loadBulkProxy();
        }

        /// <summary>
        /// Each load method builds a client inside a DllConfig scope, and that scope is disposed as
        /// the method returns while the returned client lives on. The first constructor argument
        /// names an endpoint configuration entry, and the address argument supplies the host, port
        /// and path from the settings.
        /// </summary>
        private static QueryFunctionsClient loadQueryProxy()
        {
            using (DllConfig dll = new DllConfig(DllPath, ConfigFile))
            {
                return new QueryFunctionsClient("RuntimeQueryFunctions", endpointAddressQuery);
            }
        }

        private static ServiceMetadataManagementClient loadSmmProxy()
        {
            using (DllConfig dll = new DllConfig(DllPath, ConfigFile))
            {
                return new ServiceMetadataManagementClient("RuntimeServiceMetadataManagement", endpointAddressSmm);
            }
        }

       private static AdmProxy loadAdmProxy()
        {
            using (DllConfig dll = new DllConfig(DllPath, ConfigFile))
            {
                return new AdmProxy("RuntimeAdministration", endpointAddressAdm);
            }
        }

       private static DALTELIX.SMM.Service_References.BulkImportManagementProxy loadBulkProxy()
       {
           using (DllConfig dll = new DllConfig(DllPath, ConfigFile))
           {
               return new DALTELIX.SMM.Service_References.BulkImportManagementProxy("RuntimeBulkImport", endpointAddressBulk);
           }
       }





        /// <summary>
        /// These shared proxies are created at type initialization and reused by every call. The
        /// same fields are reassigned with fresh clients by RefreshProxy, RefreshBulkImportProxy
        /// and the faulted-channel retries.
        /// </summary>
        public static QueryFunctionsClient queryProxy = loadQueryProxy();
        public static ServiceMetadataManagementClient smmProxy = loadSmmProxy();
        public static AdmProxy admProxy = loadAdmProxy();
        public static DALTELIX.SMM.Service_References.BulkImportManagementProxy bulkProxy = loadBulkProxy();
        
        #endregion
        /// <summary>
        /// Shared cache state read by the screens. domainDt mirrors SupportedDomains row for row.
        /// All of it is null until loaded, and null again after RefreshProxy.
        /// </summary>
        public static DataTable domainDt = null;
        /// <summary>
        /// Set to true only when LoadCache finishes all of its fetches. The single Load methods
        /// never change it.
        /// </summary>
        private static bool isCacheLoaded = false;
        public static bool IsCacheLoaded
        {
            get { return isCacheLoaded; }
        }
        public static List<SupportDomain> SupportedDomains = null;
        public static List<SupportedEntityClassifier> SupportedEntityClassifiers = null;
        public static List<SupportedTrait> SupportedTraits = null;


        /// <summary>
        /// Fills every cache through the query proxy in a fixed order. Domains come first because
        /// CreateDomainDataTable iterates SupportedDomains, then classifiers and traits. On a
        /// faulted channel the query proxy is rebuilt once and all steps run again from the start;
        /// an exception thrown during that retry is not caught here and reaches the caller. Any
        /// other exception shows its message and leaves the flag false, though lists fetched before
        /// the failure stay assigned.
        /// </summary>
        public static void LoadCache()
        {
            using (DllConfig dll = new DllConfig(DllPath, ConfigFile))
            {
                try
                {
                    UtilSMM.SupportedDomains = UtilSMM.queryProxy.ListSupportedDomains();
                    CreateDomainDataTable();
                    UtilSMM.SupportedEntityClassifiers = UtilSMM.queryProxy.ListSupportedEntityTypesClassifiers(null);
                    UtilSMM.SupportedTraits = UtilSMM.queryProxy.ListTraitDefinitions(null);
                }
                catch (CommunicationObjectFaultedException )
                {
                    // A faulted channel cannot be reused, so the query proxy is replaced. The
                    // other proxies keep their state.
                    UtilSMM.queryProxy = UtilSMM.loadQueryProxy();
                    UtilSMM.SupportedDomains = UtilSMM.queryProxy.ListSupportedDomains();
                    CreateDomainDataTable();
                    UtilSMM.SupportedEntityClassifiers = UtilSMM.queryProxy.ListSupportedEntityTypesClassifiers(null);
                    UtilSMM.SupportedTraits = UtilSMM.queryProxy.ListTraitDefinitions(null);
                }
                catch (Exception ex)
                {
                    // Typed service faults also land here. The exception message is shown rather
                    // than the fault's Possible_cause, which the single Load methods display.
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    // Left unset, so the next screen loads the cache again.
                    return;
                }
            }
            isCacheLoaded = true;
        }
        /// <summary>
        /// Asks the service, through the administration proxy, to refresh its own cache; the local
        /// lists and domainDt are left as they are. A faulted proxy is replaced once and the call
        /// retried, while any other failure only shows its message. Unlike the other calls, it runs
        /// without a DllConfig scope.
        /// </summary>
        public static void RefreshServiceCache()
        {
            try
            {
                UtilSMM.admProxy.RefreshCache();
            }
            catch (CommunicationObjectFaultedException)
            {
                UtilSMM.admProxy = UtilSMM.loadAdmProxy();
                UtilSMM.admProxy.RefreshCache();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Reloads only the domain list and rebuilds domainDt from it, without touching the other
        /// lists or IsCacheLoaded. A faulted channel rebuilds the query proxy and retries once. C#
        /// rejects a catch placed after a more general one, so the typed catches must stay ahead of
        /// catch (Exception).
        /// </summary>
        public static void LoadSupportedDomains()
        {
            using (DllConfig dll = new DllConfig(DllPath, ConfigFile))
            {
                try
                {
                    UtilSMM.SupportedDomains = UtilSMM.queryProxy.ListSupportedDomains();
                    CreateDomainDataTable();
                }
                catch (CommunicationObjectFaultedException )
                {
                    UtilSMM.queryProxy = UtilSMM.loadQueryProxy();
                    UtilSMM.SupportedDomains = UtilSMM.queryProxy.ListSupportedDomains();
                    CreateDomainDataTable();
                }
                catch (FaultException<UnexpectedError> re)
                {
                    // The fault detail carries a suggested cause, which is shown instead of the
                    // generic exception text. SupportedDomains keeps its previous value.
                    MessageBox.Show(re.Detail.Possible_cause);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }              
            }
        }

        /// <summary>
        /// Follows the pattern of LoadSupportedDomains for the classifier list alone. On any
        /// handled error, SupportedEntityClassifiers keeps whatever it held before.
        /// </summary>
        public static void LoadSupportedEntityClassifiers()
        {
            using (DllConfig dll = new DllConfig(DllPath, ConfigFile))
            {
                try
                { 
                    UtilSMM.SupportedEntityClassifiers = UtilSMM.queryProxy.ListSupportedEntityTypesClassifiers(null);
                }
                catch (CommunicationObjectFaultedException )
                {
                    UtilSMM.queryProxy = UtilSMM.loadQueryProxy();
                    UtilSMM.SupportedEntityClassifiers = UtilSMM.queryProxy.ListSupportedEntityTypesClassifiers(null);            
                }
                catch (FaultException<UnexpectedError> re)
                {
                    MessageBox.Show(re.Detail.Possible_cause);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern for the trait list, passing null to the service just as
        /// LoadCache does.
        /// </summary>
        public static void LoadSupportedTraits()
        {
            using (DllConfig dll = new DllConfig(DllPath, ConfigFile))
            {
                try
                {
                    UtilSMM.SupportedTraits = UtilSMM.queryProxy.ListTraitDefinitions(null);
                }
                catch (CommunicationObjectFaultedException )
                {
                    UtilSMM.queryProxy = UtilSMM.loadQueryProxy();
                    UtilSMM.SupportedTraits = UtilSMM.queryProxy.ListTraitDefinitions(null);
                }
                catch (FaultException<UnexpectedError> re)
                {
                    MessageBox.Show(re.Detail.Possible_cause);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Asks the metadata service to remove the trait from the entity type, and returns true
        /// only when the call comes back without an exception. Each typed fault is shown with its
        /// message and the identifier it names. Every failure, typed or not, returns false, so
        /// callers can rely on the bool and need not catch. A faulted smmProxy is not replaced
        /// here; RefreshProxy replaces it. The cached trait lists are not updated.
        /// </summary>
        public static bool RemoveTraitAssignments(string traitIdentifier, string entityTypeIdentifier)
        {
            bool hasRemoved = false;
            using (DllConfig dll = new DllConfig(DllPath, ConfigFile))
            {
                try
                {
                    UtilSMM.smmProxy.RemoveTraitAssignment(traitIdentifier, entityTypeIdentifier);
                    hasRemoved = true;
                }
                catch (FaultException<UnexpectedError> re)
                {
                    MessageBox.Show(re.Detail.Possible_cause, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<DomainIdentifierDoesNotExist> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.DomainIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<EntityTypeIdentifierDoesNotExist> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.EntityTypeIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<EntityTypeNotAssignedToDomain> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.DomainIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<TraitNotAssignedToEntityTypeOnDomain> re)
                {
                    // This fault names three identifiers joined with semicolons: domain D, entity
                    // type E and trait T appear as D;E;T under the message.
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.DomainIdentifier + ";" + re.Detail.EntityTypeIdentifier + ";" + re.Detail.TraitIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<TraitIdentifierDoesNotExist> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.TraitIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return hasRemoved;
        }

        /// <summary>
        /// Changes whether the trait is mandatory for the entity type. Success and fault handling
        /// match RemoveTraitAssignments, with true only after the service call returns.
        /// </summary>
        public static bool UpdateTraitAssignments(string traitIdentifier, string entityTypeIdentifier, bool isMandatory)
        {
            bool hasUpdated = false;
            using (DllConfig dll = new DllConfig(DllPath, ConfigFile))
            {
                try
                {
                    UtilSMM.smmProxy.UpdateTraitAssignment(traitIdentifier, entityTypeIdentifier, isMandatory);
                    hasUpdated = true;
                }
                catch (FaultException<UnexpectedError> re)
                {
                    MessageBox.Show(re.Detail.Possible_cause, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<DomainIdentifierDoesNotExist> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.DomainIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<EntityTypeIdentifierDoesNotExist> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.EntityTypeIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<EntityTypeNotAssignedToDomain> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.DomainIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<TraitNotAssignedToEntityTypeOnDomain> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.DomainIdentifier + ";" + re.Detail.EntityTypeIdentifier + ";" + re.Detail.TraitIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<TraitIdentifierDoesNotExist> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.TraitIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return hasUpdated;
        }

        /// <summary>
        /// Creates a trait assignment with the given mandatory flag, returning true only after the
        /// service call returns. It has no catch for TraitNotAssignedToEntityTypeOnDomain, which
        /// the update and remove wrappers handle; if that fault is thrown, it reaches the generic
        /// handler and shows only the exception message.
        /// </summary>
        public static bool CreateTraitAssignments(string traitIdentifier, string entityTypeIdentifier, bool isMandatory)
        {
            bool hasCreated = false;
            using (DllConfig dll = new DllConfig(DllPath, ConfigFile))
            {
                try
                {
                    UtilSMM.smmProxy.CreateTraitAssignment(traitIdentifier, entityTypeIdentifier, isMandatory);
                    hasCreated = true;
                }
                catch (FaultException<UnexpectedError> re)
                {
                    MessageBox.Show(re.Detail.Possible_cause, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<DomainIdentifierDoesNotExist> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.DomainIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<EntityTypeIdentifierDoesNotExist> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.EntityTypeIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<EntityTypeNotAssignedToDomain> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.DomainIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<TraitIdentifierDoesNotExist> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.TraitIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return hasCreated;
        }

        /// <summary>
        /// Assigns an entity type to a domain on the service. Only the unknown-domain and
        /// unknown-entity-type faults get tailored messages; everything else shows the exception
        /// text. The result is false on any failure, and neither SupportedDomains nor domainDt is
        /// changed here.
        /// </summary>
        public static bool AssignEntityTypeToDomain(string entityTypeIdentifier, string domainIdentifier)
        {
            bool hasAssigned = false;
            using (DllConfig dll = new DllConfig(DllPath, ConfigFile))
            {
                try
                {
                    UtilSMM.smmProxy.AssignEntityTypeToDomain(entityTypeIdentifier, domainIdentifier);
                    hasAssigned = true;
                }
                catch (FaultException<UnexpectedError> re)
                {
                    MessageBox.Show(re.Detail.Possible_cause, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<DomainIdentifierDoesNotExist> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.DomainIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<EntityTypeIdentifierDoesNotExist> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.EntityTypeIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return hasAssigned;
        }

        /// <summary>
        /// Reverses AssignEntityTypeToDomain and also reports the not-assigned fault with its
        /// domain identifier. Returns false on any failure and leaves the local caches untouched.
        /// </summary>
        public static bool RemoveEntityTypeFromDomain(string entityTypeIdentifier, string domainIdentifier)
        {
            bool hasRemoved = false;
            using (DllConfig dll = new DllConfig(DllPath, ConfigFile))
            {
                try
                {
                    UtilSMM.smmProxy.RemoveEntityTypeFromDomain(entityTypeIdentifier, domainIdentifier);
                    hasRemoved = true;
                }
                catch (FaultException<UnexpectedError> re)
                {
                    MessageBox.Show(re.Detail.Possible_cause, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<DomainIdentifierDoesNotExist> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.DomainIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<EntityTypeIdentifierDoesNotExist> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.EntityTypeIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<EntityTypeNotAssignedToDomain> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.DomainIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return hasRemoved;
        }

        /// <summary>
        /// Sends a new trait definition to the service; true means the service accepted it. Faults
        /// for a missing parameter, a duplicate identifier or an unsupported data type are shown
        /// with the offending parameter, identifier, or trait and type. SupportedTraits is not
        /// updated, so it lists the new trait only after a reload.
        /// </summary>
        public static bool CreateTrait(Trait tr)
        {
            bool hasCreated = false;
            using (DllConfig dll = new DllConfig(DllPath, ConfigFile))
            {
                try
                {
                   UtilSMM.smmProxy.CreateTrait(tr);
                   hasCreated = true;
                }
                catch (FaultException<UnexpectedError> re)
                {
                    MessageBox.Show(re.Detail.Possible_cause, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<NullMethodeParameterOrNoValueStored> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.ParameterName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<IdentifierMustBeUnique> re)
                {
                    // A duplicate identifier fails here with the clashing identifier shown, and
                    // the method returns false.
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.Identifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<InvalidDataTypeForTrait> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.TraitIdentifier + ":\n" + re.Detail.DataType, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return hasCreated;
        }

        /// <summary>
        /// Replaces an existing trait definition and returns true only after the service call
        /// returns. Unlike CreateTrait, it reports an unknown trait identifier instead of a
        /// duplicate one.
        /// </summary>
        public static bool UpdateTraitDefinition(Trait tr)
        {
            bool hasUpdated = false;
            using (DllConfig dll = new DllConfig(DllPath, ConfigFile))
            {
                try
                {
                    UtilSMM.smmProxy.UpdateTraitDefinition(tr);
                    hasUpdated = true;
                }
                catch (FaultException<UnexpectedError> re)
                {
                    MessageBox.Show(re.Detail.Possible_cause, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<NullMethodeParameterOrNoValueStored> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.ParameterName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<TraitIdentifierDoesNotExist> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.TraitIdentifier, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<InvalidDataTypeForTrait> re)
                {
                    MessageBox.Show(re.Detail.Message + "\n" + re.Detail.TraitIdentifier + ":\n" + re.Detail.DataType, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return hasUpdated;
        }

        /// <summary>
        /// Rebuilds domainDt from scratch out of SupportedDomains, replacing any earlier table, so
        /// callers assign SupportedDomains first. Index holds each domain's position as a string:
        /// three domains give rows "0", "1" and "2". Row n describes SupportedDomains[n] unless the
        /// two are later changed separately.
        /// </summary>
        private static void CreateDomainDataTable()
        {
            domainDt = new DataTable("Domain");
            domainDt.Columns.Add("Index", typeof(string));
            domainDt.Columns.Add("Identifier", typeof(string));
            domainDt.Columns.Add("Name", typeof(string));
            int index = 0;
            foreach (SupportDomain sd in SupportedDomains)
            {
                DataRow row = domainDt.NewRow();
                row["Index"] = index.ToString();
                row["Identifier"] = sd.domain.Identifier;
                row["Name"] = sd.domain.Name;
                domainDt.Rows.Add(row);
                index++;
            }

        }

        /// <summary>
        /// Appends one domain row, numbering it with the current row count so it continues the
        /// sequence from CreateDomainDataTable: with rows "0" to "2" present, the new row gets "3".
        /// domainDt must already exist, as it does after a successful domain load.
        /// </summary>
        public static void AddDomainToDataTable(Domain domain)
        {
            DataRow row = domainDt.NewRow();
            // An empty table leaves rowNum at 0, the same first index CreateDomainDataTable
            // assigns.
            int rowNum = 0;
            if (domainDt != null && domainDt.Rows != null && domainDt.Rows.Count > 0)
                rowNum = domainDt.Rows.Count;
            row["Index"] = rowNum.ToString();
            row["Identifier"] = domain.Identifier;
            row["Name"] = domain.Name;
            domainDt.Rows.Add(row);
        }

        /// <summary>
        /// Searches SupportedDomains linearly and returns the first domain whose identifier equals
        /// the argument. String == is an ordinal, case-sensitive comparison, so "ab" does not match
        /// "AB". Returns null when nothing matches. The list must be loaded before calling.
        /// </summary>
        public static SupportDomain GetSupportedDomain(string domainIdentifier)
        {
            foreach (SupportDomain d in SupportedDomains)
            {
                if (d.domain.Identifier == domainIdentifier)
                    return d;
            }
            return null;
        }

        /// <summary>
        /// Records a domain locally and makes no service call. It appends the domain to
        /// SupportedDomains and then to domainDt, in that order. The new row's Index therefore
        /// equals the domain's position in the list, provided both held the same count beforehand.
        /// </summary>
        public static void AddSupportedDomain(Domain domain)
        {
            SupportDomain suppDomain = new SupportDomain();
            suppDomain.domain = domain;
            // The domain is added with a null EntityTypeList, so readers of that field must allow
            // null.
            suppDomain.EntityTypeList = null;
            SupportedDomains.Add(suppDomain);
            AddDomainToDataTable(domain);
        }
    }
}
