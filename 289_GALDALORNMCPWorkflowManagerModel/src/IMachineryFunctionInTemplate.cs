/*
 * Describes a template function: short and long names plus a read-only combined form, a
 * description, an allow-multiple flag, a child count, expansion state, an icon and a historical
 * flag.
 */
using System;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IMachineryFunctionInTemplate
    {
        string ShortName { get; set; }
        string LongName { get; set; }
        string ShortAndLongName { get; }
        string Description { get; set; }
        bool AllowMultiple { get; set; }
        int NumberOfChildren { get; }
        bool IsExpanded { get; set; }
        IIconLibraryItem Icon { get; }
        Guid OID { get; }
        bool Historical { get; set; }
    }
}
