using System;

namespace GALDALOR.BRIX.Rules
{
    /*
        A target of Edit can be a struct or class (i.e., anything in which you would want to edit,
    and we have no good way of working with the const modifier.
    */
    /// <summary>
    /// Function for editing a target of any type. It can be a struct, or a class.
    /// </summary>
    /// <typeparam name="T">Parameterized type for target</typeparam>
    /// <param name="target">The target of the edit</param>
    /// <param name="value">The editorial value for changes</param>
    /// 
    public delegate void Edit<T>(T target, object value);

    /// <summary>
    /// Objects that can be edited
    /// </summary>
    /// <typeparam name="T">Parameterized type</typeparam>
    public interface IObjectEdit<T>
    {
        /// <summary>
        /// Performs edit on this object...
        /// </summary>
        /// <param name="editAction">Action to be taken in editing this object.</param>
        /// <param name="value">Editorial value based on action</param>
        /// 
        void EditObject(Edit<T> editAction, object value);
    }
}
