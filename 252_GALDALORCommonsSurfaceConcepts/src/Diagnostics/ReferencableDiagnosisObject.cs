/*
 * Gives any object a Guid identity so diagnosis records can point at it, and carries an optional
 * graphic model for display.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using OBBEBEX.One.Graphics;
using System;
using System.Xml.Serialization;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    /// <summary>
    /// Just a wrapper for an object to make it referencable in a generic way.
    /// </summary>
    public class ReferencableDiagnosisObject: IReferencable<Guid>, IGraphicModelProvider
    {
        private Guid _guid;

        public ReferencableDiagnosisObject(Object referencedObject)
        {
            // Each instance gets a new Guid, so wrapping the same object twice gives two different
            // references unless SetReference aligns them.
            _guid = Guid.NewGuid();
            ReferencedObject = referencedObject;
        }

        public object ReferencedObject { get; set; }
        [XmlIgnore]
        public Model GraphicModel { get; set; }

        public Guid GetReference()
        {
            return _guid;
        }

        public void SetReference(Guid guid)
        {
            _guid = guid;
        }

        public bool EqualTo(ReferencableDiagnosisObject other)
        {
            // Compares only the Guids, not ReferencedObject.
            return _guid == other._guid;
        }
    }
}
