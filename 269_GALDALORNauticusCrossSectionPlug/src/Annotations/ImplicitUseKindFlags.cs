using System;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Annotations
{
    /// <summary>
    /// Tags the parameter of an entry point with information about how the entry point constructs the parameter.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Represent default options for <see cref="ImplicitUseKindFlags"/>.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        /// Means that we can access the parameter using code implicitly from anywhere in the application (code is hidden or compiled to non-human readable format,
        /// or it is invoked implicitly e.g. from the XAML markup).
        /// </summary>
        Access = 1,

        /// <summary>
        /// Means that the parameter is implicitly assigned or holds the instance of some sort.
        /// </summary>
        Assign = 2,

        /// <summary>
        /// Means that the parameter is referred from a code after instance is created.
        /// Constructor contains no arguments.
        /// Example: Calls <c>new T();</c>.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>
        /// Means that the parameter is referred from a code after instance is created,
        /// without a fixed constructor signature.
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8
    }
}
