/*
 * Runs syntax coloring and syntax checking of an editor document on a separate thread. SetDocument
 * snapshots the caller's FlowDocument as XAML; about once a second the worker loads a pending
 * snapshot into its own FlowDocument, colors known words through a RuleSyntaxProvider, parses the
 * text as JavaScript or validates it as a rule script, and saves the result as XAML for
 * GetDocument. Timestamps shared under _lockObject decide whether a snapshot is pending and
 * whether a finished pass may publish. Namespaces, bound variables and the completion helper reach
 * the provider through this class.
 */
using GALDALOR.BRIX.Rules;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Timers;
using System.IO;
using System.Threading;
using System.Linq;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class ScriptSyntaxWorker : IDisposable
    {
        /// <summary>
        /// Guards the streams, timestamps and caret position exchanged between callers and the
        /// worker thread.
        /// </summary>
        object _lockObject = new object();
        EnumRuleScriptingMode _scriptingMode = EnumRuleScriptingMode.RuleScript;

        /// <summary>
        /// _timeSet marks the last SetDocument, _timeFinish the last published result or
        /// SetCaretPos; a pass runs only while _timeSet is later than _timeFinish.
        /// </summary>
        private DateTime _timeSet = DateTime.UtcNow;
        private DateTime _timeFinish = DateTime.UtcNow;
        private int _caretPos = -1;
        /// <summary>
        /// Documents cross threads as XAML in memory streams because a FlowDocument belongs to the
        /// thread that created it; _xamlFileSet carries input to the worker and _xamlFileGet
        /// carries the colored result back.
        /// </summary>
        private MemoryStream _xamlFileSet;
        private MemoryStream _xamlFileGet;
        private Thread _worker;
        private bool _exit;
        private FlowDocument _flowDocument;
        /// <summary>
        /// Caret correction that GetDocument adds to make up for positions shifted by reformatting;
        /// set by UpdateTextColoring.
        /// </summary>
        int _caretAddPos;
        RuleSyntaxProvider _syntaxProvider = new RuleSyntaxProvider();

        /// <summary>
        /// Words found by CheckWordsInRun during one pass; Format colors them and empties the list.
        /// </summary>
        List<Tag> m_tags = new List<Tag>();

        public ScriptSyntaxWorker()
        {
            StartThread();
        }

        private void StartThread()
        {
            var t1 = new ThreadStart(DoWork);
            _worker = new Thread(t1);
            _worker.Start();
        }


        GALDALOR.BRIX.Rules.RulebaseManager _manager;
        GALDALOR.BRIX.Rules.Rulebase _rulebase;
        Rule _tempRule;

        public void SetScriptingMode(EnumRuleScriptingMode scriptingMode, RuleNode ruleNode)
        {
            lock (_lockObject)
            {
                _scriptingMode = scriptingMode;
                if (scriptingMode == EnumRuleScriptingMode.RuleScript && ruleNode != null)
                {
                    _manager = new GALDALOR.BRIX.Rules.RulebaseManager();
                    // The scratch rulebase lives in a new temporary file and holds one copy of the
                    // node's rule, made from its name, consequent name and description;
                    // CheckRuleScript edits and validates this copy rather than the node's rule.
                    // Each call in RuleScript mode with a node builds a fresh rulebase.
                    _rulebase = _manager.CreateRulebase(Path.GetTempFileName(), ExpressionType.Csharp);
                    _tempRule = Rulebase.CreateRule((ruleNode.Rule).Name, (ruleNode.Rule).Consequent.Name, (ruleNode.Rule).Description, true);
                    _rulebase.AddRule(_tempRule);
                }
            }
        }

        string _message;

        public void SetDocument(FlowDocument document, int caretPos)
        {
            lock (_lockObject)
            {
                // Saving to XAML here, on the caller's thread, copies the content before the
                // worker reads it; stamping _timeSet marks the snapshot as pending.
                _caretPos = caretPos;
                _xamlFileSet = new MemoryStream();
                TextRange al = new TextRange(document.ContentStart, document.ContentEnd);
                al.Save(_xamlFileSet, DataFormats.Xaml);
                _xamlFileSet.Position = 0;
                _timeSet = DateTime.UtcNow;
            }
        }


        public void SetCaretPos(int caretPos)
        {
            lock (_lockObject)
            {
                _caretPos = caretPos;
                // A caret move also stamps _timeFinish, which cancels a pending snapshot and keeps
                // an unfinished pass from publishing until SetDocument is called again.
                _timeFinish = DateTime.UtcNow;
            }
        }

        public FlowDocument GetDocument(out string message, out int caretPos)
        {
            lock (_lockObject)
            {
                // Reads the last result saved by DoWork; the caret returned is the last one set
                // plus the correction from the latest coloring pass, e.g. 10 + 2 = 12.
                caretPos = _caretPos + _caretAddPos;
                message = _message;
                FlowDocument doc = new FlowDocument();
                TextRange al = new TextRange(doc.ContentStart, doc.ContentEnd);
                al.Load(_xamlFileGet, DataFormats.Xaml);
                return doc;
            }
        }

        public void BindVariable(string name, object variable)
        {
            lock (_lockObject)
            {
                _syntaxProvider.Context.BindVariable(name, variable);
            }
        }

        public void AddNameSpace(string nameSpace)
        {
            lock (_lockObject)
            {
                _syntaxProvider.UsingNamespaces.Add(nameSpace);
            }
        }

        public void CreateHelper()
        {
            lock (_lockObject)
            {
                _syntaxProvider.CreateHelper();
            }

        }

        public void DoWork()
        {
            // Loops until Dispose sets _exit; an exception in a pass is swallowed, and because
            // _timeFinish was not updated, the pending snapshot is picked up again on a later
            // loop.
            while (!_exit)
            {
                try
                {
                    Thread.Sleep(1000);

                    var now = DateTime.UtcNow;

                    bool fillGet = false;

                    lock (_lockObject)
                    {
                        // A snapshot is taken up only when it is newer than the last published
                        // result or caret move.
                        if ((now - _timeSet).TotalSeconds > 0 && _timeSet > _timeFinish)
                        {
                            _flowDocument = new FlowDocument();
                            TextRange al = new TextRange(_flowDocument.ContentStart, _flowDocument.ContentEnd);
                            al.Load(_xamlFileSet, DataFormats.Xaml);
                            fillGet = true;
                        }
                    }

                    if (fillGet)
                    {
                        // Coloring and checking run outside the lock on the worker's own document,
                        // so callers are not blocked while a pass runs.
                        UpdateTextColoring();
                        if (_scriptingMode == EnumRuleScriptingMode.Javascript)
                        {
                            CheckJavaSyntax();
                        }
                        else if (_scriptingMode == EnumRuleScriptingMode.RuleScript)
                        {
                            CheckRuleScript();
                        }
                        Thread.Sleep(100);

                        lock (_lockObject)
                        {
                            // Publishes only if no SetDocument or SetCaretPos came in during the
                            // pass: a newer _timeSet would not be earlier than now, and a newer
                            // _timeFinish would not be earlier than _timeSet. Otherwise the result
                            // is dropped, and after a newer SetDocument the next loop processes
                            // the newer snapshot.
                            if (_timeSet < now && _timeSet > _timeFinish)
                            {
                                _xamlFileGet = new MemoryStream();
                                TextRange al = new TextRange(_flowDocument.ContentStart, _flowDocument.ContentEnd);
                                al.Save(_xamlFileGet, DataFormats.Xaml);
                                _xamlFileGet.Position = 0;
                                _timeFinish = DateTime.UtcNow;
                            }
                        }
                        Thread.Sleep(100);
                        lock (_lockObject)
                        {
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private void CheckJavaSyntax()
        {
            try
            {
                // Cleared first so that a successful parse leaves an empty message.
                _message = "";
                TextRange textRange = new TextRange(_flowDocument.ContentStart, _flowDocument.ContentEnd);

                string[] namespaces = new string[] { "Scripting", "GALDALOR.ShipRules.RuleDiagram.Controls" };
                Type[] types = new Type[] 
                { };
                object[] objects = new object[] 
                    { new RuleGlobalObject()
                    };

                IExpression ex = new JavaScriptExpression(namespaces, null, objects);
                // Trailing line breaks and spaces are trimmed, and empty text is not parsed, so a
                // blank document produces no error message.
                string s = textRange.Text.TrimEnd("\n\r ".ToCharArray());

                if (s.Length > 0)
                    ex.Parse(s);

                var context = new GALDALOR.BRIX.Rules.Expressions.Context();
            }
            catch (Exception ex)
            {
                _message = ex.Message;
                Console.WriteLine(ex.Message);
                if (ex.InnerException != null)
                    Console.WriteLine(" (" + ex.InnerException.Message + ")");
            }
        }

        /// <summary>
        /// Parses and evaluates a script in a fresh context with the same namespaces and global
        /// object as CheckJavaSyntax. variableName gets the first key enumerated from the context's
        /// variables after evaluation, or stays empty; on any exception the result is null, message
        /// holds the exception text and variableName is empty.
        /// </summary>
        public static object GetRuleClass(string script, out string variableName, out string message)
        {
            try
            {
                message = "";
                variableName = "";

                string[] namespaces = new string[] { "Scripting", "GALDALOR.ShipRules.RuleDiagram.Controls" };
                Type[] types = new Type[]
                { };
                object[] objects = new object[]
                    { new RuleGlobalObject()
                    };

                IExpression ex = new JavaScriptExpression(namespaces, null, objects);

                ex.Parse(script);

                var context = new GALDALOR.BRIX.Rules.Expressions.Context();

                var obj = ex.Evaluate(context);

                if (context.Variables.Keys.Count > 0)
                    variableName = context.Variables.Keys.ElementAt<string>(0);

                return obj;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                variableName = "";
                Console.WriteLine(ex.Message);
                if (ex.InnerException != null)
                    Console.WriteLine(" (" + ex.InnerException.Message + ")");
            }
            return null;
        }

        private void CheckRuleScript()
        {
            try
            {
                _message = "";
                TextRange textRange = new TextRange(_flowDocument.ContentStart, _flowDocument.ContentEnd);
                // The whole document text replaces the copy's rule text before validation; any
                // exception from editing or validating, including the one raised when
                // SetScriptingMode never created _rulebase and _tempRule, becomes _message.
                _rulebase.EditRule(_tempRule.RuleName, textRange.Text);
                _tempRule.Validate();
            }
            catch (Exception ex)
            {
                _message = ex.Message;
                Console.WriteLine(ex.Message);
                if (ex.InnerException != null)
                    Console.WriteLine(" (" + ex.InnerException.Message + ")");
            }
        }

        public delegate void ScriptSyntax_DocumentReady();
        public ScriptSyntax_DocumentReady DocumentReady;

        /// <summary>
        /// Invokes the handler, if one is set, on the calling thread.
        /// </summary>
        public void NotifyDocumentReady()
        {
            if (DocumentReady != null)
            {
                DocumentReady();
            }
        }

        private void UpdateTextColoring()
        {
            // _caretPos is an offset from the document start; if it lies past the end, this pass
            // does no coloring at all.
            TextPointer curPos = _flowDocument.ContentStart.GetPositionAtOffset(_caretPos);
            if (curPos == null)
                return;

            var t = curPos.GetPointerContext(LogicalDirection.Backward);
            int ixOffsetBegin = -1;
            if (curPos.Parent is System.Windows.Documents.Run)
            {
                // Remembers the caret's offset inside its Run before formatting, so the shift
                // caused by formatting can be measured afterwards.
                ixOffsetBegin = ((System.Windows.Documents.Run)curPos.Parent).ContentStart.GetOffsetToPosition(curPos);
            }
            TextRange textRange = new TextRange(_flowDocument.ContentStart, _flowDocument.ContentEnd);
            // Removing all formatting first lets words that no longer match lose their old color.
            textRange.ClearAllProperties();

            TextPointer point = _flowDocument.ContentStart;

            // Steps from one context position to the next; each position preceded by text inside a
            // Run hands that Run to the tokenizer.
            while (point.CompareTo(_flowDocument.ContentEnd) < 0)
            {
                if (point.GetPointerContext(LogicalDirection.Backward) == TextPointerContext.Text && point.Parent is Run)
                    CheckWordsInRun((Run)point.Parent);

                point = point.GetNextContextPosition(LogicalDirection.Forward);
            }

            Format();

            TextPointer newPos = _flowDocument.ContentStart.GetPositionAtOffset(_caretPos);
            t = curPos.GetPointerContext(LogicalDirection.Backward);
            if (newPos.Parent is System.Windows.Documents.Run)
            {
                // Measures the old caret pointer from the start of the Run now found at the same
                // offset: a smaller value than before gives +2, a larger one -2, an equal one 0.
                // If that position is not inside a Run, the previous correction stays.
                int ixOffsetEnd = ((System.Windows.Documents.Run)newPos.Parent).ContentStart.GetOffsetToPosition(curPos);
                if (ixOffsetEnd < ixOffsetBegin)
                    _caretAddPos = +2;
                else if (ixOffsetEnd > ixOffsetBegin)
                    _caretAddPos = -2;
                else
                    _caretAddPos = 0;
            }
        }

        /// <summary>
        /// Splits a Run's text at whitespace and the provider's special characters and records each
        /// word the provider knows as a Tag with text pointers. E.g. "int x;" yields "int" at 0..2
        /// and "x" at 4; the empty remainder after ';' is rejected.
        /// </summary>
        private void CheckWordsInRun(Run run)
        {
            string s = run.Text;

            if (s == null || s.Length <= 0)
                return;

            EnumTagType enumTagType;

            int iBegin = 0;
            int iEnd = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (Char.IsWhiteSpace(s[i]) | RuleSyntaxProvider.GetSpecials.Contains(s[i]))
                {
                    iEnd = i - 1;

                    // A word ends only when the previous character belonged to it, so consecutive
                    // delimiters produce no empty words.
                    if (i > 0 && !(Char.IsWhiteSpace(s[i - 1]) | RuleSyntaxProvider.GetSpecials.Contains(s[i - 1])))
                    {
                        // A word starting with // is stretched to the character before the next
                        // line break, so the line comment is looked up and colored as one word; i
                        // then resumes at that break.
                        if (s[iBegin] == '/' && s[iBegin + 1] == '/')
                        {
                            for (int j = iBegin; j < s.Length; j++)
                            {
                                if (s[j] == '\n' || s[j] == '\r')
                                {
                                    iEnd = j - 1;
                                    break;
                                }
                            }
                        }

                        i = iEnd + 1;

                        string w = s.Substring(iBegin, iEnd - iBegin + 1);
                        // Trailing commas and spaces are trimmed for the lookup, while the colored
                        // range still spans iBegin through iEnd.
                        w = w.TrimEnd(", ".ToCharArray());

                        if (_syntaxProvider.IsKnownTag(w, out enumTagType))
                        {
                            Tag tag;

                            tag.StartPosition = run.ContentStart.GetPositionAtOffset(iBegin, LogicalDirection.Forward);
                            tag.EndPosition = run.ContentStart.GetPositionAtOffset((iEnd + 1), LogicalDirection.Backward);
                            tag.Word = w;
                            tag.TagType = enumTagType;
                            m_tags.Add(tag);
                        }
                    }

                    iBegin = i + 1;
                }
            }

            // The text after the last delimiter has no closing delimiter and is checked here; an
            // empty remainder is rejected by IsKnownTag.
            string last = s.Substring(iBegin, s.Length - iBegin);
            if (_syntaxProvider.IsKnownTag(last, out enumTagType))
            {
                Tag tag;

                tag.StartPosition = run.ContentStart.GetPositionAtOffset(iBegin, LogicalDirection.Forward);
                tag.EndPosition = run.ContentStart.GetPositionAtOffset(s.Length, LogicalDirection.Backward);
                tag.Word = last;
                tag.TagType = enumTagType;
                m_tags.Add(tag);
            }
        }

        private void Format()
        {
            // Keywords, variables and comments get the provider's colors, any other type would
            // stay black, and every tag is set to normal weight.
            for (int i = 0; i < m_tags.Count; i++)
            {
                Color color = Colors.Black;
                if (m_tags[i].TagType == EnumTagType.Keyword)
                {
                    color = RuleSyntaxProvider.ColorKeyword;
                }
                else if (m_tags[i].TagType == EnumTagType.Variable)
                {
                    color = RuleSyntaxProvider.ColorUserType;
                }
                else if (m_tags[i].TagType == EnumTagType.Comment)
                {
                    color = RuleSyntaxProvider.ColorComment;
                }

                TextRange range = new TextRange(m_tags[i].StartPosition, m_tags[i].EndPosition);

                range.ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(color));
                range.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeights.Normal);
            }
            // Emptying the list keeps tags of this pass from being applied again in the next one.
            m_tags.Clear();
        }

        public void Dispose()
        {
            try
            {

                lock (_lockObject)
                {

                    // Setting _exit under the lock ends the loop once its current sleep or pass
                    // completes.
                    _exit = true;
                    if (_xamlFileSet != null)
                        _xamlFileSet.Close();
                    if (_xamlFileGet != null)
                        _xamlFileGet.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            try
            {
                if (_worker != null)
                {
                    // The wait gives the worker one sleep period to see _exit; if it is still
                    // running or sleeping it is aborted, and any exception from this is written to
                    // the console.
                    Thread.Sleep(1000);
                    if (_worker.ThreadState == ThreadState.Running || _worker.ThreadState == ThreadState.WaitSleepJoin)
                        _worker.Abort();
                    _worker = null;
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }

}
