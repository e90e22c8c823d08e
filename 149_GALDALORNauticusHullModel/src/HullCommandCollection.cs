/*
 * Composite command that runs or journals the HullCommandBase entries of CommandList in list
 * order.
 */
using System;
using System.ComponentModel;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class HullCommandCollection : IHullCommand
    {

        #region IHullCommand Members

        public bool CanExecute()
        {

            return true;
        }

        public bool Execute()
        {
            // Failures don't stop the loop: a sub command returning false leaves its Error here, a
            // later failure overwrites it, and an exception ends the loop with its message. The
            // method always returns true, so callers must read Error to detect failure.
            try
            {
                // Command every HullCommand
                foreach (HullCommandBase cmd in CommandList)
                {
                    // Execute sub command
                    if (!cmd.Execute())
                    {
                        // Save sub error
                        _error = cmd.Error;
                    }
                }
            }
            catch (Exception ex)
            {
                _error = ex.Message;
            }
            return true;
        }

        public string Error
        {
            get { return _error; }
        }

        private string _error;

        public virtual void Journalize(string journalFile)
        {
            // Command every HullCommand
            foreach (HullCommandBase cmd in CommandList)
            {
                cmd.Journalize(journalFile);
            }
        }

        #endregion

        public BindingList<HullCommandBase> CommandList = new BindingList<HullCommandBase>();

    }
}
