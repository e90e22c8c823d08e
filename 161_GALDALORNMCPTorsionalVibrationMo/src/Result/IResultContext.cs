/*
 * The selections a result view works from: category, operating mode and worst misfiring result,
 * plus a user-defined maximum frequency and speed step. Flags mark time-domain, common,
 * free-analysis, text, nominal and actual-speed results. Most selections are dictionaries keyed by
 * int, and their value types differ: ints for shafts, cylinders, masses, engines, load cases and
 * prime movers, strings for orders and doubles for speeds.
 */
using System.Collections.Generic;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    public interface IResultContext
    {
        string SelectedCategory { get; set; }     
        string SelectedWorstMisfiringResults { get; set; }
        OperatingMode SelectedOperatingMode { get; set; }      
        Dictionary<int, int> SelectedShafts { get; set; }
        Dictionary<int, int> SelectedCylinders { get; set; }
        Dictionary<int, int> SelectedMasses { get; set; }
        Dictionary<int, int> SelectedEngines { get; set; }
        Dictionary<int, int> SelectedGenerators { get; set; }
        Dictionary<int, string> SelectedOrders{get;set;}
        Dictionary<int, int> SelectedLoadCases { get; set; }
        Dictionary<int, double> SelectedSpeed {get;set;}
        Dictionary<int, int> SelectedMotors { get; set; }
        Dictionary<int, int> SelectedGasTurbines { get; set; }
        Dictionary<int, int> SelectedSteamTurbines { get; set; }
        bool IsTimeDomainResult { get; set; }
        bool IsCommonResult { get; set; }
        bool IsFreeAnalysis { get; set; }
        bool IsTextResult { get; set; }
        bool IsNominalSpeedLimit { get; set; }
        bool IsNominalStressTorque { get; set; }
        bool IsActualRotationalSpeed { get; set; }
        double UserDefinedMaxFrequency { get; set; }
        double UserDefineSpeedStep { get; set; }

    }
}
