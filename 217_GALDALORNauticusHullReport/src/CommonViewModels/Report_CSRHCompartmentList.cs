/*
 * Builds the compartment rows for a report table from a compartment collection, wrapping each one
 * in a report view model. A compartment is added only if it passes three checks in turn: it has
 * relevant content for the requested data table, its underlying row is neither detached nor
 * deleted, and it has no parent compartment. Compartments whose parent id is set are left out.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.Report.CommonViewModels
{
       public class Report_CSRHCompartmentList : List<Report_CSRHCompartmentData>
    {
       public Report_CSRHCompartmentList(CSRHCompartmentList compartments_Data, EnumCompartmentDataTable compartmentDataTable)
        {
            foreach (var csrCompartmentData in compartments_Data)
            {
                var compartment = new Report_CSRHCompartmentData(csrCompartmentData);
                if (!compartment.HasRelevantContent(compartmentDataTable)) continue;
                if (csrCompartmentData.CsisComp.RowState == System.Data.DataRowState.Detached ||
                   csrCompartmentData.CsisComp.RowState == System.Data.DataRowState.Deleted)
                    { continue; }
                // A null parent id and an empty parent id both count as having no parent, so
                // either one makes this a top-level entry.
                if ((csrCompartmentData.CsisComp.IsmCompParentC_OIDNull() || csrCompartmentData.CsisComp.mCompParentC_OID == ""))
                {
                    this.Add(compartment);
                }
            }
        }
    }
}
