/*
 * Declares the contract for basis functions of one Sesam element type: evaluating them and their
 * derivatives at a point xi, and deriving mapped points and geometric quantities from node
 * coordinates.
 */
using OBBEBEX.Sesam.SifApi.Core;
using System.Collections.Generic;

namespace OBBEBEX.Sesam.Sif.FiniteElement.Helper
{
	public interface IBasisFunctions
	{
		CoreDefinitions.SesamFiniteElementType SesamFiniteElementType { get; set; }

		void N(out List<double> basis, IPoint xi);

		void DN(out List<double[]> dbasis, IPoint xi, List<IPoint> nodes);

		void DNr(out List<double[]> dbasis, IPoint xi);

		void GlobalPoints(out IPoint x, IPoint xi, List<IPoint> node_coor);

		/// <summary>
		/// Accepts the same derivative list that DN or DNr produce, and its Dg output matches the
		/// input of the single-array detDG overload.
		/// </summary>
		void DG(out double[] Dg, List<double[]> dbasis, List<IPoint> node_coor);

		double detDG(double[] Dg);

		double detDG(IPoint xi, List<IPoint> node_coor);

		void TangentVectors(out IPoint u, out IPoint v, IPoint xi, List<IPoint> node_coor);

		void UnitNormalVector(IPoint n, int normal_dir, IPoint xi, List<IPoint> node_coor);

		void Cross(IPoint w, int normal_dir, IPoint xi, List<IPoint> node_coor);

		double normCross(IPoint xi, List<IPoint> node_coor);

        int NumberOfBasisFunctions{ get; }

        int NumberOfSpaceDimensions { get; }

        int NumberOfNodes { get; }

		double EvaluateInUnitDomainPoint(IPoint xi, double[] nodalValues);
	}
}
