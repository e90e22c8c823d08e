/*
 * Hosts TaskExecutionService over three transports at once: duplex TCP, plain HTTP and duplex
 * named pipes. All three share the relative address "TaskExecutionService" under base addresses
 * read from the application settings. Main reads and prints those settings, then hands them to
 * _RunService. _RunService sets throttling, size limits and the serializer graph limit on the host
 * description before opening it. It then blocks on the service's static CompletionEvent, and the
 * host closes only once that event is signaled.
 */
namespace GALDALOR.SOLMEREX.TaskExecution.Host
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Description;
    using GALDALOR.BRIX.TaskExecution;

    /// <summary>
    /// This class is used to start the service into the main program.
    /// </summary>
    class BasicTaskProcessorHub
    {
        private const long defaultMaxMessageSize = 1000000;
        private const int defaultMaxConnections = 100;
        private const int defaultMaxConcurrentCalls = 200;


        /// <summary>
        /// This is the entry point of the service.
        /// </summary>
        static void Main(string[] args)
        {

            Console.WriteLine("Initializing service host for TaskExecutionService...");

            string httpBaseAddressFromConfig = Properties.Settings.Default.httpBaseAddress;
            string tcpBaseAddressFromConfig = Properties.Settings.Default.tcpBaseAddress;
            string ipcBaseAddressFromConfig = Properties.Settings.Default.ipcBaseAddress;

            // The default of 1000000 bytes is later used for the message size, buffer size and
            // buffer pool alike.
            int maxMessageSize              = Properties.Settings.Default.MaxMessageSize;
            int maxConnections              = Properties.Settings.Default.MaxConnections;
            int maxConcurrentCalls          = Properties.Settings.Default.MaxConcurrentCalls;

            Console.WriteLine("Current service configuration settings:");
            Console.WriteLine("TCP end point: {0}/TaskExecutionService", tcpBaseAddressFromConfig);
            Console.WriteLine("HTTP end point: {0}/TaskExecutionService", httpBaseAddressFromConfig);
            Console.WriteLine("IPC end point: {0}/TaskExecutionService", ipcBaseAddressFromConfig);
            Console.WriteLine("Max. # connections: {0}", maxConnections);
            Console.WriteLine("Max. # concurrent calls: {0}", maxConcurrentCalls);
            Console.WriteLine("Max. message size: {0} bytes", maxMessageSize);

            // Create a service host running the TaskExecutionService.
            _RunService(tcpBaseAddressFromConfig, httpBaseAddressFromConfig, ipcBaseAddressFromConfig, maxConnections, maxConcurrentCalls, maxMessageSize);
        }

        /// <summary>
        /// This method create the service host and the binding (for WCF).
        /// </summary>
        private static void _RunService(string tcpBaseAddressFromConfig, string httpBaseAddressFromConfig, string ipcBaseAddressFromConfig, int maxConnections, int maxConcurrentCalls, int maxMessageSize)
        {
            // A malformed or relative address string throws here, before any host exists, so
            // nothing needs disposing on that failure.
            Uri tcpBaseAddress = new Uri(tcpBaseAddressFromConfig);
            Uri httpBaseAddress = new Uri(httpBaseAddressFromConfig);
            Uri ipcBaseAddress = new Uri(ipcBaseAddressFromConfig);

            // Create a service host for the service instance on given base addresses
            using (ServiceHost serviceHost = new ServiceHost(typeof(GALDALOR.BRIX.TaskExecution.TaskExecutionService),new Uri[] { tcpBaseAddress, httpBaseAddress, ipcBaseAddress}))
            {
                // Apply the throttle settings, or create it if none exist.
                ServiceThrottlingBehavior throttle = serviceHost.Description.Behaviors.Find<ServiceThrottlingBehavior>();
                // Both branches write the same two limits, so configured throttle values are
                // always overridden by the settings; maxConnections serves as the session limit as
                // well as each binding's connection limit.
                if (throttle == null)
                {
                    throttle = new ServiceThrottlingBehavior();
                    throttle.MaxConcurrentCalls = maxConcurrentCalls;
                    throttle.MaxConcurrentSessions = maxConnections;
                    serviceHost.Description.Behaviors.Add(throttle);
                }
                else
                {
                    throttle.MaxConcurrentCalls = maxConcurrentCalls;
                    throttle.MaxConcurrentSessions = maxConnections;
                }

                // Add end points: TCP(duplex), HTTP, IPC(duplex).
                NetTcpBinding tcpDuplexBinding = new NetTcpBinding(SecurityMode.None);
                // Under the default buffered transfer mode the buffer size has to equal the
                // received message size, so both take the same value.
                tcpDuplexBinding.MaxReceivedMessageSize = maxMessageSize;
                tcpDuplexBinding.MaxBufferSize = maxMessageSize;
                tcpDuplexBinding.MaxBufferPoolSize = maxMessageSize;
                tcpDuplexBinding.MaxConnections = maxConnections;
                // Listen on the configured host only (localhost), not on every interface.
                tcpDuplexBinding.HostNameComparisonMode = HostNameComparisonMode.Exact;
                // The TCP and pipe endpoints expose the duplex contract, while HTTP exposes only
                // ITaskExecutionService, because BasicHttpBinding offers no callback channel.
                serviceHost.AddServiceEndpoint(typeof(ITaskExecutionDuplexService), tcpDuplexBinding, "TaskExecutionService");
                Console.WriteLine("Added duplex TCP end point");

                BasicHttpBinding httpBinding = new BasicHttpBinding(BasicHttpSecurityMode.None);
                httpBinding.MaxReceivedMessageSize = maxMessageSize;
                httpBinding.HostNameComparisonMode = HostNameComparisonMode.Exact;
                serviceHost.AddServiceEndpoint(typeof(ITaskExecutionService), httpBinding, "TaskExecutionService");
                Console.WriteLine("Added HTTP end point");

                // Named pipes accept callers on the local machine only; apart from the size and
                // connection limits, this binding keeps its defaults.
                NetNamedPipeBinding ipcDuplexBinding = new NetNamedPipeBinding();
                ipcDuplexBinding.MaxReceivedMessageSize = maxMessageSize;
                ipcDuplexBinding.MaxConnections = maxConnections;
                serviceHost.AddServiceEndpoint(typeof(ITaskExecutionDuplexService), ipcDuplexBinding, "TaskExecutionService");
                Console.WriteLine("Added duplex IPC end point");

                // No help page: it would listen on every interface beside the endpoints.
                ServiceDebugBehavior debug = serviceHost.Description.Behaviors.Find<ServiceDebugBehavior>();
                // If the description has no debug behavior, nothing is changed.
                if (debug != null) debug.HttpHelpPageEnabled = false;

                // Increase graph size to accommodate large ParameterCollection
                foreach (ServiceEndpoint endpoint in serviceHost.Description.Endpoints)
                {
                    // This loop has to run after every endpoint is added, or the operations of
                    // later endpoints would keep the default graph limit.
                    foreach (OperationDescription operation in endpoint.Contract.Operations)
                    {
                        DataContractSerializerOperationBehavior behavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                        if (behavior != null)
                        {
                            // This caps each serialized message at 1000000 objects, the same
                            // number as the default message size in bytes.
                            behavior.MaxItemsInObjectGraph = 1000000;
                        }
                    }
                }

                // All description changes above must be in place before Open, since the host
                // builds its runtime from the description when it opens.
                try
                {
                    // Open a connection with the service instance
                    serviceHost.Open();
                    // Calls are served on other threads while this thread blocks below with no
                    // timeout.
                    Console.WriteLine("Service host opened successfully");

                    // Wait until this is signaled from the client.
                    GALDALOR.BRIX.TaskExecution.TaskExecutionService.CompletionEvent.WaitOne();

                    // Close the host
                    Console.WriteLine("Service host closing...");
                    // Close runs only after the event is signaled, and it lets calls still in
                    // progress finish before the host shuts down.
                    serviceHost.Close();
                    Console.WriteLine("Service host successfully closed");
                }
                catch (AddressAlreadyInUseException e)
                {
                    Console.WriteLine("Service exception {0}", e);
                    // Only an address conflict is caught; ReadLine keeps the console open so the
                    // message can be read, then the host is disposed when the using block ends.
                    Console.ReadLine();
                }
            }
        }
    }
}
