/*
 * Links one Epp, one Plate and the reference faces where they meet, with an identifier for
 * analysis and a 2D point. Every property declared here is marked XmlIgnore, so XML serialization
 * writes none of them. Each instance gets a new Guid, which GetReference returns.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public class EppPlateIntersection : ScantlingsObjectBase, IGraphicModelProvider, IReferencable<Guid>
    {
        /// <summary>
        /// The guid is required as the same RefFaces must be able to exist in multiple Epps.
        /// </summary>
        private readonly Guid _guid;
        public EppPlateIntersection()
        {
            // A fresh Guid per instance keeps two intersections over the same faces apart.
            _guid = Guid.NewGuid();
            Faces = new List<RefFace>();
        }

        public Guid GetReference()
        {
            return _guid;
        }
        [XmlIgnore]
        public List<RefFace> Faces { get; set; }
        [XmlIgnore]
        public Plate Plate { get; set; }
        [XmlIgnore]
        public Epp Epp { get; set; }
        [XmlIgnore]
        public OBBEBEX.One.Graphics.Model GraphicModel { get; set; }
        [XmlIgnore]
        public string IdForAnalysis { get; set; }
        [XmlIgnore]
        public Point2D Lcp { get; set; }

    }
}
