namespace GALDALOR.Commons.ModelCore
{
    using System;

    /// <summary>
    /// Use this attribute to indicate whether to export the type or not by default.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class ScriptableModeAttribute : Attribute
    {
        /// <summary>
        /// Without this attribute a type is treated as OptOut, so every property counts unless it
        /// is excluded.
        /// </summary>
        public ScriptableModeAttribute(ScriptableMode mode)
        {
            Mode = mode;
        }

        public ScriptableMode Mode { get; private set; }
    }
}
