/*
 * Translates limit names through copy mappings, and where one limit was copied to several, picks
 * the copy on the same symmetry side. MapLimitNames first takes the symmetry of the bounding box
 * around all relevant faces. If that symmetry is not N, every name is mapped against it at once.
 * Otherwise each name gets its own symmetry, from the box around the edges that carry it.
 * MapCurveNames does the lookups and keeps any name that no mapping resolves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Extensions;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static class LimitNameMapper
    {
        public static IEnumerable<string> MapLimitNames(List<RefFace> relevantFaces, ICopyMappings mapping, List<string> originalLimitNames)
        {
            var workAroundSym = relevantFaces.GetBoundingBox().GetSymmetryForMappingOfGeneralPanel3d();

            if (workAroundSym != EnumSymmetry.N)
            {
                return MapCurveNames(originalLimitNames, mapping, workAroundSym);
            }
            
            var renamedLimitsSymBB = new List<string>();
            foreach (var originalLimitName in originalLimitNames)
            {
                // Each name is mapped on its own here, so names on different sides of symmetry can
                // resolve to copies on different sides.
                var limitBB = GetBoundingBoxForLimit(relevantFaces, originalLimitName);
                var symmetryLimit = limitBB.GetSymmetryForMappingOfGeneralPanel3d();

                var names = new List<string> { originalLimitName };
                var mapped = MapCurveNames(names, mapping, symmetryLimit);
                renamedLimitsSymBB.AddRange(mapped);
            }
            
            return renamedLimitsSymBB;
        }

        private static List<string> MapCurveNames(List<string> oldNames, ICopyMappings mapping, EnumSymmetry symmetry)
        {
            // The input list itself is returned, possibly null, when there is no mapping or no
            // names.
            if (mapping == null || oldNames == null || oldNames.Count <= 0)
            {
                return oldNames;
            }

            var newNames = new List<string>();

            foreach (var name in oldNames)
            {
                var needsDefaultName = true;

                // A direct one-to-one copy takes precedence over any one-to-many entry.
                if (mapping.TryGetCopy<string>(name, out var copy))
                {
                    newNames.Add(copy);
                    needsDefaultName = false;
                }
                else
                {
                    // If no entry's source limit has this name, the found pair has a null Value
                    // and the name falls through to the default below.
                    var oneToMany = mapping.GetOneToManyMappings<SurfaceLimitConcept>().Find(m => m.Key.GetLimitName() == name);

                    if (oneToMany.Value != null && oneToMany.Value.Count > 0)
                    {
                        // Without symmetry, every copy's name is added, so one input name can
                        // yield several output names.
                        if (symmetry == EnumSymmetry.N)
                        {
                            newNames.AddRange(oneToMany.Value.Select(b=>b.GetLimitName()));
                            needsDefaultName = false;
                        }
                        else
                        {
                            var newName = oneToMany.Value.Find(b => b.SurfaceLimit.Surface.BoundingBox.GetSymmetryForMappingOfGeneralPanel3d() == symmetry).GetLimitName();

                            // An empty name counts as no usable copy, and the original name is
                            // kept.
                            if (newName != string.Empty)
                            {
                                newNames.Add(newName);
                                needsDefaultName = false;
                            }
                        }
                    }
                }

                // Unresolved names pass through unchanged, so the output holds at least one name
                // per input name.
                if (needsDefaultName)
                {
                    newNames.Add(name);
                }
            }

            return newNames;
        }

        /// <summary>
        /// Builds a box from the start and end points of every edge whose curve lists limitName as
        /// a seam or limit name.
        /// </summary>
        private static IBoundingBox GetBoundingBoxForLimit(IReadOnlyCollection<RefFace> faces, string limitName)
        {
            var containsLimit = false;
            var bb = new BoundingBox();
            bb.Reset();

            foreach (var edge in faces.SelectMany(b => b.RefEdges).SelectMany(b => b.Edges))
            {
                if (edge.Curve.SeamNames.Contains(limitName) || edge.Curve.LimitNames.Contains(limitName))
                {
                    bb.Update(edge.Start.Point.Point3D.X, edge.Start.Point.Point3D.Y, edge.Start.Point.Point3D.Z);
                    bb.Update(edge.End.Point.Point3D.X, edge.End.Point.Point3D.Y, edge.End.Point.Point3D.Z);
                    containsLimit = true;
                }
            }

            // When no edge carries the name, the box of all faces is used, so the limit inherits
            // the panel's symmetry.
            if (!containsLimit)
            {
                return faces.GetBoundingBox();
            }

            return bb;
        }
    }
}
