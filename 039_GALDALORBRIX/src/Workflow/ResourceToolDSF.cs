/*
 * Builds, validates and queries resource tool rows of a DSWorkflow. New makes a detached row with
 * a fresh C_OID and an empty C_UID. The Create overloads fill its attributes inside
 * BeginEdit/EndEdit, link it to an activity through rActivity, and pass it to Create(ds, dr),
 * which validates it before adding it to CResourceToolTable. GetResourceTools merges the
 * inheritable tools of all ancestors with the activity's own tools into one ordered array, and
 * GetQualifiedName extends the activity's qualified name with the tool name.
 */
using System;
using System.Collections;
using DSWorkflow = GALDALOR.BRIX.Workflow.DSWorkflow;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
    public static class ResourceToolDSF
    {
        /// <summary>
        /// Fails through BxAssert for a null row, and throws InvalidModelException carrying the row
        /// id when C_OID is Guid.Empty.
        /// </summary>
        public static void Validate(DSWorkflow.CResourceTool dr)
        {
            BxAssert.Assert(dr != null, "dr == null");
            WFDSFUtility.AssertValidModel(!dr.C_OID.Equals(Guid.Empty), dr.C_OID, "Cannot have an empty C_OID");
        }

        public static void SetAttributesToDefault(DSWorkflow.CResourceTool dr)
        {
            dr.mName = "";
            dr.mDescription = "";
            dr.mIcon = "";
            dr.mOrder = 0;
            dr.mInheritable = false;
            // A new tool starts with type Unknown, stored as the enum's integer value like every
            // other type value.
            dr.mType = (int)ResourceToolTypeEnum.Unknown;
            dr.mCLRType = "";
            dr.mConfig = "";
            dr.mReadOnly = false;
        }

        public static void SetAttributes(DSWorkflow.CResourceTool dr, string name, string description, string icon, int order, bool inheritable, ResourceToolTypeEnum type, string CLRType, string config, bool readOnly)
        {
            dr.mName = name;
            dr.mDescription = description;
            dr.mIcon = icon;
            dr.mOrder = order;
            dr.mInheritable = inheritable;
            dr.mType = (int)type;
            dr.mCLRType = CLRType;
            dr.mConfig = config;
            dr.mReadOnly = readOnly;
        }

        /// <summary>
        /// The row is created from the table but not yet added to it; callers must pass it to
        /// Create(ds, dr) to make it part of the dataset.
        /// </summary>
        public static DSWorkflow.CResourceTool New(DSWorkflow ds)
        {
            DSWorkflow.CResourceTool dr = ds.CResourceToolTable.NewCResourceTool();
            dr.C_OID = Guid.NewGuid();
            dr.C_UID = string.Empty;

            return dr;
        }

        public static void Create(DSWorkflow ds, DSWorkflow.CResourceTool dr)
        {
            // Validation runs before AddCResourceTool, so a row with an empty C_OID never reaches
            // the table.
            Validate(dr);
            ds.CResourceToolTable.AddCResourceTool(dr);
        }
        
        public static DSWorkflow.CResourceTool Create(DSWorkflow ds, DSWorkflow.CActivity activity)
        {
            DSWorkflow.CResourceTool dr = New(ds);

            dr.BeginEdit();
            SetAttributesToDefault(dr);
            // The tool belongs to the activity only through this foreign key value.
            dr.rActivity = activity.C_OID;
            dr.EndEdit();
            
            Create(ds, dr);

            return dr;
        }

        public static DSWorkflow.CResourceTool Create(DSWorkflow ds, string name, string description, string icon, int order, bool inheritable, ResourceToolTypeEnum type, string CLRType, string config, bool readOnly, DSWorkflow.CActivity activity)
        {
            DSWorkflow.CResourceTool dr = New(ds);            
            
            dr.BeginEdit();
            SetAttributes(dr, name, description, icon, order, inheritable, type, CLRType, config, readOnly);
            dr.rActivity = activity.C_OID;
            dr.EndEdit();
            
            Create(ds, dr);

            return dr;
        }

        ///<summary>
        ///Returns highest order of a ResourceTool for an Activity
        ///</summary>     
        public static int GetHighestOrder(DSWorkflow.CActivity parentActivity)
        {
            // Returns -1 for a null activity or one with no tools, so the result plus one is a
            // usable next order. For tool orders 0, 3 and 1 it returns 3.
            if (parentActivity == null)
                return -1;

            DSWorkflow.CResourceTool[] resourceToolDRs = parentActivity.rCResourceToolSet();

            int maxOrder = -1;

            foreach (DSWorkflow.CResourceTool resourceToolDR in resourceToolDRs)
            {
                if (resourceToolDR.mOrder > maxOrder)
                    maxOrder = resourceToolDR.mOrder;
            }

            return maxOrder;
        }        

        public static DSWorkflow.CResourceTool[] GetResourceTools(DSWorkflow.CActivity activity)
        {
            // Keys are a level offset plus mOrder, and SortedList.Add throws ArgumentException
            // when two tools produce the same key. Ancestors run from the root down, each level
            // adds 100, and the activity's own tools use the offset after the last ancestor. For
            // an activity two levels below the root, a root tool with order 2 gets key 2, a parent
            // tool with order 1 gets 101, and an own tool with order 0 gets 200.
            SortedList sortedResourceToolDRs = new SortedList();
            
            // First add all inherited resourcetools..
            ArrayList activityParentList = new ArrayList();
            
            for (DSWorkflow.CActivity parentActivity = ActivityDSF.GetParent(activity); parentActivity != null; parentActivity = ActivityDSF.GetParent(parentActivity))
            {
                // Inserting at index 0 reverses the upward walk, so the list runs from the root
                // down to the direct parent.
                activityParentList.Insert(0, parentActivity);
            }                    
        
            int j = 0;
            foreach (DSWorkflow.CActivity parent in activityParentList) 
            {
                foreach (DSWorkflow.CResourceTool resourceTool in parent.rCResourceToolSet())
                {
                    DSWorkflow.CResourceTool resourceToolDR = resourceTool;

                    // Only ancestor tools flagged mInheritable are passed down; the activity's own
                    // tools below are taken regardless of that flag.
                    if (resourceToolDR.mInheritable)
                        sortedResourceToolDRs.Add(j + resourceToolDR.mOrder, resourceToolDR);
                }
                
                j = j + 100;
            }
     
            // Then add activity specific tools..
            foreach (DSWorkflow.CResourceTool resourceTool in activity.rCResourceToolSet())
            {
                DSWorkflow.CResourceTool resourceToolDR = resourceTool;
                sortedResourceToolDRs.Add(j + resourceToolDR.mOrder, resourceToolDR);
            }

            DSWorkflow.CResourceTool[] resourceToolDRs = new DSWorkflow.CResourceTool[sortedResourceToolDRs.Count];
            
            // Values come out in ascending key order, which is the final tool order.
            sortedResourceToolDRs.Values.CopyTo(resourceToolDRs, 0);

            return resourceToolDRs;
        }

        public static string GetQualifiedName(DSWorkflow.CResourceTool resourceTool)
        {
            // Joins the owning activity's qualified name and the tool name with a plus sign: a
            // qualified name "A" and a tool named "Edit" give "A+Edit".
            return ActivityDSF.GetQualifiedName(resourceTool.rCActivity) + "+" + resourceTool.mName;
        }
    }
}
