/*
 * Wraps one row of the CMaterials table as a read-only material whose values are fetched lazily.
 * Each getter reads its column once and caches the result in a nullable field. Missing columns
 * give defaults: an empty string for text, 0 for numbers, and NavalHull for the material type.
 * IsAluminium is derived from the cached type. Instances are created per row by Materials, which
 * searches them by Id and Yield.
 */
using System;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class Material
    {
        /// <summary>
        /// The row every getter reads; it is set once in the constructor and never replaced.
        /// </summary>
        private CMaterialsRow _matRow;

		#region fields

		private string _name;
        /// <summary>
        /// These two caches are public. Any non-null value written here from outside is returned in
        /// place of the row's value.
        /// </summary>
        public int? _id;
		public MEnumSteelType? _typeId;
        private double? _yield;
        private double? _density;
        private double? _modulusElasticity;
        private double? _shearModulus;
        private double? _tensileStrength;
        private string _temper;
        private string _filler;
        private double? _mf1_unwelded;
        private double? _mf1_welded;
		#endregion

		public Material(Ship ship, CMaterialsRow matRow)
		{
            // Rejecting a null row here lets every getter dereference _matRow without its own
            // check.
            if (matRow == null)
            {
                throw new ArgumentNullException();
            }
            _matRow = matRow;
		}

        [RuleInterfaceVisible("Name", "string", false, "Material Name")]
        public string Name
		{
			get
			{
				// A missing name is cached as an empty string, so _name is never null after the
				// first read and the row is not consulted again.
				if (_name == null)
				{
                    if (_matRow.IsmNameNull())
					{
                        _name = string.Empty;
                    }
                    else
					{
						_name = _matRow.mName;
					}
				}
				return _name;
			}
		}

        [RuleInterfaceVisible("Id", "int", false, "Material id")]
        public int Id
        {
            get
            {
                if (_id == null)
                {
                    // Read with no null check, unlike the other columns.
                    _id = _matRow.mId;
                }
                return (int)_id;
            }
        }

        /// <summary>
        /// The script-facing name is "MaterialType", distinct from the Id property above.
        /// </summary>
        [RuleInterfaceVisible("MaterialType", "int", false, "Material type (MEnumSteelType)")]
        public MEnumSteelType MaterialType
        {
            get
            {
                if (_typeId == null)
                {
                    // A missing type falls back to NavalHull. Both branches pass through int so
                    // the conditional has one type before the enum cast.
                    _typeId = (MEnumSteelType)(_matRow.IsmMaterialTypeIdNull() ? (int)MEnumSteelType.NavalHull : _matRow.mMaterialTypeId);
                }
                return (MEnumSteelType)_typeId;
            }
        }

        [RuleInterfaceVisible("Yield", "double", false, "Material Yield")]
        public double Yield
        {
            get
            {
                if (_yield == null)
                {
                    // A missing yield becomes 0, and that 0 takes part in the nearest-yield search
                    // in Materials.GetMaterialIdByReH.
                    _yield = _matRow.IsmYieldNull() ? 0 : _matRow.mYield;
                }
                return (double)_yield;
            }
        }

        [RuleInterfaceVisible("Density", "double", false, "Material density")]
        public double Density
        {
            get
            {
                if (_density == null)
                {
                    _density = _matRow.IsmDensityNull() ? 0 : _matRow.mDensity;
                }
                return (double)_density;
            }
        }

        [RuleInterfaceVisible("ModulusElasticity", "double", false, "Material ModulusElasticity")]
        public double ModulusElasticity
        {
            get
            {
                if (_modulusElasticity == null)
                {
                    _modulusElasticity = _matRow.IsmModulusElasticityNull() ? 0 : _matRow.mModulusElasticity;
                }
                return (double)_modulusElasticity;
            }
        }

        [RuleInterfaceVisible("ShearModulus", "double", false, "Material ShearModulus")]
        public double ShearModulus
        {
            get
            {
                if (_shearModulus == null)
                {
                    _shearModulus = _matRow.IsmShearModulusNull() ? 0 : _matRow.mShearModulus;
                }
                return (double)_shearModulus;
            }
        }

        [RuleInterfaceVisible("TensileStrength", "double", false, "Material TensileStrength")]
        public double TensileStrength
        {
            get
            {
                if (_tensileStrength == null)
                {
                    _tensileStrength = _matRow.IsmTensileStrengthNull() ? 0 : _matRow.mTensileStrength;
                }
                return (double)_tensileStrength;
            }
        }

        [RuleInterfaceVisible("Temper", "double", false, "Material temper, aluminium")]
        public string Temper
        {
            get
            {
                if (_temper == null)
                {
                    // Text columns default to an empty string rather than null, for the same
                    // read-once reason as Name.
                    _temper = _matRow.IsmTemperNull() ? string.Empty : _matRow.mTemper;
                }
                return _temper;
            }
        }

        [RuleInterfaceVisible("Filler", "double", false, "Material Filler, aluminium")]
        public string Filler
        {
            get
            {
                if (_filler == null)
                {
                    _filler = _matRow.IsmFillerNull() ? string.Empty : _matRow.mFiller;
                }
                return _filler;
            }
        }

        [RuleInterfaceVisible("Factor_f1_unwelded", "double", false, "Material factor f1 for unwelded aluminium. Used for HSLC only")]
        public double Factor_f1_unwelded
        {
            get
            {
                if (_mf1_unwelded == null)
                {
                    // Absent f1 factors read as 0, so callers get 0 rather than an error for
                    // non-aluminium rows.
                    _mf1_unwelded = _matRow.Ismf1_unweldedNull() ? 0 : _matRow.mf1_unwelded;
                }
                return (double)_mf1_unwelded;
            }
        }

        [RuleInterfaceVisible("Factor_f1_welded", "double", false, "Material factor f1 for welded aluminium. Used for HSLC only")]
        public double Factor_f1_welded
        {
            get
            {
                if (_mf1_welded == null)
                {
                    _mf1_welded = _matRow.Ismf1_weldedNull() ? 0 : _matRow.mf1_welded;
                }
                return (double)_mf1_welded;
            }
        }

        public bool IsAluminium
        {
            get
            {
                // True only for HSLCAlu; every other type, including the NavalHull default, gives
                // false.
                return MaterialType == MEnumSteelType.HSLCAlu;
            }
        }

    }
}
