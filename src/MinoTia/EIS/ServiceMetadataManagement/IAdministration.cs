using System.ServiceModel;
using MinoTia.EIS.FaultContracts;

namespace MinoTia.EIS.ServiceMetadataManagement
{
    /// <summary>
    /// Administration of the EIS service: its cache, its start and stop, and the purge of one
    /// entity.
    /// </summary>
    [ServiceContract(Namespace = "urn://MinoTia.EIS/IAdministration")]
    public interface IAdministration
    {
        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        [FaultContract(typeof(DomainIdentifierDoesNotExist))]
        [FaultContract(typeof(EntityTypeIdentifierDoesNotExist))]
        void PurgeEntity(string domainIdentifier, string entityTypeIdentifier, string entityIdentifier);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        void RefreshCache();

        [OperationContract]
        void Start();

        [OperationContract]
        void Stop();
    }
}
