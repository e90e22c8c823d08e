
/*
 * Plain data holders: each class has only a parameterless constructor and, except INSHIPGEN_dummy,
 * read-write auto-properties with no checks or behavior.
 */
namespace GALDALOR.ShipRules.Common
{
    public class INSHIPGEN_dummy
    {
        public INSHIPGEN_dummy() { }
    }
    public class RLOAD_SCENARIO_dummy
    {
        /// <summary>
        /// Values are stored exactly as set; nothing here checks ranges or consistency between
        /// them.
        /// </summary>
        public short probLevel {get;set;}
        public double TlcMid {get;set;}
        public double Tlc {get;set;}
        public double r_rollGyr {get;set;}
        public double GM {get;set;}
        public int swBendingState {get;set;}
        public short loadScenario {get;set;}
        public short dynLoadCaseNo {get;set;}
        public double displacement {get;set;}
        public double waterPlaneArea {get;set;}
        public RLOAD_SCENARIO_dummy() { }
    }
    public class RLOADS_dummy
    {
        /// <summary>
        /// Shares the Tlc and probLevel names with RLOAD_SCENARIO_dummy, but the two classes are
        /// separate and nothing links their values.
        /// </summary>
        public double Tlc {get;set;}
        public short probLevel {get;set;}
        public RLOADS_dummy() { }
    }
    public class RHULLGIR_dummy
    {
        public double Tlc {get;set;}
        public double kr {get;set;}
        public double GM {get;set;}
        public RHULLGIR_dummy() { }
    }
    public class RFATLOAD_GLOBALDATA_dummy
    {
        //--- RFATLOAD ---
        public double T_act {get;set;}
        public double kr_act {get;set;}
        public double GM_act {get;set;}
        public double Cb_act {get;set;}
        public RFATLOAD_GLOBALDATA_dummy() { }
    }
}
