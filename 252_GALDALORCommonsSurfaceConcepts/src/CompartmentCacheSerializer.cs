/*
 * Writes and reads a JSON cache of a geometry part: its name, each compartment's outside flag and
 * CgX, CgY and CgZ values, its bounding box, and a list of Intersection2D objects passed through
 * unchanged. SerializeJson reads these from a GeometryPartConceptModel; DeserializeJson rebuilds a
 * fresh GeometryPart and returns it with the intersection list in a new
 * CompartmentCacheSerializer. Both use System.Text.Json with enums written as names, both close
 * the stream they are given, and both log a failure to the console before rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class CompartmentCacheSerializer
    {
        public List<SurfaceGeometry.Model.Intersection2D.Intersection2D> Intersection2DList { get; set; }
        public GeometryPart GeometryPart { get; set; }

        /// <summary>
        /// A null stream is ignored. A null concept or part still writes the intersections, with a
        /// null name, an empty compartment list and a null bounding box.
        /// </summary>
        public static void SerializeJson(Stream stream, GeometryPartConceptModel geomPartConcept, List<SurfaceGeometry.Model.Intersection2D.Intersection2D> intersection2DList)
        {
            if (stream == null)
                return;

            try
            {
                var geomPart = geomPartConcept?.GetGeometryPart();
                var compartmentCacheJson = new CompartmentCacheJson
                {
                    Name = geomPart?.Name,
                    Compartments = new List<CompartmentJson>(),
                    BoundingBox = geomPart?.BoundingBox == null ? null : new BoundingBoxJson
                    {
                        MinX = geomPart.BoundingBox.MinPoint.X,
                        MinY = geomPart.BoundingBox.MinPoint.Y,
                        MinZ = geomPart.BoundingBox.MinPoint.Z,
                        MaxX = geomPart.BoundingBox.MaxPoint.X,
                        MaxY = geomPart.BoundingBox.MaxPoint.Y,
                        MaxZ = geomPart.BoundingBox.MaxPoint.Z
                    },
                    Intersections = intersection2DList
                };
                if (geomPart != null)
                {
                    foreach (var compartment in geomPart.Compartments)
                    {
                        compartmentCacheJson.Compartments.Add(new CompartmentJson
                        {
                            IsOutside = compartment.IsOutside,
                            CgX = compartment.CgX,
                            CgY = compartment.CgY,
                            CgZ = compartment.CgZ
                        });
                    }
                }

                // Enums are written by name, so reading needs the same converter, as
                // DeserializeJson uses; indentation only changes the layout.
                var options = new JsonSerializerOptions { WriteIndented = true, Converters = { new JsonStringEnumConverter() } };
                JsonSerializer.Serialize(stream, compartmentCacheJson, options);
            }
            catch (Exception e)
            {
                Console.WriteLine($"Failed to serialize compartment cache JSON. Reason: {e.Message}");
                throw;
            }
            finally 
            {
                // Runs even when serialization throws, so the caller's stream is always flushed
                // and closed.
                stream.Flush();
                stream.Close();
            }
        }
        /// <summary>
        /// A null or zero-length stream returns null and is left open; Length throws on a stream
        /// that cannot seek, before the try block.
        /// </summary>
        public static CompartmentCacheSerializer DeserializeJson(Stream stream)
        {
            if (stream == null || stream.Length <= 0)
                return null;

            CompartmentCacheSerializer compartmentCacheSerializer = null;
            try
            {
                var options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
                // JSON null gives a null result here, yet an empty GeometryPart with null
                // intersections is still returned.
                var compartmentCacheJson = JsonSerializer.Deserialize<CompartmentCacheJson>(stream, options);
                compartmentCacheSerializer = new CompartmentCacheSerializer
                {
                    GeometryPart = new GeometryPart(),
                    Intersection2DList = compartmentCacheJson?.Intersections
                };
                // An empty or missing name leaves the GeometryPart's own default name in place.
                if (!string.IsNullOrEmpty(compartmentCacheJson?.Name))
                {
                    compartmentCacheSerializer.GeometryPart.Name = compartmentCacheJson.Name;
                }
                if (compartmentCacheJson?.Compartments != null)
                {
                    foreach (var compartment in compartmentCacheJson.Compartments)
                    {
                        // Each compartment is created for the new part and then added to its list,
                        // matching the order in the file.
                        var comp = new Compartment(compartmentCacheSerializer.GeometryPart)
                        {
                            Simplified = false,
                            IsOutside = compartment.IsOutside,
                            CgX = compartment.CgX,
                            CgY = compartment.CgY,
                            CgZ = compartment.CgZ
                        };
                        compartmentCacheSerializer.GeometryPart.Compartments.Add(comp);
                    }
                }

                if (compartmentCacheJson?.BoundingBox != null)
                {
                    // The stored minimum and maximum corners are fed through two Update calls, and
                    // the box is set only when the file had one.
                    var bbox = new BoundingBox();
                    bbox.Update(compartmentCacheJson.BoundingBox.MinX, compartmentCacheJson.BoundingBox.MinY, compartmentCacheJson.BoundingBox.MinZ);
                    bbox.Update(compartmentCacheJson.BoundingBox.MaxX, compartmentCacheJson.BoundingBox.MaxY, compartmentCacheJson.BoundingBox.MaxZ);
                    compartmentCacheSerializer.GeometryPart.SetBoundingBox(bbox);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"Failed to deserialize compartment cache JSON. Reason: {e.Message}");
                throw;
            }
            finally 
            {
                // Closes the stream whether reading succeeded or threw.
                stream.Close();
            }

            return compartmentCacheSerializer;
        }

        /// <summary>
        /// Property names are used as JSON keys as written and matched case-sensitively when
        /// reading, so renaming one makes existing cache files lose that value.
        /// </summary>
        public class CompartmentCacheJson
        {
            public string Name { get; set; }
            public List<CompartmentJson> Compartments { get; set; }
            public BoundingBoxJson BoundingBox { get; set; }
            public List<SurfaceGeometry.Model.Intersection2D.Intersection2D> Intersections { get; set; }
        }

        public class CompartmentJson
        {
            public bool IsOutside { get; set; }
            public double CgX { get; set; }
            public double CgY { get; set; }
            public double CgZ { get; set; }
        }

        public class BoundingBoxJson
        {
            public double MinX { get; set; }
            public double MinY { get; set; }
            public double MinZ { get; set; }
            public double MaxX { get; set; }
            public double MaxY { get; set; }
            public double MaxZ { get; set; }
        }
    }
}
