/*
 * Sizes the servo piston by computing the annular piston area on the forward and aft sides and
 * keeping the larger. It turns that area into forces for the design, operating and normal
 * pressures, and adds an ice force for ice classes other than IceC. Both areas and all forces are
 * written into the shared OutPut object, where later solvers read them.
 */
using System;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public class Servo : SolverBase
    {
        public Servo(DataModel datamodel, SolverOutput outputData) : base(datamodel, outputData) { }


        public override void Execute()
        {
            var asfwd = this.CalculateAsFwd();
            var asast = this.CalculateAsAst();

            // Every force uses the larger annulus, so the result covers whichever side is worse;
            // e.g. 7539.8 forward against 7853.98 aft gives 7853.98.
            var area = Math.Max(asfwd, asast);

            this.CalculateFsDes(area);
            this.CalculateFsOper(area);
            this.CalculateFsNorm(area);

            // No ice force is set for NoIceClass or IceC, so FsIce keeps whatever value it already
            // held.
            if (Model.IceClass != IceClassEnum.NoIceClass)
            {
                if (Model.IceClass != IceClassEnum.IceC)
                {
                CalculateFsIce(area);
                }

            }
        }

        private double CalculateAsFwd()
        {
            double drod = DrodFwd;

            // With the crank pin near the leading edge, the forward side counts as the full bore
            // with no rod; Dservo 100 with rod 20 gives π/4·(10000−400)=7539.8, and with rod 0 it
            // gives 7853.98.
            if (CrankPinPosition == CrankPinPositionEnum.NearLeadingEdge)
                drod = 0;

            OutPut.AsFwd = Math.PI / 4.0 * (Math.Pow(Dservo, 2) - Math.Pow(drod, 2));
            return OutPut.AsFwd;
        }

        /// <summary>
        /// Calculation of As,ast (Soll Seite)
        /// </summary>
        /// <returns>As,ast</returns>
        public double CalculateAsAst()
        {
            double drod = DrodAft;

            if (CrankPinPosition == CrankPinPositionEnum.NearTrailingEdge)
                drod = 0;

            OutPut.AsAst = Math.PI / 4.0 * (Math.Pow(Dservo, 2) - Math.Pow(drod, 2));
            return OutPut.AsAst;
        }

        /// <summary>
        /// Calculation of Fs,des:=ns·pdes·As (Soll Seite)
        /// </summary>
        public void CalculateFsDes(double area)
        {
            // Force = 0.1·pressure·area/1000; Pdes 200 with area 7539.8 gives 150.8. The
            // operating, normal and ice forces use the same scaling with their own pressure.
            OutPut.FsDes = 0.1 * Pdes * area / 1000.0;
        }

        /// <summary>
        /// Calculation of Fs,oper := ns · poper · As (Soll Seite)
        /// </summary>
        public void CalculateFsOper(double area)
        {
            OutPut.FsOper = 0.1 * Poper * area / 1000.0;
        }

        /// <summary>
        /// Calculation of Fs,Norm = ns · pnorm · As / 1000 (Soll Seite)
        /// </summary>
        public void CalculateFsNorm(double area)
        {
            OutPut.FsNorm = 0.1 * Pnorm * area / 1000.0;
        }

        /// <summary>
        /// Calculation of Fs,ice = ns · pice · As / 1000 (Soll Seite)
        /// </summary>
        public void CalculateFsIce(double area)
        {
            OutPut.FsIce= 0.1 * Pice * area / 1000.0;
        }
    }
}
