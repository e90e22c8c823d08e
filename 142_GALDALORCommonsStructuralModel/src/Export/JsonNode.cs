using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.StructuralModel.Export
{
    /// <summary>
    /// One node of the exported tree; Children and Meshes start empty, never null.
    /// </summary>
    public class JsonNode
    {
        public string Name { get; set; }

        public string TypeName { get; set; }

        public Guid Oid { get; set; }

        public List<JsonNode> Children { get; set; } = new List<JsonNode>();

        public List<JsonMesh> Meshes { get; set; } = new List<JsonMesh>();
    }

    public class JsonP3D
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    public class JsonMesh
    {
        public JsonBoundingBox BB { get; set; }
        public List<JsonP3D> V { get; set; } = new List<JsonP3D>();
        public List<JsonP3D> N { get; set; } = new List<JsonP3D>();
        public List<JsonP3D> LV { get; set; } = new List<JsonP3D>();
        public List<int> I { get; set; }
        public List<int> LI { get; set; }
    }
}
