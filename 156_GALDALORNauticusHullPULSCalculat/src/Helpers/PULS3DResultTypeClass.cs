/*
 * Supplies the selectable 3D result types for plotting in two parallel classes; the second splits
 * the eigenmode, imperfection, capacity and pressure results into local, global and, for some,
 * total variants. Each class wraps one enum value. On first access each builds a static collection
 * holding one wrapper per member, in declaration order, for list binding. Name gives the short
 * label shown for selection, and GetLegendText gives the legend caption with units and the sign
 * convention.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.ViewModels;
using GALDALOR.ShipRules.Common.Puls;
using PULS.DataStructures;
using System;
using System.Collections.ObjectModel;
using System.Windows.Media.Media3D;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers
{
    public class PULS3DResultTypeClass
    {
        /// <summary>
        /// The order here sets the order of PULS3DResultTypeList, because Enum.GetValues returns
        /// members sorted by their implicit values 0 to 7.
        /// </summary>
        public enum EPULS3DResultType
        {
            EigenMode,
            ModelImperfection,
            UltimateCapacityMode,
            NormalMembraneStressInX1Direction,
            NormalMembraneStressInX2Direction,
            ShearMembraneStresses,
            VonMisesStresses,
            Pressure
        }

        /// <summary>
        /// Filled on the first read of PULS3DResultTypeList and never rebuilt, so every caller
        /// shares the same wrapper instances.
        /// </summary>
        private static ObservableCollection<PULS3DResultTypeClass> _PULS3DResultTypeList = null;

        /// <summary>
        /// Stores the value without checking it; an undefined cast value falls through to the
        /// default branches below.
        /// </summary>
        public PULS3DResultTypeClass(EPULS3DResultType _PULS3DResultType)
        {
            PULS3DResultType = _PULS3DResultType;
        }

        /// <summary>
        /// This is settable on the shared list instances, so changing it on an item from
        /// PULS3DResultTypeList changes that item for every binding that holds it.
        /// </summary>
        public EPULS3DResultType PULS3DResultType { get; set; }

        public static ObservableCollection<PULS3DResultTypeClass> PULS3DResultTypeList
        {
            get
            {
                if (_PULS3DResultTypeList == null)
                {
                    _PULS3DResultTypeList = new ObservableCollection<PULS3DResultTypeClass>();

                    foreach (var entry in Enum.GetValues(typeof(EPULS3DResultType)))
                    {
                        _PULS3DResultTypeList.Add(new PULS3DResultTypeClass((EPULS3DResultType)entry));
                    }
                }
                return _PULS3DResultTypeList;
            }
        }

        /// <summary>
        /// Displacement-type results, Pressure included, give "Displacement [mm]", except the
        /// eigenmode, which has no unit. The membrane stress results give MPa captions, and the \n
        /// moves the note that compression is negative onto a second line.
        /// </summary>
        public string GetLegendText()
        {
            switch (PULS3DResultType)
            {
                case EPULS3DResultType.EigenMode:
                    return "Displacement";
                case EPULS3DResultType.ModelImperfection:
                    return "Displacement [mm]";
                case EPULS3DResultType.UltimateCapacityMode:
                    return "Displacement [mm]";
                case EPULS3DResultType.Pressure:
                    return "Displacement [mm]";
                case EPULS3DResultType.NormalMembraneStressInX1Direction:
                    return "Normal stress [MPa]\nCompression negative";
                case EPULS3DResultType.NormalMembraneStressInX2Direction:
                    return "Normal stress [MPa]\nCompression negative";
                case EPULS3DResultType.ShearMembraneStresses:
                    return "Shear stress [MPa]";
                case EPULS3DResultType.VonMisesStresses:
                    return "von Mises stresses [MPa]";
                // Reached only by values outside the enum. They get the unitless eigenmode
                // caption, while Name returns null for them.
                default:
                    return "Displacement";
            }
        }

        public string Name
        {
            get
            {
                switch (PULS3DResultType)
                {
                    case EPULS3DResultType.EigenMode:
                        return "Eigenmode";
                    case EPULS3DResultType.ModelImperfection:
                        return "Model imp.";
                    case EPULS3DResultType.UltimateCapacityMode:
                        return "Ultimate Cap.";
                    case EPULS3DResultType.Pressure:
                        return "Pressure";
                    case EPULS3DResultType.NormalMembraneStressInX1Direction:
                        return "X1 Normal";
                    case EPULS3DResultType.NormalMembraneStressInX2Direction:
                        return "X2 Normal";
                    case EPULS3DResultType.ShearMembraneStresses:
                        return "Shear stress";
                    case EPULS3DResultType.VonMisesStresses:
                        return "Von Mises";
                    default:
                        return null;
                }
            }
        }
    }

    /// <summary>
    /// Follows the same pattern as PULS3DResultTypeClass, with its own enum and its own cache, so
    /// the two lists are independent.
    /// </summary>
    public class PULSStiffened3DResultTypeClass
    {
        /// <summary>
        /// Declaration order fixes list order: the displacement-type results come first, then the
        /// four stress results, then the pressures. Only the capacity mode and the pressure have a
        /// Total member.
        /// </summary>
        public enum EPULSStiffened3DResultType
        {
            LocalEigenMode,
            GlobalEigenMode,
            LocalModelImperfection,
            GlobalModelImperfection,
            LocalUltimateCapacityMode,
            GlobalUltimateCapacityMode,
            TotalUltimateCapacityMode,
            NormalMembraneStressInX1Direction,
            NormalMembraneStressInX2Direction,
            ShearMembraneStresses,
            VonMisesStresses,
            LocalPressure,
            GlobalPressure,
            TotalPressure
        }

        /// <summary>
        /// A separate static field from the one in PULS3DResultTypeClass despite the same name; it
        /// is filled once on first access.
        /// </summary>
        private static ObservableCollection<PULSStiffened3DResultTypeClass> _PULS3DResultTypeList = null;

        public PULSStiffened3DResultTypeClass(EPULSStiffened3DResultType _PULS3DResultType)
        {
            PULS3DResultType = _PULS3DResultType;
        }

        public EPULSStiffened3DResultType PULS3DResultType { get; set; }

        public static ObservableCollection<PULSStiffened3DResultTypeClass> PULS3DResultTypeList
        {
            get
            {
                if (_PULS3DResultTypeList == null)
                {
                    _PULS3DResultTypeList = new ObservableCollection<PULSStiffened3DResultTypeClass>();

                    foreach (var entry in Enum.GetValues(typeof(EPULSStiffened3DResultType)))
                    {
                        _PULS3DResultTypeList.Add(new PULSStiffened3DResultTypeClass((EPULSStiffened3DResultType)entry));
                    }
                }
                return _PULS3DResultTypeList;
            }
        }

        /// <summary>
        /// Both eigenmode variants give the unitless "Displacement". Every other displacement-type
        /// result, whether local, global or total, gives "Displacement [mm]". The stress captions
        /// match the other class word for word.
        /// </summary>
        public string GetLegendText()
        {
            switch (PULS3DResultType)
            {
                case EPULSStiffened3DResultType.LocalEigenMode:
                    return "Displacement";
                case EPULSStiffened3DResultType.GlobalEigenMode:
                    return "Displacement";
                case EPULSStiffened3DResultType.LocalModelImperfection:
                    return "Displacement [mm]";
                case EPULSStiffened3DResultType.GlobalModelImperfection:
                    return "Displacement [mm]";
                case EPULSStiffened3DResultType.LocalUltimateCapacityMode:
                    return "Displacement [mm]";
                case EPULSStiffened3DResultType.GlobalUltimateCapacityMode:
                    return "Displacement [mm]";
                case EPULSStiffened3DResultType.TotalUltimateCapacityMode:
                    return "Displacement [mm]";
                case EPULSStiffened3DResultType.LocalPressure:
                    return "Displacement [mm]";
                case EPULSStiffened3DResultType.GlobalPressure:
                    return "Displacement [mm]";
                case EPULSStiffened3DResultType.TotalPressure:
                    return "Displacement [mm]";
                case EPULSStiffened3DResultType.NormalMembraneStressInX1Direction:
                    return "Normal stress [MPa]\nCompression negative";
                case EPULSStiffened3DResultType.NormalMembraneStressInX2Direction:
                    return "Normal stress [MPa]\nCompression negative";
                case EPULSStiffened3DResultType.ShearMembraneStresses:
                    return "Shear stress [MPa]";
                case EPULSStiffened3DResultType.VonMisesStresses:
                    return "von Mises stresses [MPa]";
                default:
                    return "Displacement";
            }
        }

        /// <summary>
        /// Short selection labels. The eigenmodes use LEB and GEB, the other variants prefix Loc.,
        /// Glob. or Tot./tot., and undefined values give null.
        /// </summary>
        public string Name
        {
            get
            {
                switch (PULS3DResultType)
                {
                    case EPULSStiffened3DResultType.LocalEigenMode:
                        return "LEB";
                    case EPULSStiffened3DResultType.GlobalEigenMode:
                        return "GEB";
                    case EPULSStiffened3DResultType.LocalModelImperfection:
                        return "Loc.model imp.";
                    case EPULSStiffened3DResultType.GlobalModelImperfection:
                        return "Glob.model imp.";
                    case EPULSStiffened3DResultType.LocalUltimateCapacityMode:
                        return "Loc.ultimate Cap.";
                    case EPULSStiffened3DResultType.GlobalUltimateCapacityMode:
                        return "Glob.ultimate Cap.";
                    case EPULSStiffened3DResultType.TotalUltimateCapacityMode:
                        return "tot.ultimate Cap.";
                    case EPULSStiffened3DResultType.LocalPressure:
                        return "Loc.pressure";
                    case EPULSStiffened3DResultType.GlobalPressure:
                        return "Glob.pressure";
                    case EPULSStiffened3DResultType.TotalPressure:
                        return "Tot.pressure";
                    case EPULSStiffened3DResultType.NormalMembraneStressInX1Direction:
                        return "X1 Normal";
                    case EPULSStiffened3DResultType.NormalMembraneStressInX2Direction:
                        return "X2 Normal";
                    case EPULSStiffened3DResultType.ShearMembraneStresses:
                        return "Shear stress";
                    case EPULSStiffened3DResultType.VonMisesStresses:
                        return "Von Mises";
                    default:
                        return null;
                }
            }
        }
    }

}
