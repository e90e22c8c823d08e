using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OBBEBEX.ShipRules.PanelCalcComponent;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    /// <summary>
    /// Results container. This class stores calculation results and can return them as enumerator.
    /// </summary>
    public class PrResultsContainer : IResultsEnumerable, IPcResultsContainer
    {
        #region Fields

        /// <summary>
        /// <para>Dictionary of results containers.</para>
        /// <para>Key is the container identifier.</para>
        /// </summary>
        readonly Dictionary<string, IList> _container = new Dictionary<string, IList>();

        /// <summary>
        /// Thread related object to lock results containers.
        /// </summary>
        readonly object _containerLock = new object();

        #endregion

        #region IResultsEnumerable implemenation

        /// <summary>
        /// Returns an enumerator that iterates through the IResultsEnumerable.
        /// </summary>
        /// <returns>An enumerator that iterates through the IResultsEnumerable.</returns>
        public IEnumerator<KeyValuePair<string, IEnumerable<object>>> GetEnumerator()
        {
            // Enumeration reads the dictionary without the lock, so it must not run while another
            // thread adds results.
            return _container.
                Select(results => new KeyValuePair<string, IEnumerable<object>>(results.Key, results.Value.OfType<object>()))
                .GetEnumerator();
        }

        /// <summary>
        /// Exposes the enumerator, which supports a simple iteration over a collection of a specified type.
        /// </summary>
        /// <returns>An System.Collections.IEnumerator object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IPcResultsContainer implemenation

        /// <summary>
        /// Adds the result of specified type.
        /// </summary>
        /// <typeparam name="T">Should implement class T.</typeparam>
        /// <param name="result">The result.</param>
        public void AddResult<T>(T result) where T : class
        {
            // Results are keyed by the short type name, so two types with the same name in
            // different namespaces share one list.
            Type typeT = typeof (T);
            AddResult(typeT.Name, result);
        }

        /// <summary>
        /// Adds the result of specified type.
        /// </summary>
        /// <typeparam name="T">Should implement class T.</typeparam>
        /// <param name="id">Container identifier.</param>
        /// <param name="result">The result.</param>
        public void AddResult<T>(string id, T result) where T : class
        {
            // Null results are ignored rather than stored.
            if (result == null) return;

            lock (_containerLock)
            {
                // The list is created with the element type of the first call for this id;
                // GetResults later casts to List<T>, so every caller using one id must use the
                // same T.
                if (!_container.ContainsKey(id))
                    _container[id] = new List<T>();

                _container[id].Add(result);
            }
        }

        /// <summary>
        /// Clears the results container.
        /// </summary>
        public void ClearResults()
        {
	        lock(_containerLock)
            {
                if (_container != null)
                    _container.Clear();
            }
        }

        /// <summary>
        /// Adds the specified collection of results.
        /// </summary>
        /// <typeparam name="T">Should implement class T.</typeparam>
        /// <param name="resultsRange">The collection.</param>
        public void AddResultsRange<T>(IEnumerable<T> resultsRange) where T : class
        {
            // Each item goes through AddResult<T>, so items are filed under the type name of T,
            // not under their own runtime type.
            foreach (T item in resultsRange)
            {
                AddResult(item);
            }
        }

        /// <summary>
        /// Returns collection of results.
        /// </summary>
        /// <typeparam name="T">Should implement class T.</typeparam>
        /// <returns>Collection of results.</returns>
        public List<T> GetResults<T>() where T : class
        {
            return GetResults<T>(typeof(T).Name);
        }

        /// <summary>
        /// Returns collection of results.
        /// </summary>
        /// <typeparam name="T">Should implement class T.</typeparam>
        /// <param name="id">Container identifier.</param>
        /// <returns>Collection of results.</returns>
        public List<T> GetResults<T>(string id) where T : class
        {
            lock (_containerLock)
            {
                // A missing id gives a new empty list that is not stored, so adding to it does not
                // change the container.
                if (!_container.ContainsKey(id))
                    return new List<T>();

                // The cast throws InvalidCastException when the list was created for a different T,
                // and the list returned is the stored one, not a copy.
                return (List<T>)_container[id];
            }
        }

        /// <summary>
        /// Gets the result with maximum value of specified property.
        /// </summary>
        /// <typeparam name="T">Should implement class T.</typeparam>
        /// <param name="propertyGetter">The lambda expression for property selector.</param>
        /// <returns>The result with maximum value of specified property. Null is returned if no results found.</returns>
        public T GetMax<T>(Func<T, double> propertyGetter) where T : class
        {
            // On ties the first result in insertion order wins, because OrderByDescending keeps
            // the input order.
            return GetResults<T>().OrderByDescending(propertyGetter).FirstOrDefault();
        }

        /// <summary>
        /// Gets the result with minimum value of specified property.
        /// </summary>
        /// <typeparam name="T">Should implement class T.</typeparam>
        /// <param name="propertyGetter">The lambda expression for property selector.</param>
        /// <returns>The result with minimum value of specified property. Null is returned if no results found.</returns>
        public T GetMin<T>(Func<T, double> propertyGetter) where T : class
        {
            return GetResults<T>().OrderBy(propertyGetter).FirstOrDefault();
        }

        /// <summary>
        /// Gets filtered results container.
        /// </summary>
        /// <typeparam name="T">Should implement class T.</typeparam>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="propertyValue">The value of the property.</param>
        /// <returns>Results container. Null is returned if no results found.</returns>
        public IPcResultsContainer Where<T>(string propertyName, object propertyValue) where T : class
        {
            Type typeT = typeof(T);
            PropertyInfo propertyInfo = typeT.GetProperty(propertyName);
            if (propertyInfo == null)
                throw new MissingMemberException(string.Format("Type {0} does not have property called: {1}", typeT.Name, propertyName));

            // Results whose property is null match only a null value; values are compared with
            // Equals, so a boxed int 1 does not match a boxed long 1.
            IEnumerable<T> results = GetResults<T>().Where(result => object.Equals(propertyInfo.GetValue(result, null), propertyValue));
            // The filtered results go into a new container under the name of T; an empty match
            // still returns a container, not null.
            PrResultsContainer container=new PrResultsContainer();
            container.AddResultsRange(results);
            return container;
        }
        #endregion

    }
}
