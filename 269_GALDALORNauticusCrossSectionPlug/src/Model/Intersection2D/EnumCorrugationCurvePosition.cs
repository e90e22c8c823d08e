namespace GALDALOR.Nauticus.CrossSection.Plugin.Model.Intersection2D
{
    /// <summary>
    /// Enum to determine where the point of intersection or any point or curve lies in corrugated bulkhead
    /// inner curve - is the curve that satisfies condition web &lt;= right &amp;&amp; web &gt;= left
    /// outer curve - is the curve that satisfies condition web &gt; right || web &lt; left
    ///
    /// Left Curve
    /// \/           /\
    /// \/           /\
    /// --Outer------
    ///   |          |
    ///   |          |
    ///   |  Inner   |
    ///   |          |
    ///   |          |
    /// --Outer-------
    ///  /\         \/
    ///  /\         \/
    ///   Right Curve
    ///
    /// </summary>
    public enum EnumCorrugationCurvePosition
    {
        /// <summary>
        /// Middle = inner curve
        /// </summary>
        Middle,

        /// <summary>
        /// Left = outer left curve
        /// </summary>
        Left,

        /// <summary>
        /// Right = outer right curve
        /// </summary>
        Right
    }
}
