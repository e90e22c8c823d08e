/*
 * Computes guide block bearing pressures: a design value from the maximum-factored design force at
 * the worst crank angle, an allowable equal to the yield strength SigmaYgb, and, for ice classes
 * other than NoIceClass and IceC, one pressure each for the Ff, Fb and Fex crank-pin forces.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ControllablePitchMechanism.Model;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public class GuideBlock : SolverBase
    {
        private const double _nBL = 2; // the number of pairs of guide blocks (two-blade CPP: normally =2, special application =1)

        public GuideBlock(DataModel datamodel, SolverOutput outputData) : base(datamodel, outputData)
        {
        }

        public override void Execute()
        {
            Pgb();
            PgbAll();

            if (Model.IceClass != IceClassEnum.NoIceClass && Model.IceClass != IceClassEnum.IceC)
            {
                PgbFf();
                PgbFb();
                PgbFex();
            }
        }

        private void Pgb()
        {
            // The design force is split over two faces and divided by cos(PhiWorst) in degrees, so
            // a larger angle raises the pressure. Its height·diameter area is scaled by 1000.
            OutPut.Pgb = OutPut.FsDes_SfMax * Model.Betagb / (2 * Math.Cos(OutPut.PhiWorst * Math.PI / 180) * Dcrp * Hgb) * 1000.0;
        }

        private void PgbAll()
        {
            OutPut.PgbAll = SigmaYgb;
        }

        private void PgbFf()
        {
            // The ice cases use the crank-pin force directly, with no factor 2 or cosine, over the
            // same Hgb·Dcrp area.
            OutPut.PgbFf = OutPut.FcrpFf * this.Model.Betagb * 1000.0 / (Hgb * Dcrp);
        }

        private void PgbFb()
        {
            OutPut.PgbFb = OutPut.FcrpFb * this.Model.Betagb * 1000.0 / (Hgb * Dcrp);
        }

        private void PgbFex()
        {
            OutPut.PgbFex = OutPut.FcrpFex * Model.Betagb * 1000.0 / (Hgb * Dcrp);
        }
    }
}
