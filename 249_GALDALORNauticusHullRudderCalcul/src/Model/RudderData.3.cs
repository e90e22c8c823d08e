/*
 * Holds one slice of the rudder calculation model as bindable properties: doubles, ints, a long,
 * flags and text backed by private fields, plus string properties that pass through to the
 * Expression of a same-named member. Each field-backed setter compares the incoming value with its
 * field and returns early when they are equal. Otherwise it hands the field by reference and a
 * lambda naming the property to the base class's SetValue. The profile type is kept as an int and
 * read back both as an enum and as resource text. Setters are independent of one another, so no
 * call order is needed.
 */
using System;
using System.Linq.Expressions;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using static GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers.RudderProfile;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using Microsoft.VisualBasic;
using ERudderProfileType = GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers.RudderProfile.ERudderProfileType;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
	public partial class RudderData : GenericDataBaseModel
	{
		#region Properties

		/// <summary>
		/// Field-backed double. value.Equals(_friaFwdMc) uses double.Equals, which treats NaN as
		/// equal to NaN, so assigning NaN twice in a row calls SetValue only once, where == would
		/// call it each time. The other Fria, Mtria and Mtrib properties below follow the same
		/// pattern.
		/// </summary>
		public double FriaFwdMc
		{
			get => _friaFwdMc;
			set { if (value.Equals(_friaFwdMc)) return; SetValue(ref _friaFwdMc, value, () => FriaFwdMc); }
		}

		public double FriaAftMc
		{
			get => _friaAftMc;
			set { if (value.Equals(_friaAftMc)) return; SetValue(ref _friaAftMc, value, () => FriaAftMc); }
		}

		public double FriaFwdIce
		{
			get => _friaFwdIce;
			set { if (value.Equals(_friaFwdIce)) return; SetValue(ref _friaFwdIce, value, () => FriaFwdIce); }
		}

		public double FriaAftIce
		{
			get => _friaAftIce;
			set { if (value.Equals(_friaAftIce)) return; SetValue(ref _friaAftIce, value, () => FriaAftIce); }
		}

		public double MtriaFwdMc
		{
			get => _mtriaFwdMc;
			set { if (value.Equals(_mtriaFwdMc)) return; SetValue(ref _mtriaFwdMc, value, () => MtriaFwdMc); }
		}

		public double MtriaAftMc
		{
			get => _mtriaAftMc;
			set { if (value.Equals(_mtriaAftMc)) return; SetValue(ref _mtriaAftMc, value, () => MtriaAftMc); }
		}

		public double MtriaFwdIce
		{
			get => _mtriaFwdIce;
			set { if (value.Equals(_mtriaFwdIce)) return; SetValue(ref _mtriaFwdIce, value, () => MtriaFwdIce); }
		}

		public double MtriaAftIce
		{
			get => _mtriaAftIce;
			set { if (value.Equals(_mtriaAftIce)) return; SetValue(ref _mtriaAftIce, value, () => MtriaAftIce); }
		}

		public double MtribFwdMc
		{
			get => _mtribFwdMc;
			set { if (value.Equals(_mtribFwdMc)) return; SetValue(ref _mtribFwdMc, value, () => MtribFwdMc); }
		}

		public double MtribAftMc
		{
			get => _mtribAftMc;
			set { if (value.Equals(_mtribAftMc)) return; SetValue(ref _mtribAftMc, value, () => MtribAftMc); }
		}

		public double MtribFwdIce
		{
			get => _mtribFwdIce;
			set { if (value.Equals(_mtribFwdIce)) return; SetValue(ref _mtribFwdIce, value, () => MtribFwdIce); }
		}

		public double MtribAftIce
		{
			get => _mtribAftIce;
			set { if (value.Equals(_mtribAftIce)) return; SetValue(ref _mtribAftIce, value, () => MtribAftIce); }
		}

		/// <summary>
		/// Holds no state of its own: get and set go straight to XeiaFwd.Expression, so XeiaFwd
		/// must be non-null whenever this is touched or a NullReferenceException is thrown. Any
		/// change check happens in that member rather than here. The other ...Expression properties
		/// in this file work the same way.
		/// </summary>
		public string XeiaFwdExpression
		{
			get => XeiaFwd.Expression;
			set => XeiaFwd.Expression = value;
		}

		public string XeiaAftExpression
		{
			get => XeiaAft.Expression;
			set => XeiaAft.Expression = value;
		}

		public string XeibFwdExpression
		{
			get => XeibFwd.Expression;
			set => XeibFwd.Expression = value;
		}

		public string XeibAftExpression
		{
			get => XeibAft.Expression;
			set => XeibAft.Expression = value;
		}

		public double Aia
		{
			get => _aia;
			// The static object.Equals boxes both doubles and ends in double.Equals, so it gives
			// the same result as the value.Equals form above, NaN included. For example, setting
			// Aia to 0.0 while it already holds 0.0 returns before SetValue.
			set { if (Equals(value, _aia)) return; SetValue(ref _aia, value, () => Aia); }
		}

		public double Aib
		{
			get => _aib;
			set { if (Equals(value, _aib)) return; SetValue(ref _aib, value, () => Aib); }
		}

		public double Aifa
		{
			get => _aifa;
			set { if (Equals(value, _aifa)) return; SetValue(ref _aifa, value, () => Aifa); }
		}

		public double Aifb
		{
			get => _aifb;
			set { if (Equals(value, _aifb)) return; SetValue(ref _aifb, value, () => Aifb); }
		}

		public double Aiaa
		{
			get => _aiaa;
			set { if (Equals(value, _aiaa)) return; SetValue(ref _aiaa, value, () => Aiaa); }
		}

		public double Aiab
		{
			get => _aiab;
			set { if (Equals(value, _aiab)) return; SetValue(ref _aiab, value, () => Aiab); }
		}

		public string BiaExpression
		{
			get => Bia.Expression;
			set => Bia.Expression = value;
		}

		public string BibExpression
		{
			get => Bib.Expression;
			set => Bib.Expression = value;
		}

		public string XemExpression
		{
			get => Xem.Expression;
			set => Xem.Expression = value;
		}

		public string XeFwdExpression
		{
			get => XeFwd.Expression;
			set => XeFwd.Expression = value;
		}

		/// <summary>
		/// Raw numeric code of the profile type; ProfileTypeEnum and ProfileTypeDescription both
		/// read this same field, so setting it is the only way to change either of them.
		/// </summary>
		public int ProfileType
		{
			get => _profileType;
			set { if (Equals(value, _profileType)) return; SetValue(ref _profileType, value, () => ProfileType); }
		}
		
		/// <summary>
		/// Computed from _profileType on each read and excluded from XML serialization, so only the
		/// int ProfileType is written. The cast does no range check, so an int outside the enum
		/// (say 99) still yields an ERudderProfileType value that has no named member.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public ERudderProfileType ProfileTypeEnum => (ERudderProfileType)_profileType;

		/// <summary>
		/// Also excluded from XML and recomputed on each read; maps each of the eight named profile
		/// types to its string looked up from Resources at the time of reading.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public string ProfileTypeDescription
		{
			get {
				switch (ProfileTypeEnum)
				{
					case ERudderProfileType.NcaGoettingen:
						return Resources.ProfileType_NcaGoettingen;
					case ERudderProfileType.Hollow:
						return Resources.ProfileType_Hollow;
					case ERudderProfileType.Flatsided:
						return Resources.ProfileType_Flatsided;
					case ERudderProfileType.FishTail:
						return Resources.ProfileType_FishTail;
					case ERudderProfileType.WithFlap:
						return Resources.ProfileType_WithFlap;
					case ERudderProfileType.Nozzle:
						return Resources.ProfileType_Nozzle;
					case ERudderProfileType.Mixed:
						return Resources.ProfileType_Mixed;
					case ERudderProfileType.SinglePlate:
						return Resources.ProfileType_SinglePlate;
					// Any code without a case here, for example ProfileType = 99, returns null
					// rather than throwing, so callers displaying this text must handle null.
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// Same early-return pattern as above, written over several lines; FrXem values are kept
		/// separately for Fwd/Aft and Mc/Ice, giving four independent fields.
		/// </summary>
		public double FrXemAftIce
		{
			get => _frXemAftIce;
			set
			{
				if (Equals(value, _frXemAftIce)) return;
				SetValue(ref _frXemAftIce, value, () => FrXemAftIce);
			}
		}

		public double FrXemAftMc
		{
			get => _frXemAftMc;
			set
			{
				if (Equals(value, _frXemAftMc)) return;
				SetValue(ref _frXemAftMc, value, () => FrXemAftMc);
			}
		}

		public double FrXemFwdIce
		{
			get => _frXemFwdIce;
			set
			{
				if (Equals(value, _frXemFwdIce)) return;
				SetValue(ref _frXemFwdIce, value, () => FrXemFwdIce);
			}
		}

		public double FrXemFwdMc
		{
			get => _frXemFwdMc;
			set
			{
				if (Equals(value, _frXemFwdMc)) return;
				SetValue(ref _frXemFwdMc, value, () => FrXemFwdMc);
			}
		}

		public string XeAftExpression
		{
			get => XeAft.Expression;
			set => XeAft.Expression = value;
		}

		/// <summary>
		/// Flag stored with the same equality guard; for a bool, Equals(true, true) returns before
		/// SetValue, so SetValue is reached only when the value actually flips.
		/// </summary>
		public bool ConeKeyed3
		{
			get => _coneKeyed3;
			set { if (Equals(value, _coneKeyed3)) return; SetValue(ref _coneKeyed3, value, () => ConeKeyed3); }
		}

		/// <summary>
		/// The horn group mixes pass-through expressions (HornHt, HornR, HornS) with the
		/// field-backed HornZa, so only HornZa's change check is visible in this class.
		/// </summary>
		public string HornHtExpression
		{
			get => HornHt.Expression;
			set => HornHt.Expression = value;
		}

		public double HornZa
		{
			get => _hornZa;
			set { if (Equals(value, _hornZa)) return; SetValue(ref _hornZa, value, () => HornZa); }
		}

		public string HornRExpression
		{
			get => HornR.Expression;
			set => HornR.Expression = value;
		}

		public string HornSExpression
		{
			get => HornS.Expression;
			set => HornS.Expression = value;
		}

		public string PlateVspacExpression
		{
			get => PlateVspac.Expression;
			set => PlateVspac.Expression = value;
		}

		public string PlateHspacExpression
		{
			get => PlateHspac.Expression;
			set => PlateHspac.Expression = value;
		}

		public string PlateTExpression
		{
			get => PlateT.Expression;
			set => PlateT.Expression = value;
		}

		public double PlateF1
		{
			get => _plateF1;
			set { if (Equals(value, _plateF1)) return; SetValue(ref _plateF1, value, () => PlateF1); }
		}

		public bool ConeOilInjection1
		{
			get => _coneOilInjection1;
			set { if (Equals(value, _coneOilInjection1)) return; SetValue(ref _coneOilInjection1, value, () => ConeOilInjection1); }
		}

		/// <summary>
		/// String properties compare with ==, which compares content ordinally. Assigning a
		/// different string instance with the same characters is a no-op, and null equals null, but
		/// null versus an empty string counts as a change.
		/// </summary>
		public string PlateYield
		{
			get => _plateYield;
			set { if (value == _plateYield) return; SetValue(ref _plateYield, value, () => PlateYield); }
		}

		public string PlateOption
		{
			get => _plateOption;
			set { if (value == _plateOption) return; SetValue(ref _plateOption, value, () => PlateOption); }
		}

		/// <summary>
		/// Numeric companion to PlateOption; the two are set independently here, so nothing in this
		/// class keeps the tag and the text in step.
		/// </summary>
		public int PlateOptionTag
		{
			get => _plateOptionTag;
			set { if (Equals(value, _plateOptionTag)) return; SetValue(ref _plateOptionTag, value, () => PlateOptionTag); }
		}

		/// <summary>
		/// One of several Ok2print flags (shaft, plate, stock, sole, horn, and later post, bending
		/// and each nut-and-key slot). Each is a separate guarded bool with no link between them in
		/// this class.
		/// </summary>
		public bool ShaftOk2print
		{
			get => _shaftOk2Print;
			set { if (Equals(value, _shaftOk2Print)) return; SetValue(ref _shaftOk2Print, value, () => ShaftOk2print); }
		}

		public bool PlateOk2print
		{
			get => _plateOk2Print;
			set { if (Equals(value, _plateOk2Print)) return; SetValue(ref _plateOk2Print, value, () => PlateOk2print); }
		}

		public bool StockOk2print
		{
			get => _stockOk2Print;
			set { if (Equals(value, _stockOk2Print)) return; SetValue(ref _stockOk2Print, value, () => StockOk2print); }
		}

		public bool SoleOk2print
		{
			get => _soleOk2Print;
			set { if (Equals(value, _soleOk2Print)) return; SetValue(ref _soleOk2Print, value, () => SoleOk2print); }
		}

		public bool HornOk2print
		{
			get => _hornOk2Print;
			set { if (Equals(value, _hornOk2Print)) return; SetValue(ref _hornOk2Print, value, () => HornOk2print); }
		}

		/// <summary>
		/// Three parallel slots, numbered 0 to 2, run through the nut-and-key members. Id text, Dm,
		/// Ds, Dt and Lt expressions and Ok2Print flags each come in 0, 1 and 2 variants, and each
		/// slot's members are stored separately.
		/// </summary>
		public string NutAndKeyIdText0
		{
			get => _nutAndKeyIdText0;
			set { if (value == _nutAndKeyIdText0) return; SetValue(ref _nutAndKeyIdText0, value, () => NutAndKeyIdText0); }
		}

		public string NutAndKeyIdText1
		{
			get => _nutAndKeyIdText1;
			set { if (value == _nutAndKeyIdText1) return; SetValue(ref _nutAndKeyIdText1, value, () => NutAndKeyIdText1); }
		}

		public string NutAndKeyIdText2
		{
			get => _nutAndKeyIdText2;
			set { if (value == _nutAndKeyIdText2) return; SetValue(ref _nutAndKeyIdText2, value, () => NutAndKeyIdText2); }
		}

		public string NutAndKeyDm0Expression
		{
			get => NutAndKeyDm0.Expression;
			set => NutAndKeyDm0.Expression = value;
		}

		public string NutAndKeyDm1Expression
		{
			get => NutAndKeyDm1.Expression;
			set => NutAndKeyDm1.Expression = value;
		}

		public string NutAndKeyDm2Expression
		{
			get => NutAndKeyDm2.Expression;
			set => NutAndKeyDm2.Expression = value;
		}

		public string NutAndKeyDs0Expression
		{
			get => NutAndKeyDs0.Expression;
			set => NutAndKeyDs0.Expression = value;
		}

		public string NutAndKeyDs1Expression
		{
			get => NutAndKeyDs1.Expression;
			set => NutAndKeyDs1.Expression = value;
		}

		public string NutAndKeyDs2Expression
		{
			get => NutAndKeyDs2.Expression;
			set => NutAndKeyDs2.Expression = value;
		}

		public string NutAndKeyDt0Expression
		{
			get => NutAndKeyDt0.Expression;
			set => NutAndKeyDt0.Expression = value;
		}

		public string NutAndKeyDt1Expression
		{
			get => NutAndKeyDt1.Expression;
			set => NutAndKeyDt1.Expression = value;
		}

		public string NutAndKeyDt2Expression
		{
			get => NutAndKeyDt2.Expression;
			set => NutAndKeyDt2.Expression = value;
		}

		public string NutAndKeyLt0Expression
		{
			get => NutAndKeyLt0.Expression;
			set => NutAndKeyLt0.Expression = value;
		}

		public string NutAndKeyLt1Expression
		{
			get => NutAndKeyLt1.Expression;
			set => NutAndKeyLt1.Expression = value;
		}

		public string NutAndKeyLt2Expression
		{
			get => NutAndKeyLt2.Expression;
			set => NutAndKeyLt2.Expression = value;
		}

		/// <summary>
		/// Pass-through like the other Expression properties, reading and writing
		/// PostDp.Expression.
		/// </summary>
		public string PostDpExpression
		{
			get => PostDp.Expression;
			set => PostDp.Expression = value;
		}

		public double PostF1
		{
			get => _postF1;
			set { if (Equals(value, _postF1)) return; SetValue(ref _postF1, value, () => PostF1); }
		}

		public bool PostOk2Print
		{
			get => _postOk2Print;
			set { if (Equals(value, _postOk2Print)) return; SetValue(ref _postOk2Print, value, () => PostOk2Print); }
		}

		/// <summary>
		/// PostOption, PostOptionTag and PostYield mirror the plate option, tag and yield trio,
		/// each with its own guard, so the option text and tag can likewise drift apart.
		/// </summary>
		public string PostOption
		{
			get => _postOption;
			set { if (value == _postOption) return; SetValue(ref _postOption, value, () => PostOption); }
		}

		public int PostOptionTag
		{
			get => _postOptionTag;
			set { if (Equals(value, _postOptionTag)) return; SetValue(ref _postOptionTag, value, () => PostOptionTag); }
		}

		public string PostYield
		{
			get => _postYield;
			set { if (value == _postYield) return; SetValue(ref _postYield, value, () => PostYield); }
		}

		public bool BendingOk2Print
		{
			get => _bendingOk2Print;
			set { if (Equals(value, _bendingOk2Print)) return; SetValue(ref _bendingOk2Print, value, () => BendingOk2Print); }
		}

		/// <summary>
		/// Stored as a long rather than an int; object.Equals compares the two boxed longs, so an
		/// unchanged count returns before SetValue.
		/// </summary>
		public long BendingNoSections
		{
			get => _bendingNoSections;
			set { if (Equals(value, _bendingNoSections)) return; SetValue(ref _bendingNoSections, value, () => BendingNoSections); }
		}

		/// <summary>
		/// Same == guard as the other strings, so replacing null with an empty string still reaches
		/// SetValue.
		/// </summary>
		public string PostFabCast
		{
			get => _postFabCast;
			set { if (value == _postFabCast) return; SetValue(ref _postFabCast, value, () => PostFabCast); }
		}

		public bool NutAndKeyOk2Print0
		{
			get => _nutAndKeyOk2Print0;
			set { if (Equals(value, _nutAndKeyOk2Print0)) return; SetValue(ref _nutAndKeyOk2Print0, value, () => NutAndKeyOk2Print0); }
		}

		public bool NutAndKeyOk2Print1
		{
			get => _nutAndKeyOk2Print1;
			set { if (Equals(value, _nutAndKeyOk2Print1)) return; SetValue(ref _nutAndKeyOk2Print1, value, () => NutAndKeyOk2Print1); }
		}

		public bool NutAndKeyOk2Print2
		{
			get => _nutAndKeyOk2Print2;
			set { if (Equals(value, _nutAndKeyOk2Print2)) return; SetValue(ref _nutAndKeyOk2Print2, value, () => NutAndKeyOk2Print2); }
		}

		/// <summary>
		/// Last field-backed doubles in the region, KeyF10 to KeyF12, each guarded like the other
		/// doubles so an unchanged value or a repeated NaN skips SetValue.
		/// </summary>
		public double KeyF10
		{
			get => _keyF10;
			set { if (Equals(value, _keyF10)) return; SetValue(ref _keyF10, value, () => KeyF10); }
		}

		public double KeyF11
		{
			get => _keyF11;
			set { if (Equals(value, _keyF11)) return; SetValue(ref _keyF11, value, () => KeyF11); }
		}

		public double KeyF12
		{
			get => _keyF12;
			set { if (Equals(value, _keyF12)) return; SetValue(ref _keyF12, value, () => KeyF12); }
		}
		#endregion
	}
}
