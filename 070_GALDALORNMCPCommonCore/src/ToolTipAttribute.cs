/*
 * Attribute carrying a single settable ShowToolTip flag.
 */
using System;

namespace GALDALOR.NMCP.Common.Core
{
    public class ToolTipAttribute : Attribute
    {
        public bool ShowToolTip { get; set; }
    }
}
