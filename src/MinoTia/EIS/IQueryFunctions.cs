using System.Collections.Generic;
using System.ServiceModel;
using MinoTia.EIS.FaultContracts;
using MinoTia.HL7.ITS.Extension.EIS;

namespace MinoTia.EIS
{
    /// <summary>
    /// Query functions of the EIS service. A null filter returns all.
    /// </summary>
    [ServiceContract(Namespace = "urn://MinoTia.EIS/IQueryFunctions")]
    public interface IQueryFunctions
    {
        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        List<SupportDomain> ListSupportedDomains();

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        List<SupportedEntityClassifier> ListSupportedEntityTypesClassifiers(string filter);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError))]
        List<SupportedTrait> ListTraitDefinitions(string filter);
    }
}
