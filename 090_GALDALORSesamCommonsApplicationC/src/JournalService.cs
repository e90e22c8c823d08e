/*
 * Keeps a journal of commands in memory and, while a journal file is open, also writes each
 * appended command to that file. CreateJournal closes any previous file, clears the in-memory text
 * and opens the new file. It then copies in the contents of an optional main journal file and
 * writes a start header. Append, Remove and Clear change the text and publish a
 * JournalChangedMessage so subscribers can reread Journal. SyncContentToMainJournal copies the
 * temporary file over the main file between an end header and a new start header, and CloseJournal
 * deletes the temporary file. BeginSuspend and EndSuspend move a counter, and Append ignores
 * commands while that counter is above zero.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.IO;

    public class JournalService : IJournalService
    {
        /// <summary>
        /// Version and product name are read once and go into every start and end header line.
        /// </summary>
        private readonly string version;

        private readonly string productName;

        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// In-memory copy of the journal; it is also the lock object for every read and change of
        /// that text.
        /// </summary>
        private readonly StringBuilder journalBuilder;

        /// <summary>
        /// Writer for the file at currentJournalPath; null while no journal file is open, and then
        /// commands go only to journalBuilder.
        /// </summary>
        private StreamWriter stream;

        /// <summary>
        /// Nesting count changed with Interlocked by BeginSuspend and EndSuspend; Append drops
        /// commands while it is positive.
        /// </summary>
        private int suspensionCounter;

        private string currentJournalPath;

        /// <summary>
        /// Optional file that seeds a new journal and receives SyncContentToMainJournal copies; a
        /// null or blank value turns syncing off.
        /// </summary>
        private string mainJournalPath;

        public JournalService(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            // Closing a workspace clears the in-memory journal through
            // HandleCurrentWorkspaceChanged.
            this.eventAggregator.Subscribe<WorkspaceChangedMessage>(this.HandleCurrentWorkspaceChanged);
            this.journalBuilder = new StringBuilder();
            // GetEntryAssembly can return null in some hosted processes, so this library's
            // assembly is used instead.
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            this.version = assembly.GetSesamVersionString();
            this.productName = assembly.GetProductName();
        }

        public bool IsSuspended
        {
            get 
            {
                return this.suspensionCounter > 0;
            }
        }

        public string Journal
        {
            get
            {
                lock (this.journalBuilder)
                {
                    return this.journalBuilder.ToString();
                }
            }
        }

        /// <summary>
        /// Null, empty or whitespace-only commands, and every command while suspended, are dropped
        /// without a message. Otherwise the command becomes one line in memory and in the open
        /// file, and a change is published.
        /// </summary>
        public void Append(string command)
        {
            if(this.IsSuspended)
            {
                return;
            }

            if(string.IsNullOrWhiteSpace(command))
            {
                return;
            }

            lock (this.journalBuilder)
            {
                this.journalBuilder.AppendLine(command);    
            }

            if (this.stream != null)
            {
                this.stream.WriteLine(command);
            }

            this.PublishChangedMessage();
        }

        /// <summary>
        /// Deletes the last occurrence of the command together with one newline's length of
        /// characters. For example, with text "a\r\nb\r\n" and command "b", the index is 3 and
        /// three characters are removed, leaving "a\r\n". An open file is rewritten to match. If
        /// the command is not found, nothing changes and nothing is published. Unlike Append,
        /// Remove also acts while suspended.
        /// </summary>
        public void Remove(string command)
        {
            if (string.IsNullOrWhiteSpace(command))
            {
                return;
            }
            
            int index;

            lock (this.journalBuilder)
            {
                index = this.journalBuilder.ToString().LastIndexOf(command, StringComparison.Ordinal);
                if(index >= 0)
                {
                    this.journalBuilder.Remove(index, (command + Environment.NewLine).Length);
                    if (this.stream != null)
                    {
                        // Truncating and rewinding the base stream before writing replaces the
                        // file's content with the remaining text instead of appending it.
                        this.stream.BaseStream.SetLength(0);
                        this.stream.BaseStream.Position = 0;
                        this.stream.Write(this.journalBuilder);
                    }
                    this.PublishChangedMessage();
                }
            }
        }

        /// <summary>
        /// Suspensions nest: two BeginSuspend calls need two EndSuspend calls before Append records
        /// again.
        /// </summary>
        public void BeginSuspend()
        {
            Interlocked.Add(ref this.suspensionCounter, 1);
        }

        /// <summary>
        /// Only the in-memory text is emptied; an open journal file keeps its contents.
        /// </summary>
        public void Clear()
        {
            lock (this.journalBuilder)
            {
                this.journalBuilder.Clear();
            }

            this.eventAggregator.Publish(new JournalChangedMessage());
        }

        /// <summary>
        /// Closes the writer and deletes the temporary file; a failed delete is logged, not thrown.
        /// The stored paths are reset only when the file existed.
        /// </summary>
        public void CloseJournal()
        {
            if (this.stream != null)
            {
                this.stream.Close();
                this.stream = null;
            }

            if (!File.Exists(this.currentJournalPath))
            {
                return;
            }
            
            try
            {
                File.Delete(this.currentJournalPath);
            }
            catch (Exception ex)
            {
                EventLogFacade.WriteException(ex);
            }

            this.currentJournalPath = string.Empty;
            this.mainJournalPath = string.Empty;
        }

        public void CreateJournal(string fileName, string mainFileName = null)
        {
            // The previous journal is closed first, and the builder is cleared before the main
            // file's text is appended. The new journal therefore holds exactly the main file's
            // contents followed by a start header.
            this.CloseJournal();

            lock (this.journalBuilder)
            {
                this.journalBuilder.Clear();
            }

            this.PublishChangedMessage();

            // Without append mode an existing file is overwritten. AutoFlush sends each write to
            // the file at once.
            this.stream = new StreamWriter(fileName) { AutoFlush = true };
            this.currentJournalPath = fileName;
            this.mainJournalPath = mainFileName;

            if (this.mainJournalPath != null && File.Exists(this.mainJournalPath))
            {
                this.Append(File.ReadAllText(this.mainJournalPath));
            }

            // The format ends with a newline and Append adds another, so a blank line follows each
            // header.
            this.Append(
                string.Format(
                    "// {0} {1} started {2} {3}",
                    this.productName,
                    this.version,
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    Environment.NewLine));
        }

        public void EndSuspend()
        {
            Interlocked.Add(ref this.suspensionCounter, -1);
        }

        /// <summary>
        /// Does nothing unless a main path is set and the temporary file exists. It writes an end
        /// header and closes the writer, then copies the temporary file's text over the main file.
        /// It reopens and refills the temporary file and adds a start header, so both files hold
        /// the same history and journaling continues.
        /// </summary>
        public void SyncContentToMainJournal()
        {
            if (string.IsNullOrWhiteSpace(this.mainJournalPath) || !File.Exists(this.currentJournalPath))
            {
                return;
            }

            try
            {
                this.Append(
                    string.Format(
                        "// {0} {1} ended {2} {3}",
                        this.productName,
                        this.version,
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        Environment.NewLine));

                // Closing first releases the writer's handle so the file can be read in full.
                this.stream.Close();
                this.stream = null;

                var tempJournal = File.ReadAllText(this.currentJournalPath);

                File.WriteAllText(this.mainJournalPath, tempJournal);

                // Opening without append truncates the file, so the copied text is written back
                // once, not doubled.
                this.stream = new StreamWriter(this.currentJournalPath) { AutoFlush = true };
                this.stream.WriteLine(tempJournal);

                this.Append(
                    string.Format(
                        "// {0} {1} started {2} {3}",
                        this.productName,
                        this.version,
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        Environment.NewLine));
            }
            catch (Exception ex)
            {
                // Errors are logged. If one occurs after Close, the temporary file is reopened for
                // appending so later Append calls keep recording.
                EventLogFacade.WriteException(ex);
                // The writer is null only when the failure came after Close and before a new
                // writer was assigned.
                if (this.stream == null)
                {
                    try
                    {
                        this.stream = new StreamWriter(this.currentJournalPath, true) { AutoFlush = true };
                    }
                    catch (Exception reopenEx)
                    {
                        EventLogFacade.WriteException(reopenEx);
                    }
                }
            }
        }

        private void HandleCurrentWorkspaceChanged(WorkspaceChangedMessage msg)
        {
            if(msg.Action == WorkspaceChangeAction.Closed)
            {
                this.Clear();
            }
        }

        private void PublishChangedMessage()
        {
            this.eventAggregator.Publish(new JournalChangedMessage());
        }
    }
}
