namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System;

    /// <summary>
    /// Used to describe a new entry in the AppMain himself
    /// </summary>
    public interface IControlEntry
    {
        /// <summary>
        /// The object type that the control is for.
        /// </summary>
        Type ObjectType { get; }

        IUserControl Control { get; }
    }
}
