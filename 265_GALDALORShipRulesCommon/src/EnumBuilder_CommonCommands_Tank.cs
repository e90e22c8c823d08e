namespace GALDALOR.ShipRules.Common
{
    /// <summary>Values of the tank FE commands written to the model by name.</summary>
    public static class EnumBuilder_CommonCommands_Tank
    {
        /// <summary>When GeniE applies a hull girder target value (the ApplyTargetValue attribute).</summary>
        public enum EnumTargetValueApplication
        {
            Never,
            Always,
            Calculate,
            IfTargetExceeded
        }
    }
}
