/*
 * Provides the runtime services for rule execution. It traces rule and predicate entry and exit
 * through System.Diagnostics.Trace, raises log and execution-point events, keeps an optional log
 * of execution events, and forwards dynamic calls to a registered dispatcher. EnterRule and
 * ExitRule first fire "Begin" and "End" events to any subscribers, then hand off to EnterPredicate
 * and ExitPredicate. When the shared trace switch is at Info or higher, those push and pop the
 * caller's MethodBase and write indented lines. Turning IsDebugging on subscribes a handler to
 * those events that checks each point against the breakpoint table. On a hit it blocks the rule's
 * thread until another thread calls Resume or ResumeNext. Enter and exit calls must be paired
 * under the same trace level, because each exit pops what its enter pushed and undoes its
 * indentation.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using System.Threading;

namespace GALDALOR.BRIX.Rules.Runtime
{
	public class ExecutionServices : IRuleRuntimeServices, ILogging, IDynamicRuntime, IDynamicDispatch, IDebugRuleExecution
	{
		/// <summary>
		/// The switch is static, so every instance shares it. Setting TraceLevel on one instance
		/// changes tracing and log filtering for all of them.
		/// </summary>
		private static readonly TraceSwitch _ruleTracing = new TraceSwitch("GALDALOR.BRIX.Rules.Runtime", "Rule execution trace");
		private Hashtable _options = new Hashtable();
		/// <summary>
		/// EnterPredicate pushes the MethodBase of each traced predicate only when Info tracing is
		/// on, and the ExitPredicate overloads pop it. Both ends must therefore see the same trace
		/// level.
		/// </summary>
		private readonly Stack _callStack = new Stack();
		private bool _exhaustiveEvaluation = false;
		private List<RuleExecutionEvent> _executionEvents = new List<RuleExecutionEvent>();
		/// <summary>
		/// The keys have the form "rulebase@rule@point", built by _GetExecutionPointKey.
		/// _breakpointLookup is rebuilt from this table after every add or remove.
		/// </summary>
		private Dictionary<string, RuleExecutionPoint> _breakPoints = new Dictionary<string, RuleExecutionPoint>();
		/// <summary>
		/// This is an auto-reset event, so each Set releases one thread waiting in
		/// _BreakIfBreakpointHit and then closes again.
		/// </summary>
		private AutoResetEvent _debugEvent = new AutoResetEvent(false);
		private string _traceFile;
		private TraceListener _traceListener;
		/// <summary>
		/// This is the count of two-space indents that WriteIndent writes. Each Indent must be
		/// balanced by an Unindent across the enter and exit calls.
		/// </summary>
		private int _indentLevel;
		private RuntimeServiceLevel _serviceLevel;
		private IDynamicDispatch _dispatch;
		/// <summary>
		/// CreateExecutionServices calls this factory, so replacing it changes what every caller of
		/// that method receives.
		/// </summary>
		public static Func<IRuleRuntimeServices> ExecutionServicesFactory { get; set; }
		/// <summary>
		/// Tracing starts at Error only, so predicate tracing stays silent until TraceLevel is
		/// raised to Info or Verbose.
		/// </summary>
		static ExecutionServices()
		{
			ExecutionServicesFactory = () => { return new ExecutionServices(); };
			_ruleTracing.Level = TraceLevel.Error;
		}
		
		public ExecutionServices()
		{
			this.State = RuleExecutionState.Idle;
			// Setting false here leaves ServiceLevel at its default, since only a true value
			// forces it to Always.
			this.LogExecutionEvents = false;
		}
		
		public static IRuleRuntimeServices CreateExecutionServices()
		{
			return ExecutionServicesFactory.Invoke();
		}
		
		private event LogEvent _logEventHandler;
		
		/// <summary>
		/// Custom add and remove swap the delegate with Interlocked.CompareExchange in a retry
		/// loop. If another thread changed the field between the read and the exchange, the
		/// returned value differs from comparand and the combine is redone on the newer list, so no
		/// subscription is lost.
		/// </summary>
		public event LogEvent LogEvent
		{
			add {
				LogEvent handler = this._logEventHandler;
				LogEvent comparand;
				do {
					comparand = handler;
					LogEvent value2 = (LogEvent)Delegate.Combine(comparand, value);
					handler = Interlocked.CompareExchange(ref this._logEventHandler, value2, comparand);
				} while (handler != comparand);
			}
			remove {
				LogEvent handler = this._logEventHandler;
				LogEvent comparand;
				do {
					comparand = handler;
					LogEvent value2 = (LogEvent)Delegate.Remove(comparand, value);
					handler = Interlocked.CompareExchange(ref this._logEventHandler, value2, comparand);
				} while (handler != comparand);
			}
		}
		protected void Indent()
		{
			_indentLevel++;
		}
		
		protected void Unindent()
		{
			_indentLevel--;
		}
		
		/// <summary>
		/// Indentation is written only when this instance has a listener. For example, an
		/// _indentLevel of 3 writes six spaces.
		/// </summary>
		protected void WriteIndent()
		{
			for (int i = 0; i < _indentLevel; i++)
			{
				if(TraceListener != null)
					Trace.Write("  ");
			}
		}
		
		private event EventHandler<RuleExecutionEvent> _executionPointReachedHandler;
		
		/// <summary>
		/// This event uses the same lock-free subscription loop as LogEvent. The IsDebugging setter
		/// adds and removes _OnDebugEvent here.
		/// </summary>
		public event EventHandler<RuleExecutionEvent> RuleExecutionPointReached
		{
			add {
				EventHandler<RuleExecutionEvent> handler = this._executionPointReachedHandler;
				EventHandler<RuleExecutionEvent> comparand;
				do {
					comparand = handler;
					EventHandler<RuleExecutionEvent> value2 = (EventHandler<RuleExecutionEvent>)Delegate.Combine(comparand, value);
					handler = Interlocked.CompareExchange(ref this._executionPointReachedHandler, value2, comparand);
				} while (handler != comparand);
			}
			remove {
				EventHandler<RuleExecutionEvent> handler = this._executionPointReachedHandler;
				EventHandler<RuleExecutionEvent> comparand;
				do {
					comparand = handler;
					EventHandler<RuleExecutionEvent> value2 = (EventHandler<RuleExecutionEvent>)Delegate.Remove(comparand, value);
					handler = Interlocked.CompareExchange(ref this._executionPointReachedHandler, value2, comparand);
				} while (handler != comparand);
			}
		}
		
		/// <summary>
		/// The status is Error when innerException is set and Normal otherwise. Handlers run
		/// synchronously on the rule's thread, which is what lets the debug handler suspend the
		/// rule. The three callers invoke this only when a handler is attached, so events are
		/// logged only while someone is subscribed.
		/// </summary>
		private void FireRuleExecutionEvent(object sender,
		                                    string rulebaseName,
		                                    string ruleName,
		                                    string consequentName,
		                                    string executionPoint,
		                                    MethodBase method,
		                                    object[] args,
		                                    string[] localVariableNames,
		                                    object[] localVariableValues,
		                                    bool? result,
		                                    Exception innerException)
		{
			RuleExecutionEvent.ExecutionStatus status = (innerException == null) ? RuleExecutionEvent.ExecutionStatus.Normal : RuleExecutionEvent.ExecutionStatus.Error;
			RuleExecutionEvent eventArgs = new RuleExecutionEvent(rulebaseName, ruleName, consequentName, executionPoint, method, args, localVariableNames, localVariableValues, result) { InnerException = innerException, ExecutionState = status };
			
			if (_executionPointReachedHandler != null)
				_executionPointReachedHandler.Invoke(sender, eventArgs);
			
			if (LogExecutionEvents)
			{
				lock (_executionEvents)
				{
					_executionEvents.Add(eventArgs);
				}
			}
		}
		#region IRuleRuntimeServices
		public object Host {get; set;}
		
		/// <summary>
		/// The class implements ILogging itself, so this returns the same instance.
		/// </summary>
		public ILogging Logging
		{
			get {return this;}
		}
		
		/// <summary>
		/// This is null until RegisterDispatcher is called.
		/// </summary>
		public IDynamicDispatch Dispatcher
		{
			get {return _dispatch;}
		}
		
		public RuntimeServiceLevel ServiceLevel
		{
			get {return _serviceLevel;}
			set {_serviceLevel = value;}
		}
		#endregion
		
		public bool ExhaustiveEvaluation
		{
			get {return _exhaustiveEvaluation;}
			set {_exhaustiveEvaluation = value;}
		}
		
		public object GetOption(string optionName)
		{
			// The Hashtable indexer returns null for an option name that was never set, rather
			// than throwing.
			return _options[optionName];
		}
		
		public void SetOption(string optionName, object optionValue)
		{
			_options[optionName] = optionValue;
		}
		
		/// <summary>
		/// Only reports anything when a handler is attached. Frame 1 of the new StackTrace is the
		/// method that called Fail, and that method goes into the event with a null result.
		/// </summary>
		public void Fail(string rulebaseName,
		                 string ruleName,
		                 string consequentName,
		                 string executionPoint,
		                 object[] paramValues,
		                 string[] localVariableNames,
		                 object[] localVariableValues,
		                 string message,
		                 System.Exception innerException)
		{
			if (_executionPointReachedHandler != null)
			{
				StackTrace st = new StackTrace();
				MethodBase method = st.GetFrame(1).GetMethod();
				FireRuleExecutionEvent(this, rulebaseName, ruleName, consequentName, executionPoint, method, paramValues, localVariableNames, localVariableValues, null, innerException);
			}
		}
		
		/// <summary>
		/// Frame 1 is the method that called EnterRule. That same MethodBase is reported in the
		/// "Begin" event and pushed by EnterPredicate, where ExitRule's ExitPredicate call later
		/// pops it.
		/// </summary>
		public void EnterRule(string rulebaseName, string ruleName, string consequentName, object[] inParamValues)
		{
			StackTrace st = new StackTrace();
			MethodBase method = st.GetFrame(1).GetMethod();
			if (_executionPointReachedHandler != null)
				FireRuleExecutionEvent(this, rulebaseName, ruleName, consequentName, "Begin", method, inParamValues, null, null, null, null);
			EnterPredicate(method, inParamValues);
		}
		
		/// <summary>
		/// Fires the "End" event with the result and local variables, then pops and traces the
		/// out-parameters of the method EnterRule pushed.
		/// </summary>
		public void ExitRule(string rulebaseName, string ruleName, string consequentName, object[] outParamValues, string[] localVariableNames, object[] localVariableValues, bool result)
		{
			StackTrace st = new StackTrace();
			MethodBase method = st.GetFrame(1).GetMethod();
			if (_executionPointReachedHandler != null)
				FireRuleExecutionEvent(this, rulebaseName, ruleName, consequentName, "End", method, outParamValues, localVariableNames, localVariableValues, result, null);
			ExitPredicate(outParamValues);
		}
		
		/// <summary>
		/// Below Info this returns before pushing anything. Otherwise it pushes the method and
		/// writes a BEGIN line, then indents twice: once for the predicate body and once for the
		/// parameter list. It lists each [In] parameter using its position in args.
		/// </summary>
		public void EnterPredicate(System.Reflection.MethodBase method, object[] args)
		{
			if (! _ruleTracing.TraceInfo)
				return;
			
			string paramName = null, paramType = null, argString = null;
			int position = -1;
			object argValue = null;
			
			_callStack.Push(method);
			
			if (_ruleTracing.TraceInfo)
			{
				WriteIndent();
				Trace.Write(string.Format("{0}\r\n", method.Name), "BEGIN");
			}
				
			
			Indent();
			
			if (_ruleTracing.TraceInfo)
			{
				WriteIndent();
				Trace.WriteLine("In-parameters:");
				
				Indent();
				foreach (ParameterInfo parameter in method.GetParameters())
				{
					// ParameterInfo.IsIn is true only for parameters carrying the In attribute, so
					// ordinary by-value parameters are not listed.
					if (! parameter.IsIn )
						continue;
					
					paramName = parameter.Name;
					paramType = parameter.ParameterType.ToString();
					position  = parameter.Position;
					// Parameters past the end of args are skipped instead of throwing. For
					// example, with three parameters and two args, position 2 is skipped.
					if (position >= args.Length)
						continue;
					
					argValue = args[position];
					if (!parameter.ParameterType.IsArray)
					{
						argString = argValue != null ? argValue.ToString() : "null";
						if (_ruleTracing.TraceInfo)
						{
							WriteIndent();
							// For a non-array argument, the value is written with its category set
							// to the type and name, for example "System.String name".
							Trace.Write(argValue, paramType + " " + paramName);
							Trace.Write("\r\n");
						}
					}
					else
					{
						paramType = parameter.ParameterType.GetElementType().ToString();
						// A null array argument is traced as null before Rank is read.
						Array arr = (Array)argValue;
						if (arr == null)
						{
							WriteIndent();
							Trace.Write(string.Format("{0}[] {1}: null\r\n", paramType, paramName));
						}
						else if (arr.Rank == 1)
						{
							// One-dimensional arrays are listed element by element using the
							// element type. An Int32 array v holding 7 and 9 prints "System.Int32
							// v[0]: 7" and "System.Int32 v[1]: 9".
							object element = null;
							for (int i = arr.Length, j = 0; j < i; j++)
							{
								element = arr.GetValue(j);
								if (element != null)
									argString = element.ToString();
								else
									argString = "null";
								
								WriteIndent();
								Trace.Write(string.Format("{0} {1}[{2}]: {3}\r\n", paramType, paramName, j, argString));
							}
						}
						else
						{
							// Arrays of rank two or more are summarised by rank only, and their
							// elements are not listed.
							WriteIndent();
							Trace.Write(string.Format("{0}[...] {1}: Multi-dimensional array of rank {2}\r\n", paramType, paramName, arr.Rank));
						}
					}
				}
				// This removes only the parameter-list indent. The body indent from the first
				// Indent stays in place until an ExitPredicate overload removes it.
				Unindent();
			}
			
			Trace.Flush();
		}
		
		/// <summary>
		/// The caller passes names aligned with args. A parameter is printed only when paramNames
		/// at the same index i2 equals its declared name, and the value is still read from args by
		/// the parameter's position. For example, with parameters (a, b, c) and names
		/// {"a","x","c"}, a and c are printed and b is skipped.
		/// </summary>
		public void EnterPredicate(System.Reflection.MethodBase method, string[] paramNames, object[] args)
		{
			if (! _ruleTracing.TraceInfo)
				return;
			
			// The length check comes after the early return, so a mismatch throws only when
			// tracing is at Info or higher.
			if (paramNames.Length != args.Length)
				throw new ApplicationException(string.Format("EnterPredicate {0}: Numbers of parameter names and parameter values differ", method.Name));
			
			
			string paramName = null, paramType = null, argString = null;
			int position = -1;
			object argValue = null;
			
			_callStack.Push(method);
			
			if (_ruleTracing.TraceInfo)
			{
				WriteIndent();
				Trace.Write(string.Format("{0}\r\n", method.Name), "BEGIN");
			}
			
			Indent();
			int i2 = 0;
			if (_ruleTracing.TraceInfo)
			{
				WriteIndent();
				Trace.WriteLine("In-parameters:");
				
				Indent();
				foreach (ParameterInfo parameter in method.GetParameters())
				{
					paramName = parameter.Name;
					position  = parameter.Position;
					// i2 advances on both match and mismatch, so paramNames[k] is always compared
					// with the k-th declared parameter.
					if (position >= args.Length || i2 >= paramNames.Length || paramNames[i2] != paramName)
					{
						i2 ++;
						continue;
					}

					argValue = args[position];
					if (!parameter.ParameterType.IsArray)
					{
						paramType = parameter.ParameterType.ToString();
						
						WriteIndent();
						Trace.Write(argValue, paramType + " " + paramName);
						Trace.Write("\r\n");
					}
					else
					{
						paramType = parameter.ParameterType.GetElementType().ToString();
						Array arr = (Array)argValue;
						if (arr == null)
						{
							WriteIndent();
							Trace.Write(string.Format("{0}[] {1}: null\r\n", paramType, paramName));
						}
						else if (arr.Rank == 1)
						{
							object element = null;
							for (int i = arr.Length, j = 0; j < i; j++)
							{
								element = arr.GetValue(j);
								if (element != null)
									argString = element.ToString();
								else
									argString = "null";
								
								WriteIndent();
								Trace.Write(string.Format("{0} {1}[{2}]: {3}\r\n", paramType, paramName, j, argString));
							}
						}
						else
						{
							WriteIndent();
							Trace.Write(string.Format("{0}[...] {1}: Multi-dimensional array of rank {2}\r\n", paramType, paramName, arr.Rank));
						}
					}
				    
                    i2 ++;

                }
				Unindent();
			}
			
			Trace.Flush();
		}
		
		/// <summary>
		/// Pops the method and removes the single net indent left by EnterPredicate, then writes
		/// the END line at the outer level.
		/// </summary>
		public void ExitPredicate()
		{
			if (! _ruleTracing.TraceInfo)
				return;
			
			MethodBase method = (MethodBase) _callStack.Pop();
			Unindent();
			
			if (_ruleTracing.TraceInfo)
			{
				WriteIndent();
				Trace.Write(string.Format("{0}\r\n", method.Name), "END");
			}
			
			Trace.Flush();
		}
		
		/// <summary>
		/// Pops the method and prints its out-parameters one level deeper. It then unindents twice,
		/// removing the list indent and the body indent left by EnterPredicate, so END lines up
		/// with the matching BEGIN.
		/// </summary>
		public void ExitPredicate(object[] args)
		{
			if (! _ruleTracing.TraceInfo)
				return;
			
			string paramName = null, paramType = null, argString = null;
			int position = -1;
			object argValue = null;
			
			
			MethodBase method = (MethodBase) _callStack.Pop();
			if (_ruleTracing.TraceInfo)
			{
				WriteIndent();
				Trace.WriteLine("Out-parameters:");
				
				int i2 = 0;
				
				Indent();
				foreach (ParameterInfo parameter in method.GetParameters())
				{
					// Only parameters whose attributes are exactly Out are listed, so ref
					// parameters are skipped. Because i2 counts every parameter, args is indexed
					// by declared position: with (int a, out int b), b reads args[1].
					if (parameter.Attributes != ParameterAttributes.Out)
					{
						i2 ++;
						continue;
					}
					
					paramName = parameter.Name;
					paramType = parameter.ParameterType.ToString();
					position  = parameter.Position;
					argValue = args[i2];
					if (argValue != null)
						argString = argValue.ToString();
					else
						argString = "null";
					if (_ruleTracing.TraceInfo)
					{
						WriteIndent();
						Trace.Write(argString, "out " + paramType + " " + paramName);
						Trace.Write("\r\n");
					}

                    i2 ++;

                }
				Unindent();
				Unindent();
				
				WriteIndent();
				Trace.Write(string.Format("{0}\r\n", method.Name), "END");
			}
			
			Trace.Flush();
		}
		
		/// <summary>
		/// The method is popped before the length check, so a mismatch throws after the stack has
		/// already shrunk. When a name does not match, i2 is not advanced, so the names must follow
		/// declaration order. For example, with parameters (a, out r, out s) and names {"r","s"}, a
		/// is skipped, r reads args[0] and s reads args[1].
		/// </summary>
		public void ExitPredicate(string[] paramNames, object[] args)
		{
			if (! _ruleTracing.TraceInfo)
				return;
			
			string paramName = null, paramType = null, argString = null;
			int position = -1;
			object argValue = null;
			
			
			MethodBase method = (MethodBase) _callStack.Pop();
			
			if (paramNames.Length != args.Length)
				throw new ApplicationException(string.Format("EnterPredicate {0}: Numbers of parameter names and parameter values differ", method.Name));
			
			if (_ruleTracing.TraceInfo)
			{
				WriteIndent();
				Trace.WriteLine("Out-parameters:");
				
				int i2 = 0;
				
				Indent();
				foreach (ParameterInfo parameter in method.GetParameters())
				{
					paramName = parameter.Name;
					paramType = parameter.ParameterType.ToString();
					position  = parameter.Position;
					if (i2 >= paramNames.Length || paramNames[i2] != paramName)
						continue;
					
					argValue = args[i2];
					argString = argValue != null ? argValue.ToString() : "null";
					if (_ruleTracing.TraceInfo)
					{
						WriteIndent();
						Trace.Write(argValue, "out " + paramType + " " + paramName);
						Trace.Write("\r\n");
					}
					
					i2 ++;
				}
				Unindent();
				Unindent();
				
				WriteIndent();
				Trace.Write(string.Format("{0}\r\n", method.Name), "END");
			}
			
			Trace.Flush();
		}
		
		#region IDebugRuleExecution
		public bool IsDebugging
		{
			get {return _isDebugging;}
			set
			{
				// The change check keeps _OnDebugEvent from being subscribed twice. Enabling also
				// forces ServiceLevel to Always, while disabling leaves ServiceLevel as it is.
				if (_isDebugging != value)
				{
					if (value)
						RuleExecutionPointReached += _OnDebugEvent;
					else
						RuleExecutionPointReached -= _OnDebugEvent;
				}
				
				_isDebugging = value;
				if (_isDebugging)
					ServiceLevel = RuntimeServiceLevel.Always;
			}
		}
		
		public bool LogExecutionEvents
		{
			get {return _logExecutionEvents;}
			set
			{
				// Only a true value changes ServiceLevel; setting false keeps whatever level was
				// in effect.
				_logExecutionEvents = value;
				if (_logExecutionEvents)
					ServiceLevel = RuntimeServiceLevel.Always;
			}
		}
		
		private void _OnDebugEvent(object sender, RuleExecutionEvent eventArgs)
		{
			// The key is built from the event's execution point, "Begin" or "End" for the rule
			// calls. It matches breakpoints set with that same value as breakPointId.
			string executionPoint = _GetExecutionPointKey(eventArgs.RulebaseName, eventArgs.RuleName, eventArgs.ExecutionPoint);
			_BreakIfBreakpointHit(executionPoint, eventArgs);
		}
		
		public System.Collections.Generic.IEnumerable<RuleExecutionEvent> ExecutionEvents
		{
			get
			{
                // The array is copied under the same lock used for appends, so callers enumerate a
                // snapshot that later events do not change.
                RuleExecutionEvent[] events;
				lock (_executionEvents)
				{
					events = new RuleExecutionEvent[_executionEvents.Count];
					_executionEvents.CopyTo(events);
				}
				return events;
			}
		}
		
		public void ClearExecutionEventLog()
		{
			// A new list is swapped in rather than clearing the old one, so snapshots returned
			// earlier are unaffected.
			_executionEvents = new System.Collections.Generic.List<RuleExecutionEvent>();
		}
		
		public IDebugRuleExecution Debugging
		{
			get {return this;}
		}
		
		public TraceLevel TraceLevel
		{
			get {return _ruleTracing.Level; }
			
			// Error maps to OnError, and Info or Verbose map to Always. Warning and Off leave
			// ServiceLevel unchanged. The static switch is updated last.
			set {
				if (value == TraceLevel.Error)
					this.ServiceLevel = RuntimeServiceLevel.OnError;
				else if (value == TraceLevel.Info || value == TraceLevel.Verbose)
					this.ServiceLevel = RuntimeServiceLevel.Always;
				_ruleTracing.Level = value;
			}
		}
		
		public string TraceFile
		{
			get {return _traceFile;}
			// Each set replaces this instance's listener with a TextWriterTraceListener on the
			// given path. A start line with the current time then goes to every registered Trace
			// listener.
			set {
				_traceFile = value;
				if (_traceListener != null)
				{
					Trace.Listeners.Remove(_traceListener);
					_traceListener = null;
				}
				
				_traceListener = new TextWriterTraceListener(_traceFile);
				Trace.Listeners.Add(_traceListener);
				
				string msg = string.Format("START Rule execution trace {0}", DateTime.Now);
				Trace.WriteLine(msg);
			}
		}
		
		public TraceListener TraceListener
		{
			get {return _traceListener;}
			// The previous listener is always removed from Trace.Listeners before the new one
			// takes its place.
			set
			{
				if (_traceListener != null)
				{
					Trace.Listeners.Remove(_traceListener);
					_traceListener = null;
				}
				
				_traceListener = value;
				// A null value only clears the listener; nothing is added.
				if (_traceListener != null)
					Trace.Listeners.Add(_traceListener);
				
				string msg = string.Format("START Rule execution trace {0}", DateTime.Now);
				Trace.WriteLine(msg);
			}
		}
		#endregion
		#region ILogging
		public void Log(string message)
		{
			_Log(message, null, LogEventTypes.OtherEvent, TraceLevel.Info);
		}
		
		public void Log(string message, object eventSource, LogEventTypes eventType)
		{
			_Log(message, eventSource, eventType, TraceLevel.Info);
		}
		
		public void LogAtTraceLevel(string message, TraceLevel traceLevel)
		{
			_Log(message, null, LogEventTypes.OtherEvent, traceLevel);
		}
		
		public void LogAtTraceLevel(string message, object eventSource, LogEventTypes eventType, System.Diagnostics.TraceLevel traceLevel)
		{
			_Log(message, eventSource, eventType, traceLevel);
		}
		
		public void Error(string message)
		{
			_Log(message, null, LogEventTypes.OtherEvent, TraceLevel.Error);
		}
		
		public void Error(string message, object eventSource, LogEventTypes eventType)
		{
			_Log(message, eventSource, eventType, TraceLevel.Error);
		}
		
		private void _Log(string message, object eventSource, LogEventTypes eventType, TraceLevel level)
		{
			// The message is filtered by level first. Trace output happens only when this instance
			// has a listener, but LogEvent is raised whenever the level passes, even with no
			// listener.
			if (! _AllowTracing(level))
				return;
			
			WriteIndent();
			if (TraceListener != null)
			{
				Trace.WriteLine(message);
				Trace.Flush();
			}
			LogEventArgs eventInfo = new LogEventArgs(eventSource, eventType, message, level);
			Fire_LogEvent(eventSource, eventInfo);
		}
		
		/// <summary>
		/// A message passes when its level is at or below the switch level. With the switch at
		/// Warning, Error and Warning pass and Info does not. At Off nothing passes.
		/// </summary>
		private bool _AllowTracing(TraceLevel level)
		{
			bool allow = false;
			switch (_ruleTracing.Level)
			{
				case TraceLevel.Info:
					if (level == TraceLevel.Error || level == TraceLevel.Warning || level == TraceLevel.Info) allow = true;
					break;
				case TraceLevel.Verbose:
					allow = true;
					break;
				case TraceLevel.Warning:
					if (level == TraceLevel.Error || level == TraceLevel.Warning) allow = true;
					break;
				case TraceLevel.Error:
					if (level == TraceLevel.Error) allow = true;
					break;
			}
			return allow;
		}
		
		private void Fire_LogEvent(object eventSource, LogEventArgs eventInfo)
		{
			if (_logEventHandler != null)
				_logEventHandler.Invoke(eventSource, eventInfo);
		}
		#endregion
		#region IDynamicRuntime
		/// <summary>
		/// Calls are forwarded to the registered dispatcher. Without one, the error is logged
		/// through LogUtility and an ApplicationException is thrown.
		/// </summary>
		public object EvaluateStatic(string method, object[] args)
		{
			object returnVal = null;
			if (_dispatch != null)
			{
				returnVal = _dispatch.EvaluateStatic(method, args);
			}
			else
			{
				string msg = string.Format("Unable to dispatch static method call {0}: No dispatcher registered with the runtime environment", method);
				LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
				
				throw new ApplicationException(msg);
			}
			return returnVal;
		}
		
		public object EvaluateDynamic(object target, string method, object[] args)
		{
			object returnVal = null;
			if (_dispatch != null)
			{
				returnVal = _dispatch.EvaluateDynamic(target, method, args);
			}
			else
			{
				string msg = string.Format("Unable to dispatch dynamic method call {0} on object {1}: No dispatcher registered with the runtime environment", method, target);
				LogUtility.Error(msg, target, LogEventTypes.OtherEvent);
				
				throw new ApplicationException(msg);
			}
			return returnVal;
		}
		
		public void RegisterDispatcher(IDynamicDispatch dispatcher)
		{
			// Only one dispatcher is held, so registering replaces any earlier one.
			_dispatch = dispatcher;
		}

		public void UnregisterDispatcher(IDynamicDispatch dispatcher)
		{
			// The field is cleared only when the same instance is passed. Unregistering a
			// dispatcher that was already replaced leaves the current one in place.
			if (_dispatch == dispatcher)
				_dispatch = null;
		}
		#endregion
		
		
		/// <summary>
		/// For example, ("Orders", "Discount", "Begin") gives "Orders@Discount@Begin".
		/// </summary>
		private string _GetExecutionPointKey(string rulebaseName, string ruleName, string executionPoint)
		{
			return string.Format("{0}@{1}@{2}", rulebaseName, ruleName, executionPoint);
		}
		
		/// <summary>
		/// This is the grouping key for _breakpointLookup, for example "Orders@Discount".
		/// </summary>
		private string _GetRuleKey(string rulebaseName, string ruleName)
		{
			return string.Format("{0}@{1}", rulebaseName, ruleName);
		}
		
		private event EventHandler<RuleDebugEvent> _debugEventHandler;
		
		public event EventHandler<RuleDebugEvent> DebugEvent
		{
			add {
				EventHandler<RuleDebugEvent> handler = this._debugEventHandler;
				EventHandler<RuleDebugEvent> comparand;
				do {
					comparand = handler;
					EventHandler<RuleDebugEvent> value2 = (EventHandler<RuleDebugEvent>)Delegate.Combine(comparand, value);
					handler = Interlocked.CompareExchange(ref this._debugEventHandler, value2, comparand);
				} while (handler != comparand);
			}
			remove {
				EventHandler<RuleDebugEvent> handler = this._debugEventHandler;
				EventHandler<RuleDebugEvent> comparand;
				do {
					comparand = handler;
					EventHandler<RuleDebugEvent> value2 = (EventHandler<RuleDebugEvent>)Delegate.Remove(comparand, value);
					handler = Interlocked.CompareExchange(ref this._debugEventHandler, value2, comparand);
				} while (handler != comparand);
			}
		}
		/// <summary>
		/// The lookup is null until the first breakpoint is set. After that, the ILookup indexer
		/// yields an empty sequence for a rule with no breakpoints.
		/// </summary>
		public IEnumerable<RuleExecutionPoint> GetRuleBreakPoints(string rulebaseName, string ruleName)
		{
			string ruleKey = _GetRuleKey(rulebaseName, ruleName);
			if (_breakpointLookup == null)
				return new RuleExecutionPoint[] {};
				
			return _breakpointLookup[ruleKey];
		}
		public string SetRuleBreakPoint(string rulebaseName, string ruleName, string breakPointId)
		{
			return SetRuleBreakPoint(rulebaseName, ruleName, breakPointId, "");
		}
		
		/// <summary>
		/// If the key already exists, the existing breakpoint and its description are kept. The
		/// same key is returned either way.
		/// </summary>
		public string SetRuleBreakPoint(string rulebaseName, string ruleName, string breakPointId, string description)
		{
			string executionPoint = _GetExecutionPointKey(rulebaseName, ruleName, breakPointId);
			
			if (! _breakPoints.ContainsKey(executionPoint))
			{
				RuleExecutionPoint breakpoint = new RuleExecutionPoint(rulebaseName, ruleName, breakPointId, description);
				_breakPoints.Add(executionPoint, breakpoint);
				_RefreshBreakpoints();
			}
			
			return executionPoint;
		}
		
		/// <summary>
		/// The tag is applied only when a new breakpoint is created. A duplicate call leaves the
		/// existing breakpoint's tag as it was.
		/// </summary>
		public string SetRuleBreakPoint(string rulebaseName, string ruleName, string breakPointId, string description, object tag)
		{
			string executionPoint = _GetExecutionPointKey(rulebaseName, ruleName, breakPointId);
			
			if (! _breakPoints.ContainsKey(executionPoint))
			{
				RuleExecutionPoint breakpoint = new RuleExecutionPoint(rulebaseName, ruleName, breakPointId, description) { Tag = tag };
				_breakPoints.Add(executionPoint, breakpoint);
				_RefreshBreakpoints();
			}
			
			return executionPoint;
		}
		
		private ILookup<string, RuleExecutionPoint> _breakpointLookup;
		/// <summary>
		/// The whole lookup is rebuilt after every add or remove so that GetRuleBreakPoints
		/// reflects the current table.
		/// </summary>
		private void _RefreshBreakpoints()
		{
			_breakpointLookup = _breakPoints.Values.ToLookup(b => _GetRuleKey(b.RulebaseName, b.RuleName), b => b);
		}
		
		/// <summary>
		/// The thread stops on a matching breakpoint, or at any point while _break is set by Break
		/// or ResumeNext. When stepping with no breakpoint at that point, a temporary
		/// RuleExecutionPoint is made whose id is the full key. The rule thread then waits on
		/// _debugEvent, and Breaked and Executing events are raised around the wait.
		/// </summary>
		private void _BreakIfBreakpointHit(string executionPoint, RuleExecutionEvent executionEvent)
		{
			if (_breakPoints.ContainsKey(executionPoint) || _break)
			{
				if (_breakPoints.ContainsKey(executionPoint))
					this.CurrentBreakPoint = _breakPoints[executionPoint];
				else
					this.CurrentBreakPoint = new RuleExecutionPoint(executionEvent.RulebaseName, executionEvent.RuleName, executionPoint, "");
				
				this.State = RuleExecutionState.Breaked;
				if (_debugEventHandler != null)
					_debugEventHandler.Invoke(this, new RuleDebugEvent(this.State, executionEvent));
				
				_debugEvent.WaitOne();
				this.CurrentBreakPoint = null;
				this.State = RuleExecutionState.Executing;
				if (_debugEventHandler != null)
					_debugEventHandler.Invoke(this, new RuleDebugEvent(this.State, executionEvent));
			}
		}

		public void RemoveRuleBreakPoint(string rulebaseName, string ruleName, string breakPointId)
		{
			string executionPoint = _GetExecutionPointKey(rulebaseName, ruleName, breakPointId);
			if (_breakPoints.ContainsKey(executionPoint))
			{
				_breakPoints.Remove(executionPoint);
				_RefreshBreakpoints();
			}
		}

		/// <summary>
		/// Clears the step flag and releases the waiting thread, so execution runs until the next
		/// real breakpoint.
		/// </summary>
		public void Resume()
		{
			_break = false;
			_debugEvent.Set();
		}

		/// <summary>
		/// Keeps _break set while releasing the thread, so execution stops again at the very next
		/// execution point.
		/// </summary>
		public void ResumeNext()
		{
			_break = true;
			_debugEvent.Set();
		}

		public void Break()
		{
			// The waiting thread is not released here; this only makes the next execution point
			// break.
			_break = true;
		}

		private bool _isDebugging = false;
		private bool _logExecutionEvents = false;
		private bool _break = false;
		
		/// <summary>
		/// This is non-null only while a rule thread is blocked in _BreakIfBreakpointHit.
		/// </summary>
		public RuleExecutionPoint CurrentBreakPoint {get; private set;}
		
		public RuleExecutionState State {get; set;}
	}
}
