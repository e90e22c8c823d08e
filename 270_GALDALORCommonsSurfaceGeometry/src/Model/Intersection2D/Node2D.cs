/*
 * Represents a point where segments meet. It keeps a 2D point, the segments attached to it and an
 * integer id that Intersection2D uses to link segments back to nodes after JSON reading. The point
 * is written to JSON as four flat numbers, X, Y, Nx and Ny. Each of their setters creates the
 * point on first use, so they can arrive in any order.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D
{
    [Serializable]
    public class Node2D : INode2D
    {

        // Non-serialized field to hold the node ID for reference resolution after deserialization
        [NonSerialized] private int _nodeId = -1; // Can be used for identification purposes
        private Point2D _point;
        private List<ISegment2D> _segments = new List<ISegment2D>();

        [JsonIgnore]
        public bool IsEditable { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier for this node.
        /// This ID is used during deserialization to resolve object references.
        /// </summary>
        public int NodeId
        {
            // NonSerialized affects only binary serialization; this property has no JsonIgnore, so
            // the id is written to and read from JSON, and -1 means unassigned.
            get => _nodeId;
            set => _nodeId = value;
        }
        
        [JsonIgnore]
        public IPoint2D Point => _point;

        // ✅ Serialize X coordinate
        [JsonPropertyName("X")]
        public double XJson
        {
            get => _point?.X ?? 0.0;
            set
            {
                if (_point == null) _point = new Point2D();
                _point.X = value;
            }
        }

        // ✅ Serialize Y coordinate
        [JsonPropertyName("Y")]
        public double YJson
        {
            get => _point?.Y ?? 0.0;
            set
            {
                if (_point == null) _point = new Point2D();
                _point.Y = value;
            }
        }

        [JsonPropertyName("Nx")]
        public double NxJson
        {
            get => _point?.Nx ?? 0.0;
            set
            {
                if (_point == null) _point = new Point2D();
                _point.Nx = value;
            }
        }

        [JsonPropertyName("Ny")]
        public double NyJson
        {
            get => _point?.Ny ?? 0.0;
            set
            {
                if (_point == null) _point = new Point2D();
                _point.Ny = value;
            }
        }

        [JsonIgnore]
        public IList<ISegment2D> Segments => _segments;
        // ✅ Default constructor for deserialization
        public Node2D()
        {
            IsEditable = true;
            _point = new Point2D();
        }

        /// <summary>
        /// This constructor leaves IsEditable false and stores the given point as passed; a null
        /// point reads as 0.0 in the JSON getters.
        /// </summary>
        public Node2D(Point2D p)
        {
            _point = p;
        }
        public void AddSegment(ISegment2D seg)
        {
            // == on the interface compares references, so a segment is added only once however
            // often it is passed.
            if (!_segments.Exists(x =>
                {
                    if (x == seg)
                    {
                        return true;
                    }

                    return false;
                }))
                _segments.Add(seg);
        }
    }
}
