/*
 * Creates, validates and looks up role rows in a DSWorkflow. New gives a detached row with a new
 * C_OID, attributes are set inside BeginEdit/EndEdit, and Create(ds, dr) validates the row before
 * adding it to CRoleTable. The parameterized Create also links the role to a project through
 * rProjectInfo, while Create(ds) leaves that link unset.
 */
using System;
using DSWorkflow = GALDALOR.BRIX.Workflow.DSWorkflow;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
    public static class RoleDSF
    {
        public static void Validate(DSWorkflow.CRole dr)
        {
            BxAssert.Assert(dr != null, "dr == null");
            // Throws InvalidModelException with the row id if the role has an empty C_OID; a null
            // row is caught first by BxAssert.
            WFDSFUtility.AssertValidModel(!dr.C_OID.Equals(Guid.Empty), dr.C_OID, "Cannot have an empty C_OID");
        }

        public static void SetAttributesToDefault(DSWorkflow.CRole dr)
        {
            dr.mName = "";
            dr.mDescription = "";
            dr.mResponsibleName = "";
            dr.mResponsibleId = "";
            dr.mInitialiseOnCreate = false;
        }

        public static void SetAttributes(DSWorkflow.CRole dr, string name, string description, string responsibleName, string responsibleId, bool initialiseOnCreate)
        {
            dr.mName = name;
            dr.mDescription = description;
            dr.mResponsibleName = responsibleName;
            dr.mResponsibleId = responsibleId;
            dr.mInitialiseOnCreate = initialiseOnCreate;
        }

        public static DSWorkflow.CRole New(DSWorkflow ds)
        {
            DSWorkflow.CRole dr = ds.CRoleTable.NewCRole();
            dr.C_OID = Guid.NewGuid();
            dr.C_UID = string.Empty;

            return dr;
        }

        public static void Create(DSWorkflow ds, DSWorkflow.CRole dr)
        {
            Validate(dr);
            ds.CRoleTable.AddCRole(dr);
        }

        public static DSWorkflow.CRole Create(DSWorkflow ds)
        {
            DSWorkflow.CRole dr = New(ds);

            dr.BeginEdit();
            SetAttributesToDefault(dr);
            dr.EndEdit();
            
            Create(ds, dr);

            return dr;
        }

        public static DSWorkflow.CRole Create(DSWorkflow ds, string name, string description, string responsibleName, string responsibleId, bool initialiseOnCreate, DSWorkflow.CProjectInfo projectInfo)
        {
            DSWorkflow.CRole dr = New(ds);

            dr.BeginEdit();
            SetAttributes(dr, name, description, responsibleName, responsibleId, initialiseOnCreate);
            dr.rProjectInfo = projectInfo.C_OID;
            dr.EndEdit();
            
            Create(ds, dr);

            return dr;
        }

        /// <summary>
        /// Scans the whole role table and returns the first role whose mName equals name exactly,
        /// or null when none matches. With duplicate names the earlier row wins.
        /// </summary>
        public static DSWorkflow.CRole FindByName(DSWorkflow ds, string name)
        {
            DSWorkflow.CRole res = null;

            foreach (DSWorkflow.CRole roleDR in ds.CRoleTable)
                if (roleDR.mName == name)
                {
                    res = roleDR;
                    break;
                }

            return res;
        }

        /// <summary>
        /// Same lookup limited to the roles linked to one project, so roles of other projects with
        /// the same name are ignored.
        /// </summary>
        public static DSWorkflow.CRole FindByName(DSWorkflow.CProjectInfo projectInfo, string name)
        {
            DSWorkflow.CRole res = null;

            foreach (DSWorkflow.CRole roleDR in projectInfo.rCRoleSet())
                if (roleDR.mName == name)
                {
                    res = roleDR;
                    break;
                }

            return res;
        }
    }
}
