using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    ///   Provides extension methods against <see cref = "IRelationalObject" />.
    /// </summary>
    public static class RelationalObjectExtensions
    {
        #region Methods

        /// <summary>
        /// Returns the source itself when it matches, otherwise the first matching descendant in
        /// breadth-first order, or null when nothing matches.
        /// </summary>
        public static IRelationalObject GetDescendant(this IRelationalObject source, Func<IRelationalObject, bool> predicate)
        {
            if (predicate(source))
            {
                return source;
            }

            return source.GetDescendants()
                         .FirstOrDefault(predicate);
        }

        /// <summary>
        ///   Gets the descendants.
        /// </summary>
        /// <typeparam name = "T"> The type of the descendants you want to filter on. </typeparam>
        /// <param name = "source"> The source. </param>
        /// <param name = "includeSource"> If set to <c>true</c>, include the source in the result set (if applicable). </param>
        /// <returns> </returns>
        public static IEnumerable<T> GetDescendants<T>(this IRelationalObject source, bool includeSource = false) where T : IRelationalObject
        {
            return source.GetDescendants(includeSource)
                         .OfType<T>();
        }

        /// <summary>
        ///   Gets the child <see cref = "IRelationalObject" />s.
        /// </summary>
        /// <param name = "source"> The source. </param>
        /// <param name = "includeSource"> If set to <c>true</c>, include the source in the result set (if applicable). </param>
        /// <returns> </returns>
        public static IEnumerable<IRelationalObject> GetDescendants(this IRelationalObject source, bool includeSource = false)
        {
            // The source is yielded before any of its children are read, so it always comes first
            // when included.
            if (includeSource)
            {
                yield return source;
            }

            // Breadth-first walk: every child of one level is yielded before any grandchild.
            // Nothing tracks visited objects, so a cycle in the child graph never ends the walk.
            var queue = new Queue<IRelationalObject>(source.GetChildren());
            while (queue.Count > 0)
            {
                IRelationalObject obj = queue.Dequeue();
                // Yielded before its children are queued, so a caller that stops early never asks
                // the rest of the tree for children.
                yield return obj;

                foreach (IRelationalObject child in obj.GetChildren())
                {
                    queue.Enqueue(child);
                }
            }
        }

        /// <summary>
        /// Breadth-first walk over referrers of referrers, with the source never included. Nothing
        /// tracks visited objects, so an object reached by two paths is yielded twice, and a
        /// referrer cycle never ends the walk.
        /// </summary>
        public static IEnumerable<IRelationalObject> GetAllReferrers(this IRelationalObject source)
        {
            var queue = new Queue<IRelationalObject>(source.GetReferrers());
            while (queue.Count > 0)
            {
                IRelationalObject obj = queue.Dequeue();
                yield return obj;

                foreach (IRelationalObject referrer in obj.GetReferrers())
                {
                    queue.Enqueue(referrer);
                }
            }
        }

        /// <summary>
        ///   Gets the parent (if <see cref = "IRelationalObject.GetParentRelation" /> returns a relationship object.
        /// </summary>
        /// <param name = "source"> The source. </param>
        /// <returns> </returns>
        public static IRelationalObject GetParent(this IRelationalObject source)
        {
            // An object with no parent relation is a root, and this gives null for it.
            Relation relation = source.GetParentRelation();
            return relation == null ? null : relation.Target;
        }

        /// <summary>
        ///   Gets the ancestor.
        /// </summary>
        /// <param name = "source">The source.</param>
        /// <param name = "predicate">The predicate.</param>
        /// <param name = "includeSource">If set to <c>true</c>, include the source in the result set (if applicable).</param>
        /// <returns></returns>
        public static IRelationalObject GetAncestor(this IRelationalObject source, Func<IRelationalObject, bool> predicate, bool includeSource = false)
        {
            return source.GetAncestors(includeSource)
                         .FirstOrDefault(predicate);
        }

        /// <summary>
        ///   Gets the ancestor.
        /// </summary>
        /// <typeparam name = "T">The type of ancestor to filter on.</typeparam>
        /// <param name = "source">The source.</param>
        /// <param name = "includeSource">If set to <c>true</c>, include the source in the result set (if applicable).</param>
        /// <returns></returns>
        public static T GetAncestor<T>(this IRelationalObject source, bool includeSource = false) where T : IRelationalObject
        {
            // The cast is made on the result of the type test, so a null from no match becomes
            // default(T).
            return (T) source.GetAncestors(includeSource)
                             .FirstOrDefault(o => o is T);
        }

        /// <summary>
        ///   Gets the ancestors.
        /// </summary>
        /// <param name = "source">The source.</param>
        /// <param name = "includeSource">If set to <c>true</c>, include the source in the result set (if applicable).</param>
        /// <returns></returns>
        public static IEnumerable<IRelationalObject> GetAncestors(this IRelationalObject source, bool includeSource = false)
        {
            // Lazy iterator: the includeSource check and the parent walk run only when enumeration
            // starts.
            if (includeSource)
            {
                yield return source;
            }

            IRelationalObject prev;
            IRelationalObject next = prev = source;
            // Walks up to the root; the last object yielded is the one whose parent is null.
            while ((next = next.GetParent()) != null)
            {
                yield return prev = next;
            }
        }

        /// <summary>
        ///   Gets the root.
        /// </summary>
        /// <param name = "source">The source.</param>
        /// <returns></returns>
        public static IRelationalObject GetRoot(this IRelationalObject source)
        {
            // An object with no parent is its own root, so this never returns null for a non-null
            // source.
            IRelationalObject prev = source;
            IRelationalObject next = null;
            while ((next = prev.GetParent()) != null)
            {
                prev = next;
            }

            return prev;
        }

        /// <summary>
        /// Only a root that is an IModifiableObject is marked; any other root is left as it is.
        /// </summary>
        public static void SetRootModified(this IRelationalObject source)
        {
            if (source == null)
            {
                // No need to do anything...
                return;
            }

            IModifiableObject root = source.GetRoot() as IModifiableObject;
            if (root != null)
            {
                root.IsModified = true;
            }
        }

        /// <summary>
        /// Null means either no source or a root that cannot be marked modified; false means the
        /// root exists and is unmodified.
        /// </summary>
        public static bool? IsRootModified(this IRelationalObject source)
        {
            if (source == null)
            {
                // No need to do anything...
                return null;
            }

            IModifiableObject root = source.GetRoot() as IModifiableObject;
            if (root != null)
            {
                return root.IsModified;
            }

            return null;
        }

        /// <summary>
        ///   Sets the parent.
        /// </summary>
        /// <param name = "source">The source.</param>
        /// <param name = "parent">The parent.</param>
        public static void SetParent(this IRelationalObject source, IRelationalObject parent)
        {
            // A null parent clears the relation instead of making a Relation with a null target.
            source.SetParentRelation(parent == null ? null : new Relation(parent));
        }

        /// <summary>
        ///   Gets the path for the specified instance (relative to the root).
        /// </summary>
        /// <param name = "source">The source.</param>
        /// <returns></returns>
        public static string GetPath(this IRelationalObject source)
        {
            // Each object is prefixed as the walk goes up, so the root ends up leftmost. Example:
            // root "R" with child "C" gives "/R/C". Segments come from each object's ToString.
            var sb = new StringBuilder();
            for (IRelationalObject obj = source; obj != null; obj = obj.GetParent())
            {
                sb.Insert(0, "/" + obj);
            }

            return sb.ToString();
        }

        #endregion Methods
    }
}
