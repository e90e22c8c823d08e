using System;
using System.Collections.Generic;
using System.Drawing;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>A tank plan's view case: the pen each load type is drawn with.</summary>
    public class TankplanViewCase
    {
        public List<TankplanViewCaseEntry> ViewCaseEntries { get; } = new List<TankplanViewCaseEntry>();

        /// <summary>The index of the entry of the given load type, or -1.</summary>
        public int FindIndex(object type)
        {
            return ViewCaseEntries.FindIndex(e => Equals(e.Type?.ToString(), type?.ToString()));
        }
    }

    public class TankplanViewCaseEntry
    {
        public object Type { get; set; }
        public Pen Pen { get; set; }
    }

    /// <summary>The ids of the compartments the editor selected.</summary>
    public class CompartmentSelectedEventArgs : EventArgs
    {
        public CompartmentSelectedEventArgs(List<string> compIds) { CompIds = compIds; }
        public List<string> CompIds { get; }
    }
}
