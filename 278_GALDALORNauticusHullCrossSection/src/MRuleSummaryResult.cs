/*
 * Reads four named numeric values from one result row and exposes them to COM clients through the
 * auto-dual class interface. The row is given once to the constructor and is only read after that.
 * Each getter reads one fixed cell key, casts the value to double and wraps any failure in the
 * same way.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;

using GALDALOR.Common;

using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Wraps one rule-check result row and reads single named cells from it. Every getter turns any
    /// failure, such as a missing cell or a value that is not a double, into a MelvenixException built
    /// from exceptionText.
    /// </summary>
    [Guid("7E3EBA86-438E-44f7-862C-4B99C4FFECB4")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class MRuleSummaryResult : MPilotObject
    {
        private MRow resultRow;
        /// <summary>
        /// Format template for every getter's error. The {0} slot receives the message of the
        /// caught exception.
        /// </summary>
        private string exceptionText = "This function is supported only by CSR Tank. \nYour vessel type is not supported or you have not calculated results for this position.\n Message Description:{0}";

        public MRuleSummaryResult(MRow resultRow)
        {
            // Null is not checked here, so a null row only shows up on the first getter call. That
            // call's exception is then wrapped like any other failure.
            this.resultRow = resultRow;
        }

        public double GetPMax()
        {
            try
            {
                return (double)resultRow.Cells["pMax_allLoads"];
            }
            catch (Exception e)
            {
                // Only the caught message text goes into the new exception. The original exception
                // is not passed on to it.
                throw new MelvenixException(String.Format(exceptionText, e.Message));
            }
        }

        public double GetPMaxS()
        {
            try
            {
                return (double)resultRow.Cells["pMax_loads_S"];
            }
            catch (Exception e)
            {
                throw new MelvenixException(String.Format(exceptionText, e.Message));
            }
        }

        public double GetPMaxSD()
        {
            try
            {
                return (double)resultRow.Cells["pMax_loads_SD"];
            }
            catch (Exception e)
            {
                throw new MelvenixException(String.Format(exceptionText, e.Message));
            }
        }

        public double GetStiffenerSpacing()
        {
            try
            {
                return (double)resultRow.Cells["spac"];
            }
            catch (Exception e)
            {
                throw new MelvenixException(String.Format(exceptionText, e.Message));
            }
        }
    }
}
