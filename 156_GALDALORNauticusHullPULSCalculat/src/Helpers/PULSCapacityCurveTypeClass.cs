/*
 * Keeps the shared list of capacity curve plots offered for selection: the three standard stress
 * pairs plus extra entries named by prestress strings. UpdateComboBoxList reconciles the static
 * collection in place. It adds any missing standard entries and each new prestress name, then
 * drops entries that are neither a standard label nor among the given prestresses.
 * PULSCapacityCurveTypeList builds the list without prestresses on first read. An entry built from
 * a string keeps that string, which overrides Name and the axis texts, and its curve type is read
 * from the label the string starts with.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers
{
    public class PULSCapacityCurveTypeClass
    {
        public enum EPULSCapacityCurveType
        {
            Sigma1Sigma2,
            Sigma1Tau12,
            Sigma2Tau12
        }

        private static ObservableCollection<PULSCapacityCurveTypeClass> _PULSCapacityCurveTypeList = null;
        /// <summary>
        /// Entries built from the enum keep this initial value, so Name and the axis methods fall
        /// back to the fixed labels. An entry built from a string stores its full text here.
        /// </summary>
        private string _name = string.Empty;
        public PULSCapacityCurveTypeClass(EPULSCapacityCurveType _PULSCapacityCurveType)
        {
            PULSCapacityCurveType = _PULSCapacityCurveType;
        }

        public static string EPULSCapacityCurveTypeString(EPULSCapacityCurveType type)
        {
            switch (type)
            {
                case EPULSCapacityCurveType.Sigma1Sigma2:
                    return "σ1 - σ2";
                case EPULSCapacityCurveType.Sigma1Tau12:
                    return "σ1 - τ12";
                case EPULSCapacityCurveType.Sigma2Tau12:
                    return "σ2 - τ12";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// name must be non-null. Its prefix picks the type; for example, "σ2 - τ12 case A" gives
        /// Sigma2Tau12. With no known prefix the type stays at the enum default, Sigma1Sigma2.
        /// </summary>
        public PULSCapacityCurveTypeClass(string name)
        {
            _name = name;
            if (name.StartsWith("σ1 - σ2"))
            {
                PULSCapacityCurveType = EPULSCapacityCurveType.Sigma1Sigma2;
            }
            else if (name.StartsWith("σ1 - τ12"))
            {
                PULSCapacityCurveType = EPULSCapacityCurveType.Sigma1Tau12;
            }
            else if (name.StartsWith("σ2 - τ12"))
            {
                PULSCapacityCurveType = EPULSCapacityCurveType.Sigma2Tau12;
            }
        }
        public EPULSCapacityCurveType PULSCapacityCurveType { get; set; }

        /// <summary>
        /// Works in place on the existing collection rather than replacing it, so bound controls
        /// see individual adds and removes.
        /// </summary>
        public static void UpdateComboBoxList(List<string>? prestresses)
        {
            if (_PULSCapacityCurveTypeList == null)
            {
                _PULSCapacityCurveTypeList = new ObservableCollection<PULSCapacityCurveTypeClass>();
            }

            // Find the enums for the three standard plots
            var values = Enum.GetValues(typeof(EPULSCapacityCurveType));
            foreach (EPULSCapacityCurveType entry in values)
            {
                if (_PULSCapacityCurveTypeList.FirstOrDefault(p => p.PULSCapacityCurveType == entry) == null)
                {
                    _PULSCapacityCurveTypeList.Add(new PULSCapacityCurveTypeClass(entry));
                }
            }
            
            // Add enum text for any prestresses
            if (prestresses != null)
            {
                foreach (string line in prestresses)
                {
                    // Matched by Name, so a prestress equal to a standard label such as "σ1 - σ2"
                    // is not added twice.
                    if (_PULSCapacityCurveTypeList.FirstOrDefault(p => p.Name == line) == null)
                    {
                        _PULSCapacityCurveTypeList.Add(new PULSCapacityCurveTypeClass(line));
                    }
                }
            }
            // Remove enums that not should be displayed.
            for (int i = 0; i < _PULSCapacityCurveTypeList.Count;)
            {
                bool found = false;
                
                foreach (var entry in values)
                {
                    var _name = _PULSCapacityCurveTypeList[i];

                    found |= _name.Name == EPULSCapacityCurveTypeString((EPULSCapacityCurveType)entry);
                }
                found |= prestresses != null && prestresses.Contains(_PULSCapacityCurveTypeList[i].Name);

                if (!found)
                {
                    _PULSCapacityCurveTypeList.Remove(_PULSCapacityCurveTypeList[i]);
                }
                else
                {
                    i++;
                }
            }
        }

        public static ObservableCollection<PULSCapacityCurveTypeClass> PULSCapacityCurveTypeList
        {
            get
            {
                if (_PULSCapacityCurveTypeList == null)
                {
                    UpdateComboBoxList(null);
                }
                return _PULSCapacityCurveTypeList;
            }
        }

        /// <summary>
        /// A string-built entry called without an argument returns its whole name. Otherwise the
        /// method returns the first symbol of the pair; for example, Sigma2Tau12 gives "σ2". After
        /// the ??= fallback to the entry's own type, the null check always passes.
        /// </summary>
        public string GetXAxisText(EPULSCapacityCurveType? type= null)
        {
            if (type == null && _name != string.Empty)
            {
                return _name;
            }
            type ??= PULSCapacityCurveType;

            if (type != null)
            {
                switch (type)
                {
                    case EPULSCapacityCurveType.Sigma1Sigma2:
                        return "σ1";
                    case EPULSCapacityCurveType.Sigma1Tau12:
                        return "σ1";
                    case EPULSCapacityCurveType.Sigma2Tau12:
                        return "σ2";
                    default:
                        break;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the second symbol of the given type; for example, Sigma1Tau12 gives "τ12".
        /// Without an argument, a string-built entry returns its name and a standard entry returns
        /// an empty string, because this method has no fallback to the entry's own type.
        /// </summary>
        public string GetYAxisText(EPULSCapacityCurveType? type = null)
        {
            if (type == null && _name != string.Empty)
            {
                return _name;
            }
            if (type != null)
            {
                switch (type)
                {
                    case EPULSCapacityCurveType.Sigma1Sigma2:
                        return "σ2";
                    case EPULSCapacityCurveType.Sigma1Tau12:
                        return "τ12";
                    case EPULSCapacityCurveType.Sigma2Tau12:
                        return "τ12";
                    default:
                        break;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Local takes precedence, so with both flags true the result is "loc. Eigenvalues".
        /// </summary>
        public static string GetRightYAxisText(bool addLocalEigenvalues, bool addGlobalEigenvalues)
        {
            if (addLocalEigenvalues)
            {
                return "loc. Eigenvalues";
            }
            if (addGlobalEigenvalues)
            {
                return "glob. Eigenvalues";
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns a composite format string that references argument indices 1 and 2 and leaves
        /// index 0 unused. For example, string.Format on the Sigma1Sigma2 string with (x, 12.5,
        /// 0.25) gives σ1 12.50 and σ2 0.250 in MPa on two lines.
        /// </summary>
        public string GetTooltipFormat(EPULSCapacityCurveType? type = null)
        {
            type ??= PULSCapacityCurveType;

            if (type != null)
            {
                switch (type)
                {
                    case EPULSCapacityCurveType.Sigma1Sigma2:
                        return "σ1: {1:F2}[MPa]\nσ2: {2:F3}[MPa]";
                    case EPULSCapacityCurveType.Sigma1Tau12:
                        return "σ1: {1:F2}[MPa]\nτ1,2: {2:F3}[MPa]";
                    case EPULSCapacityCurveType.Sigma2Tau12:
                        return "σ2: {1:F2}[MPa]\nτ1,2: {2:F3}[MPa]";
                    default:
                        break;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// A stored name wins. Otherwise the label equals EPULSCapacityCurveTypeString exactly,
        /// which the removal loop in UpdateComboBoxList relies on to keep the standard entries.
        /// </summary>
        public string Name
        {
            get
            {
                if (_name != string.Empty)
                {
                    return _name;
                }
                switch (PULSCapacityCurveType)
                {
                    case EPULSCapacityCurveType.Sigma1Sigma2:
                        return "σ1 - σ2";
                    case EPULSCapacityCurveType.Sigma1Tau12:
                        return "σ1 - τ12";
                    case EPULSCapacityCurveType.Sigma2Tau12:
                        return "σ2 - τ12";
                    default:
                        return null;
                }
            }
        }
    }

}
