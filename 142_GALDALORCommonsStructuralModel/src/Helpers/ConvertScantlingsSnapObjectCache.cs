/*
 * Caches, for each scantlings object with a path, the objects its start and end snap to. Entries
 * go in through AddSnapObjects. The three lookup methods read back either end or both from one
 * shared dictionary.
 */
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public class ConvertScantlingsSnapObjectCache
    {
        /// <summary>
        /// Item1 holds the start snap object and Item2 the end one, and either may be null.
        /// </summary>
        private readonly Dictionary<IScantlingsObjectWithPathDefinition, Tuple<IObjectSnappableTo, IObjectSnappableTo>> _snapObjectDict = new Dictionary<IScantlingsObjectWithPathDefinition, Tuple<IObjectSnappableTo, IObjectSnappableTo>>();

        public void AddSnapObjects(IScantlingsObjectWithPathDefinition scantlingsObject, IObjectSnappableTo snapObjectStart, IObjectSnappableTo snapObjectEnd)
        {
            // Dictionary.Add throws on a duplicate or null key, so each scantlings object can be
            // registered only once.
            _snapObjectDict.Add(scantlingsObject, new Tuple<IObjectSnappableTo, IObjectSnappableTo>(snapObjectStart, snapObjectEnd));
        }

        public bool TryGetSnapObjectAtStart(IScantlingsObjectWithPathDefinition scantlingsObject, out IObjectSnappableTo snapObject)
        {
            snapObject = null;

            if (_snapObjectDict.TryGetValue(scantlingsObject, out Tuple<IObjectSnappableTo, IObjectSnappableTo> snapObjects))
            {
                snapObject = snapObjects.Item1;
            }

            // Returns false both when the key is absent and when a null start was stored, so
            // callers cannot tell these cases apart.
            return snapObject != null;
        }
        public bool TryGetSnapObjectAtEnd(IScantlingsObjectWithPathDefinition scantlingsObject, out IObjectSnappableTo snapObject)
        {
            snapObject = null;

            if (_snapObjectDict.TryGetValue(scantlingsObject, out Tuple<IObjectSnappableTo, IObjectSnappableTo> snapObjects))
            {
                snapObject = snapObjects.Item2;
            }

            return snapObject != null;
        }

        /// <summary>
        /// Gives no success flag, so a missing key looks the same as a stored pair of nulls.
        /// </summary>
        public void TryGetSnapObjects(IScantlingsObjectWithPathDefinition scantlingsObject, out IObjectSnappableTo snapObjectStart, out IObjectSnappableTo snapObjectEnd)
        {
            snapObjectStart = null;
            snapObjectEnd = null;

            if (_snapObjectDict.TryGetValue(scantlingsObject, out Tuple<IObjectSnappableTo, IObjectSnappableTo> snapObjects))
            {
                snapObjectStart = snapObjects.Item1;
                snapObjectEnd = snapObjects.Item2;
            }
        }
    }
}
