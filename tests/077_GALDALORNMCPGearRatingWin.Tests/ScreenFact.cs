using System;
using Xunit;

namespace GALDALOR077.Tests
{
    /// <summary>
    /// A test of a page built of number boxes: skipped where 074's UnitConversion cannot load its unit table (under Mono
    /// Environment.SystemDirectory is empty, so no number box can be made).
    /// </summary>
    public sealed class ScreenFactAttribute : FactAttribute
    {
        public ScreenFactAttribute()
        {
            if (string.IsNullOrEmpty(Environment.SystemDirectory))
                Skip = "074 UnitConversion finds no system drive (Mono): number boxes cannot be made";
        }
    }
}
