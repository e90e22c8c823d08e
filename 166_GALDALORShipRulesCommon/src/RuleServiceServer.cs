using System;
using System.ServiceModel;
using System.Reflection;
using System.IO;
using GALDALOR.BRIX.TaskExecution;
using GALDALOR.BRIX.Rules;

namespace GALDALOR.ShipRules.Common
{
  /// <summary>
  /// Connects this process to the job queue as a task processor and forwards processor events to
  /// TaskEventHandler.
  /// </summary>
  public class RuleServiceServer : ITaskExecutionEvent
  {
    const long _defaultMaxMessageSize = 100000000;
    const int _defaultMaxConnections = 100;

    public delegate void ServerTaskEventHandler( TaskExecutionEvent e );

    public ServerTaskEventHandler TaskEventHandler;

    string _jobQueueEndPoint = "net.tcp://localhost:9000/TaskExecutionService";
    RuleService _ruleService = new RuleService();

    public void NotifyTaskEvent( TaskExecutionEvent e )
    {
      if( TaskEventHandler != null )
        TaskEventHandler( e );
    }

    public void Start()
    {
      StartProcessor();
    }

    public void Reconnect()
    {
      // The processor is terminated before starting again, so one processor stays connected.
      TerminateProcessor();
      StartProcessor();
    }

    public void Terminate()
    {
      TerminateProcessor();
    }

    private void TerminateProcessor()
    {
      TaskProcessor.Terminate( true );
    }

    private void StartProcessor()
    {
      string programDir = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location );

      // Need to ensure the working directory has everything on it that we need to run and to resolve script files
      // wherever they are.
      Directory.SetCurrentDirectory( programDir );

      // Need to load our assemblies before transmit as they have methods that measure as
      // an instance of each object type has not been created.
      Assembly.LoadFrom( "Weldetec.Core.dll");
      // LoadFrom resolves these relative names against the working directory set above, so the
      // order of these two steps matters.
      Assembly.LoadFrom( "Weldetec.TaskExecution.dll" );
      Assembly.LoadFrom( "GALDALOR.BRIX.Rules.dll");
      Assembly.LoadFrom( "GALDALOR.BRIX.Rules.Tasks.dll" );
      Assembly.LoadFrom( "GALDALOR.BRIX.TaskExecution.TaskProcessing.dll" );
      Assembly.LoadFrom( "GALDALOR.ShipRules.Common.PulsServiceLibrary.dll" );

      //
      // Could set the RuleServicePath property in the startup script but we don't want users
      // editing the startup script and breaking it; these may become available to the user
      // through factory methods at some point in future. But by defining the directory here,
      // they have that flexibilty.
      //
      _ruleService.RunScriptFile(programDir + @"\Scripts\StartupServer.jsx");

      // Specify how many tasks can be processed in parallel, defaults to 2.
      TaskProcessor.Count = 2;

      // The startup script and processor count are applied before connecting, so they take effect
      // when the first task arrives.
      try
      {
        // Here, we can set all parameters that we allow the user to access
        // or specify adequate defaults.
        NetTcpBinding binding2 = new NetTcpBinding( SecurityMode.None );
        // 100000000 bytes, about 95 MB, is the largest message accepted; larger messages fail on
        // receipt.
        binding2.MaxReceivedMessageSize = _defaultMaxMessageSize;
        binding2.MaxConnections = _defaultMaxConnections;

        TaskProcessor.Start( _jobQueueEndPoint, binding2, this );

        // These values only feed the console message and are not read from _jobQueueEndPoint, so
        // they must be kept in step with it by hand.
        string server = "localhost";
        string portNumber = "9000";

        Console.WriteLine( string.Format( "Connected to job queue at {0} on port {1}.", server, portNumber ) );
      }
      catch( Exception )
      {
        // all sorts of exceptions can arise here; they are passed on to the caller.
        throw;
      }
    }

    void ITaskExecutionEvent.NotifyEvent( TaskExecutionEvent e )
    {
      NotifyTaskEvent( e );
    }

  }
}
