/*
 * Defines a surface from a table of PointConcept children arranged in rows and turns that table
 * into a FacetSurface. The CreateDefinitionPoint overloads grow the table one row at a time and
 * name each point from ScriptableName plus its row and its column or position. On a build or a
 * data-flow action, every point is built first; then each row goes to the FacetSurface as one
 * definition point list before the surface is prepared. After deserialization the points are
 * reattached and their references restored, and copying recreates the grid point by point in a new
 * concept.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using System.Collections.Generic;
using System.Linq;
using System;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using System.Xml.Serialization;

namespace SurfaceGeometryConcepts
{
    public class FacetSurfaceConcept : SurfaceConceptBase
    {
        private FacetSurface _surface;

        [XmlIgnore]
        public FacetSurface FacetSurface => Surface as FacetSurface;

        /// <summary>
        /// The surface is created once, on first access, with names taken from ScriptableName at
        /// that time; the FacetSurface property is this value cast back.
        /// </summary>
        public override Surface Surface => _surface ?? (_surface = new FacetSurface
        {
            Name = ScriptableName,
            GeometryPart = new GeometryPart { Name = $"{ScriptableName}GeoPart" }
        });

        private ObservableTable<PointConcept> points;

        public ObservableTable<PointConcept> Points
        {
            get
            {
                if (points == null)
                {
                    points = new ObservableTable<PointConcept>(0, 0, this, () => Points);
                }
                return points;
            }
        }

        public FacetSurfaceConcept()
        {
        }

        public FacetSurfaceConcept(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        public PointConcept CreateDefinitionPoint(int row, int column, Point3D p3D)
        {
            return CreateDefinitionPoint(row, column, new LengthParameter(p3D.X), new LengthParameter(p3D.Y), new LengthParameter(p3D.Z));
        }

        public PointConcept CreateDefinitionPoint(int row, int column, LengthParameter x, LengthParameter y, LengthParameter z)
        {
            var addedPoint = CreateDefinitionPoint(row, column);
            if (addedPoint == null)
            {
                return null;
            }
            addedPoint.X = x;
            addedPoint.Y = y;
            addedPoint.Z = z;
            return addedPoint;
        }

        /// <summary>
        /// Rows can only be added one at a time. On an empty table, row 1 first gets row 0 and then
        /// row 1 added, while row 2 returns null because 2 exceeds the single row. The other
        /// overloads pass that null back.
        /// </summary>
        public PointConcept CreateDefinitionPoint(int row, int column)
        {
            if (!Points.Any())
            {
                Points.AddRow();
            }
            if (row > Points.Count())
            {
                return null;
            }
            if (row == Points.Count())
            {
                Points.AddRow();
            }
            // Row 0 ignores column and numbers the point by the row's current length: with
            // ScriptableName "S" and two points already in row 0, the name is "S_P02". Other rows
            // use row and column, so row 1, column 3 gives "S_P13".
            string newName = row == 0 ?
                $"{ScriptableName}_P0{Points[0].Count.ToString()}" :
                $"{ScriptableName}_P{row.ToString()}{column.ToString()}";
            var pointConcept = CreateChild<PointConcept>(newName, "Geometry");

            // Row 0 always appends at the end, whatever column was asked for.
            if (row == 0)
            {
                Points[0].Add(pointConcept);
                return pointConcept;
            }

            //Totally up to the creating code to do the validation tests for col being off x-axis
            if (column >= Points[row].Count)
            {
                // A column at or past the row's end appends at index Count, not at column, so gaps
                // close up. A smaller column replaces the existing entry.
                Points[row].Add(pointConcept);
            }
            else
            {
                Points[row][column] = pointConcept;
            }

            return pointConcept;
        }

        public PointConcept CreateDefinitionPoint(int row, int column, PointConcept pointConcept)
        {
            var referencePoint = CreateDefinitionPoint(row, column);
            if (referencePoint == null)
            {
                return null;
            }
            referencePoint.Definition = new PointReferencePointDefinition
            {
                Point = pointConcept
            };
            return referencePoint;
        }

        /// <summary>
        /// Only children not yet in the data flow are registered; every child is then referenced,
        /// and the base implementation is not called.
        /// </summary>
        protected override void AddChild(Concept concept)
        {
            if (concept.DataFlowEntry == null)
            {
                concept.RegisterInDataFlow("Geometry");
            }
            AddReference(concept);
        }

        private List<PointConcept> GetPointsToList()
        {
            List<PointConcept> lstPoints = new List<PointConcept>();
            for (int i = 0; i < Points.RowCount; i++)
            {
                foreach (PointConcept p in Points[i])
                {
                    lstPoints.Add(p);
                }
            }

            return lstPoints;
        }

        protected override void UpdateDataFlowRelationsTypeSpecific()
        {
            foreach (PointConcept p in GetPointsToList())
            {
                AddReference(p);
                p.UpdateDataFlowRelations();
            }
        }

        protected override void BuildGeometryTypeSpecific()
        {
            // Points are built first so each cell.Point read below is current. Each one must be a
            // PointObject, or the cast throws.
            foreach (PointConcept p in GetPointsToList())
            {
                p.BuildGeometry();
            }

            // Clearing first keeps a rebuild from adding every row a second time.
            FacetSurface.DefinitionPoints.Clear();
            for (int i = 0; i < Points.RowCount; i++)
            {
                var lstPoints = Points[i].Select(cell => (PointObject)cell.Point).ToList();
                FacetSurface.AddDefinitionPointList(lstPoints);
            }

            SetProperties();

            // Prepare runs last, once all rows and the properties from SetProperties are in place.
            FacetSurface.Prepare();
        }

        protected override void PerformActionTypeSpecific(IDataFlowSource[] sourceArray)
        {
            // The source array is ignored; any action simply rebuilds the whole surface.
            BuildGeometryTypeSpecific();
        }

        /// <summary>
        /// OnDeserialized does not work on this level since the specific deserialize method only call a general base type the specific typed object.
        /// Therefor this type specific onDerserialize is called on a base type method
        /// </summary>
        protected override void OnDeserializedTypeSpecific()
        {
            foreach (PointConcept p in GetPointsToList())
            {
                // The parent is set before the definition references are updated, and data-flow
                // relations are rebuilt only once every point is done.
                p.SetParent(this);
                p.Definition.UpdateReferences();
            }
            UpdateDataFlowRelations();
        }

        public override IEnumerable<ISortableObject> GetSources()
        {
            List<ISortableObject> sources = new List<ISortableObject>();
            foreach (PointConcept p in GetPointsToList())
            {
                sources.AddRange(p.GetSources());
            }
            return sources;
        }

        protected override SurfaceConceptBase CreateConceptCopy(GeometryPartConceptModel part, string suggestedNewScriptableName = null, ICopyMappings mapping = null,TransformationInfo transInfo = null)
        {
            // A null or whitespace suggestion falls back to this concept's own ScriptableName.
            if (string.IsNullOrWhiteSpace(suggestedNewScriptableName))
            {
                suggestedNewScriptableName = ScriptableName;
            }

            var newConcept = part.CreateFacetSurfaceConcept(suggestedNewScriptableName);

            if (newConcept != null)
            {
                // Walking the rows in order, with columns from 0, grows the target table the way
                // CreateDefinitionPoint needs, so its out-of-range null never comes up. Row 0
                // appends, each new row hits row == count, and later columns append. Each row is
                // read up to ColumnCount entries.
                for (int row = 0; row < Points.RowCount; row++)
                {
                    for (int col = 0; col < Points.ColumnCount; col++)
                    {
                        var newPoint = newConcept.CreateDefinitionPoint(row,col);
                        newPoint.CopyFrom(Points[row][col], transInfo,mapping);
                    }
                }
            }

            // Returns null, with no points copied, when CreateFacetSurfaceConcept gave no concept.
            return newConcept;
        }
    }
}
