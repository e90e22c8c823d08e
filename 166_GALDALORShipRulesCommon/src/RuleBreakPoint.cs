/*
 * Holds three debugging and run-support types for rule execution. RuleBreakPoint matches a
 * rule-event path against the current event stack. RevisionTaskListSerializer saves and reloads a
 * map from revision number to task names as XML. RuleServiceClientCallbacks is a remotable object
 * whose notify methods pull context, rule data, profiler, test and message snapshots from its
 * RuleServiceClient before raising the matching delegate, so RuleServiceClient must be set before
 * any notify method is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GALDALOR.ShipRules.Common
{
    [System.Serializable]
    public class RuleBreakPoint
    {
        public string Rulebase { get; set; }
        public string RuleName { get; set; }
        public List<RuleEventReference> Path { get; set; }

        /// <summary>
        /// Matches only when the path and the stack have the same length and every position agrees
        /// on rule base name and rule name. Rulebase and RuleName on the break point itself are not
        /// compared.
        /// </summary>
        public bool IsEqualPath(Stack<RuleEventReference> eventStack)
        {
            if (Path.Count < eventStack.Count)
            {
                return false;
            }
            
            if (Path.Count != eventStack.Count)
            {
                return false;
            }

            for (var index = 0; index < eventStack.Count; index++)
            {
                // Stack enumeration starts at the top, so index 0 is the most recently pushed
                // event and must match Path[0].
                var eventReference = eventStack.ElementAt(index);
                var pathElement = Path.ElementAt(index);
                if (eventReference.RuleBaseName != pathElement.RuleBaseName ||
                    eventReference.RuleName != pathElement.RuleName)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// One serializable entry: a revision key and its task names.
    /// </summary>
    public class RevisionXmlEntry
    {
        public int Key { get; set; }
        public List<string> TaskNameList { get; set; }
    }

    public class RevisionTaskListSerializer
    {
        public List<RevisionXmlEntry> ListRevisionTaskEntries { get; set; }

        public RevisionTaskListSerializer()
        {
            ListRevisionTaskEntries = new List<RevisionXmlEntry>();
        }
        /// <summary>
        /// XmlSerializer cannot write a Dictionary, so each pair is copied into a list entry first.
        /// File.Create overwrites any existing file.
        /// </summary>
        public static void SaveDictionaryToFile(string fileNamePath, Dictionary<int, List<string>> dictionary)
        {
            var revisionTaskListSerializer = new RevisionTaskListSerializer();
            foreach (var entry in dictionary)
            {
                var xmlEntry = new RevisionXmlEntry() { Key = entry.Key, TaskNameList = entry.Value};
                revisionTaskListSerializer.ListRevisionTaskEntries.Add(xmlEntry);
            }

            using (var fileStream = File.Create(fileNamePath))
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(RevisionTaskListSerializer));
                serializer.Serialize(fileStream, revisionTaskListSerializer);
            }
        }

        /// <summary>
        /// Adds to the caller's dictionary only the keys it lacks, so entries already in the
        /// dictionary win over the file. A failure opening the file propagates. A deserialization
        /// failure is caught and null is returned.
        /// </summary>
        public static RevisionTaskListSerializer OpenAndAppend(string fileNamePath, Dictionary<int, List<string>> dictionary)
        {
            RevisionTaskListSerializer deserializedRevisionList = null;
            using (var fileStream = File.OpenRead(fileNamePath))
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(RevisionTaskListSerializer));
                try
                {
                    deserializedRevisionList = ((RevisionTaskListSerializer) serializer.Deserialize(fileStream));
                    foreach (var entry in deserializedRevisionList.ListRevisionTaskEntries)
                    {
                        if (!dictionary.Keys.Contains(entry.Key))
                        {
                            dictionary.Add(entry.Key, entry.TaskNameList);
                        }
                    }
                }
                catch (Exception)
                { 
                    
                }

            }
            return deserializedRevisionList;
        }
    }

    [System.Serializable]
    public class RuleServiceClientCallbacks : MarshalByRefObject
    {
        private RuleServiceClient _ruleServiceClient;
        private List<TestResult> _testResults;

        /// <summary>
        /// Start as empty references, so ContextCopy and ProfilerResults are non-null before the
        /// first notification.
        /// </summary>
        private DataObjectReference _contextCopy = new DataObjectReference();
        private DataObjectReference _profilerResults = new DataObjectReference();

        private List<GALDALOR.Common.Message> _messages;

        /// <summary>
        /// The time strings stay empty until NotifyJobCompleted formats them.
        /// </summary>
        private string _totalTimeString = "";
        private string _taskTimeString = "";
        private string _wasteTimeString = "";

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags= System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        public override object InitializeLifetimeService()
        {
            // null means infinite lifetime.
            return null;
        }

        public RuleServiceClient RuleServiceClient
        { 
            get { return _ruleServiceClient; }
            set { _ruleServiceClient = value; }
        }

        public DataObjectReference ContextCopy
        {
            get {return _contextCopy;}
            set { _contextCopy = value; }
        }

        public DataObjectReference ProfilerResults
        {
            get { return _profilerResults; }
            set { _profilerResults = value; }
        }
        public string ProfilerTotalTimeString
        {
            get { return _totalTimeString; }
            set { _totalTimeString = value; }
        }

        public string ProfilerTaskTimeString
        {
            get { return _taskTimeString; }
            set { _taskTimeString = value; }
        }

        public string ProfilerWasteTimeString
        {
            get { return _wasteTimeString; }
            set { _wasteTimeString = value; }
        }

        public Guid JobId { get; set; }

        public List<TestResult> TestResults
        {
            get { return _testResults; }
            set { _testResults = value; }
        }


        public List<GALDALOR.Common.Message> Messages
        {
            get { return _messages; }
            set { _messages = value; }
        }



        #region Debug Break

        public void NotifyDebugBreak(object sender, TaskReference taskReference, RuleEventReference breakPoint)
        {
            // The service's context copy is copied again, and rule data, when present, is attached
            // as a child so handlers see both in one tree. The snapshot is taken before the
            // delegate fires, so handlers read the current state.
            DataObjectReference context = _ruleServiceClient.GetContextCopy();
            ContextCopy = DataObjectReference.Copy(context);
            
            DataObjectReference ruleData = _ruleServiceClient.GetRuleDataCopy();
            if (ruleData != null)
            {
                ContextCopy.Children.Add(DataObjectReference.Copy(ruleData));
            }
            
            if(DebugBreak != null)
            {
                DebugBreak(sender, taskReference, breakPoint);
            }
        }

        public delegate void DebugBreakEventHandler(object sender, TaskReference taskRef, RuleEventReference breakPoint);
        public DebugBreakEventHandler DebugBreak;

        #endregion Debug Break



        #region Next Executed

        public void NotifyNextExecuted(object sender, TaskReference taskReference, RuleEventReference breakEvent)
        {
            // Same snapshot sequence as NotifyDebugBreak, followed by the NextExecuted delegate.
            DataObjectReference context = _ruleServiceClient.GetContextCopy();
            ContextCopy = DataObjectReference.Copy(context);
            
            DataObjectReference ruleData = _ruleServiceClient.GetRuleDataCopy();
            if (ruleData != null)
            {
                ContextCopy.Children.Add(DataObjectReference.Copy(ruleData));
            }
            
            if(NextExecuted != null)
            {
                NextExecuted(sender, taskReference, breakEvent);
            }
        }

        public delegate void NextExecutedEventHandler(object sender, TaskReference taskRef, RuleEventReference breakPoint);
        public NextExecutedEventHandler NextExecuted;

        #endregion Next Executed



        #region Run Type

        public delegate void JobCompletedEventHandler(object sender, Guid jobId);
        public JobCompletedEventHandler JobCompleted;

        /// <summary>
        /// Forwards only the event's job id and keeps the caller's sender; unlike
        /// NotifyJobCompleted it takes no snapshots.
        /// </summary>
        public void NotifyJobCompletedOld(object sender, GALDALOR.BRIX.TaskExecution.TaskExecutionEvent e)
        {
            if(JobCompleted != null)
            {
                JobCompleted(sender, e.JobId);
            }
        }
        public void NotifyJobCompleted()
        {
            Console.WriteLine(JobId.ToString());
            
            DataObjectReference context = _ruleServiceClient.GetContextCopy();
            ContextCopy = DataObjectReference.Copy(context);

            TimeSpan totalElapsedTime = TimeSpan.Zero;
            TimeSpan totalTaskTime = TimeSpan.Zero;
            TimeSpan totalWasteTime = TimeSpan.Zero;
            // The profiler fills the three spans through ref arguments.
            DataObjectReference profilerResults = _ruleServiceClient.ProfilerGetResult(ref totalElapsedTime, ref totalTaskTime, ref totalWasteTime);
            ProfilerResults = DataObjectReference.Copy(profilerResults);
            
            // Each span is shown as hours, minutes and seconds in two digits; for example, 1 h 2
            // min 3 s becomes 01:02:03. Days are not shown.
            _taskTimeString = "Time in tasks: " + totalTaskTime.Hours.ToString("D2") + ":" +  totalTaskTime.Minutes.ToString("D2") + ":" + totalTaskTime.Seconds.ToString("D2");  
            // Overhead is recomputed as elapsed minus task time, replacing the profiler's value;
            // for example, 00:10:00 minus 00:07:30 gives 00:02:30.
            totalWasteTime = totalElapsedTime - totalTaskTime;
            _wasteTimeString = "Overhead time: " + totalWasteTime.Hours.ToString("D2") + ":" +  totalWasteTime.Minutes.ToString("D2") + ":" + totalWasteTime.Seconds.ToString("D2");  
            _totalTimeString = "Ellapsed time: " + totalElapsedTime.Hours.ToString("D2") + ":" +  totalElapsedTime.Minutes.ToString("D2") + ":" + totalElapsedTime.Seconds.ToString("D2");  


            // Test results and messages are fetched before JobCompleted fires, so handlers can
            // call TestResultsOK and read Messages.
            CopyTestResults();
            CopyMessages();
            
            if(JobCompleted != null)
            {
                JobCompleted(this, JobId);
            }
        }
        #endregion Run Type

        public void CopyContext()
        {
            DataObjectReference context = _ruleServiceClient.GetContextCopy();
            ContextCopy = DataObjectReference.Copy(context);
        }

        private void CopyTestResults()
        {
            _testResults = _ruleServiceClient.TestGetResults();
        }

        private void CopyMessages()
        {
            _messages = _ruleServiceClient.GetMessages();
        }

        /// <summary>
        /// Refreshes ContextCopy after deleting so the snapshot no longer shows the variable.
        /// </summary>
        public void DeleteVariable(string varname)
        {
            this.RuleServiceClient.DeleteVariable(varname);
            this.CopyContext();
        }

        /// <summary>
        /// Needs TestResults set, for example by NotifyJobCompleted. Entries containing
        /// "WriteLine:" are printed output, not tests, and never affect the result. An empty list
        /// returns true.
        /// </summary>
        public bool TestResultsOK()
        {
            var resultsOk = true;

            foreach(TestResult result in _testResults)
            {
                if (result.Test.Contains("WriteLine:"))
                {
                    // Removes the first 10 characters, the length of "WriteLine:".
                    Console.WriteLine("Test: " + result.Test.Substring(10));
                }
                else if  (!result.Result)
                {
                    resultsOk = false;
                    Console.WriteLine("Test: " + result.Test + " Failed");
                }
                else
                {
                    Console.WriteLine("Test: " + result.Test + " OK");
                }
            }
            return resultsOk;
        }
    }

}
