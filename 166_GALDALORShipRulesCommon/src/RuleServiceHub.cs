/*
 * Starts or attaches to two local processes, a task processor hub and a rule service server, and
 * then connects to the hub's job queue over net.tcp. Each process is first looked up by process
 * name; only if none is running is its executable started from the directory of the executing
 * assembly. Hub standard output is copied line by line into StandardOutput. StartHub creates
 * Proxy, so Proxy stays null until StartHub has run. Task events from that client come in through
 * NotifyEvent and are forwarded to TaskEventHandler.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.IO;
using GALDALOR.BRIX.TaskExecution;
using System.Reflection;

namespace GALDALOR.ShipRules.Common
{
  public class RuleServiceHub : ITaskExecutionEvent
  {
    /// <summary>
    /// Upper limit in bytes for one received message, about 100 MB.
    /// </summary>
    const long _defaultMaxMessageSize = 100000000;
    const int _defaultMaxConnections = 100;

    public delegate void HubTaskEventHandler( TaskExecutionEvent e );

    public HubTaskEventHandler TaskEventHandler;

    ServiceHost _serviceHost;
    TextBuffer _standardOutput = new TextBuffer();

    public TextBuffer StandardOutput { get { return _standardOutput; } }

    string _jobQueueEndPoint = "net.tcp://localhost:9000/TaskExecutionService";
    public string JobQueueEndPoint { get { return _jobQueueEndPoint; } set { _jobQueueEndPoint = value; } }

    Process _hub;
    Process _server;

    public void StartHub()
    {
      // Cleared first so that a previous reference is not reused when StartHub is called again.
      _hub = null;
      foreach( Process p in Process.GetProcesses() )
      {
        // ProcessName carries no ".exe" suffix, so it is compared with the bare executable name.
        if( p.ProcessName == "GALDALOR.BRIX.TaskExecution.BasicTaskProcessorHub" )
        {
          _hub = p;
          break;
        }
      }
      // A hub that is already running is only referenced, and its output is not redirected, so
      // StandardOutput receives nothing from it.
      if( _hub == null )
      {
        string currentDir = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location );

        Process hub = new Process();
        hub.StartInfo.FileName = currentDir + "/GALDALOR.BRIX.TaskExecution.BasicTaskProcessorHub.exe";
        hub.StartInfo.UseShellExecute = false;
        hub.StartInfo.CreateNoWindow = true;
        hub.StartInfo.RedirectStandardOutput = true;
        hub.StartInfo.RedirectStandardError = true;
        hub.StartInfo.RedirectStandardInput = true;
        // The handler is attached before Start and BeginOutputReadLine, so no line of hub output
        // is missed. Standard error is read and discarded.
        hub.OutputDataReceived += new DataReceivedEventHandler( process_OutputDataReceived );
        hub.ErrorDataReceived += delegate { };
        _hub = hub;
        hub.Start();
        hub.BeginOutputReadLine();
        hub.BeginErrorReadLine();
      }

      // Runs whether the hub was found or newly started.
      InitializeProxy();
    }

    public void StartServer()
    {
      _server = null;
      foreach( Process p in Process.GetProcesses() )
      {
        if( p.ProcessName == "GALDALOR.ShipRules.RuleServiceServer" )
        {
          _server = p;
          break;
        }
      }
      if( _server == null )
      {
        string currentDir = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location );

        Process server = new Process();
        server.StartInfo.FileName = currentDir + "/GALDALOR.ShipRules.RuleServiceServer.exe";
        server.StartInfo.UseShellExecute = false;
        _server = server;
        server.Start();
      }
    }
    void process_OutputDataReceived( object sender, DataReceivedEventArgs e )
    {
      _standardOutput.WriteLine( e.Data );
    }

    public void TerminateHub()
    {
      if( _hub == null )
        return;
      // HasExited is checked right after the close request with no wait, so a process that is
      // still shutting down gets killed.
      _hub.CloseMainWindow();
      if( !_hub.HasExited )
        _hub.Kill();
       _hub = null;
    }

    public void TerminateServer()
    {
      if( _server == null )
        return;
      _server.CloseMainWindow();
      if( !_server.HasExited )
        _server.Kill();      
      _server = null;
    }

    ITaskExecutionMonitorAndControl _proxy;

    public ITaskExecutionMonitorAndControl Proxy { get { return _proxy; } set { _proxy = value; } }

    private void InitializeProxy()
    {
      // Here, we can set all parameters that we allow the user to access
      // or specify adequate defaults.
      NetTcpBinding binding2 = new NetTcpBinding( SecurityMode.None );
      binding2.MaxReceivedMessageSize = _defaultMaxMessageSize;
      binding2.MaxConnections = _defaultMaxConnections;

      // Passing this as the callback routes task events into ITaskExecutionEvent.NotifyEvent.
      _proxy = new TaskExecutionClient( JobQueueEndPoint, binding2, this );
    }

    public void NotifyTaskEvent( TaskExecutionEvent e )
    {
      // With no subscriber, the event is dropped.
      if( TaskEventHandler != null )
        TaskEventHandler( e );
    }

    void ITaskExecutionEvent.NotifyEvent( TaskExecutionEvent e )
    {
      NotifyTaskEvent( e );
    }

    public void PressAnyKey()
    {
      Console.WriteLine( "Press any key to exit." );
      // Blocks until a key is pressed on the console.
      Console.ReadKey();
    }
  }
}
