using System;
using System.Collections.Generic;
using ChartFX.WinForms;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public class CumulativeFatigue
    {
        /// <summary>
        /// Shared model: supplies the spectrum and material inputs and receives the diagrams, block
        /// rows and out-of-limit flags.
        /// </summary>
        private readonly FatigueModel _fatigueModel;
        /// <summary>
        /// Handed to every FatigueStrength created here, which writes its intermediate results into
        /// it.
        /// </summary>
        private readonly SolverOutput _outPut;

        /// <summary>
        /// Block count used by CalculateCumulativeFatigueIce; with I = 0 no blocks are made and the
        /// Miner sum is 0.
        /// </summary>
        public int I { get; private set; }

        public double SigmaAMax { get; private set;}

        public double Nice { get; private set; }

        public double Zice { get; private set; }

        /// <summary>
        /// Exponent that shapes how the total cycles are spread over the blocks; unlike the other
        /// copies it can be set after Initialize and is read at calculation time.
        /// </summary>
        public double K { get; set; }

        /// <summary>
        /// Copies the spectrum inputs from the model and empties the row lists that
        /// CalculateCumulativeFatigueIce appends to: BlockDamageRatioList always, plus the
        /// push-pull list of the current component type. Rows are only ever appended during
        /// calculation, so a table holds just one run's rows when this runs before that run.
        /// </summary>
        public void Initialize()
        {
            I = _fatigueModel.I;
            SigmaAMax = _fatigueModel.SigmaAMax;
            Nice = _fatigueModel.Nice;
            Zice = _fatigueModel.Zice;
            K = _fatigueModel.K;
            _fatigueModel.BlockDamageRatioList.Clear();
            if (_fatigueModel.ComponentType == ComponentTypeEnum.PushPullRodWeld)
            {
                _fatigueModel.PpWeldBlockDamageRatioList.Clear();
            }
            else if (_fatigueModel.ComponentType == ComponentTypeEnum.PushPullRodNotch)
            {
                _fatigueModel.PpNotchBlockDamageRatioList.Clear();
            }
        }

        /// <summary>
        /// Initialize reads _fatigueModel, so it must come after the fields are assigned.
        /// </summary>
        public CumulativeFatigue(FatigueModel fatigueModel, SolverOutput solverOutput)
        {
            _outPut = solverOutput;
            _fatigueModel = fatigueModel;
            Initialize();
        }

        /// <summary>
        /// Returns the Miner sum over all blocks and publishes the diagram and table rows.
        /// useDefault is passed down to FatigueStrength, where true replaces the model's fatigue
        /// parameters with derived defaults.
        /// </summary>
        public double CalculateCumulativeFatigueIce(bool useDefault = true)
        {
            // The S-N curve chart is created first so that the block lines below are added to the
            // same chart.
            if (_fatigueModel.ComponentType == ComponentTypeEnum.PushPullRodWeld)
            {
                _fatigueModel.FatigueDiagramPpWeld = CreateSnCurve(useDefault);
                _fatigueModel.FatigueDiagramPpWeld.Title = "Cumulative Fatigue - Weld";
            }
            else if (_fatigueModel.ComponentType == ComponentTypeEnum.PushPullRodNotch)
            {
                _fatigueModel.FatigueDiagramPpNotch = CreateSnCurve(useDefault);
                _fatigueModel.FatigueDiagramPpNotch.Title = "Cumulative Fatigue - Notch";
            }
            else
            {
                _fatigueModel.FatigueDiagram = CreateSnCurve(useDefault);
                _fatigueModel.FatigueDiagram.Title = "Cumulative Fatigue";
            }

            double damageRatioSum = 0;
            var sigmaAi = new double[I];
            var naI = new double[I];
            var nInI = new double[I];
            double nInISum = 0;
            // Blocks are numbered from 1 for labels and rows; the arrays are indexed i - 1.
            for (int i = 1; i <= I; i++)
            {
                double d = I;
                // Stress steps down linearly from SigmaAMax: with I = 10, block 1 gets 100% and
                // block 10 gets 10% of SigmaAMax. d is a double, so (i - 1) / d is not integer
                // division.
                sigmaAi[i - 1] = SigmaAMax * (1 - (i - 1) / d);
                naI[i - 1] = CalculateAllowableCycleNumber(sigmaAi[i - 1], useDefault);
                // Cumulative cycles through block i are (Zice * Nice)^(1 - (1 - i/I)^K);
                // subtracting the running total nInISum leaves this block's share. Example with
                // Zice * Nice = 1e6, I = 10, K = 1: block 1 gets 1e6^0.1 ≈ 3.98 cycles, and at
                // block 10 the exponent is 1, so the total reaches exactly 1e6.
                nInI[i - 1] = Math.Pow(Zice * Nice, 1 - Math.Pow(1 - i / d, K)) - nInISum;
                // A block's damage is its actual cycles over its allowable cycles;
                // CalculateAllowableCycleNumber always returns a positive count.
                double damageRatio = nInI[i - 1] / naI[i - 1];
                damageRatioSum += damageRatio;
                nInISum += nInI[i - 1];

                // Counts and ratios are shown in scientific notation with two decimals, e.g.
                // 3.98E+000.
                if (_fatigueModel.ComponentType == ComponentTypeEnum.PushPullRodWeld)
                {
                    _fatigueModel.PpWeldBlockDamageRatioList.Add(new BlockDamageRatio
                    {
                        BlockNumber = i.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        AllowableCycleNumber = naI[i - 1].ToString("E2"),
                        ActualCycleNumber = nInI[i - 1].ToString("E2"),
                        DamageRatio = damageRatio.ToString("E2")
                    });
                }
                else if (_fatigueModel.ComponentType == ComponentTypeEnum.PushPullRodNotch)
                {
                    _fatigueModel.PpNotchBlockDamageRatioList.Add(new BlockDamageRatio
                    {
                        BlockNumber = i.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        AllowableCycleNumber = naI[i - 1].ToString("E2"),
                        ActualCycleNumber = nInI[i - 1].ToString("E2"),
                        DamageRatio = damageRatio.ToString("E2")
                    });
                }
                else
                {
                    _fatigueModel.BlockDamageRatioList.Add(new BlockDamageRatio
                    {
                        BlockNumber = i.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        AllowableCycleNumber = naI[i - 1].ToString("E2"),
                        ActualCycleNumber = nInI[i - 1].ToString("E2"),
                        DamageRatio = damageRatio.ToString("E2")
                    });
                }

                // Each block is drawn as a horizontal line at its stress, from 1 cycle to the
                // block's own cycle count, not the cumulative one.
                var serie = new Common.MVVM.Serie
                {
                    X = new Quantity[2],
                    Y = new Quantity[2]
                };
                int x0 = 1;
                var y0 = sigmaAi[i - 1];
                var x1 = nInI[i - 1];
                var y1 = sigmaAi[i - 1];

                serie.X[0] = x0 * LoadCycles.Cycles;
                serie.Y[0] = y0 * VibratoryStress.NewtonPerMilimeterSquared;
                serie.X[1] = x1 * LoadCycles.Cycles;
                serie.Y[1] = y1 * VibratoryStress.NewtonPerMilimeterSquared;
                // Series are only named when there are at most 10 blocks; the label percent is 110
                // - 10i, e.g. block 1 shows 100% and block 3 shows 80%.
                if (I <= 10)
                    serie.SerieName = "Stress Block " + i.ToString(System.Globalization.CultureInfo.InvariantCulture) + " (" + ((110 - (i * 10))).ToString(System.Globalization.CultureInfo.InvariantCulture) + "%)";

                serie.LineWidth = 3;
                if (_fatigueModel.ComponentType == ComponentTypeEnum.PushPullRodWeld)
                {
                    _fatigueModel.FatigueDiagramPpWeld.Series.Add(serie);
                    // After the last and lowest block, AdjustYaxisScalseLogBaseMin snaps the
                    // y-axis minimum to a power of ten below that stress.
                    if (i == I)
                        AdjustYaxisScalseLogBaseMin(_fatigueModel.FatigueDiagramPpWeld, y1);
                }
                else if (_fatigueModel.ComponentType == ComponentTypeEnum.PushPullRodNotch)
                {
                    _fatigueModel.FatigueDiagramPpNotch.Series.Add(serie);
                    if (i == I)
                        AdjustYaxisScalseLogBaseMin(_fatigueModel.FatigueDiagramPpNotch, y1);
                }
                else
                {
                    _fatigueModel.FatigueDiagram.Series.Add(serie);
                    if (i == I)
                        AdjustYaxisScalseLogBaseMin(_fatigueModel.FatigueDiagram, y1);
                }
            }
            // Raised after all series are added, so the UI redraws the finished diagram.
            if (_fatigueModel.ComponentType == ComponentTypeEnum.PushPullRodNotch)
            {
                _fatigueModel.NotifyPropertyChanged(() => _fatigueModel.FatigueDiagramPpNotch);
            }
            else if (_fatigueModel.ComponentType == ComponentTypeEnum.PushPullRodWeld)
            {
                _fatigueModel.NotifyPropertyChanged(() => _fatigueModel.FatigueDiagramPpWeld);
            }
            else
            {
                _fatigueModel.NotifyPropertyChanged(() => _fatigueModel.FatigueDiagram);
            }

            // The closing summary row leaves both cycle columns null and carries only the total
            // damage.
            if (_fatigueModel.ComponentType == ComponentTypeEnum.PushPullRodWeld)
            {
                _fatigueModel.PpWeldBlockDamageRatioList.Add(new BlockDamageRatio
                {
                    BlockNumber = "Miner Sum",
                    AllowableCycleNumber = null,
                    ActualCycleNumber = null,
                    DamageRatio = damageRatioSum.ToString("E2")
                });
            }
            else if (_fatigueModel.ComponentType == ComponentTypeEnum.PushPullRodNotch)
            {
                _fatigueModel.PpNotchBlockDamageRatioList.Add(new BlockDamageRatio
                {
                    BlockNumber = "Miner Sum",
                    AllowableCycleNumber = null,
                    ActualCycleNumber = null,
                    DamageRatio = damageRatioSum.ToString("E2")
                });
            }
            else
            {
                _fatigueModel.BlockDamageRatioList.Add(new BlockDamageRatio
                {
                    BlockNumber = "Miner Sum",
                    AllowableCycleNumber = null,
                    ActualCycleNumber = null,
                    DamageRatio = damageRatioSum.ToString("E2")
                });
            }
            return damageRatioSum;
        }

        /// <summary>
        /// Finds by bisection the cycle count at which FatigueStrength.CalculateFatigue equals the
        /// given stress amplitude, relying on that strength falling as the cycle count rises. The
        /// new FatigueStrength resets the model's Frough, q, Kload and Ksize in its constructor.
        /// </summary>
        private double CalculateAllowableCycleNumber(double stressAmplitude, bool useDefault = true)
        {
            double Ea = stressAmplitude;
            double n = 1, TopN = 1E18, BottomN = 0, val;
            int count = 1;
            FatigueStrength fatigueStrength = new FatigueStrength(_fatigueModel, _outPut);
            double fatigueAtTopN = fatigueStrength.CalculateFatigue(TopN, useDefault);
            double fatigueAtFirstCycle = fatigueStrength.CalculateFatigue(1, useDefault);

            // A stress at or above the one-cycle strength has no valid life: the component's
            // out-of-limit flag is raised and 1 cycle is returned.
            if (Ea >= fatigueAtFirstCycle)
            {
                if (_fatigueModel.ComponentType == ComponentTypeEnum.PushPullRodNotch)
                {
                    _fatigueModel.IsOutOfFatigueLimitPpNotch = true;
                }
                else if (_fatigueModel.ComponentType == ComponentTypeEnum.PushPullRodWeld)
                {
                    _fatigueModel.IsOutOfFatigueLimitPpWeld = true;
                }
                else
                {
                    _fatigueModel.IsOutOfFatigueLimit = true;
                }

                return n;
            }

            // Below the strength at 1e18 cycles the life is capped at 1e18.
            if (Ea < fatigueAtTopN)
            {
                return TopN;
            }

            // Each step halves [BottomN, TopN]; fatigueAtTopN is reused to hold the strength at
            // the midpoint n.
            do
            {
                n = (BottomN + TopN) / 2;
                fatigueAtTopN = fatigueStrength.CalculateFatigue(n, useDefault);

                // A strength still above the target means the crossing lies at more cycles, so the
                // lower bound moves up.
                if (fatigueAtTopN > Ea)
                    BottomN = n;
                else
                {
                    TopN = n;
                }
                val = Math.Abs(fatigueAtTopN - Ea);
                count++;

                // The loop ends once the strength is within 0.1 of the target, or after about 1000
                // steps, in which case an error line is added and the last midpoint is returned.
                if (count > 1000)
                {
                    DataModel.CalculationErrorCollection.Add(" - Fatigue Iteration Calculating Cumulative Fatigue Failed");
                    break;
                }
            } while (val > 0.1);

            return n;
        }

        /// <summary>
        /// Builds a log-log chart holding the component's S-N curve, sampled at 90 points from 1 to
        /// 9e9 cycles.
        /// </summary>
        private ChartDataItem CreateSnCurve(bool userDefault = true)
        {
            var chart = new ChartDataItem
            {
                XLegend = "No. of Cycles",
                YLegend = "Stress",
                XLogBase = 10,
                YLogBase = 10,
                YDecimals = 1,
                XFormat = AxisFormat.Scientific,
                AxisXCustomFormat = "#E0",
                LegendBoxDock = DockArea.Right,
                Series = new List<Serie>()
            };

            FatigueStrength fatigueStrength = new FatigueStrength(_fatigueModel, _outPut);

            var serie = new Common.MVVM.Serie
            {
                Y = new Quantity[90],
                X = new Quantity[90],
            };
            // index is 1-based and only advances for stored points, so the 90-slot arrays fill
            // exactly.
            int index = 1;
            for (int n = 1; n <= 100; n++)
            {
                // Mantissa n % 10 times decade 10^(n / 10), using integer division: n = 1..9 gives
                // 1..9, n = 11 gives 10, n = 99 gives 9e9. Every multiple of 10 yields x = 0 and
                // is skipped, leaving 90 of the 100 values.
                var x = n % 10 * Math.Pow(10, n / 10);
                var y = fatigueStrength.CalculateFatigue(x, userDefault);
                if (Math.Abs(x - 0) < 0.00001)
                    continue;

                serie.X[index - 1] = x * LoadCycles.Cycles;
                serie.Y[index - 1] = y * VibratoryStress.NewtonPerMilimeterSquared;

                index++;
            }
            serie.SerieName = "SN curve";
            serie.LineWidth = 3;
            chart.Series.Add(serie);

            // The first point, at 1 cycle, holds the largest stress of a falling curve and sets
            // the y-axis maximum.
            double yMax = serie.Y[0].ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            AdjustYaxisScalseLogBaseMax(chart, yMax);

            return chart;
        }

        /// <summary>
        /// Rounds the y-axis maximum up to the next power of ten, e.g. 450 becomes 1000; values
        /// below 10 or from 1e6 up leave AxisYMax unchanged.
        /// </summary>
        private void AdjustYaxisScalseLogBaseMax(ChartDataItem chart, double yMax)
        {
            if (yMax >= 10 && yMax < 100)
                chart.AxisYMax = 100;
            else if (yMax >= 100 && yMax < 1000)
                chart.AxisYMax = 1000;
            else if (yMax >= 1000 && yMax < 10000)
                chart.AxisYMax = 10000;
            else if (yMax >= 10000 && yMax < 100000)
                chart.AxisYMax = 100000;
            else if (yMax >= 100000 && yMax < 1000000)
                chart.AxisYMax = 1000000;
        }

        /// <summary>
        /// Rounds the y-axis minimum down to a power of ten, e.g. 57 becomes 10 and 3 becomes 1;
        /// negative values and values from 10000 up leave AxisYMin unchanged. The first test stands
        /// alone, but its range does not overlap the chain after it.
        /// </summary>
        private void AdjustYaxisScalseLogBaseMin(ChartDataItem chart, double yMin)
        {
            if (yMin >= 0 && yMin < 10)
                chart.AxisYMin = 1;
            if (yMin >= 10 && yMin < 100)
                chart.AxisYMin = 10;
            else if (yMin >= 100 && yMin < 1000)
                chart.AxisYMin = 100;
            else if (yMin >= 1000 && yMin < 10000)
                chart.AxisYMin = 1000;
        }
    }
}
