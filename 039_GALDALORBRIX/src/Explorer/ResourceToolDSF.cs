namespace GALDALOR.BRIX.Explorer
{
    using System;
    using System.Collections;
    using GALDALOR.BRIX.Basis;

    /// <summary>
    /// Facade for manipulating resource tool data in Explorer profiles.
    /// </summary>
    public static class ResourceToolDSF
    {
        /// <summary>
        /// Validates a resource tool.
        /// </summary>
        /// <param name="dr"></param>
        public static void Validate(ExplorerDataSet.CResourceTool dr)
        {
            BxAssert.Assert(dr != null, "dr == null");
        }

        /// <summary>
        /// Creates a new resource tool in the specified data set.
        /// </summary>
        /// <param name="ds">Data set to create the resource tool in.</param>
        /// <param name="mName">Name of the resource tool.</param>
        /// <param name="mType">Type of the resource tool.</param>
        /// <param name="parentProfileTool">Parent profile tool (to create the resource tool in).</param>
        /// <returns>The newly created resource tool.</returns>
        public static ExplorerDataSet.CResourceTool CreateResourceTool(ExplorerDataSet ds, string mName, ResourceToolTypeEnum mType, ExplorerDataSet.CProfileTool parentProfileTool)
        {
            // The new row goes into the data set only, and nothing is written to the database
            // here. The caller commits it with the rest of the data set.
            ExplorerDataSet.CResourceTool row = ds.CResourceToolTable.NewCResourceTool();
            // The identifier is generated on the client, so the row can be referenced by child
            // rows before it is committed.
            row.C_OID = Guid.NewGuid();
            // C_UID is left empty here; it is filled in on changed rows when they are committed.
            row.C_UID = string.Empty;
            row.mName = mName;
            row.mIcon = string.Empty;
            row.mCLRType = string.Empty;
            row.mConfig = string.Empty;
            row.mServiceId = string.Empty;
            row.mHelpUrl = string.Empty;
            row.mType = (int)mType;
            row.mReadOnly = false;
            // Resource tools are disabled when offline by default, while mUnavailableWhenOffline
            // stays false.
            row.mDisabledWhenOffline = true; // Default is true (since version 2.3.0.0)
            row.mUnavailableWhenOffline = false;
            row.rCProfileTool = parentProfileTool;
            // The new tool is appended after its siblings, so its order equals the current sibling
            // count. With three existing tools numbered 0 to 2, the new tool gets order 3. Orders
            // stay unique only while the siblings are numbered without gaps.
            row.mOrder = parentProfileTool.rCResourceToolSet().Length;
            ds.CResourceToolTable.AddCResourceTool(row);
            ResourceToolDSF.Validate(row);
            return row;
        }

        /// <summary>
        /// Sorts the specified resource tools by order. Guaranteed ordered by order when enumerating returned array.
        /// </summary>
        /// <param name="resourceTools">Resource tools.</param>
        /// <returns>The resource tools, sorted by order.</returns>
        private static ExplorerDataSet.CResourceTool[] SortByOrder(ExplorerDataSet.CResourceTool[] resourceTools)
        {
            // SortedList keys the tools by mOrder, so enumerating its values yields ascending
            // order.
            SortedList sorted = new SortedList();
            foreach (ExplorerDataSet.CResourceTool resourceTool in resourceTools)
            {
                // Two siblings with the same order cannot both be keys, so the whole sort fails
                // instead of dropping one of them. The message names both conflicting tools.
                if (sorted.ContainsKey(resourceTool.mOrder))
                {
                    ExplorerDataSet.CResourceTool conflicting = (ExplorerDataSet.CResourceTool)sorted[resourceTool.mOrder];
                    throw new InvalidOperationException("There are multiple resource tools with order = " + resourceTool.mOrder + " (" + resourceTool.mName + " {" + resourceTool.C_OID + "} and " + conflicting.mName + " {" + conflicting.C_OID + "}).");
                }
                sorted.Add(resourceTool.mOrder, resourceTool);
            }

            // The array is sized to the sorted count, which equals the input length because
            // duplicates throw earlier. An empty input yields an empty array.
            ExplorerDataSet.CResourceTool[] ret = new ExplorerDataSet.CResourceTool[sorted.Count];
            sorted.Values.CopyTo(ret, 0);
            return ret;
        }

        /// <summary>
        /// Gets the resource tools in order.
        /// </summary>
        /// <param name="profileTool">Profile that the resource tools belong to.</param>
        /// <returns>The resource tools, sorted by order.</returns>
        public static ExplorerDataSet.CResourceTool[] GetResourceToolsInOrder(ExplorerDataSet.CProfileTool profileTool)
        {
            return ResourceToolDSF.SortByOrder(profileTool.rCResourceToolSet());
        }

        /// <summary>
        /// Gets all resource tools of the specified profile (and inherited from its ancestors)
        /// in correct order.
        /// </summary>
        /// <param name="profileTool">Profile to get resource tools for.</param>
        /// <returns>Resource tools for profile, sorted by hierarchy first and order second.</returns>
        public static ExplorerDataSet.CResourceTool[] GetAllResourceTools(ExplorerDataSet.CProfileTool profileTool)
        {
            ArrayList ret = new ArrayList();
            // The recursion walks from the profile up to the root. Ancestors are added first, so
            // inherited tools come before the profile's own tools. Within each level, tools keep
            // their mOrder sequence.
            ExplorerDataSet.CProfileTool parent = ProfileToolDSF.GetParent(profileTool);
            if (parent != null) ret.AddRange(ResourceToolDSF.GetAllResourceTools(parent));
            ret.AddRange(ResourceToolDSF.GetResourceToolsInOrder(profileTool));
            return (ExplorerDataSet.CResourceTool[])ret.ToArray(typeof(ExplorerDataSet.CResourceTool));
        }

        /// <summary>
        /// Gets the fully qualified name, eg. group name of the specified resource tool.
        /// </summary>
        /// <param name="resourceTool">Resource tool.</param>
        /// <returns>Fully qualified name of resource tool.</returns>
        public static string GetQualifiedName(ExplorerDataSet.CResourceTool resourceTool)
        {
            // A "+" separates the qualified name of the owning profile tool from the resource
            // tool's name.
            return ProfileToolDSF.GetQualifiedName(resourceTool.rCProfileTool) + "+" + resourceTool.mName;
        }
    }
}
