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
            // HTTP on the loopback address rather than a named pipe: Mono's WCF (on a Linux host)
            // rejects NetNamedPipeBinding's buffered channel and resets streamed pipe and TCP
            // connections after a few clients, while BasicHttpBinding on 127.0.0.1 keeps answering.
            var binding = new BasicHttpBinding();
            // Must match the endpoint address in the Server's AlteTec.CirroStore.Server.exe.config.
            var address = new EndpointAddress("http://127.0.0.1:8732/CirroStore");
            return new CirroStoreServiceClient(binding, address);
        }
    }
}
