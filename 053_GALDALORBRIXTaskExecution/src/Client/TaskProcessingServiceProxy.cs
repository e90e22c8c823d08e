/*
 * WCF client for the ITaskProcessor contract, which the comments describe as used by a task
 * execution service. Each operation is forwarded unchanged over the ClientBase channel, with no
 * headers, logging or exception handling, so any fault reaches the caller directly.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using GALDALOR.BRIX.TaskExecution.Client;


namespace GALDALOR.BRIX.TaskExecution.Client
{
    /// <summary>
    /// This class works as a proxy to TaskProcessingService for consumers of that service
    /// That consumers may here be:
    ///     - A Task Execution service
    /// </summary>
    public class TaskProcessingServiceProxy : ClientBase<ITaskProcessor>, ITaskProcessor
    {
        /// <summary>
        /// Constructors only pass their arguments to ClientBase; the endpoint comes from
        /// configuration or from the given binding and address.
        /// </summary>
        public TaskProcessingServiceProxy()
            : base()
        {
        }

        public TaskProcessingServiceProxy(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        public TaskProcessingServiceProxy(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public TaskProcessingServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public TaskProcessingServiceProxy(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        #region ITaskProcessor Members

        public void Configure(ProcessingServiceConfiguration configuration)
        {
            Channel.Configure(configuration);
        }

        public void DisconnectTaskExecutionService()
        {
            Channel.DisconnectTaskExecutionService();
        }

        /// <summary>
        /// The processor count is sent as given, without any range check on this side.
        /// </summary>
        public void StartProcessing(int nProcessors)
        {
            Channel.StartProcessing(nProcessors);
        }

        /// <summary>
        /// Unlike Terminate on the task execution proxy, a failure here is not caught and
        /// propagates to the caller.
        /// </summary>
        public void Terminate()
        {
            Channel.Terminate();
        }

        #endregion
    }
}
