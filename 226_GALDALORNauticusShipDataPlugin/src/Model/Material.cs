/*
 * Wraps one row of the ship dataset's materials table as a bindable object. Each constructor ends
 * in Init, which copies the row's columns into fields, fills null columns with defaults and
 * computes the material factor. Property setters update the field through SetValue and write the
 * value back to the row when the row value is null or differs. For the material with id 1, yield
 * and elastic modulus are also copied into the first vessel material attribute row.
 * CalculateMaterialFactor takes its rules from the workspace's first ShipData and runs again when
 * yield or material type changes.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
	public class Material : CompositeConcept
	{
		/// <summary>
		/// Every property reads from this row in Init and writes to it in its setter.
		/// </summary>
		private GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CMaterialsRow _materialsRow;

		private string _name;

		private double _yield;

		private double _modulusElasticity;

		private double _tensileStrength;

		private double _density;

		private double _shearModulus;

		private int _mId;

		private double _materialFactor_k;

		private double _materialFactor_f1_welded;

		private double _materialFactor_f1_unwelded;

		private string _temper;

		private string _filler;

		private int _materialTypeId;
		private string _materialTooltip;

		/// <summary>
		/// Creates a new row and appends it to the materials table of the first ShipData in the
		/// current workspace. It throws when the workspace service or the ShipData cannot be found.
		/// </summary>
		public Material()
		{
			IWorkspaceService service = ServiceContainer.Current.Resolve<IWorkspaceService>();
			if (service != null)
			{
				ShipData shipData = ((PluginWorkspace)service.CurrentWorkspace).Children.OfType<ShipData>().FirstOrDefault();
				if (shipData == null)
				{
					throw new Exception("Failed to get ShipData from workspaceService");
				}
				_materialsRow = shipData.CsisShipData.DataSet.CMaterials.NewCMaterialsRow();
				_materialsRow.mId = shipData.CsisShipData.DataSet.CMaterials.NextFreeId();
				// Ids above 1000 get a spaced name with the offset, so id 1003 becomes "Material
				// 3". Lower ids get no space, so id 4 becomes "Material4".
				if (_materialsRow.mId > 1000)
				{
					_materialsRow.mName = "Material " + (_materialsRow.mId - 1000);
				}
				else
				{
					_materialsRow.mName = "Material" + _materialsRow.mId;
				}
				// Id 6 replaces the generated name and fills fixed values, which Init then reads
				// back instead of using its null defaults.
				if (_materialsRow.mId == 6)
				{
                    _materialsRow.mName = "VL-40FA";
                    _materialsRow.mYield = 390;
                    _materialsRow.mModulusElasticity = 206000;
                    _materialsRow.mTensileStrength = 510;
					_materialsRow.mDensity = 7850;
                    _materialsRow.mShearModulus = 79231;
                }
				// The row is added only after its values are set.
				shipData.CsisShipData.DataSet.CMaterials.AddCMaterialsRow(_materialsRow);
			}
			else
			{
				throw new Exception("Fail to get ShipData");
			}
			Init();
		}

		/// <summary>
		/// Normalises the given row in place before wrapping it. A null type id becomes 1 and a
		/// null name becomes "undefined". The listed VL names written with an underscore are
		/// rewritten with a hyphen, so "VL_32" becomes "VL-32".
		/// </summary>
		public Material(ShipDataDS.CMaterialsRow row)
		{
			if (row.IsmMaterialTypeIdNull())
			{
				row.mMaterialTypeId = 1;
			}
			if (row.IsmNameNull())
			{
				row.mName = "undefined";
			}
			else if (row.mName == "VL_NS")
			{
				row.mName = "VL-NS";
			}
			else if (row.mName == "VL_32")
			{
				row.mName = "VL-32";
			}
			else if (row.mName == "VL_36")
			{
				row.mName = "VL-36";
			}
			else if (row.mName == "VL_40")
			{
				row.mName = "VL-40";
			}
			else if (row.mName == "VL_47")
			{
				row.mName = "VL-47";
			}
			_materialsRow = row;
			Init();
		}

		/// <summary>
		/// Null columns get defaults: yield 0, tensile strength 400, elastic modulus 206000,
		/// density 7850, shear modulus 79231, type id 1, empty temper and filler, and both f1
		/// factors 1. Calling it again reloads the fields from the current row.
		/// </summary>
		public void Init()
		{
			// Uses the id with no space, whatever name pattern the row carries.
			base.ScriptableName = "Material" + _materialsRow.mId;
			_mId = _materialsRow.mId;
			_name = _materialsRow.mName;
			_yield = (_materialsRow.IsmYieldNull() ? 0.0 : _materialsRow.mYield);
			_tensileStrength = (_materialsRow.IsmTensileStrengthNull() ? 400.0 : _materialsRow.mTensileStrength);
			_modulusElasticity = (_materialsRow.IsmModulusElasticityNull() ? 206000.0 : _materialsRow.mModulusElasticity);
			_density = (_materialsRow.IsmDensityNull() ? 7850.0 : _materialsRow.mDensity);
			_shearModulus = (_materialsRow.IsmShearModulusNull() ? 79231.0 : _materialsRow.mShearModulus);
			_materialTypeId = (_materialsRow.IsmMaterialTypeIdNull() ? 1 : _materialsRow.mMaterialTypeId);
			_temper = (_materialsRow.IsmTemperNull() ? string.Empty : _materialsRow.mTemper);
			_filler = (_materialsRow.IsmFillerNull() ? string.Empty : _materialsRow.mFiller);
			_materialFactor_f1_welded = (_materialsRow.Ismf1_weldedNull() ? 1.0 : _materialsRow.mf1_welded);
			_materialFactor_f1_unwelded = (_materialsRow.Ismf1_unweldedNull() ? 1.0 : _materialsRow.mf1_unwelded);
			CalculateMaterialFactor();
		}

		/// <summary>
		/// Derived from Yield and not stored. The setter maps the group back to a yield and goes
		/// through the Yield setter, which writes the row and recomputes the factor.
		/// </summary>
		public string StrengthGroup
		{
			get
			{
				return Materials.GetStrengthGroup(Yield);
			}
			set
			{
				if (value != StrengthGroup)
				{
					Yield = Materials.GetYield(value);
					RaisePropertyChanged("StrengthGroup");
				}
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				SetValue(ref _name, value, "Name");
				// Compares against the row rather than SetValue's result, so the row is corrected
				// even when the field was already equal.
				if (_materialsRow.IsmNameNull() || _materialsRow.mName != value)
				{
					_materialsRow.mName = value;
					RaisePropertyChanged("DisplayName");
				}
			}
		}

		public string DisplayName
		{
			get
			{
				return ToString();
			}
		}

		public double Yield
		{
			get
			{
				return _yield;
			}
			set
			{
				// Nothing happens unless SetValue reports a change. A detached or deleted row only
				// logs an error and returns, after the field has already taken the new value.
				if (SetValue(ref _yield, value, "Yield"))
				{
					if (_materialsRow.RowState == DataRowState.Detached || _materialsRow.RowState == DataRowState.Deleted)
					{
						LogService.Error($"Material {Name} datarow is {_materialsRow.RowState} from dataset!", true, true);
						return;
					}
					if (_materialsRow.IsmYieldNull() || _materialsRow.mYield != value)
					{
						_materialsRow.mYield = value;
						RaisePropertyChanged("StrengthGroup");
						RaisePropertyChanged("DisplayName");
						// The material with id 1 mirrors its yield into mSigmaFMid of the first
						// vessel material attribute row.
						if (_materialsRow.mId == 1)
						{
							((ShipDataDS)_materialsRow.Table.DataSet).CVesselMaterialAttrTable[0].mSigmaFMid = value;
						}
					}
					// Runs even when the row already held the value, because the field did change.
					CalculateMaterialFactor();
				}
			}
		}

		public double ModulusElasticity
		{
			get
			{
				return _modulusElasticity;
			}
			set
			{
				// Has no row-state check, unlike Yield. The row is written only when SetValue
				// reports a change and the row value differs.
				if (SetValue(ref _modulusElasticity, value, "ModulusElasticity") && (_materialsRow.IsmModulusElasticityNull() || _materialsRow.mModulusElasticity != value))
				{
					_materialsRow.mModulusElasticity = value;
					if (_materialsRow.mId == 1)
					{
						((ShipDataDS)_materialsRow.Table.DataSet).CVesselMaterialAttrTable[0].mE = value;
					}
				}
			}
		}

		public double TensileStrength
		{
			get
			{
				return _tensileStrength;
			}
			set
			{
				if (SetValue(ref _tensileStrength, value, "TensileStrength") && (_materialsRow.IsmTensileStrengthNull() || _materialsRow.mTensileStrength != value))
				{
					_materialsRow.mTensileStrength = value;
				}
			}
		}

		public double Density
		{
			get
			{
				return _density;
			}
			set
			{
				if (SetValue(ref _density, value, "Density") && (_materialsRow.IsmDensityNull() || _materialsRow.mDensity != value))
				{
					_materialsRow.mDensity = value;
				}
			}
		}

		public double ShearModulus
		{
			get
			{
				return _shearModulus;
			}
			set
			{
				if (SetValue(ref _shearModulus, value, "ShearModulus") && (_materialsRow.IsmShearModulusNull() || _materialsRow.mShearModulus != value))
				{
					_materialsRow.mShearModulus = value;
				}
			}
		}

		public int mId
		{
			get
			{
				return _mId;
			}
			set
			{
				// A new id already present in the table is rejected with a logged error and leaves
				// the field unchanged. Otherwise the row id changes first. ScriptableName is not
				// updated here.
				if (_materialsRow.mId != value)
				{
					if (((ShipDataDS.CMaterialsDataTable)_materialsRow.Table).FindBymId(value) != null)
					{
						LogService.Error("Can't set material ID to '" + value + "' since this number is already used.", true, false);
						return;
					}
					_materialsRow.mId = value;
				}
				// Also runs when the row already had the value, which brings the field into line
				// with the row.
				SetValue(ref _mId, value, "mId");
			}
		}

		public double MaterialFactor_k => _materialFactor_k;

		public double MaterialFactor_f1_welded
		{
			get
			{
				return _materialFactor_f1_welded;
			}
			set
			{
				// The row is written whenever it is null or differs, whatever SetValue returns.
				// CalculateMaterialFactor assigns through this setter, so its result reaches the
				// row too.
				SetValue(ref _materialFactor_f1_welded, value, "MaterialFactor_f1_welded");
				if (_materialsRow.Ismf1_weldedNull() || _materialsRow.mf1_welded != value)
				{
					_materialsRow.mf1_welded = value;
				}
			}
		}

		public double MaterialFactor_f1_unwelded
		{
			get
			{
				return _materialFactor_f1_unwelded;
			}
			set
			{
				SetValue(ref _materialFactor_f1_unwelded, value, "MaterialFactor_f1_unwelded");
				if (_materialsRow.Ismf1_unweldedNull() || _materialsRow.mf1_unwelded != value)
				{
					_materialsRow.mf1_unwelded = value;
				}
			}
		}

		public string Temper
		{
			get
			{
				return _temper;
			}
			set
			{
				SetValue(ref _temper, value, "Temper");
				if (_materialsRow.IsmTemperNull() || _materialsRow.mTemper != value)
				{
					_materialsRow.mTemper = value;
				}
			}
		}

		public string Filler
		{
			get
			{
				return _filler;
			}
			set
			{
				SetValue(ref _filler, value, "Filler");
				if (_materialsRow.IsmFillerNull() || _materialsRow.mFiller != value)
				{
					_materialsRow.mFiller = value;
				}
			}
		}

		private void CalculateMaterialFactor()
		{
			// These defaults apply when there is no workspace or no ShipData; otherwise the
			// ShipData's applicable rules are used.
			GALDALOR.Nauticus.ShipData.Plugin.Model.Enums.RuleCategory ruleCategory = GALDALOR.Nauticus.ShipData.Plugin.Model.Enums.RuleCategory.GALRETO;
            int ruleVersion = 201807;
            PluginWorkspace pluginWorkspace = (PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace;
			ShipData gShipData;
			if (pluginWorkspace == null)
			{
				gShipData = null;
			}
			else
			{
				gShipData = pluginWorkspace.Children.OfType<ShipData>().FirstOrDefault();
			}
			ShipData shipData = gShipData;
			if (shipData != null)
			{
				ruleCategory = shipData.ApplicableRules.RuleCategory;
                ruleVersion = shipData.ApplicableRules.RuleVersion;
            }
			_materialFactor_k = MaterialFactor_k_OK(_yield, _tensileStrength, _materialTypeId, _name, ruleCategory, ruleVersion);
			// Under OBBEBEX_HSLC, type ids below 5 get both f1 factors from the yield-based steel
			// formula, rounded to 3 decimals. Other types only have null f1 columns set to 0 and
			// keep stored values.
			if (ruleCategory == GALDALOR.Nauticus.ShipData.Plugin.Model.Enums.RuleCategory.OBBEBEX_HSLC)
			{
				if (_materialTypeId < 5)
				{
					MaterialFactor_f1_unwelded = (MaterialFactor_f1_welded = Math.Round(GALDALOR.Nauticus.Hull.CrossSection.MMaterial.MaterialFactor_f1_Steel_HSLC(_yield), 3));
				}
				else
				{
					if (_materialsRow.Ismf1_unweldedNull())
					{
						MaterialFactor_f1_unwelded = 0.0;
					}
					if (_materialsRow.Ismf1_weldedNull())
					{
						MaterialFactor_f1_welded = 0.0;
					}
				}
			}
			// The tooltip is reset first, so a material renamed away from a fatigue grade loses
			// the note.
			_materialTooltip = "";
			if (UsedForFatigueAssessment(_name))
			{
				_materialTooltip = "This material may be used provided that a fatigue assessment of the structure is performed to verify compliance with the requirements.";
			}

			RaisePropertyChanged("MaterialFactor_k");
			RaisePropertyChanged("MaterialTooltip");
		}

		/// <summary>
		/// True only for the exact names "VL-40A", "VL-40F" and "VL-40FA". The comparison is
		/// case-sensitive, and null gives false.
		/// </summary>
		public static bool UsedForFatigueAssessment(string name)
		{
			if (!(name == "VL-40A") && !(name == "VL-40F"))
			{
				return name == "VL-40FA";
			}
			return true;
		}

        /// <summary>
        /// Casts the rule category and type id to the hull library's enums by numeric value, passes
        /// a fixed 20.0, and rounds the result to 3 decimals.
        /// </summary>
        public static double MaterialFactor_k_OK(double yieldReh, double tensileRm, int steelType, string materialName, GALDALOR.Nauticus.ShipData.Plugin.Model.Enums.RuleCategory ruleCategory, int ruleVersion)
        {
			RuleCategories cRuleCategory = (RuleCategories)ruleCategory;
			return Math.Round(GALDALOR.Nauticus.Hull.CrossSection.MMaterial.MaterialFactor_k_OK((MEnumSteelType)steelType, yieldReh, tensileRm, materialName, 20.0, cRuleCategory, ruleVersion), 3);
		}

		public int MaterialTypeId
		{
			get
			{
				return _materialTypeId;
			}
			set
			{
				// The factor is recomputed only when the row value differs, so a value the row
				// already holds skips recalculation.
				SetValue(ref _materialTypeId, value, "MaterialTypeId");
				if (_materialsRow.IsmMaterialTypeIdNull() || _materialsRow.mMaterialTypeId != value)
				{
					_materialsRow.mMaterialTypeId = value;
					CalculateMaterialFactor();
				}
			}
		}

		public string MaterialTooltip
		{
			get
			{
				return _materialTooltip;
			}
			set
			{
				// Any value set here is overwritten by the next CalculateMaterialFactor.
				_materialTooltip = value;
			}
		}

		/// <summary>
		/// This is always the opposite of MaterialTypeIsEnabled, since both depend on
		/// IsUserDefined.
		/// </summary>
		public bool IsReadOnly => !_materialsRow.IsUserDefined;

		/// <summary>
		/// After this, the Yield setter finds the row deleted and only logs an error.
		/// </summary>
		internal void OnRemove()
		{
			if (_materialsRow != null)
			{
				_materialsRow.Delete();
			}
		}

		public GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CMaterialsRow dataRow
		{
			get
			{
				return _materialsRow;
			}
			// Replaces the row without rerunning Init, so the fields keep the values read from the
			// previous row.
			set
			{
				_materialsRow = value;
			}
		}

		/// <summary>
		/// Recomputes the factor and tooltip with the rules the workspace holds at call time.
		/// </summary>
		public void Refresh()
		{
			CalculateMaterialFactor();
		}

		public bool MaterialTypeIsEnabled
		{
			get
			{
				if (!_materialsRow.IsUserDefined)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Falls back to id and yield when the name is blank, so id 7 with yield 355 gives "7:
		/// Yield=355".
		/// </summary>
		public override string ToString()
		{
			if (!string.IsNullOrWhiteSpace(Name))
			{
				return Name;
			}
			return (mId + ": ") + "Yield=" + Yield;
		}
	}
}
