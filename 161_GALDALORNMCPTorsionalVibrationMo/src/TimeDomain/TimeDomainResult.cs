/*
 * Holds the outputs of a time-domain torsional vibration run and turns them into series for a GUI
 * chart. A simulation fills the public lists and dictionaries, and GetChartResult then takes a
 * category string and element indices, looks each element up in the data model captured at
 * construction, and picks the matching stored series. It returns y series and passes x series and
 * series names back through out parameters. Shaft and inertia results are read by the element's
 * Node minus one, engine torques by the engine's Index, and cylinder torques by engine Index then
 * cylinder Index. Torque capacity categories build curves from the mover's data plus a fixed
 * propeller-law curve.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;
namespace GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain
{
    public class TimeDomainResult
    {
        /// <summary>
        /// When true, the rotational speed chart adds a filtered series next to each raw speed
        /// series, so FilteredSpeed must then be filled with the same per-node layout as
        /// InertiaSpeedResults.
        /// </summary>
        private readonly bool _toFilterSpeed;
        /// <summary>
        /// Captured from TvcDataModel.Current in the constructor and used for every index lookup in
        /// GetChartResult; other members read TvcDataModel.Current afresh instead.
        /// </summary>
        private readonly ITvcModel _tvcDataModel;

        #region Results

        /// <summary>
        /// Shared x axis for every time-domain chart; it is not created by the constructor, so it
        /// stays null until the simulation assigns it.
        /// </summary>
        public List<double> TimeResults { get; set; }
        public List<double> LoadResults { get; set; }
        /// <summary>
        /// One inner list per node, read by the element's Node minus one, so an element with Node 3
        /// reads entry 2.
        /// </summary>
        public List<List<double>> InertiaSpeedResults { get; set; }
        public List<List<double>> FilteredSpeed { get; set; }
        public List<List<double>> ElasticTorqueResults { get; set; }
        public List<List<double>> ShaftTorqueResults { get; set; }
        public List<List<double>> ShaftStressResults { get; set; }
        public List<List<double>> RelDisplacements { get; set; }
        public List<List<double>> ApplicationFactors { get; set; }
        /// <summary>
        /// Like the other per-node lists, these are created empty by the constructor and by
        /// CleanResults.
        /// </summary>
        public List<List<double>> PeakTorquesIceImpact { get; set; }
        /// <summary>
        /// Keyed by a diesel engine's Index and plotted against GetCrankAngles, so each list is
        /// expected to hold one value per crank degree.
        /// </summary>
        public Dictionary<int, List<double>> MassTorqueResults { get; set; }
        public Dictionary<int, List<double>> GasTorqueResults { get; set; }
        /// <summary>
        /// Outer key is the engine Index found through Cylinder.ParentDiesel, inner key is the
        /// cylinder Index.
        /// </summary>
        public Dictionary<int, Dictionary<int, List<double>>> MassTorqueInTimeResults { get; set; }
        public Dictionary<int, Dictionary<int, List<double>>> GasTorqueInTimeResults { get; set; }
        public Dictionary<int, List<double>> TotalMassTorqueInTimeResults { get; set; }
        public Dictionary<int, List<double>> TotalGasTorqueInTimeResults { get; set; }
        /// <summary>
        /// Keyed directly by the values passed in indexList, with no element lookup; this
        /// dictionary and the two below are not created by the constructor, which is why their
        /// chart branches check for null and empty first.
        /// </summary>
        public Dictionary<int, List<double>> MotorTorqueInTimeResults { get; set; }
        public Dictionary<int, List<double>> GasTurbineTorqueInTimeResults { get; set; }
        public Dictionary<int, List<double>> SteamTurbineTorqueInTimeResults { get; set; }
        public List<List<double>> HeatDissipateResults { get; set; }          
        
        public Dictionary<double, List<double>> WorstPhaseAngles { get; set; }
        public Dictionary<double, List<double>> WorstFreeWaterRpms { get; set; }
        /// <summary>
        /// For the peak torque chart, each key becomes an x value and the first element of its list
        /// becomes the matching y value.
        /// </summary>
        public Dictionary<double, List<double>> TorquesWithPhaseAngles { get; set; }
        public Dictionary<double, List<double>> ShutDownSpeedAndAngles { get; set; }          
        public List<double> IceTorquesWithAngleResults { get; set; }
        public List<double> TotalAngles { get; set; }
        public double WorstAngle { get; set; }
        public double WorstSpeed { get; set; }
      
        #endregion Results
        
        /// <summary>
        /// Creates empty containers for the collection results but leaves TimeResults, LoadResults,
        /// MassTorqueResults, GasTorqueResults, the motor and turbine torque dictionaries and
        /// HeatDissipateResults null for the simulation to assign.
        /// </summary>
        public TimeDomainResult(bool toFilterSpeed)
        {
            _tvcDataModel = TvcDataModel.Current;
            InertiaSpeedResults = new List<List<double>>();
            FilteredSpeed = new List<List<double>>();
            ElasticTorqueResults = new List<List<double>>();
            ShaftTorqueResults = new List<List<double>>();
            ShaftStressResults = new List<List<double>>();
            RelDisplacements = new List<List<double>>();
            ApplicationFactors = new List<List<double>>();
            PeakTorquesIceImpact = new List<List<double>>();
            WorstPhaseAngles = new Dictionary<double, List<double>>();
            WorstFreeWaterRpms = new Dictionary<double, List<double>>();
            TorquesWithPhaseAngles = new Dictionary<double, List<double>>();
            GasTorqueInTimeResults = new Dictionary<int, Dictionary<int, List<double>>>();
            MassTorqueInTimeResults = new Dictionary<int, Dictionary<int, List<double>>>();
            TotalGasTorqueInTimeResults = new Dictionary<int, List<double>>();
            TotalMassTorqueInTimeResults = new Dictionary<int, List<double>>();         
            IceTorquesWithAngleResults = new List<double>();
            ShutDownSpeedAndAngles = new Dictionary<double, List<double>>();                      
            TotalAngles = new List<double>();
            _toFilterSpeed = toFilterSpeed;
        }

        /// <summary>
        /// Replaces the per-node lists and the phase, angle and torque-in-time dictionaries with
        /// new empty ones; TimeResults, LoadResults, IceTorquesWithAngleResults,
        /// ShutDownSpeedAndAngles, TotalAngles and the worst angle and speed keep their values.
        /// </summary>
        public void CleanResults()
        {
            InertiaSpeedResults = new List<List<double>>();
            FilteredSpeed = new List<List<double>>();
            ElasticTorqueResults = new List<List<double>>();
            ShaftTorqueResults = new List<List<double>>();
            ShaftStressResults = new List<List<double>>();
            RelDisplacements = new List<List<double>>();
            ApplicationFactors = new List<List<double>>();
            PeakTorquesIceImpact = new List<List<double>>();
            WorstPhaseAngles = new Dictionary<double, List<double>>();
            WorstFreeWaterRpms = new Dictionary<double, List<double>>();
            TorquesWithPhaseAngles = new Dictionary<double, List<double>>();
            GasTorqueInTimeResults = new Dictionary<int, Dictionary<int, List<double>>>();
            MassTorqueInTimeResults = new Dictionary<int, Dictionary<int, List<double>>>();
            TotalGasTorqueInTimeResults = new Dictionary<int, List<double>>();
            TotalMassTorqueInTimeResults = new Dictionary<int, List<double>>(); 
        }

        /// <summary>
        /// Looked up again from the current data model on each read rather than stored, so it
        /// follows later changes to the model.
        /// </summary>
        public Stiffness WorstPhaseAngleRefShaft
        {
            get { return TvcDataModelHelper.GetWorstPhaseAngleRefShaft(TvcDataModel.Current); }
        }

        #region Plot
        public List<double> GetTimeData()
        {
            return TimeResults;
        }

        /// <summary>
        /// Builds whole-degree crank angles for the crank-angle charts: 0 to 359 by default, or 0
        /// to 719 when the first diesel engine in the model has NumberOfStrokes "4", the cycle then
        /// spanning two revolutions; other engines are not consulted.
        /// </summary>
        public List<double> GetCrankAngles()
        {
            var engine = TvcDataModel.Current.Data.Elements.OfType<DieselEngine>().FirstOrDefault();
            var count = 360;
            if (engine != null && engine.NumberOfStrokes == "4")
            {
                count = 720;
            }
            var crankAngles = new double[count];
            for (var i = 0; i < count; i++)
            {
                crankAngles[i] = i;
            }
            return crankAngles.ToList();
        }

        //Get result for GUI's chart
        public List<List<double>> GetChartResult(string category, List<int> indexList,
            out List<List<double>> xData, out List<string> seriaNames, List<int> indexListAdd = null)
        {
            var results = new List<List<double>>();
            xData = new List<List<double>>();
            seriaNames = new List<string>();


            // This test stands alone rather than heading the else-if chain below, but because the
            // category strings differ, a match here matches nothing further down.
            if (category == "Ice torque in time domain")
            {
                results.Add(LoadResults);
                xData.Add(TimeResults);
                seriaNames.Add("Ice Torque");
            }
            if (category == "Ice torque excitation sequence")
            {
                results.Add(IceTorquesWithAngleResults);
                xData.Add(TotalAngles);
                seriaNames.Add("Ice Torque Sequence");
            }
            else if (category == "Elastic torque in time domain")
            {
                // Each index is resolved to a Stiffness element; its Node minus one picks the
                // per-shaft series and its Index and Description form the series name, all sharing
                // the one time axis added after the loop.
                foreach (var j in indexList)
                {
                    var cvalue = TvcDataModelHelper.FindElementByIndex<Stiffness>(_tvcDataModel, j);
                    results.Add(ElasticTorqueResults[cvalue.Node - 1]);
                    seriaNames.Add(cvalue.Index + "-" + cvalue.Description);
                }
                xData.Add(TimeResults); //Set x data
            }
            else if (category == "Shaft torque in time domain")
            {
                foreach (var j in indexList)
                {
                    var cvalue = TvcDataModelHelper.FindElementByIndex<Stiffness>(_tvcDataModel, j);
                    results.Add(ShaftTorqueResults[cvalue.Node - 1]);
                    seriaNames.Add(cvalue.Index + "-" + cvalue.Description);
                }
                xData.Add(TimeResults); //Set x data
            }
            else if (category == "Shaft stress in time domain")
            {
                foreach (var j in indexList)
                {
                    var cvalue = TvcDataModelHelper.FindElementByIndex<Stiffness>(_tvcDataModel, j);
                    results.Add(ShaftStressResults[cvalue.Node - 1]);
                    seriaNames.Add(cvalue.Index + "-" + cvalue.Description);
                }
                xData.Add(TimeResults);
            }
            else if (category == "Shaft torque and ice impact")
            {
                // Each selected shaft contributes two series, its shaft torque and the same
                // LoadResults ice torque, so two shafts give four results and four names over one
                // shared time axis.
                foreach (var j in indexList)
                {
                    var cvalue = TvcDataModelHelper.FindElementByIndex<Stiffness>(_tvcDataModel, j);
                    results.Add(ShaftTorqueResults[cvalue.Node - 1]);
                    results.Add(LoadResults);
                    seriaNames.Add(cvalue.Index + "-" + cvalue.Description);
                    seriaNames.Add("Ice torque on propeller");
                }
                xData.Add(TimeResults); //Set x data
            }
            else if (category == "Rotational speed in time domain")
            {
                foreach (var j in indexList)
                {
                    // The same index is resolved as an Inertia here, not a Stiffness, and its Node
                    // minus one selects both the raw and the filtered speed lists.
                    var cvalue = TvcDataModelHelper.FindElementByIndex<Inertia>(_tvcDataModel, j);
                    results.Add(InertiaSpeedResults[cvalue.Node - 1]);
                    seriaNames.Add(cvalue.Index + "-" + cvalue.Description);
                    if (_toFilterSpeed)
                    {
                        results.Add(FilteredSpeed[cvalue.Node - 1]);
                        seriaNames.Add(cvalue.Index + "-" + cvalue.Description + "-Filtered");
                    }
                }
                xData.Add(TimeResults); //Set x data
            }
            else if (category == "Peak torque with phase angle")
            {
                //The first serie
                if (TorquesWithPhaseAngles.Count != 0)
                {
                    xData.Add(TorquesWithPhaseAngles.Keys.ToList());
                    // Dictionary Keys and Values enumerate in matching order, so entry i of this
                    // list pairs with key i used as x above.
                    var result0 = TorquesWithPhaseAngles.Values.ToList();
                    var serie1 = new List<double>();
                    for (var i = 0; i < result0.Count; i++)
                    {
                        serie1.Add(result0[i][0]);
                    }
                    results.Add(serie1); //The result of the first serie
                    // The series is named after the reference shaft chosen by the model helper,
                    // not after anything in indexList.
                    var refShaft = TvcDataModelHelper.GetWorstPhaseAngleRefShaft(TvcDataModel.Current);
                    seriaNames.Add(refShaft.Index + "-" + refShaft.Description);
                }
            }
            else if (category == "Mass torque with crank angle")
            {
                foreach (var j in indexList)
                {
                    // Indices that do not resolve to a diesel engine are skipped, and results are
                    // read by the engine's Index, not its Node.
                    var cvalue = TvcDataModelHelper.FindElementByIndex<DieselEngine>(_tvcDataModel, j);
                    if (cvalue != null)
                    {
                        results.Add(MassTorqueResults[cvalue.Index]);
                        seriaNames.Add(cvalue.Index + "-" + cvalue.Description);
                    }
                }
                //Get cranking angle
                xData.Add(GetCrankAngles());
            }
            else if (category == "Gas torque with crank angle")
            {
                foreach (var j in indexList)
                {
                    var cvalue = TvcDataModelHelper.FindElementByIndex<DieselEngine>(_tvcDataModel, j);
                    if (cvalue != null)
                    {
                        results.Add(GasTorqueResults[cvalue.Index]);
                        seriaNames.Add(cvalue.Index + "-" + cvalue.Description);
                    }
                }
                //Get cranking angle
                xData.Add(GetCrankAngles());
            }
            else if (category == "Mass torque in time domain")
            {
                // An empty indexList asks for the engine total; the engine is the one whose index
                // is first in indexListAdd, or else the first diesel engine in the model.
                if (indexList.Count == 0) //Plot the total one
                {
                    DieselEngine diesel;
                    if (indexListAdd != null && indexListAdd.Count > 0)
                    {
                        diesel = TvcDataModelHelper.FindElementByIndex<DieselEngine>(_tvcDataModel, indexListAdd[0]);
                    }
                    else
                    {
                        diesel = TvcDataModel.Current.Data.Elements.OfType<DieselEngine>().FirstOrDefault();
                    }
                    if (diesel != null)
                    {
                        // The name is added even when no totals are stored, in which case results
                        // stays empty while seriaNames holds one entry.
                        seriaNames.Add("Total mass torque");
                        if (TotalMassTorqueInTimeResults.Count > 0)
                        {
                            results.Add(TotalMassTorqueInTimeResults[diesel.Index]);
                        }       
                    }
                }
                else
                {
                    foreach (var j in indexList)
                    {
                        // Each index is a cylinder; its parent engine's Index picks the outer
                        // dictionary and the cylinder's Index the inner list.
                        var cvalue = TvcDataModelHelper.FindElementByIndex<Cylinder>(_tvcDataModel, j);
                        var engine = Cylinder.ParentDiesel(cvalue);
                        seriaNames.Add(cvalue.Index + "-" + cvalue.Description);
                        results.Add(MassTorqueInTimeResults[engine.Index][cvalue.Index]);
                    }
                }
                xData.Add(TimeResults); //Set x data
            }
            else if (category == "Gas torque in time domain")
            {
                // Mirrors the mass torque branch above, reading the gas torque dictionaries with
                // the same engine and cylinder keys.
                if (indexList.Count == 0) //Plot the total one
                {
                    DieselEngine diesel;
                    if (indexListAdd != null && indexListAdd.Count > 0)
                    {
                        diesel = TvcDataModelHelper.FindElementByIndex<DieselEngine>(_tvcDataModel, indexListAdd[0]);
                    }
                    else
                    {
                        diesel = TvcDataModel.Current.Data.Elements.OfType<DieselEngine>().FirstOrDefault();
                    }
                    if (diesel != null)
                    {
                        seriaNames.Add("Total gas torque");
                        if (TotalGasTorqueInTimeResults.Count > 0)
                        {
                            results.Add(TotalGasTorqueInTimeResults[diesel.Index]);
                        }                        
                    }
                }
                else
                {
                    foreach (var j in indexList)
                    {
                        var cvalue = TvcDataModelHelper.FindElementByIndex<Cylinder>(_tvcDataModel, j);
                        var engine = Cylinder.ParentDiesel(cvalue);
                        seriaNames.Add(cvalue.Index + "-" + cvalue.Description);
                        results.Add(GasTorqueInTimeResults[engine.Index][cvalue.Index]);
                    }
                }
                xData.Add(TimeResults); //Set x data
            }
            else if (category == "Total mass torque in time domain")
            {
                // Same engine choice as the total branches above, but the total is read without
                // checking for an engine or stored totals first.
                DieselEngine diesel;
                if (indexListAdd != null && indexListAdd.Count > 0)
                {
                    diesel = TvcDataModelHelper.FindElementByIndex<DieselEngine>(_tvcDataModel, indexListAdd[0]);
                }
                else
                {
                    diesel = TvcDataModel.Current.Data.Elements.OfType<DieselEngine>().FirstOrDefault();
                }
                results.Add(TotalMassTorqueInTimeResults[diesel.Index]);
                xData.Add(TimeResults); //Set x data
                seriaNames.Add("Mass torque");

            }
            else if (category == "Total gas torque in time domain")
            {
                DieselEngine diesel;
                if (indexListAdd != null && indexListAdd.Count > 0)
                {
                    diesel = TvcDataModelHelper.FindElementByIndex<DieselEngine>(_tvcDataModel, indexListAdd[0]);
                }
                else
                {
                    diesel = TvcDataModel.Current.Data.Elements.OfType<DieselEngine>().FirstOrDefault();
                }                
                results.Add(TotalGasTorqueInTimeResults[diesel.Index]);
                xData.Add(TimeResults); //Set x data
                seriaNames.Add("Gas torque");
            }
            else if (category == "Torque capacity curve (Diesel Engine)")
            {
                // Each engine adds two series, its torque curve and the propeller law, each with
                // its own x list, so xData grows by two per index.
                foreach (var j in indexList)
                {
                    var cvalue = TvcDataModelHelper.FindElementByIndex<DieselEngine>(_tvcDataModel, j);
                    TorqueCapacityCurve(xData, seriaNames, cvalue, results);
                }
            }
            else if (category == "Torque capacity curve (Electric Motor)")
            {
                foreach (var j in indexList)
                {
                    var cvalue = TvcDataModelHelper.FindElementByIndex<ElectricMotor>(_tvcDataModel, j);
                    TorqueCapacityCurve(xData, seriaNames, cvalue, results);
                }
            }
            else if (category == "Electric motor torque in time domain" && MotorTorqueInTimeResults != null && MotorTorqueInTimeResults.Count > 0)
            {
                foreach (var j in indexList)
                {
                    // The stored list is passed as an array to ResultHelper.ConvertDoubleArray for
                    // the MomentOfForce unit and the array is then stored back under key j, so the
                    // dictionary entry is replaced by what the helper leaves in the array.
                    var source = MotorTorqueInTimeResults[j].ToArray();
                    ResultHelper.ConvertDoubleArray<GALDALOR.Brix.Units.MomentOfForce>(source);
                    MotorTorqueInTimeResults[j] = source.ToList();
                    results.Add(MotorTorqueInTimeResults[j]);
                }
                xData.Add(TimeResults); //Set x data
                // One name is added for the category whatever the number of indices plotted.
                seriaNames.Add("Motor torque");
            }
            else if (category == "Torque capacity curve (Gas Turbine)")
            {
                foreach (var j in indexList)
                {
                    var cvalue = TvcDataModelHelper.FindElementByIndex<GasTurbine>(_tvcDataModel, j);
                    TorqueCapacityCurve(xData, seriaNames, cvalue, results);
                }
            }
            else if (category == "Gas Turbine torque in time domain" && GasTurbineTorqueInTimeResults != null && GasTurbineTorqueInTimeResults.Count > 0)
            {
                foreach (var j in indexList)
                {
                    // Follows the same array round trip through the unit helper as the electric
                    // motor branch.
                    var source = GasTurbineTorqueInTimeResults[j].ToArray();
                    ResultHelper.ConvertDoubleArray<GALDALOR.Brix.Units.MomentOfForce>(source);
                    GasTurbineTorqueInTimeResults[j] = source.ToList();
                    results.Add(GasTurbineTorqueInTimeResults[j]);
                }
                xData.Add(TimeResults); //Set x data
                seriaNames.Add("Gas Turbine torque");
            }
            else if (category == "Torque capacity curve (Steam Turbine)")
            {
                foreach (var j in indexList)
                {
                    var cvalue = TvcDataModelHelper.FindElementByIndex<SteamTurbine>(_tvcDataModel, j);
                    TorqueCapacityCurve(xData, seriaNames, cvalue, results);
                }
            }
            else if (category == "Steam Turbine torque in time domain" && SteamTurbineTorqueInTimeResults != null && SteamTurbineTorqueInTimeResults.Count > 0)
            {
                foreach (var j in indexList)
                {
                    // Follows the same array round trip through the unit helper as the electric
                    // motor branch.
                    var source = SteamTurbineTorqueInTimeResults[j].ToArray();
                    ResultHelper.ConvertDoubleArray<GALDALOR.Brix.Units.MomentOfForce>(source);
                    SteamTurbineTorqueInTimeResults[j] = source.ToList();
                    results.Add(SteamTurbineTorqueInTimeResults[j]);
                }
                xData.Add(TimeResults); //Set x data
                seriaNames.Add("Steam Turbine torque");
            }
            else if (category == "Shaft torque with relative displacement")
            {
                // Unlike the time-domain categories, each shaft gets its own x series, its
                // relative displacements, so xData and results stay the same length.
                foreach (var j in indexList)
                {
                    var cvalue = TvcDataModelHelper.FindElementByIndex<Stiffness>(_tvcDataModel, j);
                    results.Add(ShaftTorqueResults[cvalue.Node - 1]);
                    seriaNames.Add(cvalue.Index + "-" + cvalue.Description);
                    xData.Add(RelDisplacements[cvalue.Node - 1]); //Set x data
                }
            }
            else if (category == "Application factor in time domain")
            {
                foreach (var j in indexList)
                {
                    var cvalue = TvcDataModelHelper.FindElementByIndex<Stiffness>(_tvcDataModel, j);
                    results.Add(ApplicationFactors[cvalue.Node - 1]);
                    seriaNames.Add(cvalue.Index + "-" + cvalue.Description);
                }
                xData.Add(TimeResults);
            }
            return results;
        }

        /// <summary>
        /// Appends the mover's torque curve and then a reference propeller-law curve to ret and
        /// xData, with a name for each.
        /// </summary>
        private static void TorqueCapacityCurve(List<List<double>> xData, List<string> seriaNames, DataModel.Element mover,
            List<List<double>> ret)
        {
            if (mover is ElectricMotor)
            {
                var motor = mover as ElectricMotor;
                // Only an electric motor chooses its curve by method: the first listed method
                // computes a standard curve from the knuckle point, the second uses the stored
                // speed and torque ratios; any other method adds no curve but still adds its name
                // below.
                if (motor.TorqueCurveMethod == Utility.ElectricMotorTorqueCurveMethod[0])
                {
                    var xaxis = new List<double>();
                    var yaxis = TorqueCurveStandard(motor, ref xaxis);
                    ret.Add(yaxis);
                    xData.Add(xaxis);
                }
                if (motor.TorqueCurveMethod == Utility.ElectricMotorTorqueCurveMethod[1])
                {
                    ret.Add(motor.TorqueCurveTorqueRatios);
                    xData.Add(motor.TorqueCurveSpeedRatios);
                }
            }
            else
            {
                // Diesel engines and gas and steam turbines always use their stored speed and
                // torque ratio lists as given.
                ret.Add(mover.TorqueCurveTorqueRatios);
                xData.Add(mover.TorqueCurveSpeedRatios);
            }               
            seriaNames.Add("Torque curve");

            // Fixed speed ratios from 0 to 1.1 in steps of 0.1.
            var x = new List<double>
            {
                0.0,
                0.1,
                0.2,
                0.3,
                0.4,
                0.5,
                0.6,
                0.7,
                0.8,
                0.9,
                1.0,
                1.1
            };

            // Each y is the square of the matching x, torque rising with speed squared, so a speed
            // ratio of 0.5 gives 0.25 and 1.1 gives 1.21.
            var y = new List<double>
            {
                0.0,
                0.01,
                0.04,
                0.09,
                0.16,
                0.25,
                0.36,
                0.49,
                0.64,
                0.81,
                1.0,
                1.21
            };

            ret.Add(y);
            xData.Add(x);
            seriaNames.Add("Propeller law");
        }

        /// <summary>
        /// Builds a curve that holds torque ratio 1/knucklepoint flat from speed 0 up to the
        /// knuckle point, then falls as 1/speed across ten equal steps to speed ratio 1.1, giving
        /// 12 points in all; xaxis is filled in place.
        /// </summary>
        private static List<double> TorqueCurveStandard(ElectricMotor em, ref List<double> xaxis)
        {
            var knucklepoint = em.KnucklePoint;
            var hvalue = 1 / knucklepoint;
            // With knucklepoint 0.6, hvalue is about 1.667 and step is 0.05, so x runs 0, 0.6,
            // 0.65 and so on to 1.1 and y runs 1.667, 1.667, 1.538 and on down to about 0.909.
            var step = (1.1 - knucklepoint) / 10;

            xaxis.Add(0.0);
            xaxis.Add(knucklepoint);
            // The constant value appears twice so the curve is flat between x 0 and x
            // knucklepoint.
            var ret = new List<double> { hvalue, hvalue };
            for (var i = 1; i <= 10; i++)
            {
                xaxis.Add(knucklepoint + i * step);
                // Torque ratio times speed ratio stays 1 beyond the knuckle point, so the power
                // along this part is constant.
                ret.Add(1 / (knucklepoint + i * step));
            }
            return ret;
        }
        #endregion Plot
    }
}
