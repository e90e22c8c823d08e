using System;
using System.Collections.Generic;
using System.Globalization;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.ShipRules.GALRETO
{
    /// <summary>
    /// Hold content codes of GetBulkCargoDensity: the ore and iron ore contents whose density
    /// follows from the hold masses and volume, and the content loaded with the maximum bulk
    /// cargo density.
    /// </summary>
    public enum HoldContributionEnum
    {
        IronOreBalanced = -7,
        BulkOreOrIronCargo = 5,
        LimnoOrOBBEBEXApp = 7
    }

    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        /// <summary>
        /// Creates a liquid load only when the compartment has no load in this condition yet, and
        /// returns it; otherwise, and for null inputs, returns null. The filling height is given in
        /// metres and stored in millimetres.
        /// </summary>
        public CCompLoad CreateCSISLiquidLoad(CLoadCondition csisLC, CCompartment csisComp, CompLoadTypeEnum loadType,
            double density, double pressureValveSetting, double fillHeight)
        {
            if (csisLC == null || csisComp == null)
                return null;

            var compLoads = new List<CCompLoad>();
            GetCompartmentLoads(csisLC, csisComp, compLoads);
            if (compLoads.Count > 0)
                return null;

            CCompLoad load = csisCompAndLoadsDSF.CreateLiquidCompLoad(_csisCompAndLoadsDS, Guid.NewGuid(),
                new Guid(csisLC.C_OID), new Guid(csisComp.C_OID), (int)loadType,
                density, density, 0, pressureValveSetting, fillHeight * 1000);

            CCompLoadAttr[] attrs = load.GetCCompLoadAttrRows();
            if (attrs != null && attrs.Length > 0)
            {
                var compType = (CSRCompartmentTypeEnum)CompartmentsDSF.GetCSISCompartmentCSRType(csisComp);
                attrs[0].mDensityFactor = GetDensityFactor(compType, loadType, density, ShipHM);
                attrs[0].mBulkCargoMass = 0;
                attrs[0].mAngleOfRepose = 0;
                attrs[0].mPressureType = (int)GetDefaultFillCalcEnumForFem(loadType);
            }
            return load;
        }

        /// <summary>
        /// How the FE load finds the cargo surface: bulk and liquefied bulk cargo by the rule
        /// filling height of the hold, every other load at the filling height stored with it.
        /// </summary>
        private static HsrFillingHeightCalcEnum GetDefaultFillCalcEnumForFem(CompLoadTypeEnum loadType)
        {
            switch (loadType)
            {
                case CompLoadTypeEnum.Bulk:
                case CompLoadTypeEnum.HeavyBulk:
                case CompLoadTypeEnum.BCLIQ1:
                case CompLoadTypeEnum.BCLIQ2:
                case CompLoadTypeEnum.BCLIQ2_R:
                    return HsrFillingHeightCalcEnum.NhDefault;
                default:
                    return HsrFillingHeightCalcEnum.Specified;
            }
        }

        /// <summary>
        /// The cargo temperatures of a temperature load description, by height: entries
        /// "height temperature" separated by ';' (either number pair may also be split by ',' or
        /// ':'). "&lt;none&gt;", an empty text or an entry that is not two numbers gives nothing
        /// for that entry.
        /// </summary>
        private static SortedDictionary<double, double> GetTemperaturesFromDescription(string description)
        {
            var temperatures = new SortedDictionary<double, double>();
            if (string.IsNullOrWhiteSpace(description))
                return temperatures;
            foreach (string entry in description.Split(';'))
            {
                string[] numbers = entry.Split(new[] { ' ', '\t', ',', ':' }, StringSplitOptions.RemoveEmptyEntries);
                if (numbers.Length == 2 &&
                    double.TryParse(numbers[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double height) &&
                    double.TryParse(numbers[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double temperature))
                    temperatures[height] = temperature;
            }
            return temperatures;
        }
    }
}
