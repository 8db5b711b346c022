// Stands in for the EIS server process: hosts the four services at
// http://localhost:PORT/{QueryFunctions,ServiceMetadataManagement,Administration,BulkEntityManagement}/win
// over basicHttpBinding. Usage: EisServer [port] (default: ServiceEndpointPort of MMC.SMM.dll.config).
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Threading;
using MinoTia.EIS;
using MinoTia.EIS.ServiceMetadataManagement;

namespace EisServer;

// The four services on one port, sharing one store; Dispose closes them.
public class EisHost : IDisposable
{
    readonly List<ServiceHost> hosts = new();

    public EisHost(int port) : this(port, new EisStore()) { }

    public EisHost(int port, EisStore store)
    {
        Port = port;
        Store = store;
        // Mono's WCF blocks pool threads while listening; without spare ones the first calls wait seconds.
        ThreadPool.GetMinThreads(out int workers, out int io);
        ThreadPool.SetMinThreads(Math.Max(workers, 64), Math.Max(io, 64));
        try
        {
            Open(new QueryFunctionsService(store), typeof(IQueryFunctions), "QueryFunctions");
            Open(new ServiceMetadataManagementService(store), typeof(IServiceMetadataManagement), "ServiceMetadataManagement");
            Open(new AdministrationService(store), typeof(IAdministration), "Administration");
            Open(new BulkEntityManagementService(store), typeof(IBulkEntityManagementService), "BulkEntityManagement");
        }
        catch { Dispose(); throw; }
    }

    public int Port { get; }
    public EisStore Store { get; }

    // The address of a service, e.g. Address("QueryFunctions").
    public string Address(string service) => "http://localhost:" + Port + "/" + service + "/win";

    // basicHttpBinding with the sizes and timeouts of the snap-in's EISBinding.
    public static BasicHttpBinding Binding()
    {
        BasicHttpBinding binding = new() { MaxReceivedMessageSize = 16777216, MaxBufferSize = 16777216, SendTimeout = TimeSpan.FromMinutes(10), ReceiveTimeout = TimeSpan.FromMinutes(10) };
        binding.ReaderQuotas.MaxArrayLength = binding.ReaderQuotas.MaxStringContentLength = 16777216;
        return binding;
    }

    void Open(object service, Type contract, string name)
    {
        ServiceHost host = new(service, new Uri(Address(name)));
        host.AddServiceEndpoint(contract, Binding(), "");
        hosts.Add(host);
        host.Open();
    }

    public void Dispose()
    {
        foreach (ServiceHost host in hosts)
            try { host.Close(TimeSpan.FromSeconds(5)); } catch { host.Abort(); }
        hosts.Clear();
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        string dir = Path.GetDirectoryName(typeof(IQueryFunctions).Assembly.Location);
        if (!int.TryParse(args.Length > 0 ? args[0] : Common.Util.GetConfigSetting("ServiceEndpointPort", dir, "MMC.SMM.dll"), out int port))
        {
            Console.Error.WriteLine("Usage: EisServer [port] (default: ServiceEndpointPort of MMC.SMM.dll.config)");
            return 2;
        }
        using (new EisHost(port))
        {
            Console.WriteLine("EIS stand-in on http://localhost:{0}/<service>/win; Enter stops it", port);
            if (Console.ReadLine() == null)
                Thread.Sleep(Timeout.Infinite); // no terminal (started with &, stdin closed): run until killed
        }
        return 0;
    }
}
