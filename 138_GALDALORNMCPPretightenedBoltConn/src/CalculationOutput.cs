/*
 * Collects the results of a bolted-joint calculation. Stiffnesses and areas are stored by the
 * calculating code, and the combined quantities are derived from them on every read. The bolt's
 * shank and thread stiffnesses, and the two compression-area stiffnesses, are each combined like
 * springs in series. Those two totals give how the external load splits between bolt and base
 * material, and that split divides the total elongation. Any missing input or zero stiffness makes
 * the dependent getters return null rather than throw. BoltDiagrams turns these values and the
 * per-method forces into two-line force/elongation charts.
 */
using System.IO;
using System.Collections.Generic;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.PretightenedBoltConnection
{
    public class CalculationOutput
    {
        [ParameterDescription(DisplayName = "Proportionality coefficient, shank part of bolt", Symbol = "C<sub>shank</sub>")]
        public ForcePerUnitLength ProportionalityCoefficientOfShank { get; internal set; }

        [ParameterDescription(DisplayName = "Proportionality coefficient, threaded part of bolt", Symbol = "C<sub>thread</sub>")]
        public ForcePerUnitLength ProportionalityCoefficientOfThread { get; internal set; }

        [ParameterDescription(DisplayName = "TotalProportionality coefficient, bolt", Symbol = "C<sub>bolt</sub>")]
        public ForcePerUnitLength TotalProportionalityCoefficientOfBolt
        {
            get
            {
                var c1 = ProportionalityCoefficientOfShank;
                var c2 = ProportionalityCoefficientOfThread;
                if (c1 == null || c2 == null)
                {
                    return null;
                }
                if (c1.Amount != 0.0 && c2.Amount != 0.0)
                {
                    // Series combination 1/(1/c1 + 1/c2): with c1 = c2 = 2e8, the result is
                    // 1/(1e-8) = 1e8, read as newtons per metre. The zero check above guards the
                    // reciprocals against division by zero.
                    return 1.0 / (1.0 / c1.Amount + 1.0 / c2.Amount) * Force.Newton / Length.Meter;
                }
                return null;
            }
        }

        [ParameterDescription(DisplayName = "Effective compression area 1", Symbol = "A<sub>ers1</sub>")]
        public Area EffectiveCompressionArea1 { get; internal set; }

        [ParameterDescription(DisplayName = "Effective compression area 2", Symbol = "A<sub>ers2</sub>")]
        public Area EffectiveCompressionArea2 { get; internal set; }

        [ParameterDescription(DisplayName = "Proportionality coefficient, compression area 1", Symbol = "C<sub>comp1</sub>")]
        public ForcePerUnitLength ProportionalityCoefficientOfCompressionArea1 { get; internal set; }
        
        [ParameterDescription(DisplayName = "Proportionality coefficient, compression area 2", Symbol = "C<sub>comp2</sub>")]
        public ForcePerUnitLength ProportionalityCoefficientOfCompressionArea2 { get; internal set; }

        [ParameterDescription(DisplayName = "Total proportionality coefficient, compression area", Symbol = "C<sub>comp</sub>")]
        public ForcePerUnitLength TotalProportionalityCoefficientOfCompressionArea
        {
            get
            {
                var c1 = ProportionalityCoefficientOfCompressionArea1;
                var c2 = ProportionalityCoefficientOfCompressionArea2;
                if (c1 == null || c2 == null)
                {
                    return null;
                }
                if (c1.Amount != 0.0 && c2.Amount != 0.0)
                {
                    // Same series rule as the bolt total, applied to the two compression-area
                    // stiffnesses; a zero in either one yields null.
                    return 1.0 / (1.0 / c1.Amount + 1.0 / c2.Amount) * Force.Newton / Length.Meter;
                }
                return null;
            }
        }

        [ParameterDescription(DisplayName = "Part of external load carried by base material", Symbol = "X<sub>bolt</sub>")]
        public double? PartOfExternalLoadCarriedByBolt
        {
            get
            {
                var c1 = TotalProportionalityCoefficientOfBolt;
                var c2 = TotalProportionalityCoefficientOfCompressionArea;
                if (c1 == null || c2 == null)
                {
                    return null;
                }
                if (c1.Amount != 0.0 && c2.Amount != 0.0)
                {
                    // Bolt share is cb/(cb+cc): with cb = 1e8 and cc = 3e8 this gives 0.25.
                    return c1.Amount / (c1.Amount + c2.Amount);
                }
                return null;
            }
        }

        [ParameterDescription(DisplayName = "Part of external load carried by base material", Symbol = "X<sub>comp</sub>")]
        public double? PartOfExternalLoadCarriedByBase
        {
            get
            {
                var c1 = 1.0;
                var c2 = PartOfExternalLoadCarriedByBolt;
                if (c2 == null)
                {
                    return null;
                }
                // The complement of the bolt share, so the two shares always sum to 1: a bolt
                // share of 0.25 leaves 0.75 here.
                return c1 - (double)c2;
            }
        }

        [ParameterDescription(DisplayName = "Total elongation", Symbol = "δ<sub>total</sub>")]
        public Length TotalElongation { get; internal set; }

        [ParameterDescription(DisplayName = "Elongation of bolt", Symbol = "δ<sub>bolt</sub>")]
        public Length ElongationOfBolt
        {
            get
            {
                var total = TotalElongation;
                var partBolt = PartOfExternalLoadCarriedByBolt;
                var ctot = TotalProportionalityCoefficientOfCompressionArea;
                var cb = TotalProportionalityCoefficientOfBolt;
                if (total != null && partBolt != null && ctot != null && cb != null && cb.Amount != 0.0)
                {
                    // Since partBolt = cb/(cb+cc), this simplifies to total·cc/(cb+cc). With total
                    // = 0.001 m, cb = 1e8 and cc = 3e8: 0.001 × 0.25 × 3 = 0.00075 m.
                    return new Length(total.Amount * (double)partBolt * ctot.Amount / cb.Amount);
                }
                return null;
            }
        }
        
        [ParameterDescription(DisplayName = "Compression of base material", Symbol = "δ<sub>comp</sub>")]
        public Length CompressionOfBase
        {
            get
            {
                var total = TotalElongation;
                var partBolt = PartOfExternalLoadCarriedByBolt;
                if (total != null && partBolt != null)
                {
                    // Total times the bolt share: 0.001 m × 0.25 = 0.00025 m. Added to the bolt
                    // elongation, this gives back the 0.001 m total.
                    return new Length(total.Amount * (double)partBolt);
                }
                return null;
            }
        }

        [ParameterDescription(DisplayName = "Calculated chord displ. (based on angle)", Symbol = "S<sub>calc</sub>")]
        public Length CalculatedChordDisplacement { get; internal set; }

        [ParameterDescription(DisplayName = "Calculated angle of displ. (based on chord)", Symbol = "α<sub>calc</sub>")]
        public Angle CalculatedAngleOfDisplacement { get; internal set; }

        private CalculatedPretighteningData calculatedPretighteningData;
        [ParameterDescription(DisplayName = "Calculated pretightening data")]
        public CalculatedPretighteningData CalculatedPretighteningData
        {
            get
            {
                // Created on first read and reused afterwards; there is no setter, so results are
                // written into the items this instance already holds.
                if (calculatedPretighteningData == null)
                {
                    calculatedPretighteningData = new CalculatedPretighteningData();
                }
                return calculatedPretighteningData;
            }
        }



        public IEnumerable<System.IO.Stream> Charts { get; set; }

        /// <summary>
        /// Iterator block: charts are rebuilt from the current values each time the sequence is
        /// enumerated, and a chart is produced only when its guard values are non-null. Reading
        /// CalculatedPretighteningData here also seeds the per-method records, so the three indexer
        /// lookups find their records.
        /// </summary>
        public IEnumerable<ChartDataItem> BoltDiagrams
        {
            get
            {
                var serie1Name = @"Bolt";
                var serie2Name = @"Base";
                var xLegend = @"Total elongation";
                var yLegend = @"Total Force";
                var xDecimals = 4;
                var yDecimals = 1;
                // Needs the bolt elongation, the total elongation and the torque-method force,
                // because all three are chart coordinates.
                if (ElongationOfBolt != null && CalculatedPretighteningData[CalculationMethods.FromTorque].Force != null && TotalElongation != null)
                {
                    // Bolt line rises from (0, 0) to (δbolt, F). Base line runs from (δtotal, 0)
                    // back to (δbolt, F), so the two lines meet at the pretension point.
                    yield return new ChartDataItem
                    {
                        Title = @"Prestress from torque",
                        XLegend = xLegend,
                        YLegend = yLegend,
                        XDecimals = xDecimals,
                        YDecimals = yDecimals,
                        Series = new List<Serie>
                        {
                            new Serie { SerieName = serie1Name, X = new Quantity[]{new Length(0.0), ElongationOfBolt}, Y = new Quantity[]{new Force(0.0), CalculatedPretighteningData[CalculationMethods.FromTorque].Force} },
                            new Serie { SerieName = serie2Name, X = new Quantity[]{TotalElongation, ElongationOfBolt}, Y = new Quantity[]{new Force(0.0), CalculatedPretighteningData[CalculationMethods.FromTorque].Force} },
                        }
                    };
                }
                // Same chart layout as above, using the simplified-method force.
                if (ElongationOfBolt != null && CalculatedPretighteningData[CalculationMethods.SimplifiedMethod].Force != null && TotalElongation != null)
                {
                    yield return new ChartDataItem
                    {
                        Title = @"Prestress from simplified method",
                        XLegend = xLegend,
                        YLegend = yLegend,
                        XDecimals = xDecimals,
                        YDecimals = yDecimals,
                        Series = new List<Serie>
                        {
                            new Serie { SerieName = serie1Name, X = new Quantity[]{new Length(0.0), ElongationOfBolt}, Y = new Quantity[]{new Force(0.0), CalculatedPretighteningData[CalculationMethods.SimplifiedMethod].Force} },
                            new Serie { SerieName = serie2Name, X = new Quantity[]{TotalElongation, ElongationOfBolt}, Y = new Quantity[]{new Force(0.0), CalculatedPretighteningData[CalculationMethods.SimplifiedMethod].Force} },
                        }
                    };
                }
                // Guarded by the total elongation and the chord/angle force; the points themselves
                // still use ElongationOfBolt, like the other two charts.
                if (TotalElongation != null && CalculatedPretighteningData[CalculationMethods.FromChordOrAngle].Force != null)
                {
                    yield return new ChartDataItem
                    {
                        Title = @"Prestress from chord/angle",
                        XLegend = xLegend,
                        YLegend = yLegend,
                        XDecimals = xDecimals,
                        YDecimals = yDecimals,
                        Series = new List<Serie>
                        {
                            new Serie { SerieName = serie1Name, X = new Quantity[]{new Length(0.0), ElongationOfBolt}, Y = new Quantity[]{new Force(0.0), CalculatedPretighteningData[CalculationMethods.FromChordOrAngle].Force} },
                            new Serie { SerieName = serie2Name, X = new Quantity[]{TotalElongation, ElongationOfBolt}, Y = new Quantity[]{new Force(0.0), CalculatedPretighteningData[CalculationMethods.FromChordOrAngle].Force} },
                        }
                    };
                }
            }
        }
    }
}
