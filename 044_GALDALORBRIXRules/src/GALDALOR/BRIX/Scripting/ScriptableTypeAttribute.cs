using System;

namespace GALDALOR.BRIX.Scripting
{
    /// <summary>
    /// ScriptableType Attribute is used by Rules Engine to determine if a Class can be used by a script.
    /// 
    /// In some situations, it may be beneficial to define a class as an attribute, but mask it from the Scripting
    /// System - enhancing productivity when writing the rule. Settign this property as false will prevent Visual Studio
    /// from displaying the class in the intellisense
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Enum)]
    public class ScriptableTypeAttribute : Attribute
    {
        /// <summary>
        /// Types marked with no argument stay visible to autocompletion.
        /// </summary>
        public ScriptableTypeAttribute()
            : this(true)
        {

        }

        public ScriptableTypeAttribute(bool isVisibleToAutocompletion)
        {
            IsVisibleToAutocompletion = isVisibleToAutocompletion;
        }

        /// <summary>
        /// True if the Type is visible to the Scripting Autucompletion; False otherwise
        /// </summary>
        public bool IsVisibleToAutocompletion { get; set; }
    }
}
