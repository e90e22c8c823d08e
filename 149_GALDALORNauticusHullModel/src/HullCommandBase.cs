/*
 * Keeps an error text for a single command and offers static helpers for a plain-text journal
 * file: JournalFileCreate starts or overwrites the file with a header line, JournalFileWrite
 * appends lines, and JournalFileExist and JournalFileDelete check for and remove it. Each journal
 * helper returns without touching the disk when the path is null. Its CanExecute, Execute and
 * Error hide the collection's non-virtual members, so calls made through a HullCommandBase
 * reference reach these.
 */
using System;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class HullCommandBase: HullCommandCollection, IHullCommand
    {

        public void SetError(string error)
        {
            _errorMsg = error;
        }

        #region IHullCommand Members


        public virtual bool CanExecute()
        {

            throw new Exception("The method or operation is not implemented.");
        }

        public virtual bool Execute()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        
        public virtual void Journalize(string journalFile)
        {
            JournalFileWrite(journalFile, "Command.Journalize(...), not implementet");
        }

        public static void JournalFileWrite(string journalFile, string commandText)
        {
            if (journalFile == null)
                return;


            // The second argument true opens the file for appending, so each call adds one line
            // after the existing text and closes the file again.
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(journalFile, true))
            {
                //write commandText to journal-file	
                sw.WriteLine(commandText);
            }
        }

        public static void JournalFileCreate(string journalFile)
        {
            if (journalFile == null)
                return;

            char[] splitter = { '\\' };
            // The file name is the text after the last backslash, so dir\hull.jnl gives //hull.jnl
            // as the only line of the new file; a path with no backslash is used whole.
            string[] pathName = journalFile.Split(splitter);
            string fileName = pathName[pathName.Length-1];

            //Create new journal file, create/overwrite if exist. dumy first row
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(journalFile, false))
            {
                sw.WriteLine("//" + fileName);
            }
        }

        public static void JournalFileDelete(string journalFile)
        {
            if (journalFile == null)
                return;

            // Only an existing, readable file is deleted; a delete failure is rethrown as a
            // MelvenixException with the same message.
            if (JournalFileExist(journalFile))
            {
                try
                {
                    System.IO.File.Delete(journalFile);
                }
                catch (Exception ex)
                {
                    throw new GALDALOR.Common.MelvenixException(ex.Message, null, null, GALDALOR.Common.MessageType.Error);
                }
            }
        }

        public static bool JournalFileExist(string journalFile)
        {
            try
            {
                if (!System.IO.File.Exists(journalFile))
                    return false;

                // Opening and at once closing a reader checks that the file can be read; a file
                // that exists but cannot be opened gives false.
                using (System.IO.StreamReader sr = new System.IO.StreamReader(journalFile))
                {
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        public string Error
        {
            get { return _errorMsg; }
        }
        /// <summary>
        /// Starts empty and changes only through SetError; the collection's Execute reads it
        /// through Error after a failed sub command.
        /// </summary>
        protected string _errorMsg = "";


        #endregion

    }
}
