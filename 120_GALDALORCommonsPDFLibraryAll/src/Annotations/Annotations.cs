using System;

namespace GALDALOR.Commons.PDFLibraryAll.Annotations
{
    /// <summary>
    /// Defines conditions that can be asserted.
    /// </summary>
    public enum AssertionConditionType
    {
        /// <summary>
        /// The asserted value is true.
        /// </summary>
        IS_TRUE = 0,
        /// <summary>
        /// The asserted value is false.
        /// </summary>
        IS_FALSE = 1,
        /// <summary>
        /// The asserted value is null.
        /// </summary>
        IS_NULL = 2,
        /// <summary>
        /// The asserted value is not null.
        /// </summary>
        IS_NOT_NULL = 3
    }

    /// <summary>
    /// Specifies the details of an implicitly used symbol.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Uses of the annotated symbol should be marked as used implicitly but its members are not.
        /// </summary>
        Default = 1,
        /// <summary>
        /// Uses of the annotated symbol should be marked as used imlicitly.
        /// </summary>
        Itself = 1,
        /// <summary>
        /// Members of the annotated type should be marked as used implicitly except for explicitly used members.
        /// </summary>
        Members = 2,
        /// <summary>
        /// The annotated symbol itself as well as its members should be marked as used implicitly.
        /// </summary>
        WithMembers = Itself | Members
    }

    /// <summary>
    /// Specifies the kind of implicitly used symbol.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Implicit access, assignment and instantiation with fixed constructor signature.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        /// <summary>
        /// Indicates implicit access to a member.
        /// </summary>
        Access = 1,
        /// <summary>
        /// Indicates implicit assignment to a member.
        /// </summary>
        Assign = 2,
        /// <summary>
        /// Indicates implicit instantiation of a type with fixed constructor signature.<br/>
        /// That means any unused constructor parameters won't be reported as such.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,
        /// <summary>
        /// Indicates implicit instantiation of a type.
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8,
    }

    /// <summary>
    /// Specifies what kind of collection access is considered to be used.
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        /// <summary>
        /// Nothing is considered accessed.
        /// </summary>
        None = 0,
        /// <summary>
        /// Only collection reading is considered accessed.<br/>
        /// That means if the value is only added to the collection - it should be reported as not used.
        /// </summary>
        Read = 1,
        /// <summary>
        /// Only collection content modification is considered accessed.<br/>
        /// That means if the value is only read by any means and never modified - it should be reported as not used.
        /// </summary>
        ModifyExistingContent = 2,
        /// <summary>
        /// Any update of the collection content, including modification of existing content, is considered accessed.
        /// </summary>
        UpdatedContent = ModifyExistingContent | 4,
    }

    /// <summary>
    /// Marks the method that raises PropertyChanged for the member named by its caller.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
    }
}
