/*
 * Models a joint between two nodes as a beam element whose transverse and rotational stiffnesses
 * are given springs instead of values derived from the section. Axial and torsional terms still
 * come from the cross section, the material and the length L supplied through Beam. CalculateKe
 * builds the local element matrix. CalculateResultAlongBeamline reports results only at the two
 * end nodes, read from their solved displacements and forces.
 */
using System;
using MathNet.Numerics.LinearAlgebra.Double;
using System.Collections.Generic;
using DenseMatrix = MathNet.Numerics.LinearAlgebra.Double.DenseMatrix;

namespace GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver
{
    public class JointBeam : Beam
    {
        private double _shearingStiffness;

        private double _bendingStiffness;

        public JointBeam(Node startNode, Node endNode, 
            CrossSection crossSection, Material material, Direction directionY,
            double shearingStiffness, double bendingStiffness) :
            base(startNode, endNode, crossSection, material, directionY)
        {
            // Each setter throws on a negative value before the combined check runs, so the check
            // below only rejects the case where both are zero.
            ShearingStiffness = shearingStiffness;
            BendingStiffness = bendingStiffness;
            if (shearingStiffness <= 0 && bendingStiffness <= 0)
                throw new ArgumentOutOfRangeException(
                    "Shearing and bending stiffness",
                    "At least one of shearing stiffness and bending stiffness of joint must be positive.");
        }

        public double ShearingStiffness
        {
            get { return _shearingStiffness; }
            private set
            {
                if (value >= 0)
                    _shearingStiffness = value;
                else
                    throw new ArgumentOutOfRangeException(
                        "ShearingStiffness", value,
                        "Shearing stiffness cannot be less than zero.");
            }
        }


        public double BendingStiffness
        {
            get { return _bendingStiffness; }
            private set
            {
                if (value >= 0)
                    _bendingStiffness = value;
                else
                    throw new ArgumentOutOfRangeException(
                        "BendingStiffness", value,
                        "Bending stiffness cannot be less than zero.");
            }
        }

        protected override void CalculateKe()
        {
            double area = CrossSection.Area;
            double shearingStiffness = ShearingStiffness;
            double bendingStiffness = BendingStiffness;
            double polarMomentInertia = CrossSection.J;
            double e = Material.E;
            double g = Material.G;

            DenseMatrix ke = new DenseMatrix(BeamFreedoms, BeamFreedoms);
            // There are six degrees of freedom per node: the start node uses indices 0 to 5 and
            // the end node 6 to 11. Index 0 is axial, 1 and 2 are transverse, 3 is torsion, and 4
            // and 5 are rotation. Each spring term k places k on both diagonals and -k in the
            // coupling entries.
            ke[0, 0] = (e * area) / L;
            ke[6, 0] = -ke[0, 0];
            // Translation and rotation are uncoupled. A relative transverse displacement of 0.001
            // under a shearing stiffness of 1e8 yields only equal and opposite forces of 1e5, with
            // no end moments.
            ke[1, 1] = shearingStiffness;
            ke[7, 1] = -ke[1, 1];
            ke[2, 2] =  shearingStiffness;
            ke[8, 2] = -ke[2, 2];
            ke[3, 3] =  (g * polarMomentInertia) / L;
            ke[9, 3] = -ke[3, 3];
            ke[4, 4] =  bendingStiffness;
            ke[10, 4] = -ke[4, 4];
            ke[5, 5] = bendingStiffness;
            ke[11, 5] = -ke[5, 5];
            ke[6, 6] =  ke[0, 0];
            ke[7, 7] =  ke[1, 1];
            ke[8, 8] = ke[2, 2];
            ke[9, 9] =  ke[3, 3];
            ke[10, 10] =  ke[4, 4];
            ke[11, 11] = ke[5, 5];


            // Only the lower triangle was filled above; this copies each entry to its transposed
            // position so that Ke is symmetric.
            for (int i = 0; i < 11; i++)
                for (int j = i + 1; j < BeamFreedoms; j++)
                    ke[i, j] = ke[j, i];
            Ke = ke;
        }

        public override void CalculateResultAlongBeamline()
        {
            // The lists are recreated on each call, so repeated calls do not accumulate points.
            BeamPointCoordinate = new List<Coordinate>();
            BeamPointDisplacement = new List<Displacement>();
            BeamPointSlopeY = new List<double>();
            BeamPointSlopeZ = new List<double>();
            BeamPointShearingForceY = new List<double>();
            BeamPointShearingForceZ = new List<double>();
            BeamPointBendingMomentY = new List<double>();
            BeamPointBendingMomentZ = new List<double>();
            BeamPointBendingStressY = new List<double>();
            BeamPointBendingStressZ = new List<double>();
            BeamPointShearStressY = new List<double>();
            BeamPointShearStressZ = new List<double>();
            BeamPointCoordinate.Add(StartNode.Coordinate);
            BeamPointDisplacement.Add(new Displacement(StartNode.Displacement[0, 0],
                StartNode.Displacement[1, 0], StartNode.Displacement[2, 0]));
            // Slopes and stresses are reported as zero; only displacements, shear forces and
            // moments come from the node results.
            BeamPointSlopeY.Add(0);
            BeamPointSlopeZ.Add(0);
            BeamPointShearingForceY.Add(StartNode.NodeForce[1, 0]);
            BeamPointShearingForceZ.Add(StartNode.NodeForce[2, 0]);
            // Moment Y is read from force row 5 and moment Z from row 4, the same crossed mapping
            // used at the end node.
            BeamPointBendingMomentY.Add(StartNode.NodeForce[5, 0]);
            BeamPointBendingMomentZ.Add(StartNode.NodeForce[4, 0]);
            BeamPointBendingStressY.Add(0);
            BeamPointBendingStressZ.Add(0);
            BeamPointShearStressY.Add(0);
            BeamPointShearStressZ.Add(0);

            BeamPointCoordinate.Add(EndNode.Coordinate);
            BeamPointDisplacement.Add(new Displacement(EndNode.Displacement[0, 0],
                EndNode.Displacement[1, 0], EndNode.Displacement[2, 0]));
            BeamPointSlopeY.Add(0);
            BeamPointSlopeZ.Add(0);
            BeamPointShearingForceY.Add(EndNode.NodeForce[1, 0]);
            BeamPointShearingForceZ.Add(EndNode.NodeForce[2, 0]);
            BeamPointBendingMomentY.Add(EndNode.NodeForce[5, 0]);
            BeamPointBendingMomentZ.Add(EndNode.NodeForce[4, 0]);
            BeamPointBendingStressY.Add(0);
            BeamPointBendingStressZ.Add(0);
            BeamPointShearStressY.Add(0);
            BeamPointShearStressZ.Add(0);
        }
    }
}
