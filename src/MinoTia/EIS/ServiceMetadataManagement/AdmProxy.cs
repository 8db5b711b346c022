using System.ServiceModel;


namespace MinoTia.EIS.ServiceMetadataManagement
{
    /// <summary>
    /// Every member only forwards to Channel, with no checks or retries. Once the channel faults,
    /// this instance cannot be reused; create a new proxy.
    /// </summary>
    public class AdmProxy : ClientBase<IAdministration>, IAdministration
    {
        /// <summary>
        /// Creates a new proxy instance.
        /// </summary>
        public AdmProxy()
        {

        }

        /// <summary>
        /// Creates a new proxy instance.
        /// </summary>
        /// <param name="endpointConfigurationName">Endpoint to use.</param>
        public AdmProxy(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {

        }

        /// <summary>
        /// Creates a new proxy instance.
        /// </summary>
        /// <param name="endpointConfigurationName">Endpoint to use.</param>
        /// <param name="remoteAddress">Endpoint address to connect to.</param>
        public AdmProxy(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {

        }

        /// <summary>
        /// Creates a new proxy instance.
        /// </summary>
        /// <param name="endpointConfigurationName">Endpoint to use.</param>
        /// <param name="remoteAddress">Endpoint address to connect to.</param>
        public AdmProxy(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {

        }

        /// <summary>
        /// Creates a new proxy instance.
        /// </summary>
        /// <param name="binding">Binding to use.</param>
        /// <param name="remoteAddress">Endpoint address to connect to.</param>
        public AdmProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {

        }

        #region IAdministration Members

        public void PurgeEntity(string domainIdentifier, string entityTypeIdentifier, string entityIdentifier)
        {
            // Arguments go through unchanged, null or empty ones included; nothing is validated
            // here, and the removal on the service is permanent.
            Channel.PurgeEntity(domainIdentifier, entityTypeIdentifier, entityIdentifier);
        }

        public void RefreshCache()
        {
            Channel.RefreshCache();
        }

        /// <summary>
        /// Start and Stop act on the remote service, not on this proxy's own connection, which
        /// still needs closing.
        /// </summary>
        public void Start()
        {
            Channel.Start();
        }

        public void Stop()
        {
            Channel.Stop();
        }

        #endregion
    }
}
