/*
 * Plain property holders describing a view case for export: a named case with a graphics file and
 * a type, a list of entries each carrying a material and a value range, and a list of values keyed
 * by an object Guid and an entry number.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.StructuralModel.Export
{
    public class JsonViewCase
    {
        public string GraphicsFileName { get; set; }
        public string Name { get; set; }
        public ViewCaseType Type { get; set; }
        /// <summary>
        /// Both lists start empty so entries and values can be added at once, though the setters
        /// can still replace them.
        /// </summary>
        public List<JsonEntry> Entries { get; set; } = new List<JsonEntry>();
        public List<JsonValue> Values { get; set; } = new List<JsonValue>();
    }

    public class JsonEntry
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public JsonMaterial Material { get; set; }
        public double MinVal { get; set; }
        public double MaxVal { get; set; }
    }

    public class JsonValue
    {
        public Guid Oid { get; set; }
        public int EntryId { get; set; }
        public string Label { get; set; }
    }

    public class JsonMaterial
    {
        public float T { get; set; }
        public float R { get; set; }
        public float G { get; set; }
        public float B { get; set; }
    }

    public class JsonBoundingBox
    {
        public JsonP3D Min { get; set; }
        public JsonP3D Max { get; set; }
    }
}
