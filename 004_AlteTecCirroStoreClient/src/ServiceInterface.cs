using System.ServiceModel;
using AlteTec.CirroStore.Client.RemoteService;


namespace AlteTec.CirroStore.Client
{
    /// <summary>
    /// Used by the user interface to communicate with the core
    /// service via a WCF interface.
    /// </summary>
    public static class ServiceInterface
    {
        /// <summary>
        /// Builds a fresh client per call; a faulted WCF channel cannot be reused, so callers
        /// should dispose each client and request another.
        /// </summary>
        public static CirroStoreServiceClient NewClient()
        {
            var binding = new NetNamedPipeBinding();
            // Must match the pipe address the background service listens on.
            var address = new EndpointAddress("net.pipe://localhost/CirroStore");
            return new CirroStoreServiceClient(binding, address);
        }
    }
}
