/*
 * Pairs a 3D reference cell, settable only inside the class, with a public list of FEA faces; the
 * class is marked serializable.
 */
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
    [Serializable]
    public class FeaCompartment
    {

        /// <summary>
        /// From Nauticus - just copied over
        /// </summary>
        public RefCell3D Cell3D { get; private set; }

        public List<FeaFace> FeaFaces;
    }

}
