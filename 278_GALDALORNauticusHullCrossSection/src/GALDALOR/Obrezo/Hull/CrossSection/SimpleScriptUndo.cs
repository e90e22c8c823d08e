/*
 * Undoes and redoes the last script block of a journal file by rewriting the file. UnExecute reads
 * every line, cuts the file just before the last StartScript marker and keeps the cut lines in
 * ScriptRedoLines; Execute appends those lines back at the end. Execute appends whatever
 * ScriptRedoLines holds, which is empty until UnExecute has run or the list has been set.
 */
using System;
using System.Collections.Generic;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Obrezo.Hull.CrossSection
{
    class SimpleScriptUndo : HullCommandBase
    {
        private string _scriptFilePath;
        private List<string> _scriptRedoLines = new List<string>();

        public string ScriptFilePath
        {
            get { return _scriptFilePath; }
            set { _scriptFilePath = value; }
        }

        public List<string> ScriptRedoLines
        {
            get { return _scriptRedoLines; }
            set { _scriptRedoLines = value; }
        }

        public SimpleScriptUndo(string path)
        {
            this._scriptFilePath = path;
        }

        public override bool Execute()
        {
            insertLastInScript(_scriptRedoLines);
            return true;
        }

        public bool UnExecute()
        {
            _scriptRedoLines = removeLastInScript();
            return true;
        }

        private List<string> removeLastInScript()
        {
            int startPos = 0, currPos = 0;
            List<string> all = new List<string>(), redoLines = new List<string>();

            using (System.IO.StreamReader sr = new System.IO.StreamReader(ScriptFilePath))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    all.Add(line);
                    if (line.StartsWith("StartScript"))
                    {
                        // startPos ends one past the index of the last StartScript line, because
                        // later markers overwrite earlier ones.
                        startPos = all.Count;
                    }
                }
                sr.Close();
            }

            // Opening without append truncates the file, which is then rewritten from the lines
            // held in memory.
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(ScriptFilePath))
            {
                // Example: lines A, "//", StartScript, B give startPos 3, so only A is kept, and
                // "//", StartScript and B go to the redo list; with no StartScript, startPos is 0,
                // nothing is kept and every line becomes a redo line.
                for (; currPos < startPos - 2; currPos++) // Last script + empty line ("//" between command lines)

                    sw.WriteLine(all[currPos]);

                for (; currPos < all.Count; currPos++)
                    redoLines.Add(all[currPos]);

                sw.Close();
            }

            return redoLines;
        }

        private bool insertLastInScript(List<string> lines)
        {
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(ScriptFilePath, true))
            {
                foreach (string l in lines)
                    sw.WriteLine(l);
                sw.Close();
            }

            return true;
        }
    }
}
