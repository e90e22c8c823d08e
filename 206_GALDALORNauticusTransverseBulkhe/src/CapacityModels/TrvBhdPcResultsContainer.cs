/*
 * Stores calculation results in lists keyed by a string id, which defaults to the result type's
 * name, and lets callers read, rank and filter them. Each id's list is created as a List<T> on its
 * first add, inside a lock. Later reads cast that list back to List<T>, so an id must be read with
 * the same T it was first filled with, or the cast throws.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels {

    [ExcludeFromCodeCoverage]
    public class TrvBhdPcResultsContainer : IResultsEnumerable, IPcResultsContainer {

        /// <summary>
        /// IList lets lists of different element types share one dictionary; each value is the
        /// List&lt;T&gt; created by its first add.
        /// </summary>
        private readonly Dictionary<string, IList> _container = new Dictionary<string, IList>();
        private readonly object _containerLock = new object();
        /// <summary>
        /// Each list is exposed as IEnumerable&lt;object&gt;, so results of every type can be
        /// walked together under their ids.
        /// </summary>
        public IEnumerator<KeyValuePair<string, IEnumerable<object>>> GetEnumerator() {
            return
                _container.Select(
                    results =>
                        new KeyValuePair<string, IEnumerable<object>>(results.Key, results.Value.OfType<object>()))
                    .GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public void AddResult<T>(T result) where T : class {
            Type type = typeof(T);
            AddResult(type.Name, result);
        }

        public void AddResult<T>(string id, T result) where T : class {
            if (result == null) {
                return;
            }

            lock (_containerLock) {
                if (!_container.ContainsKey(id)) {
                    // The first non-null result added under an id fixes that id's element type.
                    _container[id] = new List<T>();
                }

                _container[id].Add(result);
            }
        }

        public void AddResultsRange<T>(IEnumerable<T> resultsRange) where T : class {
            foreach (T resultObject in resultsRange) {
                AddResult(resultObject);
            }
        }

        public List<T> GetResults<T>() where T : class {
            return GetResults<T>(typeof(T).Name);
        }

        public List<T> GetResults<T>(string id) where T : class {
            if (!_container.ContainsKey(id)) {
                return new List<T>();
            }

            // Returns the stored list itself, so changes to it change the container. An unknown id
            // gets a fresh empty list that is not stored.
            return (List<T>)_container[id];
        }

        /// <summary>
        /// Returns null when there are no results. OrderByDescending is stable, so on a tie the
        /// earliest added result wins; the same holds for GetMin.
        /// </summary>
        public T GetMax<T>(Func<T, double> propertyGetter) where T : class {
            return GetResults<T>().OrderByDescending(propertyGetter).FirstOrDefault();
        }

        public T GetMin<T>(Func<T, double> propertyGetter) where T : class {
            return GetResults<T>().OrderBy(propertyGetter).FirstOrDefault();
        }
        /// <summary>
        /// Filters only the results stored under typeof(T).Name, comparing each property value with
        /// Equals. The matches go into a new container, and this one is left unchanged.
        /// </summary>
        public IPcResultsContainer Where<T>(string propertyName, object propertyValue) where T : class {
            Type type = typeof(T);
            PropertyInfo propertyInfo = type.GetProperty(propertyName);
            if (propertyInfo == null) {
                throw new MissingMemberException($"Type {type.Name} does not have property called: {propertyName}");
            }

            var resultsFiltered = GetResults<T>().Where(result =>
                propertyInfo.GetValue(result, null).Equals(propertyValue)
           );

            var newDictionary = new TrvBhdPcResultsContainer();
            newDictionary.AddResultsRange(resultsFiltered);
            return newDictionary;
        }
    }
}
