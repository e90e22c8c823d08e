/*
 * Builds the report rows for one compartment data table. It wraps each RUNAV model compartment and
 * keeps only top-level ones that have relevant content for that table and whose data row is
 * neither detached nor deleted.
 */
using System.Collections.Generic;
using System.Data;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.Report.CommonViewModels;

public class Report_RUNAVCompartmentList : List<Report_RUNAVCompartmentData>
{
    public Report_RUNAVCompartmentList(RUNAVCompartmentList compartments_Data, EnumCompartmentDataTable compartmentDataTable)
    {
        foreach (RUNAVCompartmentData compartmentData in compartments_Data)
        {
            // The wrapper is created before the filter runs because HasRelevantContent is an
            // instance method on it; compartments that are rejected are just discarded.
            var displayData = new Report_RUNAVCompartmentData(compartmentData);
            // All three conditions must hold before the parent check runs; one failure skips the
            // compartment entirely.
            if (displayData.HasRelevantContent(compartmentDataTable)
                && compartmentData.CsisComp.RowState != DataRowState.Detached
                && compartmentData.CsisComp.RowState != DataRowState.Deleted)
            {
                // Only add parent compartment. The child compartments will be shown by its parents
                if (compartmentData.CsisComp.IsmCompParentC_OIDNull() || compartmentData.CsisComp.mCompParentC_OID == "")
                {
                    Add(displayData);
                }
            }
        }
    }
}
