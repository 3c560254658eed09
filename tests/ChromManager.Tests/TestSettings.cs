using System.Net;
using System.Net.Sockets;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// The program's forms and GDI+ drawing under Mono are not safe from several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestFramework("ChromManager.Tests.WithLocalInstrumentServer", "ChromManager.Tests")]

namespace ChromManager.Tests
{
    /// <summary>
    /// Hosts the local instrument server in the test process before any test runs, on a free loopback port, as the
    /// program's first copy does at start; sequences and windows connect to it instead of waiting for a server that is not there.
    /// </summary>
    public class WithLocalInstrumentServer : XunitTestFramework
    {
        public WithLocalInstrumentServer(IMessageSink messageSink) : base(messageSink)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Remotings.port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Remotings.CheckToCreateLocalInstrumentServer();
        }
    }
}
