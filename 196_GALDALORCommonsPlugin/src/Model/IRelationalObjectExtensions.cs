/*
 * Try-pattern wrapper around GetAncestor<T>(false): the result goes to ancestor, and the method
 * returns true only when that result is non-null.
 */
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.Plugin.Model
{
    public static class IRelationalObjectExtensions
    {
        public static bool HasAncestorOfType<T>(this IRelationalObject obj, out T ancestor) where T: IRelationalObject
        {
            ancestor = obj.GetAncestor<T>(false);
            return ancestor != null;
        }
    }
}
