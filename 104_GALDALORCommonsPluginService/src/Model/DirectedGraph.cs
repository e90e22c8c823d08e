using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Commons.Plugin.Service.Model
{
    /// <summary>
    /// Builds a graph over one batch of objects; an edge runs from each source to the object that
    /// lists it in GetSources, and sources outside the batch are ignored.
    /// </summary>
    internal class DirectedGraph<T> where T : class, ISortableObject
    {
        /// <summary>
        /// Sort all objects such that a source never has a higher index than a target.
        ///
        /// Source of inspiration: https://stackoverflow.com/a/28700061
        /// </summary>
        internal static List<T> Sort(IEnumerable<T> unsortedObjects)
        {
            // Any failure, including a detected cycle, is logged and turned into an empty list, so
            // callers cannot tell an empty input from a failed sort.
            try
            {
                var directedGraph = new DirectedGraph<T>(unsortedObjects);
                return directedGraph.GetSortedModelObjects();
            }
            catch (Exception ex)
            {
                LogService.Error(MethodBase.GetCurrentMethod()?.ToString() + " => " + ex.Message, true);
                LogService.Error("Failed to sort panels. Possible circular reference", ex);
                return new List<T>();
            }
        }

        /// <summary>
        /// Groups the sorted objects into consecutive runs of equal DependencyLevel; level n holds
        /// objects whose in-batch sources all sit in lower levels.
        /// </summary>
        internal static List<List<T>> SortToLevels(IEnumerable<T> unsortedObjects, out List<T> objectsFailedToSort)
        {
            objectsFailedToSort = new List<T>();
            var sortedLevels = new List<List<SortableObject<T>>>();
            var returnValue = new List<List<T>>();
            DirectedGraph<T> directedGraph = null;

            try
            {
                directedGraph = new DirectedGraph<T>(unsortedObjects);
                // With no objects the graph is never built, so an empty input returns an empty
                // list without running the sort.
                if (!directedGraph._unsortedObjects.Any())
                {
                    return returnValue;
                }

                // The sort places objects in ascending level order, so comparing with the first
                // item of the last group is enough to decide whether a new group starts.
                foreach (var o in directedGraph.GetSortedObjects())
                {
                    if (sortedLevels.Count == 0)
                    {
                        sortedLevels.Add(new List<SortableObject<T>> { o });
                    }
                    else if (o.DependencyLevel == sortedLevels.Last().First().DependencyLevel)
                    {
                        sortedLevels.Last().Add(o);
                    }
                    else
                    {
                        sortedLevels.Add(new List<SortableObject<T>> { o });
                    }
                }

                // Runs only after a complete sort; on failure returnValue stays empty and only
                // objectsFailedToSort gets filled.
                returnValue.AddRange(sortedLevels.Select(level => level.Select(o => o.ModelObject).ToList()));
            }
            catch (Exception ex)
            {
                LogService.Error("Failed to sort panels. Possible circular reference", ex);
                if (directedGraph != null)
                {
                    // Objects are moved to the front as they get sorted, so the ones still marked
                    // unsorted are exactly those left over when the sort stopped.
                    objectsFailedToSort.AddRange(directedGraph._sortedObjects.Where(o => !o.IsSorted).Select(o => o.ModelObject));
                }
            }
            return returnValue;
        }

        /// <summary>
        /// This method should not be called to often as it has an O(n*n) complexity
        /// </summary>
        internal static HashSet<T> GetAllDependents(T modelRoot, IEnumerable<T> allObjects)
        {
            // The dependency edges are set up here without sorting, so a batch with cycles can
            // still be searched for dependents.
            var directedGraph = new DirectedGraph<T>(allObjects);
            directedGraph.SetGraphSortingDependencies(); // To be able to get all dependent model objects

            return GetAllDependents(modelRoot, directedGraph);
        }

        /// <summary>
        /// This method should not be called to often as it has an O(n*n) complexity
        /// </summary>
        internal static HashSet<T> GetAllDependents(IEnumerable<T> modelRoots, IEnumerable<T> allObjects)
        {
            var directedGraph = new DirectedGraph<T>(allObjects);
            directedGraph.SetGraphSortingDependencies(); // To be able to get all dependent model objects

            var returnValue = new HashSet<T>();
            // Every root gets its own walk over the shared graph, and the results are merged into
            // one set without duplicates.
            foreach (var modelRoot in modelRoots)
            {
                foreach (var dependentObject in GetAllDependents(modelRoot, directedGraph))
                {
                    returnValue.Add(dependentObject);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Keyed by the model object, so each object may appear only once in a batch; a duplicate
        /// makes Dictionary.Add throw in the constructor.
        /// </summary>
        private readonly Dictionary<ISortableObject, SortableObject<T>> _modelObjectMap = new Dictionary<ISortableObject, SortableObject<T>>();
        private readonly HashSet<SortableObject<T>> _unsortedObjects = new HashSet<SortableObject<T>>(); // To speed up some calculations
        /// <summary>
        /// Starts in input order; the sort reorders this list in place so it ends up as the result.
        /// </summary>
        private readonly List<SortableObject<T>> _sortedObjects = new List<SortableObject<T>>();

        private DirectedGraph(IEnumerable<T> unsortedObjects)
        {
            foreach (var o in unsortedObjects)
            {
                var sortableObject = new SortableObject<T>(o);
                _modelObjectMap.Add(o, sortableObject);
                _sortedObjects.Add(sortableObject);
                _unsortedObjects.Add(sortableObject);
            }
        }

        private List<T> GetSortedModelObjects()
        {
            // An empty batch returns straight away, which also avoids the exception
            // TopologySortBreadthFirst throws when nothing can be placed at level 0.
            if (_unsortedObjects.Count <= 0)
            {
                return new List<T>();
            }
            SetGraphSortingDependencies();
            TopologySortBreadthFirst();
            return _sortedObjects.Select(o => o.ModelObject).ToList();
        }

        private List<SortableObject<T>> GetSortedObjects()
        {
            SetGraphSortingDependencies();
            TopologySortBreadthFirst();
            return _sortedObjects;
        }

        private static void ClearNeighbours(SortableObject<T> panel)
        {
            panel.PreviousVertices.Clear();
            panel.NextVertices.Clear();
        }

        private void SetGraphSortingDependencies()
        {
            foreach (var element in _sortedObjects)
            {
                // Edges are cleared before being rebuilt, so calling this twice does not double
                // them up.
                ClearNeighbours(element); // To support a method being called several times
            }

            // Direction of graph:  E1 --> E2, or alternatively, E1.NextVertices.Add(E2)
            foreach (var sortableObject in _sortedObjects)
            {
                var modelSources = sortableObject.GetSources();
                if (modelSources == null)
                {
                    continue; // currentCSSObject is allowed to have no sources
                }
                foreach (var modelSource in modelSources)
                {
                    // A source outside the batch adds no edge, so it never holds back the
                    // ordering.
                    if (!_modelObjectMap.TryGetValue(modelSource, out var sortableSource))
                    {
                        continue; // Source is not part of the currently processed ModelObjects
                    }
                    // Each edge is added only once, even if GetSources lists the same source more
                    // than once.
                    if (!sortableObject.PreviousVertices.Contains(sortableSource))
                    {
                        sortableObject.PreviousVertices.Add(sortableSource); // Add start to target
                    }
                    if (!sortableSource.NextVertices.Contains(sortableObject))
                    {
                        sortableSource.NextVertices.Add(sortableObject); // Add target to start
                    }
                }
            }
        }

        private static HashSet<T> GetAllDependents(T modelRoot, DirectedGraph<T> graph)
        {
            var dependentObjects = new HashSet<T>();
            if (!graph._modelObjectMap.TryGetValue(modelRoot, out var sortableRoot))
            {
                return dependentObjects;
            }

            var nextVertices = sortableRoot.NextVertices.ToList();
            // The number of rounds is capped at the object count; in a cycle the frontier never
            // empties, and this cap is what stops the loop.
            for (var i = 0; nextVertices.Any() && i < graph._unsortedObjects.Count; i++)
            {
                foreach (var sortableObject in nextVertices)
                {
                    dependentObjects.Add(sortableObject.ModelObject);
                }
                // The frontier is not deduplicated, so diamond-shaped graphs revisit shared nodes;
                // the HashSet keeps the result distinct.
                nextVertices = nextVertices.SelectMany(o => o.NextVertices).ToList();
            }
            return dependentObjects;
        }

        /// <summary>
        /// Idea source: https://www.geeksforgeeks.org/given-sorted-dictionary-find-precedence-characters/
        /// Example of non-trivial use of this method: https://en.wikipedia.org/wiki/Topological_sorting#/media/File:Directed_acyclic_graph_2.svg
        /// </summary>
        private void TopologySortBreadthFirst()
        {
            var sortedCount = 0;
            var totalCount = _sortedObjects.Count;
            var objectsLastSorted = new List<SortableObject<T>>();

            // Find all objects without dependencies and mark them as sortable at level 0
            for (var i = 0; i < _sortedObjects.Count; i++)
            {
                var currentObject = _sortedObjects[i];
                // Every edge was already limited to batch members, so this test holds only for
                // objects with no sources at all.
                if (!currentObject.PreviousVertices.Any(v => _unsortedObjects.Contains(v))) // CSSMemberEndCalculations can refer to CSSMembers outside of the model
                {
                    currentObject.DependencyLevel = 0;
                    currentObject.IsSorted = true;
                    objectsLastSorted.Add(currentObject);
                    // Moving the object into slot sortedCount keeps sorted objects as a prefix;
                    // removing at index i first is safe because i never goes below sortedCount.
                    _sortedObjects.Remove(currentObject);
                    _sortedObjects.Insert(sortedCount, currentObject);
                    sortedCount++; // Safe to sort at Level 0
                }
                else
                {
                    currentObject.DependencyLevel = -1;
                    currentObject.IsSorted = false;
                }
            }

            if (sortedCount == 0)
            {
                // If every object has a source, none can start the order, and a cycle is the only
                // way that can happen.
                throw new Exception("Sorting failed. Circular dependency detected.");
            }

            // Iteratively find all objects with dependencies, such that only dependencies that are already sorted remain
            var objectsToBeSorted = new List<SortableObject<T>>();
            var dependencyLevel = 0;
            while (sortedCount < totalCount)
            {
                // Safeguard limit on rounds: more than 2000 levels is treated as a failure.
                if (dependencyLevel > 2000)
                {
                    throw new Exception("Sorting failed. Possible circular dependency.");
                }

                objectsToBeSorted.Clear();
                foreach (var objectLastSorted in objectsLastSorted) // Objects sorted at last dependencyLevel
                {
                    foreach (var nextVertex in objectLastSorted.NextVertices)
                    {
                        if (nextVertex.IsSorted) // For instance if several objects are sorted in the last round and both of them have the same next vertex.
                        {
                            continue;
                        }

                        var allSortableAreSorted = true;
                        // An object is placed only once every one of its in-batch sources has been
                        // placed, so it ends up one level above its highest-level source.
                        foreach (var previousVertex in nextVertex.PreviousVertices.Where(v => _unsortedObjects.Contains(v))) // Elements could refer to elements outside of the scope of the graph
                        {
                            if (!previousVertex.IsSorted) // If some dependencies are not sorted, the nextVertex cannot be sorted right now
                            {
                                allSortableAreSorted = false;
                                break;
                            }
                        }

                        // Two objects placed in the same round can share a target, so the check
                        // stops that target from being queued twice.
                        if (allSortableAreSorted && !objectsToBeSorted.Contains(nextVertex)) // If not all branches meets in the same vertex, duplicates will occur
                        {
                            objectsToBeSorted.Add(nextVertex);
                        }
                    }
                }

                if (!objectsToBeSorted.Any()) // No more objects to be sorted!
                {
                    // Nothing new can be placed while objects are still left, which means the rest
                    // are stuck behind a cycle; DependencyCheck always throws.
                    DependencyCheck(objectsLastSorted, _sortedObjects);
                }

                foreach (var objectToBeSorted in objectsToBeSorted) // Objects sorted at current dependencyLevel
                {
                    objectToBeSorted.IsSorted = true;
                    objectToBeSorted.DependencyLevel = dependencyLevel + 1;
                    _sortedObjects.Remove(objectToBeSorted);
                    _sortedObjects.Insert(sortedCount, objectToBeSorted);
                    sortedCount++;
                }

                objectsLastSorted.Clear();
                objectsLastSorted.AddRange(objectsToBeSorted);
                dependencyLevel++;
            }
        }

        /// <summary>
        /// Picks the stuck dependent with the fewest unsorted sources to report as the one blocking
        /// the sort.
        /// </summary>
        private void DependencyCheck(List<SortableObject<T>> objectsLastSorted, List<SortableObject<T>> allObjects)
        {
            // We assume that all objects from previous tier are sorted
            SortableObject<T> problemObject = null;
            // The starting value is the total object count, so the first dependent that is checked
            // always becomes the initial candidate.
            var previousProblematicDependenciesCount = allObjects.Count;
            foreach (var sortableObject in objectsLastSorted)
            {
                foreach (var objectWithDependency in sortableObject.NextVertices.Where(v => _unsortedObjects.Contains(v))) // Elements could refer to elements outside of the scope of the graph
                {
                    foreach (var problematicDependency in objectWithDependency.PreviousVertices.Where(v => _unsortedObjects.Contains(v))) // Elements could refer to elements outside of the scope of the graph
                    {
                        if (!problematicDependency.IsSorted) // This is the problem
                        {
                            objectWithDependency.ProblematicDependencies.Add(problematicDependency);
                        }
                    }

                    if (objectWithDependency.ProblematicDependencies.Count < previousProblematicDependenciesCount)
                    {
                        previousProblematicDependenciesCount = objectWithDependency.ProblematicDependencies.Count;
                        problemObject = objectWithDependency;
                    }
                }
            }

            if (problemObject != null)
            {
                throw new Exception("Sorting failed for " + problemObject.Name + " due to dependency of " + problemObject.ProblematicDependencies[0].Name);
            }
            // Reached when no object placed in the last round has an unplaced dependent, so no
            // single object can be named.
            throw new Exception("Sorting failed");
        }
    }
}
