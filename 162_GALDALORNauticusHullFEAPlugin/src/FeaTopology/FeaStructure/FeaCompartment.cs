/*
 * Serializable holder pairing a reference 3D cell with a list of FEA faces; construction leaves
 * both null.
 */
using System.Collections.Generic;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology.FeaStructure
{
    [System.Serializable]
    public class FeaCompartment
    {
        public RefCell3D Cell3D { get; private set; }
        public List<FeaFace> FeaFaces;

        public FeaCompartment()
        { }
    }
}
