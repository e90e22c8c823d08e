using GALDALOR.Commons.Plugin.Scripting;
using System.ComponentModel;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    [ScriptingVisibleClass]
    public enum SplitOptions
    {
        /// <summary>
        /// Scripting-visible; the Description text is what users see, so renaming members changes
        /// script names.
        /// </summary>
        [ScriptingVisible]
        [Description("Do not split")]
        NoSplit,
        /// <summary>
        /// Creates a surface object on the surface for each of the sub shapes. Done "on the same surface"
        /// </summary>
        [ScriptingVisible]
        [Description("Split to sub-surfaces")]
        SplitToSubSurfaces,
        /// <summary>
        /// Creates a surface for each of the sub shapes as a copy of the "original shape"
        /// </summary>
        [ScriptingVisible]
        [Description("Split to independent surfaces")]
        SplitToIndependentSurfaces,
        // names the transverse bulkhead plugin (206) uses
        AllSurfaces,
    }
}
