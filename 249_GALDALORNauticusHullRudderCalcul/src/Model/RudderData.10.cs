/*
 * Partial RudderData members for a horn pintle, a horn bearing and two pintle couplings (suffixes
 * 1 and 2), plus three methods that turn material values into report tables. Each
 * Create...MaterialList method builds a two-row list of CMaterialData and files it in the caller's
 * dictionary under a fixed key. The ReH and k cells are formatted with the "REH" and "K"
 * RudderDataElement formats. Value properties share one setter pattern that skips equal values and
 * hands changes to SetValue. The ...Expression properties read and write the script text on
 * parameter objects.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
	public partial class RudderData : GenericDataBaseModel
	{
		/// <summary>
		/// Builds the horn table: a pintle row, then a bearing row, each from the PintHorn... or
		/// BearingHorn... values. Dictionary.Add throws ArgumentException if the key is already
		/// present, so each dictionary can take this table only once.
		/// </summary>
		public void CreateHornBearingMaterialList(Dictionary<string, object> uTableList)
		{
			// The two elements are only used to format numbers; both rows share them, so the ReH
			// and k columns are formatted alike.
			RudderDataElement k = new RudderDataElement(this, "K");
			RudderDataElement reh = new RudderDataElement(this, "REH");

			CMaterialData pintHorn = new CMaterialData { Item = Resources.RH_Pintle, Material = PintHornYield, Descr = PintHornOption };
			// When PropertyDecimals is set, StringFormat is applied. For example, a format such as
			// {0:F1} turns 235 into "235.0". Otherwise double.ToString gives the value in the
			// current culture with no fixed decimals.
			pintHorn.ReH = reh.PropertyDecimals != null ? string.Format(reh.StringFormat, PintHornREH) : PintHornREH.ToString();
			pintHorn.k = k.PropertyDecimals != null ? string.Format(k.StringFormat, PintHornK) : PintHornK.ToString();
			// List order is row order: the pintle row comes first and the bearing row second.
			List<CMaterialData> tMaterialList = new List<CMaterialData> { pintHorn };

			CMaterialData bearingHorn = new CMaterialData { Item = Resources.RH_Bearing, Material = BearingHornYield, Descr = BearingHornOption };
			bearingHorn.ReH = reh.PropertyDecimals != null ? string.Format(reh.StringFormat, BearingHornREH) : BearingHornREH.ToString();
			bearingHorn.k = k.PropertyDecimals != null ? string.Format(k.StringFormat, BearingHornK) : BearingHornK.ToString();
			tMaterialList.Add(bearingHorn);

			// The key joins the class name and table name with '%', and the caller's dictionary
			// takes ownership of the list.
			uTableList.Add("RudderData%HornBearingMaterialList", tMaterialList);

		}
		/// <summary>
		/// A print flag kept in the same change pattern as the numeric results.
		/// </summary>
		public bool PintHornOk2Print
		{
			get { return _pintHornOk2Print; }
			// The early return skips SetValue when nothing changes. SetValue gets the backing
			// field by ref and a lambda naming the property.
			set { if (value.Equals(_pintHornOk2Print)) return; SetValue(ref _pintHornOk2Print, value, () => PintHornOk2Print); }
		}
		public double PintHornReqAb
		{
			get { return _pintHornReqAb; }
			// double.Equals treats NaN as equal to NaN, so setting NaN again over NaN also returns
			// early.
			set { if (value.Equals(_pintHornReqAb)) return; SetValue(ref _pintHornReqAb, value, () => PintHornReqAb); }
		}
		public double PintHornReqF
		{
			get { return _pintHornReqF; }
			set { if (value.Equals(_pintHornReqF)) return; SetValue(ref _pintHornReqF, value, () => PintHornReqF); }
		}
		public double PintHornReqClearance
		{
			get { return _pintHornReqClearance; }
			set { if (value.Equals(_pintHornReqClearance)) return; SetValue(ref _pintHornReqClearance, value, () => PintHornReqClearance); }
		}
		public double PintHornReqTv
		{
			get { return _pintHornReqTv; }
			set { if (value.Equals(_pintHornReqTv)) return; SetValue(ref _pintHornReqTv, value, () => PintHornReqTv); }
		}
		public double PintHornReqTgr
		{
			get { return _pintHornReqTgr; }
			set { if (value.Equals(_pintHornReqTgr)) return; SetValue(ref _pintHornReqTgr, value, () => PintHornReqTgr); }
		}
		/// <summary>
		/// Material inputs for coupling set 1; CreateSternPintleCouplingMaterialList reads them
		/// into its stock/pintle row.
		/// </summary>
		public double StockPintleK1
		{
			get { return _stockPintleK1; }
			set { if (value.Equals(_stockPintleK1)) return; SetValue(ref _stockPintleK1, value, () => StockPintleK1); }
		}
		public double StockPintleREH1
		{
			get { return _stockPintleREH1; }
			set { if (value.Equals(_stockPintleREH1)) return; SetValue(ref _stockPintleREH1, value, () => StockPintleREH1); }
		}
		public string StockPintleYield1
		{
			get { return _stockPintleYield1; }
			// String == compares contents, and two nulls count as equal, so setting null over null
			// makes no SetValue call.
			set { if (value == _stockPintleYield1) return; SetValue(ref _stockPintleYield1, value, () => StockPintleYield1); }
		}
		public string StockPintleOpt1
		{
			get { return _stockPintleOpt1; }
			set { if (value == _stockPintleOpt1) return; SetValue(ref _stockPintleOpt1, value, () => StockPintleOpt1); }
		}
		/// <summary>
		/// XmlSerializer neither writes nor reads [XmlIgnore] properties. After loading, they hold
		/// whatever their backing fields hold until they are set again.
		/// </summary>
		[XmlIgnore]
		public double Mb1
		{
			get { return _mb1; }
			set { if (value.Equals(_mb1)) return; SetValue(ref _mb1, value, () => Mb1); }
		}
		/// <summary>
		/// Taper values are held as strings, so the setter compares text rather than numbers.
		/// </summary>
		[XmlIgnore]
		public string ConeTaper1
		{
			get { return _coneTaper1; }
			set { if (value == _coneTaper1) return; SetValue(ref _coneTaper1, value, () => ConeTaper1); }
		}
		[XmlIgnore]
		public string ConeTaperReq1
		{
			get { return _coneTaperReq1; }
			set { if (value == _coneTaperReq1) return; SetValue(ref _coneTaperReq1, value, () => ConeTaperReq1); }
		}
		/// <summary>
		/// HubREH1 has no [XmlIgnore], so unlike the results around it, XmlSerializer writes and
		/// reads it.
		/// </summary>
		public double HubREH1
		{
			get { return _hubREH1; }
			set { if (value.Equals(_hubREH1)) return; SetValue(ref _hubREH1, value, () => HubREH1); }
		}
		/// <summary>
		/// Each Req/Allowed pair holds a required and a permitted figure side by side; this class
		/// does no comparison between them.
		/// </summary>
		[XmlIgnore]
		public double PushUpLengthReq1
		{
			get { return _pushUpLengthReq1; }
			set { if (value.Equals(_pushUpLengthReq1)) return; SetValue(ref _pushUpLengthReq1, value, () => PushUpLengthReq1); }
		}

		[XmlIgnore]
		public double PushUpLengthAllowed1
		{
			get { return _pushUpLengthAllowed1; }
			set { if (value.Equals(_pushUpLengthAllowed1)) return; SetValue(ref _pushUpLengthAllowed1, value, () => PushUpLengthAllowed1); }
		}
		[XmlIgnore]
		public double EstPushForce1
		{
			get { return _estPushForce1; }
			set { if (value.Equals(_estPushForce1)) return; SetValue(ref _estPushForce1, value, () => EstPushForce1); }
		}
		[XmlIgnore]
		public double SurfPresReq1
		{
			get { return _surfPresReq1; }
			set { if (value.Equals(_surfPresReq1)) return; SetValue(ref _surfPresReq1, value, () => SurfPresReq1); }
		}
		[XmlIgnore]
		public double SurfPresAllowed1
		{
			get { return _surfPresAllowed1; }
			set { if (value.Equals(_surfPresAllowed1)) return; SetValue(ref _surfPresAllowed1, value, () => SurfPresAllowed1); }
		}
		[XmlIgnore]
		public double ConeDp1
		{
			get { return _coneDp1; }
			// This setter uses == rather than Equals. NaN == NaN is false, so setting NaN again
			// over NaN still calls SetValue.
			set { if (value == _coneDp1) return; SetValue(ref _coneDp1, value, () => ConeDp1); }
		}
		/// <summary>
		/// The three Slug...Req1 values are independent doubles with the same setter pattern and no
		/// link between them here.
		/// </summary>
		[XmlIgnore]
		public double SlugdgReq1
		{
			get { return _slugdgReq1; }
			set { if (value.Equals(_slugdgReq1)) return; SetValue(ref _slugdgReq1, value, () => SlugdgReq1); }
		}
		[XmlIgnore]
		public double SlughnReq1
		{
			get { return _slughnReq1; }
			set { if (value.Equals(_slughnReq1)) return; SetValue(ref _slughnReq1, value, () => SlughnReq1); }
		}
		[XmlIgnore]
		public double SlugdnReq1
		{
			get { return _slugdnReq1; }
			set { if (value.Equals(_slugdnReq1)) return; SetValue(ref _slugdnReq1, value, () => SlugdnReq1); }
		}

		/// <summary>
		/// Same shape as the horn table, but it reads the suffix-1 stock/pintle and hub values. It
		/// uses its own key, so it can share a dictionary with the other tables.
		/// </summary>
		public void CreateSternPintleCouplingMaterialList(Dictionary<string, object> uTableList)
		{
			RudderDataElement k = new RudderDataElement(this, "K");
			RudderDataElement reh = new RudderDataElement(this, "REH");

			CMaterialData stockPintle = new CMaterialData { Item = Resources.RH_StockPintle, Material = StockPintleYield1, Descr = StockPintleOpt1 };
			stockPintle.ReH = reh.PropertyDecimals != null ? string.Format(reh.StringFormat, StockPintleREH1) : StockPintleREH1.ToString();
			stockPintle.k = k.PropertyDecimals != null ? string.Format(k.StringFormat, StockPintleK1) : StockPintleK1.ToString();
			List<CMaterialData> tMaterialList = new List<CMaterialData> { stockPintle };

			// The hub row takes its yield, option text, ReH and k from the Hub...1 members.
			CMaterialData hub = new CMaterialData { Item = Resources.RH_Hub, Material = HubYield1, Descr = HubOption1 };
			hub.ReH = reh.PropertyDecimals != null ? string.Format(reh.StringFormat, HubREH1) : HubREH1.ToString();
			hub.k = k.PropertyDecimals != null ? string.Format(k.StringFormat, HubK1) : HubK1.ToString();
			tMaterialList.Add(hub);

			uTableList.Add("RudderData%SternPintleCouplingMaterialList", tMaterialList);
		}
		/// <summary>
		/// Exposes the script text of ConeDo2 for binding or serialization. The cast throws
		/// InvalidCastException if ConeDo2 is not a ParameterWithScriptingExpression, and
		/// NullReferenceException if it is null.
		/// </summary>
		public string ConeDo2Expression
		{
			get
			{
				return ((ParameterWithScriptingExpression)ConeDo2).Expression;
			}
			// The setter writes straight into the parameter object, with no equality check and no
			// SetValue call.
			set
			{
				((ParameterWithScriptingExpression)ConeDo2).Expression = value;
			}
		}
		public string ConeDm2Expression
		{
			get
			{
				return ((ParameterWithScriptingExpression)ConeDm2).Expression;
			}
			set
			{
				((ParameterWithScriptingExpression)ConeDm2).Expression = value;
			}
		}
		/// <summary>
		/// Same cast-and-forward pattern as the other ...Expression properties, applied to ConeDu2.
		/// </summary>
		public string ConeDu2Expression
		{
			get
			{
				return ((ParameterWithScriptingExpression)ConeDu2).Expression;
			}
			set
			{
				((ParameterWithScriptingExpression)ConeDu2).Expression = value;
			}
		}
		public string ConeL2Expression
		{
			get
			{
				return ((ParameterWithScriptingExpression)ConeL2).Expression;
			}
			set
			{
				((ParameterWithScriptingExpression)ConeL2).Expression = value;
			}
		}
		public string ConeDi2Expression
		{
			get
			{
				return ((ParameterWithScriptingExpression)ConeDi2).Expression;
			}
			set
			{
				((ParameterWithScriptingExpression)ConeDi2).Expression = value;
			}
		}
		/// <summary>
		/// The hub diameter expression follows the cone expressions; its setter likewise changes
		/// the shared parameter object in place.
		/// </summary>
		public string HubD2Expression
		{
			get
			{
				return ((ParameterWithScriptingExpression)HubD2).Expression;
			}
			set
			{
				((ParameterWithScriptingExpression)HubD2).Expression = value;
			}
		}

		/// <summary>
		/// A flag for coupling set 2, kept through the usual setter; no code here reads it.
		/// </summary>
		public bool ConeOilInjection2
		{
			get { return _coneOilInjection2; }
			set { if (value.Equals(_coneOilInjection2)) return; SetValue(ref _coneOilInjection2, value, () => ConeOilInjection2); }
		}
		public double ConeMomCoeff2
		{
			get { return _coneMomCoeff2; }
			set { if (value.Equals(_coneMomCoeff2)) return; SetValue(ref _coneMomCoeff2, value, () => ConeMomCoeff2); }
		}
		public double ConePullCoeff2
		{
			get { return _conePullCoeff2; }
			set { if (value.Equals(_conePullCoeff2)) return; SetValue(ref _conePullCoeff2, value, () => ConePullCoeff2); }
		}
		public double ConeTorque2
		{
			get { return _coneTorque2; }
			set { if (value.Equals(_coneTorque2)) return; SetValue(ref _coneTorque2, value, () => ConeTorque2); }
		}
		/// <summary>
		/// The ...Opt2 integers sit beside their double values; which integer stands for which
		/// choice is set outside this code.
		/// </summary>
		public int ConeTorqueOpt2
		{
			get { return _coneTorqueOpt2; }
			set { if (value.Equals(_coneTorqueOpt2)) return; SetValue(ref _coneTorqueOpt2, value, () => ConeTorqueOpt2); }
		}
		/// <summary>
		/// The script text for PintleLa2, with the same cast rules as the cone expressions.
		/// </summary>
		public string PintleLa2Expression
		{
			get
			{
				return ((ParameterWithScriptingExpression)PintleLa2).Expression;
			}
			set
			{
				((ParameterWithScriptingExpression)PintleLa2).Expression = value;
			}
		}
		public double ConeMb2
		{
			get { return _coneMb2; }
			set { if (value.Equals(_coneMb2)) return; SetValue(ref _coneMb2, value, () => ConeMb2); }
		}
		public int ConeMbOpt2
		{
			get { return _coneMbOpt2; }
			set { if (value.Equals(_coneMbOpt2)) return; SetValue(ref _coneMbOpt2, value, () => ConeMbOpt2); }
		}
		/// <summary>
		/// Material inputs for coupling set 2, read by CreateHornPintleCouplingMaterialList.
		/// </summary>
		public double StockPintleK2
		{
			get { return _stockPintleK2; }
			set { if (value.Equals(_stockPintleK2)) return; SetValue(ref _stockPintleK2, value, () => StockPintleK2); }
		}
		public double StockPintleREH2
		{
			get { return _stockPintleREH2; }
			set { if (value.Equals(_stockPintleREH2)) return; SetValue(ref _stockPintleREH2, value, () => StockPintleREH2); }
		}
		public string StockPintleYield2
		{
			get { return _stockPintleYield2; }
			set { if (value == _stockPintleYield2) return; SetValue(ref _stockPintleYield2, value, () => StockPintleYield2); }
		}
		public string StockPintleOpt2
		{
			get { return _stockPintleOpt2; }
			set { if (value == _stockPintleOpt2) return; SetValue(ref _stockPintleOpt2, value, () => StockPintleOpt2); }
		}

		/// <summary>
		/// The hub material fields for set 2; HubOptionTag2 is an int kept beside the HubOption2
		/// text.
		/// </summary>
		public double HubK2
		{
			get { return _hubK2; }
			set { if (value.Equals(_hubK2)) return; SetValue(ref _hubK2, value, () => HubK2); }
		}
		public double HubREH2
		{
			get { return _hubREH2; }
			set { if (value.Equals(_hubREH2)) return; SetValue(ref _hubREH2, value, () => HubREH2); }
		}
		public string HubYield2
		{
			get { return _hubYield2; }
			set { if (value == _hubYield2) return; SetValue(ref _hubYield2, value, () => HubYield2); }
		}
		public string HubOption2
		{
			get { return _hubOption2; }
			set { if (value == _hubOption2) return; SetValue(ref _hubOption2, value, () => HubOption2); }
		}
		public int HubOptionTag2
		{
			get { return _hubOptionTag2; }
			set { if (value.Equals(_hubOptionTag2)) return; SetValue(ref _hubOptionTag2, value, () => HubOptionTag2); }
		}
		/// <summary>
		/// Key material fields (k, yield, option, tag). No table method here uses them; they are
		/// persisted like the other inputs.
		/// </summary>
		public double ConeKeyK2
		{
			get { return _coneKeyK2; }
			set { if (value.Equals(_coneKeyK2)) return; SetValue(ref _coneKeyK2, value, () => ConeKeyK2); }
		}
		public string ConeKeyYield2
		{
			get { return _coneKeyYield2; }
			set { if (value == _coneKeyYield2) return; SetValue(ref _coneKeyYield2, value, () => ConeKeyYield2); }
		}
		public string ConeKeyOption2
		{
			get { return _coneKeyOption2; }
			set { if (value == _coneKeyOption2) return; SetValue(ref _coneKeyOption2, value, () => ConeKeyOption2); }
		}
		public int ConeKeyOptionTag2
		{
			get { return _coneKeyOptionTag2; }
			set { if (value.Equals(_coneKeyOptionTag2)) return; SetValue(ref _coneKeyOptionTag2, value, () => ConeKeyOptionTag2); }
		}

		/// <summary>
		/// Mirrors the stern version but reads the suffix-2 values and writes under the
		/// HornPintleCoupling key. Calling it twice on one dictionary throws, because Add rejects
		/// duplicate keys.
		/// </summary>
		public void CreateHornPintleCouplingMaterialList(Dictionary<string, object> uTableList)
		{
			RudderDataElement k = new RudderDataElement(this, "K");
			RudderDataElement reh = new RudderDataElement(this, "REH");

			// The Item captions come from Resources, so the row labels follow the resource strings
			// rather than the code.
			CMaterialData stockPintle = new CMaterialData { Item = Resources.RH_StockPintle, Material = StockPintleYield2, Descr = StockPintleOpt2 };
			stockPintle.ReH = reh.PropertyDecimals != null ? string.Format(reh.StringFormat, StockPintleREH2) : StockPintleREH2.ToString();
			stockPintle.k = k.PropertyDecimals != null ? string.Format(k.StringFormat, StockPintleK2) : StockPintleK2.ToString();
			List<CMaterialData> tMaterialList = new List<CMaterialData> { stockPintle };

			CMaterialData hub = new CMaterialData { Item = Resources.RH_Hub, Material = HubYield2, Descr = HubOption2 };
			hub.ReH = reh.PropertyDecimals != null ? string.Format(reh.StringFormat, HubREH2) : HubREH2.ToString();
			// When PropertyDecimals is null, k falls back to plain ToString, the same as in the
			// other tables.
			hub.k = k.PropertyDecimals != null ? string.Format(k.StringFormat, HubK2) : HubK2.ToString();
			tMaterialList.Add(hub);

			uTableList.Add("RudderData%HornPintleCouplingMaterialList", tMaterialList);
		}
		/// <summary>
		/// A flag saying whether the set 2 cone is keyed; it is persisted, unlike the results below
		/// it.
		/// </summary>
		public bool ConeKeyed2
		{
			get { return _coneKeyed2; }
			set { if (value.Equals(_coneKeyed2)) return; SetValue(ref _coneKeyed2, value, () => ConeKeyed2); }
		}
		/// <summary>
		/// Computed results for set 2, marked [XmlIgnore] so XmlSerializer leaves them out.
		/// </summary>
		[XmlIgnore]
		public double QF2
		{
			get { return _qF2; }
			set { if (value.Equals(_qF2)) return; SetValue(ref _qF2, value, () => QF2); }
		}
		[XmlIgnore]
		public double Mb2
		{
			get { return _mb2; }
			set { if (value.Equals(_mb2)) return; SetValue(ref _mb2, value, () => Mb2); }
		}

		[XmlIgnore]
		public double QFPushUp2
		{
			get { return _qFPushUp2; }
			set { if (value.Equals(_qFPushUp2)) return; SetValue(ref _qFPushUp2, value, () => QFPushUp2); }
		}
		[XmlIgnore]
		public double DtQF2
		{
			get { return _dtQF2; }
			set { if (value.Equals(_dtQF2)) return; SetValue(ref _dtQF2, value, () => DtQF2); }
		}
		[XmlIgnore]
		public double PushUpLengthReq2
		{
			get { return _pushUpLengthReq2; }
			set { if (value.Equals(_pushUpLengthReq2)) return; SetValue(ref _pushUpLengthReq2, value, () => PushUpLengthReq2); }
		}

		[XmlIgnore]
		public double PushUpLengthAllowed2
		{
			get { return _pushUpLengthAllowed2; }
			set { if (value.Equals(_pushUpLengthAllowed2)) return; SetValue(ref _pushUpLengthAllowed2, value, () => PushUpLengthAllowed2); }
		}
		[XmlIgnore]
		public double SurfPresReq2
		{
			get { return _surfPresReq2; }
			set { if (value.Equals(_surfPresReq2)) return; SetValue(ref _surfPresReq2, value, () => SurfPresReq2); }
		}
		[XmlIgnore]
		public double SurfPresAllowed2
		{
			get { return _surfPresAllowed2; }
			set { if (value.Equals(_surfPresAllowed2)) return; SetValue(ref _surfPresAllowed2, value, () => SurfPresAllowed2); }
		}
		[XmlIgnore]
		public double EstPushForce2
		{
			get { return _estPushForce2; }
			set { if (value.Equals(_estPushForce2)) return; SetValue(ref _estPushForce2, value, () => EstPushForce2); }
		}

		/// <summary>
		/// The ...Req2 string properties sit beside double values (LtToDs2, DToDs2). The required
		/// figure is held as text and the actual figure as a number.
		/// </summary>
		[XmlIgnore]
		public string LtToDsReq2
		{
			get { return _ltToDsReq2; }
			set { if (value == _ltToDsReq2) return; SetValue(ref _ltToDsReq2, value, () => LtToDsReq2); }
		}
		[XmlIgnore]
		public double LtToDs2
		{
			get { return _ltToDs2; }
			set { if (value.Equals(_ltToDs2)) return; SetValue(ref _ltToDs2, value, () => LtToDs2); }
		}
		[XmlIgnore]
		public string DToDsReq2
		{
			get { return _dToDsReq2; }
			set { if (value == _dToDsReq2) return; SetValue(ref _dToDsReq2, value, () => DToDsReq2); }
		}
		[XmlIgnore]
		public double DToDs2
		{
			get { return _dToDs2; }
			set { if (value.Equals(_dToDs2)) return; SetValue(ref _dToDs2, value, () => DToDs2); }
		}
		/// <summary>
		/// Held as text, like ConeTaperReq1; string == compares contents.
		/// </summary>
		[XmlIgnore]
		public string ConeTaperReq2
		{
			get { return _coneTaperReq2; }
			set { if (value == _coneTaperReq2) return; SetValue(ref _coneTaperReq2, value, () => ConeTaperReq2); }
		}
		[XmlIgnore]
		public double ConeDp2
		{
			get { return _coneDp2; }
			// As with ConeDp1, == makes a repeated NaN call SetValue each time, whereas the
			// Equals-based setters return early.
			set { if (value == _coneDp2) return; SetValue(ref _coneDp2, value, () => ConeDp2); }
		}
	}
}
