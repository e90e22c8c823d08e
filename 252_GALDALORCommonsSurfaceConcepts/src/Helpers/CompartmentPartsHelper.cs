/*
 * Picks the structural and independent part models that touch at least one inside compartment and
 * returns them ordered by the X midpoint of their bounding boxes. Along the way it records, in a
 * dictionary the caller supplies, which geometry parts belong to each compartment key. The
 * dictionary is both read and extended, so entries already in it decide whether a part still
 * counts as new. Structural parts are examined before independent ones, so a geometry part already
 * recorded by an earlier model no longer keeps a later model.
 */
using System.Collections.Generic;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Helpers
{
    public class CompartmentPartsHelper
    {
        public static List<GeometryPartConceptModel> GetPriorityCompartmentParts(Dictionary<int, List<GeometryPart>> PartToCompartmentsDict, List<GeometryPartConceptModel> structuralParts, List<GeometryPartConceptModel> independantParts)
        {
            var parts = new List<GeometryPartConceptModel>();
            foreach (var model in structuralParts)
            {
                // A model is kept only if its part was newly added under at least one compartment
                // key. A part already listed under all of its keys, or a part with no qualifying
                // compartments, drops the model.
                var found = false;
                var structGeoPart = model.GetCompartmentGeometryPart();
                if (structGeoPart != null)
                {
                    foreach (var comp in structGeoPart.Compartments)
                    {
                        // Outside compartments and negative mappings are skipped, so they neither
                        // create keys nor keep a model.
                        if (!comp.IsOutside && comp.CsisMapping >= 0)
                        {
                            if (!PartToCompartmentsDict.ContainsKey(comp.CsisMapping))
                            {
                                var gparts = new List<GeometryPart>();
                                gparts.Add(structGeoPart);
                                PartToCompartmentsDict.Add(comp.CsisMapping, gparts);
                                found = true;
                            }
                            else if (!PartToCompartmentsDict[comp.CsisMapping].Contains(structGeoPart))
                            {
                                PartToCompartmentsDict[comp.CsisMapping].Add(structGeoPart);
                                found = true;
                            }
                        }
                    }
                }

                if (found)
                    parts.Add(model);
            }

            foreach (var model in independantParts)
            {
                var found = false;
                // Independent models are filtered on GetGeometryPart, while the ordering below
                // reads GetCompartmentGeometryPart for every kept model.
                var geoPart = model.GetGeometryPart();
                if (geoPart != null)
                {
                    foreach (var comp in geoPart.Compartments)
                    {
                        if (!comp.IsOutside && comp.CsisMapping >= 0)
                        {
                            if (!PartToCompartmentsDict.ContainsKey(comp.CsisMapping))
                            {
                                var gparts = new List<GeometryPart>();
                                gparts.Add(geoPart);
                                PartToCompartmentsDict.Add(comp.CsisMapping, gparts);
                                found = true;
                            }
                            else if (!PartToCompartmentsDict[comp.CsisMapping].Contains(geoPart))
                            {
                                PartToCompartmentsDict[comp.CsisMapping].Add(geoPart);
                                found = true;
                            }
                        }
                    }
                }
                if (found)
                    parts.Add(model);
            }

            // Insertion sort by ascending bounding-box X midpoint; for example, MinPoint.X 10 and
            // MaxPoint.X 30 give a midpoint of 20. The cost grows with the square of the number of
            // kept parts.
            List<GeometryPartConceptModel> partsFromCenterOut = new List<GeometryPartConceptModel>();
            foreach (var part in parts)
            {
                var geoPart = part.GetCompartmentGeometryPart();
                double middle = (geoPart.BoundingBox.MaxPoint.X + geoPart.BoundingBox.MinPoint.X) / 2.0;
                int j = 0;
                foreach (var otherModel in partsFromCenterOut)
                {
                    var otherPart = otherModel.GetCompartmentGeometryPart();
                    double otherMiddle = (otherPart.BoundingBox.MaxPoint.X + otherPart.BoundingBox.MinPoint.X) / 2.0;
                    // The strict comparison places a new part after existing parts with an equal
                    // midpoint, so their input order is kept: midpoints 5, 2, 5 come out as 2, the
                    // first 5, then the second 5.
                    if (middle < otherMiddle)
                        break;
                    j++;
                }
                partsFromCenterOut.Insert(j, part);
            }

            return partsFromCenterOut;
        }
    }
}
