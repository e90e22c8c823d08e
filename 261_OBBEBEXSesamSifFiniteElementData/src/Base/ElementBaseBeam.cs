using System;
using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.DataTypes;

namespace OBBEBEX.Sesam.Sif.FiniteElement.Base
{
    /// <summary>
    /// A 2-node beam with what its inertia loads need: section area, density, end node coordinates
    /// and the nodal accelerations (BNACCLO) found at each end.
    /// </summary>
    public class ElementBaseBeam
    {
        public ElementBaseBeam(Gelmnt1 gelmnt1, Misosel misosel, Gbeamg gbeamg, List<Gcoord> gcoord)
        {
            ElementNumber = gelmnt1.Elno;
            CrossSectionArea = gbeamg.Area;
            Density = misosel.Rho;
            Node1 = gcoord[0];
            Node2 = gcoord[1];
        }

        public int ElementNumber { get; }

        public double CrossSectionArea { get; }

        public double Density { get; }

        public Gcoord Node1 { get; }

        public Gcoord Node2 { get; }

        public Lazy<MultiMapInt<Bnacclo>> BnaccloListNode1 { get; } = new Lazy<MultiMapInt<Bnacclo>>();

        public Lazy<MultiMapInt<Bnacclo>> BnaccloListNode2 { get; } = new Lazy<MultiMapInt<Bnacclo>>();

        public List<Bnacclo> BnaccloNode1 { get; set; }

        public List<Bnacclo> BnaccloNode2 { get; set; }

        public bool Node1HasBnacclo { get; set; }

        public bool Node2HasBnacclo { get; set; }

        public bool BeamHasBnacclo => Node1HasBnacclo || Node2HasBnacclo;
    }
}
