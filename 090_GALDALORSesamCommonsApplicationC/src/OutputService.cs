/*
 * Collects text written to Console.Out and to Trace in an in-memory buffer, optionally copies it
 * to a log file, and announces each change with an OutputChangedMessage. The constructor installs
 * a trace listener and replaces the console writer with one over a private stream. Both route text
 * through AppendOutput or AppendOutputLine, which drop task-execution messages, trim the buffer
 * and append the text. They then publish an Added message and write to the log opened by
 * CreateLog. Closing a workspace clears the buffer. Console.SetOut replaces the writer, so the
 * instance created last receives console output.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.IO;

    public class OutputService : IOutputService
    {
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Not readonly because TruncateOutput assigns it; it is also the lock object guarding the
        /// buffer.
        /// </summary>
        private StringBuilder outputBuilder;

        /// <summary>
        /// Log writer opened by CreateLog; null means output stays only in memory.
        /// </summary>
        private StreamWriter stream;

        public OutputService(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            this.eventAggregator.Subscribe<WorkspaceChangedMessage>(this.HandleCurrentWorkspaceChanged);

            this.outputBuilder = new StringBuilder();

            var listener = new LocalTraceListener(this);
            // Trace.Listeners is process-wide, so Trace output from anywhere in the process
            // reaches this service.
            Trace.Listeners.Add(listener);

            var localStream = new LocalStream(this);
            // AutoFlush passes each console write on to LocalStream.Write at once instead of when
            // a buffer fills.
            var writer = new StreamWriter(localStream) { AutoFlush = true };
            Console.SetOut(writer);

            this.ActivateOutputView = true;
        }

        /// <summary>
        /// Copied into every OutputChangedMessage; it can only be set from outside and starts as
        /// true.
        /// </summary>
        public bool ActivateOutputView { private get; set; }

        public string Output
        {
            get
            {
                lock (this.outputBuilder)
                {
                    return this.outputBuilder.ToString();
                }
            }
        }

        public void Clear()
        {
            lock (this.outputBuilder)
            {
                this.outputBuilder.Clear();
            }

            this.PublishChangedMessage(OutputChangeType.Cleared);
        }

        public void CloseLog()
        {
            if (this.stream != null)
            {
                this.stream.Close();
                this.stream = null;
            }
        }

        /// <summary>
        /// Closes any earlier log and writes a header only when an entry assembly exists. It then
        /// turns on AutoFlush so each line reaches the file at once.
        /// </summary>
        public void CreateLog(string fileName)
        {
            this.CloseLog();

            var lisWriter = new LisWriter(fileName);
            var assembly = Assembly.GetEntryAssembly();
            if (assembly != null)
            {
                lisWriter.WriteSesamHeader(assembly, null);
            }

            lisWriter.AutoFlush = true;
            this.stream = lisWriter;
        }

        private void HandleCurrentWorkspaceChanged(WorkspaceChangedMessage msg)
        {
            if (msg.Action == WorkspaceChangeAction.Closed)
            {
                this.Clear();
            }
        }

        /// <summary>
        /// The buffer is trimmed before appending, so it can exceed the limit by one message until
        /// the next append. The change is published before the file write.
        /// </summary>
        private void AppendOutput(string message)
        {
            if (this.HideMessage(message))
            {
                return;
            }

            this.TruncateOutput();

            lock (this.outputBuilder)
            {
                this.outputBuilder.Append(message);
            }

            this.PublishChangedMessage(OutputChangeType.Added);

            if (this.stream != null)
            {
                this.stream.Write(message);
            }
        }

        private void AppendOutputLine(string message)
        {
            if (this.HideMessage(message))
            {
                return;
            }

            this.TruncateOutput();
            lock (this.outputBuilder)
            {
                this.outputBuilder.AppendLine(message);
            }
            this.PublishChangedMessage(OutputChangeType.Added);

            if (this.stream != null)
            {
                this.stream.WriteLine(message);
            }
        }

        /// <summary>
        /// Messages starting with this prefix reach neither the buffer nor the log file.
        /// </summary>
        private bool HideMessage(string message)
        {
            if (message.StartsWith("GALDALOR.BRIX.TaskExecution:"))
            {
                return true;
            }

            return false;
        }

        private void PublishChangedMessage(OutputChangeType type)
        {
            this.eventAggregator.Publish(new OutputChangedMessage(type, this.ActivateOutputView));
        }

        /// <summary>
        /// Above 100000 characters the oldest 50000 are dropped; at 100001 characters, 50001
        /// remain. The cut can fall in the middle of a line.
        /// </summary>
        private void TruncateOutput()
        {
            lock (this.outputBuilder)
            {
                if (this.outputBuilder.Length > 100000)
                {
                    // StringBuilder.Remove returns the same builder, so the lock object does not
                    // change.
                    this.outputBuilder = this.outputBuilder.Remove(0, 50000);
                }
            }
        }

        /// <summary>
        /// Write-only, non-seekable stream that serves as the console writer's target; every other
        /// member is unsupported.
        /// </summary>
        private class LocalStream : Stream
        {
            private readonly OutputService outputService;

            public LocalStream(OutputService outputService)
            {
                this.outputService = outputService;
            }

            public override bool CanRead
            {
                get
                {
                    return false;
                }
            }

            public override bool CanSeek
            {
                get
                {
                    return false;
                }
            }

            public override bool CanWrite
            {
                get
                {
                    return true;
                }
            }

            public override long Length
            {
                get
                {
                    throw new NotSupportedException();
                }
            }

            public override long Position
            {
                get
                {
                    throw new NotSupportedException();
                }

                set
                {
                    throw new NotSupportedException();
                }
            }

            public override void Flush()
            {
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                throw new NotSupportedException();
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                throw new NotSupportedException();
            }

            public override void SetLength(long value)
            {
                throw new NotSupportedException();
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                // StreamWriter encodes as UTF-8 by default, which matches this decoding of the
                // bytes back to text.
                string message = Encoding.UTF8.GetString(buffer, offset, count);
                this.outputService.AppendOutput(message);
            }
        }

        /// <summary>
        /// The base TraceEvent formats the event through these Write and WriteLine overrides, so
        /// the text is added first. Error events then also publish an Error message.
        /// </summary>
        private class LocalTraceListener : TraceListener
        {
            private readonly OutputService outputService;

            public LocalTraceListener(OutputService outputService)
            {
                this.outputService = outputService;
            }

            public override void Write(string message)
            {
                this.outputService.AppendOutput(message);
            }

            public override void WriteLine(string message)
            {
                this.outputService.AppendOutputLine(message);
            }

            public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
            {
                base.TraceEvent(eventCache, source, eventType, id, message);
                if (eventType == TraceEventType.Error)
                {
                    this.outputService.PublishChangedMessage(OutputChangeType.Error);
                }
            }
        }
    }
}
