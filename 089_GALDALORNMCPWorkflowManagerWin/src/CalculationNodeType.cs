namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// Shape of a highlight node drawn on a calculation drawing.
    /// </summary>
    public enum CalculationNodeType
    {
        Rectangle,
        Ellipse,
        Circle,
        Pin,
        Arrow,
        Cloud,
        Text
    }
}
