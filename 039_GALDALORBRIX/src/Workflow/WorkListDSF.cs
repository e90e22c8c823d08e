/*
 * Creates and finds worklist rows, each holding a responsible name and id. New makes a detached
 * row with a fresh C_OID, and Create sets the responsible fields inside BeginEdit/EndEdit. The row
 * is added only after Validate has checked it. FindByResponsibleId looks a worklist up by id
 * through a DataTable filter expression.
 */
using System;
using System.Data;
using System.Text;
using DSWorkflow = GALDALOR.BRIX.Workflow.DSWorkflow;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
    public static class WorkListDSF
    {
        public static void Validate(DSWorkflow.CWorkList dr)
        {
            BxAssert.Assert(dr != null, "dr == null");
            WFDSFUtility.AssertValidModel(!dr.C_OID.Equals(Guid.Empty), dr.C_OID, "Cannot have an empty C_OID");
            // A worklist must have a responsible id, so Create(ds, name, "") or a row left at its
            // SetAttributesToDefault values is rejected with InvalidModelException.
            WFDSFUtility.AssertValidModel(dr.mResponsibleId != string.Empty, dr.C_OID, "Cannot have an empty mResponsibleId");
        }

        public static void SetInternalAttributesToDefault(DSWorkflow.CWorkList dr)
        {
            dr.mResponsibleName = "";
            dr.mResponsibleId = "";
        }

        public static void SetInternalAttributes(DSWorkflow.CWorkList dr, string responsibleName, string responsibleId)
        {
            dr.mResponsibleName = responsibleName;
            dr.mResponsibleId = responsibleId;
        }

        public static void SetAttributesToDefault(DSWorkflow.CWorkList dr)
        {
            SetInternalAttributesToDefault(dr);
        }

        public static void SetAttributes(DSWorkflow.CWorkList dr, string responsibleName, string responsibleId)
        {
            SetInternalAttributes(dr, responsibleName, responsibleId);
        }

        public static DSWorkflow.CWorkList New(DSWorkflow ds)
        {
            DSWorkflow.CWorkList dr = ds.CWorkListTable.NewCWorkList();
            dr.C_OID = Guid.NewGuid();
            dr.C_UID = string.Empty;

            return dr;
        }

        public static void Create(DSWorkflow ds, DSWorkflow.CWorkList dr)
        {
            Validate(dr);
            ds.CWorkListTable.AddCWorkList(dr);
        }

        public static DSWorkflow.CWorkList Create(DSWorkflow ds, string responsibleName, string responsibleId)
        {
            DSWorkflow.CWorkList dr = New(ds);

            dr.BeginEdit();
            SetAttributes(dr, responsibleName, responsibleId);
            dr.EndEdit();

            Create(ds, dr);

            return dr;
        }

        public static DSWorkflow.CWorkList FindByResponsibleId(DSWorkflow ds, string responsibleId)
        {
            // A null or empty id returns null at once, without building a filter.
            if (responsibleId == null || responsibleId.Length == 0)
                return null;

            StringBuilder strBld = new StringBuilder();

            strBld.Append("mResponsibleId");
            strBld.Append(" = '");
            // Single quotes are doubled so the id stays inside the filter's string literal; for
            // the id a'b the filter becomes mResponsibleId = 'a''b'.
            strBld.Append(responsibleId.Replace("'", "''"));
            strBld.Append("'");

            DataRow[] res = ds.CWorkListTable.Select(strBld.ToString());

            // When several worklists match, only the first row Select returns is used.
            if (null == res || 0 == res.Length)
                return null;
            else
                return (DSWorkflow.CWorkList) res[0];
        }
    }
}
