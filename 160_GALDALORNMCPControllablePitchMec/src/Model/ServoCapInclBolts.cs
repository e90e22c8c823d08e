/*
 * Checks the servo cap and its clamping bolts by deriving an allowed circumferential stress, bolt
 * stresses at test pressure and the minimum wall thickness of the cylinder and its end, plus ice
 * variants for ice classes other than IceC. It reads AsFwd, AsAst, FsDes and the three crank-pin
 * forces from the shared OutPut, so the code that writes them (Servo sets the areas and FsDes)
 * must run before Execute. Order inside Execute matters as well: SigmaTCyl feeds the thickness,
 * and Pservoice feeds the ice bolt stresses and the ice thickness. Bolt stresses are skipped when
 * IsClampingBoltsRelevant is false.
 */
using System;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public class ServoCapInclBolts : SolverBase
    {
        public ServoCapInclBolts(DataModel datamodel, SolverOutput outputData) : base(datamodel, outputData) { }

        public override void Execute()
        {
            SigmaTCyl();

            if (Model.IsClampingBoltsRelevant)
            {
                SigmaMaxCblt();
                SigmaAllCblt();
                SigmaTightCblt();
            }

            ThicknessOfServoCylinder();

            if (Model.IceClass != IceClassEnum.NoIceClass)
            {
                if (Model.IceClass != IceClassEnum.IceC)
                {
                    Pservoice();

                    if (Model.IsClampingBoltsRelevant)
                    {
                        Sigmacbltice();
                        Sigma0cbltice();
                    }

                    ThicknessOfServoCylinderIce();
                }
            }
        }

        /// <summary>
        /// Circumferential stress, formula (10-19), in [N/mm2] (Soll Seite)
        /// </summary>
        private void SigmaTCyl()
        {
            // Half the yield stress is taken as the allowed circumferential stress, and
            // ThicknessOfServoCylinder divides by it.
            OutPut.SigmaTCyl = this.SigmaYCyl/ 2d;
        }

        /// <summary>
        ///  Calculation of σMax,cblt (Soll Seite)
        /// </summary>
        private void SigmaMaxCblt()
        {
            // The design force is scaled to test pressure by Ptest/Pdes, and its Kcblt share is
            // spread over the total bolt section Ncblt·π/4·Dcblt²; with 8 bolts of 20, FsDes
            // 150.8, ratio 1.5 and Kcblt 0.3, this gives 1.5·0.3·150.8/2513.3·1000 ≈ 27.0.
            OutPut.SigmaMaxCblt = this.Ptest / this.Pdes * this.Kcblt * OutPut.FsDes /
                                       (this.Ncblt * Math.PI / 4.0 * this.Dcblt * this.Dcblt) * 1000.0;
        }

        /// <summary>
        /// Calculation of σAll,cblt (in the input data, the value for design temperature)(Soll Seite)
        /// </summary>
        private void SigmaAllCblt()
        {
            OutPut.SigmaAllCblt = this.SigmaYCblt - this.Sigma0Cblt;
        }

        /// <summary>
        ///  Calculation of σTight,cblt (Soll Seite)
        /// </summary>
        private void SigmaTightCblt()
        {
            // This is the remaining (1−Kcblt) share of the same load, about 63.0 with the numbers
            // above, so the two shares add up to the full test load on the bolt section.
            OutPut.SigmaTightCblt = this.Ptest / this.Pdes * (1 - this.Kcblt) * 1000.0 *
                                    OutPut.FsDes / (this.Ncblt * Math.PI / 4.0 * this.Dcblt * this.Dcblt);
        }

        private void ThicknessOfServoCylinder()
        {
            // Thickness is p·(D+2t)/(20·σ); Pdes 200, D 100, t 10 and SigmaTCyl 150 give
            // 200·120/3000 = 8.
            OutPut.ReqMinThickofServoCylinder =  this.Model.Pdes.ConvertTo(Pressure.Bar) *
                                                  ( this.Model.ServoDiameter.ConvertTo(Length.Millimeter) + 2 * this.Model.TsCyl.ConvertTo(Length.Millimeter))  /
                                                  (20.0 * OutPut.SigmaTCyl);
            // The cylinder end uses TsEnd in place of TsCyl and is further multiplied by Kshape.
            OutPut.ReqMinThickofServoCylinderEnd = this.Model.Pdes.ConvertTo(Pressure.Bar) *
                                                       (this.Model.ServoDiameter.ConvertTo(Length.Millimeter) + 2 * this.Model.TsEnd.ConvertTo(Length.Millimeter)) /
                                                       (20.0 * OutPut.SigmaTCyl) * this.Model.Kshape;
        }



        private void Pservoice()
        {
            // The largest of the three crank-pin forces is divided by the larger servo area;
            // forces 80, 100 and 60 over 7539.8 give 10000·100/7539.8 ≈ 132.6, which a Pdes of 200
            // then overrides.
            double maxfcrp = Math.Max(Math.Max(OutPut.FcrpFb, OutPut.FcrpFf), OutPut.FcrpFex);
            double maxarea = Math.Max(OutPut.AsFwd, OutPut.AsAst);

            if (this.Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrossHead)
            {
                // Ice pressure is never below Pdes; only a crank pin fixed in the crank disk is
                // further multiplied by PhiIceMax.
                OutPut.Pservoice = Math.Max(Pdes, 10000.0 * maxfcrp / maxarea);
            }
            else
            {
                // Every crank-pin type other than FixedInCrossHead takes this branch.
                OutPut.Pservoice = Math.Max(Pdes, 10000.0 * maxfcrp / maxarea) * PhiIceMax;
            }
        }

        private void Sigmacbltice()
        {
           double maxarea = Math.Max(OutPut.AsFwd, OutPut.AsAst);


            // Ice bolt stress is the preload Sigma0Cblt plus the Kcblt share of the ice load
            // 0.1·Pservoice·area over the bolt section; unlike SigmaMaxCblt, there is no /1000 and
            // ·1000 pair here.
            OutPut.Sigmacbltice = Sigma0Cblt + 0.1 * Kcblt * OutPut.Pservoice * maxarea / (Ncblt * Math.PI / 4.0 * Math.Pow(Dcblt, 2));
         
        }

        private void Sigma0cbltice()
        {
            double maxarea = Math.Max(OutPut.AsFwd, OutPut.AsAst);


            // Same ice load, but the (1−Kcblt) share is used and Sigma0Cblt is not added.
            OutPut.Sigma0cbltice = (1 - Kcblt )* 0.1 * OutPut.Pservoice * maxarea / (Ncblt * Math.PI / 4.0 * Math.Pow(Dcblt, 2));
         
        }

        private void ThicknessOfServoCylinderIce()
        {
           
            // Unlike ThicknessOfServoCylinder, this divides by the full yield stress SigmaYCyl
            // rather than its half, and uses Pservoice in place of Pdes.
            OutPut.ReqMinThickofServoCylinderIce = OutPut.Pservoice * (Model.ServoDiameter.ConvertTo(Length.Millimeter) + 2 * Model.TsCyl.ConvertTo(Length.Millimeter)) /
                                                      (20.0 * Model.SigmaYCyl.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared));
            OutPut.ReqMinThickofServoCylinderEndIce = OutPut.Pservoice *
                                                           (Model.ServoDiameter.ConvertTo(Length.Millimeter) + 2 * Model.TsEnd.ConvertTo(Length.Millimeter)) /
                                                           (20.0 * Model.SigmaYCyl.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)) *Model.Kshape;
        }
    }
}
