/*
 * Shared helpers for the corrugated bulkhead calculation: one turns a value into text, one copies
 * a list of result objects into a DataTable by reflection, and two write errors to both the log
 * and the Messages builder, so the log and the user-facing text get the same lines.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xaml;

using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileWindows;

using log4net;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model.CorrBhdCalc
{
    public partial class CorrBhdCalc : PressCalcBase
    {
        #region Private Method

        private object GetStringFromObject(object o)
        {
            // A null input gives null rather than an empty string.
            if (o == null)
            {
                return null;
            }
            return o.ToString();
        }
        private static void MakeDataTableOfResultInterface(DataTable table, List<object> results)
        {
            // Columns and values come from the first element's type, so the list must be non-empty
            // and every element should have that type's properties.
            PropertyInfo[] proInfos = results[0].GetType().GetProperties();
            //Build header
            if (table.Columns.Count <= 1)
            {
                foreach (PropertyInfo propertyInfo in proInfos)
                {
                    table.Columns.Add(propertyInfo.Name, propertyInfo.PropertyType);
                }
            }

            //Build data from related attribute name
            foreach (object res in results)
            {
                DataRow row = table.NewRow();
                foreach (var propertyInfo in proInfos)
                {
                    row[propertyInfo.Name] = propertyInfo.GetValue(res, null);
                }
                table.Rows.Add(row);
            }
        }

        /// <summary>
        /// Common error handling
        /// </summary>
        /// <param name="exc">Exception or top exception</param>
        /// <param name="indent">output indent</param>
        private void ReportErrors(Exception exc, string indent = "")
        {
            // Walks the exception and each InnerException in turn, so a wrapped failure reports
            // every level at the same indent; a null exception writes nothing.
            for (Exception exception = exc; exception != null; exception = exception.InnerException)
            {
                Log.Error(indent + exception.Message);
                Messages.AppendLine(indent + exception.Message);
            }
        }

        /// <summary>
        /// Common error handling
        /// </summary>
        /// <param name="messages">Messages to process</param>
        private void ReportErrors(IEnumerable<Message> messages, string preText = "")
        {
            foreach (var m in messages)
            {
                Log.Error(m.Type.ToString());
                Log.Error("\t" + m.Text);
                Log.Error("\t" + m.Description);

                Messages.AppendLine(m.Type.ToString());
                Messages.AppendLine("\t" + m.Text);
                Messages.AppendLine("\t" + m.Description);
                
                // The related exception chain is written one tab deeper, after the message's own
                // three lines.
                ReportErrors(m.RelatedException, "\t");
            }
        }
        #endregion
    }
}
