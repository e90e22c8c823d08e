using System;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Annotations
{
    /// <summary>
    /// Specify what is considered to be used implicitly when marking type or method with <see cref="ImplicitUseKindFlags"/>.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default options.
        /// </summary>
        Default = Itself,

        /// <summary>
        /// Means that the parameter are used implicitly.
        /// </summary>
        Itself = 1,

        /// <summary>
        /// Means that the members of the parameter are used implicitly.
        /// </summary>
        Members = 2,

        /// <summary>
        /// Means that the parameter and its members are used implicitly.
        /// </summary>
        WithMembers = Itself | Members
    }
}
