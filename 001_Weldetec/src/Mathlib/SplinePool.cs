/*
 * Keeps, per string key, one set of spline arrays (x, y, u and second derivatives) and a stack of
 * idle Spline instances over them. Callers Checkout an instance, use it and Checkin it, so each
 * caller works with its own interval cache while the arrays are stored once. Dictionary access is
 * serialized by a lock on the x dictionary, with a nested lock on the key's x array around its
 * stack.
 */
namespace Weldetec.Mathlib {
    using System;
    using System.Collections.Generic;

    public class SplinePool {
        string _poolName;
        Dictionary<string, double[]> _xDataDictionary;
        Dictionary<string, double[]> _yDataDictionary;
        Dictionary<string, double[]> _uDataDictionary;
        Dictionary<string, double[]> _dy2DataDictionary;
        Dictionary<string, Stack<Spline>> _splinePools;

        public SplinePool(string poolName) {
            _poolName = poolName;
            _xDataDictionary = new Dictionary<string, double[]>();
            _yDataDictionary = new Dictionary<string, double[]>();
            _uDataDictionary = new Dictionary<string, double[]>();
            _dy2DataDictionary = new Dictionary<string, double[]>();
            _splinePools = new Dictionary<string, Stack<Spline>>();
        }

        public string Name { get { return _poolName; } }

        /// <summary>
        /// Registers raw data only if the key is new; a repeated key keeps its first arrays. u and
        /// second derivatives are computed on the first Checkout.
        /// </summary>
        public void AddSplineData(string key, double[] xvalues, double[] yvalues) {
            lock (_xDataDictionary) {
                if (!_xDataDictionary.ContainsKey(key)) {
                    _xDataDictionary.Add(key, xvalues);
                    lock (_xDataDictionary[key]) {
                        _yDataDictionary.Add(key, yvalues);
                        _splinePools.Add(key, new Stack<Spline>());
                    }
                }
            }
        }

        /// <summary>
        /// Registers a spline's arrays and makes the spline the first idle instance for the key.
        /// Nothing changes if the key already exists.
        /// </summary>
        public void AddSplineData(string key, Spline spline) {
            // Idea: all the Spline objects that use that same integration data hold onto references
            // to the same double[] arrays. The user can request these and hold onto references to them. 

            // 1 - get all the data that is needed to construct a Spline object
            var xvalues = spline.x;
            var yvalues = spline.y;
            var uvalues = spline.u;
            var dy2values = spline.dy2;

            var newPWL = new Stack<Spline>();
            newPWL.Push(spline);

            // 2 - find out if it already exists
            lock (_xDataDictionary) {
                if (!_xDataDictionary.ContainsKey(key)) {
                    // 3 - if not then save it off
                    _xDataDictionary.Add(key, xvalues);
                    lock (_xDataDictionary[key]) {
                        _yDataDictionary.Add(key, yvalues);
                        _uDataDictionary.Add(key, uvalues);
                        _dy2DataDictionary.Add(key, dy2values);
                        _splinePools.Add(key, newPWL);
                    }
                }
            }

        }

        public Spline Checkout(string key) {
            Spline aspline;

            lock (_xDataDictionary) {
                if (_xDataDictionary.ContainsKey(key)) {
                    aspline = null;
                    lock (_xDataDictionary[key]) {
                        // An idle instance is reused whenever the stack has one.
                        if (_splinePools[key].Count > 0)
                            aspline = _splinePools[key].Pop();
                    }

                    // With no idle instance, a new one is built over the stored arrays. A key
                    // added from raw data gets a natural cubic spline first, and its u and
                    // second-derivative arrays are stored for later instances. Instances built
                    // over stored arrays go through the constructor that does not assign Method.
                    if (aspline == null) {
                        var uValues = _uDataDictionary.ContainsKey(key) ? _uDataDictionary[key] : null;
                        var dy2Values = _dy2DataDictionary.ContainsKey(key) ? _dy2DataDictionary[key] : null;
                        if (uValues != null && dy2Values != null) {
                            aspline = new Spline(_xDataDictionary[key], _yDataDictionary[key],
                                _uDataDictionary[key], _dy2DataDictionary[key]);
                        } else {
                            aspline = new Spline(_xDataDictionary[key], _yDataDictionary[key]);
                            _uDataDictionary.Add(key, aspline.u);
                            _dy2DataDictionary.Add(key, aspline.dy2);
                        }

                    }




                    return aspline;
                }
            }

            // Reached only for a key that was never registered.
            throw new ArgumentException(String.Format("SplinePool contains no entry with key {0}", key));
        }

        /// <summary>
        /// Returns an instance to its key's stack, or registers the spline's arrays if the key is
        /// unknown; a null spline is ignored. The nested AddSplineData call takes the lock this
        /// thread already holds, which C# monitors allow.
        /// </summary>
        public void Checkin(string key, Spline spline) {
            lock (_xDataDictionary) {
                if (_xDataDictionary.ContainsKey(key) && spline != null) {
                    lock (_xDataDictionary[key]) {
                        _splinePools[key].Push(spline);
                    }
                } else if (spline != null) {
                    AddSplineData(key, spline);
                }
            }

        }

        /// <summary>
        /// Reads the dictionary without taking the lock.
        /// </summary>
        public bool HasSpline(string key) {
            return _xDataDictionary.ContainsKey(key);
        }

    }
}
