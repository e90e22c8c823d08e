/*
 * Builds the report list for one compartment data table. It wraps each DNVRV5CompartmentData from
 * the model list and keeps only the wrappers that pass three checks, in source order.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Model;
using System.Data;

namespace GALDALOR.Nauticus.Hull.Report.CommonViewModels
{
    public class Report_DNVRV5CompartmentList : List<Report_DNVRV5CompartmentData>
    {

        public Report_DNVRV5CompartmentList(DNVRV5CompartmentList compartments_Data, EnumCompartmentDataTable compartmentDataTable)
        {
            foreach (DNVRV5CompartmentData compdata in compartments_Data)
            {
                Report_DNVRV5CompartmentData comp = new Report_DNVRV5CompartmentData(compdata);
                // A wrapper is created for every compartment, but it is added only if the table
                // has relevant content, its data row is still live and it has no parent
                // compartment.
                if (comp.HasRelevantContent(compartmentDataTable))
                {
                    if (compdata.CsisComp.RowState != DataRowState.Detached && compdata.CsisComp.RowState != DataRowState.Deleted)   // Only Added/Modified/Unchanged rows are considered
                    {
                        if (compdata.CsisComp.IsmCompParentC_OIDNull() || compdata.CsisComp.mCompParentC_OID == "")  // Only top level compartments show up here
                        {
                            Add(comp);
                        }
                    }
                }

            }
        }

    }
}
