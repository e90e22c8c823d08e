using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.ObservableModel
{
    /// <summary>
    /// Helper class to check circular references.
    /// </summary>
    internal class CircularReferenceHelper
    {
        /// <summary>
        /// Constant value of the error message.
        /// </summary>
        private const string CIRCULAR_REFERENCE_ERROR = "Circular reference detected, please detach this object before attaching it to another object.";

        /// <summary>
        /// Check circular references and throw an ivalid operation exception.
        /// </summary>
        /// <param name="currentNode">Object that will be added</param>
        /// <param name="parentNode">Parent node.</param>
        internal static void ThrowIfDetectCircularReference(RelationalObject currentNode, RelationalObject parentNode)
        {
            // Walk up through all parents of the parent node.
            for (RelationalObject tmp = parentNode; (null != tmp) && (currentNode != null); tmp = tmp.Relation.Parent as RelationalObject)
            {
                // A match means the node being attached is already the new parent or one of its
                // ancestors, so attaching it would close a loop.
                if (tmp == currentNode)
                {
                    throw new InvalidOperationException(CIRCULAR_REFERENCE_ERROR);
                }

                // The loop step reads tmp.Relation.Parent, so stop here before a missing relation
                // throws NullReferenceException.
                if (null == tmp.Relation)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Check circular references and throw an ivalid operation exception.
        /// </summary>
        /// <param name="childrenList">Observable List that will be added</param>
        /// <param name="parentNode">Parent node.</param>
        internal static void ThrowIfDetectCircularReference(IObservableList childrenList, ObservableObject parentNode)
        {
            // A list with no relation has no host node, so it cannot close a loop.
            if (null == childrenList.Relation)
            {
                return;
            }

            IRelationalObject hostNode = childrenList.Relation.Parent;

            // Walking from the parent itself would match on the first step and throw, so
            // re-attaching under the same host returns early.
            if (hostNode == parentNode)
            {
                return;
            }

            // A host or parent that is not a RelationalObject becomes null here, and the walk then
            // does nothing.
            CircularReferenceHelper.ThrowIfDetectCircularReference(hostNode as RelationalObject, parentNode as RelationalObject);
        }

        /// <summary>
        /// Check circular references and throw an ivalid operation exception.
        /// </summary>
        /// <param name="currentNode">Object that will be added</param>
        /// <param name="parentList">Observable List that will be added</param>
        internal static void ThrowIfDetectCircularReference(RelationalObject currentNode, IObservableList parentList)
        {
            if (null == parentList.Relation)
            {
                return;
            }

            RelationalObject node = currentNode;
            IRelationalObject hostNodeList = parentList.Relation.Parent;

            // A node added to a list that it hosts would become its own child, so this case throws.
            if (node == hostNodeList)
            {
                throw new InvalidOperationException(CIRCULAR_REFERENCE_ERROR);
            }

            CircularReferenceHelper.ThrowIfDetectCircularReference(node, hostNodeList as RelationalObject);
        }
    }
}
