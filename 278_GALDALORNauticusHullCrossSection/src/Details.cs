/*
 * Holds data classes for a hull cross-section model: plate and panel objects, extents, external
 * links, FEA result tables, hot spots, main frame data, materials and nodes, plus a migration
 * routine for older saved data. Several setters pass through __ScriptProperty, which uses the
 * static flags on MPilotObject and appends a script line to the shared MPilotObject.ScriptLines
 * list. MMaterial turns a yield strength into a rule material factor, either with piecewise linear
 * formulas or with table lookups through Linint. MigrateMCrossSectionExtent calls into that
 * material code to recompute the stored factors. MNode keeps the segments that meet at a point,
 * and its angle search in getNearestSegment drives both the left-turn walk and the stiff-node
 * test.
 */
using System;
using System.Collections.Generic;

using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.MELVENIX;
using System.Xml;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	#region MEpp
	/// <summary>
	/// A plate object placed along a panel. Its start and end points come from a stiffener or a
	/// node, and its breadth is measured along the panel curve.
	/// </summary>
	public class MEpp : MPanelObject
	{
		private double _thickness;
		private double _sigmaF;
		private MLcp _lcp;
		/// <summary>
		/// Created on construction, so Table starts as an empty MTable rather than null.
		/// </summary>
		private MTable _table = new MTable();
		public MPlate Plate;


		public double Thickness
		{
			get { return _thickness; }
			set { _thickness = value; }
		}
		public double SigmaF
		{
			get { return _sigmaF; }
			set { _sigmaF = value; }
		}
		public MLcp Lcp
		{
			get { return _lcp; }
			set { _lcp = value; }
		}
		
		public MTable Table
		{
			get { return _table; }
			set { _table = value; }
		} 
		
		/// <summary>
		/// A stiffener at the start takes precedence over a node at the start. If neither is set,
		/// Position keeps its old value, but CurveDistance is still recomputed from it.
		/// </summary>
		public void UpdatePosition()
		{
			if (StiffenerAtStartPoint != null)
			{
				Position = StiffenerAtStartPoint.Position;
			}
			else if (NodeAtStartPoint != null)
			{
				Position = NodeAtStartPoint;
			}
			CurveDistance = Panel.curLen(Position);
		}
		/// <summary>
		/// Breadth is the curve length from Position to EndPoint. UpdatePosition should run first,
		/// because otherwise Breadth is measured from a stale start point.
		/// </summary>
		public void UpdateEndPoint()
		{
			if (StiffenerAtEndPoint != null)
			{
				EndPoint = StiffenerAtEndPoint.Position;
			}
			else if (NodeAtEndPoint != null)
			{
				EndPoint = NodeAtEndPoint;
			}
			Breadth = this.Panel.curLen(Position, EndPoint);
		}
	}
	#endregion EPP
	/// <summary>
	/// A frame-number range with a transverse position. Only YPos is recorded as a script line; the
	/// frame numbers are stored as plain strings.
	/// </summary>
	public class MExtent : MPilotObject
	{
		private string _fromFrameNo;
		private string _toFrameNo;
		private double _yPos;
		
		public MExtent()
		{
			Init();
		}


		private void Init()
		{
			// Script lines for this object are prefixed with this identifier.
			ScriptId = "Extent";
		}

		public string FromFrameNo
		{
			get { return _fromFrameNo; }
			set { _fromFrameNo = value; }
		}
		public string ToFrameNo
		{
			get { return _toFrameNo; }
			set { _toFrameNo = value; }
		}
		public double YPos
		{
			get { return _yPos; }
			set
			{
	    	   // The script line is recorded before the field changes, so the line carries the
	    	   // value being assigned.
	    	   __ScriptProperty("YPos", value);      
               _yPos = value;
	    	   __EndScriptProperty();      
			}
		}
	}
	#region ExternalLink
	/// <summary>
	/// The fixed GUID and the AutoDual class interface expose this class to COM with a dual
	/// interface built from its public members. Changing the GUID changes the identity that COM
	/// clients bind to.
	/// </summary>
	[System.Runtime.InteropServices.Guid("7C73A034-5D4E-4a2e-8B5D-D59A112E8589")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	public class MExternalLink
	{
		public string Name = "";
		public string Guid = "";
		public string TypeID = "";
		/// <summary>
		/// Only Name, Guid and TypeID go to XML. After deserialization, Object is null until it is
		/// set again.
		/// </summary>
		[XmlIgnore]
		public Object Object;
		public MExternalLink()
		{
		}
	}
	#endregion ExternalLink
	public class MFace
	{
		private MCell _cell; // if face is the part of exterior, the Cell will be the cell which corresponds Face.
		public MCell Cell
		{
			get { return _cell; }
			set { _cell = value; } 
		}  
		public MFace()
		{
		} 
	}
	#region MFEAResult
	[System.Runtime.InteropServices.Guid("FB74D44D-521B-4009-850C-52B84340136F")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	public class MFEAResult:MPilotObject
	{
		private MTable _table = new MTable();
		
		/// <summary>
		/// With XmlIgnore, the result table is left out of XML serialization, so a loaded
		/// MFEAResult starts with a fresh empty table.
		/// </summary>
		[XmlIgnore]
		public MTable Table
		{
			get { return _table; }
			set { _table = value; }
		} 
		public MFEAResult()
		{
		}
	}
	#endregion MFEAResult
	#region MFEAResultMapping
	public class MFEAResultMapping
	{
		private MTable _table = new MTable();
		public MTable Table
		{
			get { return _table; }
			set { _table = value; }
		}
		public MFEAResultMapping()
		{
		}
	}
	#endregion MFEAResultMapping
	public class MGeneralPanel
	{
		private string _frameAft;
		private string _frameFwd;
		public string FrameAft
		{
			get { return _frameAft; }
			set { _frameAft = value; }
		}
		public string FrameFwd
		{
			get { return _frameFwd; }
			set { _frameFwd = value; }
		}
	}
	#region MHotSpot
	[System.Runtime.InteropServices.Guid("BA399BFD-DF4E-498c-8AFC-BD420D50878E")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	public class MHotSpot:MPilotObject
	{
		public double DistHotSpot;
		public bool OptFatClassUser  ;
		public string FatigueClass_userDef = string.Empty;
		/// <summary>
		/// Every hot spot owns its own MFEAResult instance from construction, so FEAResult is not
		/// null unless it is replaced.
		/// </summary>
		public MFEAResult FEAResult=new MFEAResult();
	
		public MHotSpot()
		{
		}
	}
	#endregion MHotSpot
	#region MHullGirderMomentsForces
	[System.Runtime.InteropServices.Guid("2814AF9B-8114-4fd5-AF80-22FD97E55ABC")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	public class MHullGirderMomentsForces
	{
       /// <summary>
       /// These are public fields, so XmlSerializer writes each one by name, and renaming a field
       /// changes the stored element name.
       /// </summary>
       public double MwiRed_sag;
       public double MwiRed_hog;
       public double Mwhi;
       public double Mbsti;
       public double Mbwti;
       public double Qs_pos;
       public double Qs_neg;
       public double Qwp;
       public double Qwn;
       public double Ms_sag;
       public double 
				Ms_hog;
       public double Ms_sagHarb;
       public double Ms_hogHarb;
       public double Mw_sag;
       public double 
				ksm_sag;
       public double 
				ksm_hog;
       public double 
				kwm_sag;
       public double 
				kwm_hog;
       public double k_wqp;
       public double k_wqn;
		public MHullGirderMomentsForces()
		{
		}
	}
	#endregion MHullGirderMomentsForces
	/// <summary>
	/// Brings a cross-section extent up to LatestDataVersion by applying each step whose target
	/// version is above the stored DataVersion.
	/// </summary>
	internal class MigrateMCrossSectionExtent
	{
        public const int LatestDataVersion = 3;
        internal static void Migrate(MEnumRuleCategories ruleCategory, MCrossSectionExtent csExt)
        {
            // The checks run in ascending order and are not exclusive. Data at version 0 or 1 runs
            // both steps, version 2 runs only the step to 3, and version 3 runs neither.
            if (csExt.DataVersion < 2)
            {
                MigrateMCrossSectionExtent.Migrate_From_0_to_2(csExt);
            }
            if (csExt.DataVersion < 3)
            {
                MigrateMCrossSectionExtent.Migrate_to_3(ruleCategory, csExt);
            }
        }
        /// <summary>
        /// Only panel plates are visited. Aluminium becomes AluminiumETP and FRP becomes FRPGL30,
        /// and all other steel types stay as they are.
        /// </summary>
        private static void Migrate_From_0_to_2(MCrossSectionExtent csExt)
        {
            foreach (MCrossSection crossSection in csExt.CrossSections)
            {
                foreach (MPanel panel in crossSection.Panels)
                {
                    foreach (MPlate plate in panel.Plates)
                    {
                        switch (plate.SteelType)
                        {
                            case MEnumSteelType.Aluminium:
                                plate.SteelType = MEnumSteelType.AluminiumETP; break;
                            case MEnumSteelType.FRP:
                                plate.SteelType = MEnumSteelType.FRPGL30; break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets the above-zone yield from the deck value and recomputes f1/kMat. Under RENDAFEN,
        /// f1abv is computed twice with the same input. The kMat values are then overwritten using
        /// fixed Normal steel, 400, "undefined", 20 and rule version 201801.
        /// </summary>
        private static void Migrate_to_3(MEnumRuleCategories ruleCategory, MCrossSectionExtent csExt)
        {
            foreach (MCrossSection crossSection in csExt.CrossSections)
            {
                // The above-zone yield is taken from the deck value, so after this step the deck
                // and above-zone factors start from the same yield.
                crossSection.Sigfabv = crossSection.Sigfd;
                crossSection.f1abv = Rule32Wrapper.r_f1(crossSection.Sigfabv);
                crossSection.kMatAbv = Rule32Wrapper.r_kMat(30, crossSection.Sigfabv);
                if (ruleCategory == MEnumRuleCategories.RENDAFEN)
                {
                    crossSection.f1b = Rule32Wrapper.r_f1(crossSection.Sigfb);
                    crossSection.f1d = Rule32Wrapper.r_f1(crossSection.Sigfd);
                    crossSection.f1s = Rule32Wrapper.r_f1(crossSection.Sigfs);
                    crossSection.f1abv = Rule32Wrapper.r_f1(crossSection.Sigfabv);
                }
                double cargoTemp = (400);
                string materialName = "undefined";
                double cargoTempNeg = (20);
                // The cast between two enum types goes by underlying integer value, so both enums
                // must number their categories the same way.
                GALDALOR.Nauticus.Hull.CsisModel.RuleCategories ruleCat = (GALDALOR.Nauticus.Hull.CsisModel.RuleCategories)ruleCategory;
                int ruleVersion = 201801;
                // By position, the 400 fills the tensile strength parameter and the 20 fills the
                // cargo temperature parameter. With STDSTEEL and a name that matches no special
                // grade, MaterialFactor_k_OK reduces to its yield-based piecewise formula.
                crossSection.kMatB = MMaterial.MaterialFactor_k_OK(MEnumSteelType.STDSTEEL, crossSection.Sigfb,
                    cargoTemp, materialName, cargoTempNeg, ruleCat, ruleVersion);
                crossSection.kMatD = MMaterial.MaterialFactor_k_OK(MEnumSteelType.STDSTEEL, crossSection.Sigfd,
                    cargoTemp, materialName, cargoTempNeg, ruleCat, ruleVersion);
                crossSection.kMatS = MMaterial.MaterialFactor_k_OK(MEnumSteelType.STDSTEEL, crossSection.Sigfs,
                    cargoTemp, materialName, cargoTempNeg, ruleCat, ruleVersion);
                crossSection.kMatAbv = MMaterial.MaterialFactor_k_OK(MEnumSteelType.STDSTEEL, crossSection.Sigfabv,
                    cargoTemp, materialName, cargoTempNeg, ruleCat, ruleVersion);
                foreach (MPanel panel in crossSection.Panels)
                {
                    foreach (MStiffener str in panel.Stiffeners)
                    {
                        // RENDAFEN stores f1 in the stiffener material factor. All other rules
                        // store kMat with a first argument of 30.
                        if (ruleCategory == MEnumRuleCategories.RENDAFEN)
                        {
                            str.Material.MaterialFactor = Rule32Wrapper.r_f1(str.Material.SigmaF);
                        }
                        else
                        {
                            str.Material.MaterialFactor = Rule32Wrapper.r_kMat(30, str.Material.SigmaF);
                        }
                    }
                }
            }
        }
	}
	#region MLcp
	/// <summary>
	/// A point placed on a panel, with a free-text attribute and its own result table.
	/// </summary>
	public class MLcp : MPanelObject
	{
		private string _attribute="";
		private MTable _table = new MTable();

		public MTable Table
		{
			get { return _table; }
			set { _table = value; }
		} 
		public string Attribute
		{
			get { return _attribute; }
			set { _attribute = value; }
		} 
		// return value "true" if succeeded; "false" for if failed.
		public bool setSectScaPoint(double y, double z)
		{
			// The given y, z point is snapped onto the panel first, so Position and CurveDistance
			// always describe a point on the panel, not the raw input. The method returns true on
			// every path.
			Position = Panel.snapSectScaPoint2WorkflowPoint(y, z);
			CurveDistance = Panel.curLen(Position);
			return (true);
		}
	}
	#endregion MLcp
	#region MLinearity
	/// <summary>
	/// Links a start and an end cross-section through a list of segments and an extent.
	/// </summary>
	public class MLinearity : MPilotObject
	{
		private MCrossSection _startCrossSection;
		private MCrossSection _endCrossSection;
		private List<MSegment> _segments = new List<MSegment>();
		private MExtent _extent = new MExtent();
		public MCrossSection StartCrossSection
		{
			get { return _startCrossSection; }
			set { _startCrossSection = value; }
		}
		public MCrossSection EndCrossSection
		{
			get { return _endCrossSection; }
			set { _endCrossSection = value; }
		}
		/// <summary>
		/// The list and the extent have getters only. The instances created with the object stay
		/// fixed, and callers change their contents instead of replacing them.
		/// </summary>
		public List<MSegment> Segments
		{
			get { return _segments; }
		}
		public MExtent Extent
		{
			get { return _extent; }
		}
	}
	#endregion MLinearity
	#region MMainFrame
	[System.Runtime.InteropServices.Guid("C22C7B12-6F7D-4081-BB14-74215C2499CB")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	public class MMainFrame : MPilotObject
	{
		public double HWebAdjFrame;
		public bool InHold1;
		public bool NextToBhd;
		public double Lb1;
		public double Lb2;
		public double Hwb1;
		public double Hwb2;
		public double Twb1;
		public double Twb2;
		public double Hfb1;
		public double Hfb2;
		public double Tfb1;
		public double Tfb2;
		public double tb1;
		public double tb2;
		public double lbWithoutSoftToe1;
		public double lbWithoutSoftToe2;
		public bool IsImmediatelyAbaftCollisionBulkhead;
		public int FrameDistFromCollBhd;
        private int _trippingBrackets;
        public int TrippingBrackets
        {
            get { return _trippingBrackets; }
            set
            {
                // The new count is recorded as a script line before the field changes. The
                // override below writes the line under the parent's MainFrameData path.
                __ScriptProperty("TrippingBrackets", value);
                _trippingBrackets = value;
                __EndScriptProperty();
            }
        }
        /// <summary>
        /// The four corrosion-addition override properties are left out of XML, so after loading
        /// they fall back to false and 0.
        /// </summary>
        [XmlIgnore]
        public bool IsCorrosionAdditionLowerBracketOverridden { get; set; }
        [XmlIgnore]
        public double CorrosionAdditionLowerBracketOverrideValue { get; set; }
        [XmlIgnore]
        public bool IsCorrosionAdditionUpperBracketOverridden { get; set; }
        [XmlIgnore]
        public double CorrosionAdditionUpperBracketOverrideValue { get; set; }
        /// <summary>
        /// Nests this object's script path under its parent's, for example a parent prefix P gives
        /// P.MainFrameData.
        /// </summary>
        public override string GetScriptPrefix()
		{
            return Parent.GetScriptPrefix() + ".MainFrameData";
		}
		public override void __ScriptProperty(string propertyP, object valueP)
		{
			// Nothing is recorded while XML is being read, when scripting is switched off, inside
			// another scripted property or method, or when no script line list exists.
			if (MPilotObject.IsReadingXML || MPilotObject.SkipScripting)
				return;
			if (MPilotObject.IsInsideScriptProperty)
				return;
			if (MPilotObject.IsInsideScriptMethod)
				return;
			if (MPilotObject.ScriptLines == null)
				return;
			try
			{
				// The flag is set before the line is built, so any property set reached while
				// formatting the value returns early at the guard above.
				MPilotObject.IsInsideScriptProperty = true;
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
				// With a parent ScriptId of F, setting TrippingBrackets to 2 produces the line
				// F.MainFrameData.TrippingBrackets = 2;
				sb.Append(Parent.ScriptId + ".MainFrameData" + "." + propertyP + " = ");
				// Strings are quoted. Doubles use the invariant culture, so 1.5 is written as 1.5
				// and not with a comma. Any other value uses its own ToString.
				if (valueP is string)
					sb.Append("\"" + valueP.ToString() + "\"");
				else if (valueP is double)
                    sb.Append(((double)valueP).ToString(System.Globalization.CultureInfo.InvariantCulture));
				else
					sb.Append(valueP.ToString());
				sb.Append(";");
				ScriptLines.Add(sb.ToString());
			}
			catch (System.Exception)
			{
				// Any failure while building the line is dropped, so no line is added. MMaterial's
				// override instead adds the exception message to the script.
				;// ignored
			}
		}
	}
	#endregion MMainFrame
	#region MMaterial
	[System.Runtime.InteropServices.Guid("A06EA654-2747-4e73-B9D9-A4896F5B8D4F")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	public class MMaterial : MPilotObject
	{
		/// <summary>
		/// _sigmaF starts at the MRuleConstYield.NVNS constant instead of a real yield.
		/// </summary>
		private double _sigmaF = MRuleConstYield.NVNS;// init no true value
        [XmlIgnore]
        public int RefIdToCMaterials { get; set; } = -1;
        private double _materialFactor;
        /// <summary>
        /// A new material starts as STDSTEEL with a tensile strength of 400, and these values feed
        /// any factor computed from its fields.
        /// </summary>
        private double _tensileStrength = 400;
        private MEnumSteelType _materialTypeId = MEnumSteelType.STDSTEEL;
		
		public double SigmaF
		{
			get { return _sigmaF; }
			set 
			{
				   __ScriptProperty("SigmaF", value);      
				_sigmaF = value;
				   __EndScriptProperty();      
			}
		}
		/// <summary>
		/// f_1 in melvenix or k_mat in noble syrevel
		/// </summary>
		public double MaterialFactor
		{
			get { return _materialFactor; }
			 set 
			{
				   __ScriptProperty("MaterialFactor", value);      
				_materialFactor = value;
				   __EndScriptProperty();      
			}
		}
		public double TensileStrength
		{
			get { return _tensileStrength; }
			set { 
				   __ScriptProperty("TensileStrength", value);      
				_tensileStrength = value;
				   __EndScriptProperty();      
		    }
		}
		public MEnumSteelType MaterialTypeId
		{
		  get { return _materialTypeId; }
			set 
			{
				   __ScriptProperty("MaterialTypeId", value);      
				_materialTypeId = value;
				   __EndScriptProperty();      
			}
		}
		public override string GetScriptPrefix()
		{
            return Parent.GetScriptPrefix() + ".Material";
		}
		/// <summary>
		/// This works like the MainFrameData override but writes under the parent's Material path.
		/// On failure it appends the exception message as a script line instead of dropping it.
		/// </summary>
		public override void __ScriptProperty(string propertyP, object valueP)
		{
			if (MPilotObject.IsReadingXML || MPilotObject.SkipScripting)
				return;
			if (MPilotObject.IsInsideScriptProperty)
				return;
			if (MPilotObject.IsInsideScriptMethod)
				return;
			if (MPilotObject.ScriptLines == null)
				return;
			try
			{
				MPilotObject.IsInsideScriptProperty = true;
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
				sb.Append(Parent.ScriptId + ".Material" + "." + propertyP + " = ");
				if (valueP is string)
					sb.Append("\"" + valueP.ToString() + "\"");
				else if (valueP is double)
                    sb.Append(((double)valueP).ToString(System.Globalization.CultureInfo.InvariantCulture));
				else
					sb.Append(valueP.ToString());
				sb.Append(";");
				ScriptLines.Add(sb.ToString());
			}
			catch (System.Exception e)
			{
				ScriptLines.Add(e.Message);
			}
		}

        /// <summary>
        /// The factor is built in stages, and each later stage may overwrite the earlier result.
        /// The two old rule categories return straight from a table lookup. Otherwise a yield-based
        /// value is set first, then overridden in turn by named VL-40 grades, by AH36, by the
        /// Intermediate temperature formula and by the CCSA_CCSB temperature bands.
        /// </summary>
        public static double MaterialFactor_k_OK(
            MEnumSteelType materialType,
            double yieldStrengthReh,
            double tensileStrengthRm,
            string materialName,
            double cargoTemp,
               RuleCategories ruleCategory,
               int ruleVersion)
        {
            if (ruleCategory == RuleCategories.DNVSHIPRULES_KVA2013 || ruleCategory == RuleCategories.SHIPRULES_1998)
            {
                return MaterialFactorForOldObsoleteRules(yieldStrengthReh, ruleCategory);
            }
            double materialFactor = 0.0;
            bool sigma_f_too_low_for_special_treatment = true;
            if (materialType == MEnumSteelType.Intermediate || materialType == MEnumSteelType.Intermediate) // NK43
            {
                // Intermediate steel with a yield between 0 and 235 under either 2018 category
                // gets 235 divided by the yield, for example 200 gives 1.175. Clearing the flag
                // skips the general yield table below.
                if (yieldStrengthReh > 0.0 && yieldStrengthReh < 235.0)
                {
                    if (ruleCategory == RuleCategories.SHIPRULES_2018_1 ||
                        ruleCategory == RuleCategories.SHIPRULES_2018_2)
                    {
                        sigma_f_too_low_for_special_treatment = false;
                        materialFactor = 235.0 / yieldStrengthReh;
                    }
                }
            }
            if (sigma_f_too_low_for_special_treatment)
            {
                // Yields below 235, including zero and negative values, give 1.0.
                if (yieldStrengthReh < 235.0)
                {
                    materialFactor = 1.0;
                }
                else if (yieldStrengthReh < 315.0)
                {
                    // Straight-line interpolation from 1.00 at 235 to 0.78 at 315. For example, a
                    // yield of 275 gives 1.00 - 0.22 * 40 / 80 = 0.89.
                    materialFactor = 1.00 + (0.78 - 1.00) * (yieldStrengthReh - 235.0) / (315.0 - 235.0);
                }
                else if (yieldStrengthReh < 355.0)
                {
                    // From 0.78 at 315 to 0.72 at 355. For example, 335 gives 0.78 - 0.06 * 20 /
                    // 40 = 0.75.
                    materialFactor = 0.78 + (0.72 - 0.78) * (yieldStrengthReh - 315.0) / (355.0 - 315.0);
                }
                else if (yieldStrengthReh < 390.0 && ruleCategory ==
                        RuleCategories.SHIPRULES_2018_1 && ruleVersion <= 201801)
                {
                    // Under SHIPRULES_2018_1 up to version 201801 the curve ends at 0.66 at 390,
                    // so 370 gives 0.72 - 0.06 * 15 / 35 ≈ 0.694. The next branch, used for all
                    // other cases, ends at 0.68 and gives ≈ 0.703 for the same yield.
                    materialFactor = 0.72 + (0.66 - 0.72) * (yieldStrengthReh - 355.0) / (390.0 - 355.0);
                }
                else if (yieldStrengthReh < 390.0)
                {
                    materialFactor = 0.72 + (0.68 - 0.72) * (yieldStrengthReh - 355.0) / (390.0 - 355.0);
                }
                else if (ruleCategory == RuleCategories.DNVSHIPRULES_2013 ||
                         ruleCategory == RuleCategories.DNVSHIPRULES_KVA2013 ||
                         ruleCategory == RuleCategories.SHIPRULES_1998)
                {
                    // At a yield of 390 or above, only DNVSHIPRULES_2013 can reach this branch,
                    // because the other two listed categories returned at the top of the method.
                    materialFactor = 0.68;
                }
                else if (yieldStrengthReh <= 460.0 && ruleCategory == RuleCategories.SHIPRULES_2018_1 && ruleVersion <= 201801)
                {
                    // From 0.66 at 390 to 0.62 at 460. For example, 425 gives 0.66 - 0.04 * 35 /
                    // 70 = 0.64, while the branch below gives 0.65.
                    materialFactor = 0.66 + (.62 - .66) * (yieldStrengthReh - 390) / (460 - 390);
                }
                else if (yieldStrengthReh <= 460)
                {
                    materialFactor = 0.68 + (.62 - .68) * (yieldStrengthReh - 390) / (460 - 390);
                }
                else
                {
                    // Yields above 460 are capped at 0.62.
                    materialFactor = 0.62;
                }
            }
			// The name comparison is exact and case-sensitive. It replaces whatever the yield
			// table produced.
			if (ruleCategory == RuleCategories.SHIPRULES_2018_1)
			{
                if (materialName == "VL-40A" || materialName == "VL-40F" || materialName == "VL-40FA")
				{
					materialFactor = 0.66;
				}
			}
			if (materialType == MEnumSteelType.AH36)
			{
				double reh = yieldStrengthReh;
				// The yield used is capped at 0.7 times the tensile strength when a positive
				// tensile strength is given. For example, a yield of 400 with a tensile strength
				// of 500 is capped at 350, giving 235 / 350 ≈ 0.671. A non-positive capped yield
				// leaves the earlier factor unchanged.
				if (reh > 0.7 * tensileStrengthRm && tensileStrengthRm > 0.0)
				{ 
					reh = 0.7 * tensileStrengthRm;
				}
				if (reh > 0)
				{
					materialFactor = 235.0 / reh;
				}
			}
            if (ruleCategory == RuleCategories.SHIPRULES_2018_1 && ruleVersion <= 201801)
			{
                if (materialType == MEnumSteelType.Intermediate || materialType == MEnumSteelType.Intermediate) // NK43
				{
					// The cargo temperature is clamped from below at 20, so the temperature terms
					// never lower the combined strength below its value at 20.
					if (cargoTemp < 20.0) 
					{
						cargoTemp = 20.0;
					}
					// The combined strength is taken in thousands and its reciprocal becomes the
					// factor. At 20 with a yield of 355: (3.9 * 355 + 220) / 1000 = 1.6045, so the
					// factor is about 0.623. If the combined value is zero or negative, the
					// earlier factor is kept.
					double strCombi = (3.9 + 
						(cargoTemp - 20.0) / (6.5e+2)) * yieldStrengthReh 
						- 4.15 * (cargoTemp - 20.0) 
						+ 2.20e2;

					strCombi = strCombi / 1000.0;

					if (strCombi > 0)
					{
						materialFactor = 1.0 / strCombi ;
					}
				}
			}
			if (ruleCategory == RuleCategories.SHIPRULES_2018_1 && ruleVersion <= 201801)
			{
				// Only yields strictly between 430 and 470 qualify. A cargo temperature up to 25
				// gives 0.72, and a temperature above 25 up to 90 gives 0.74. Above 90 the earlier
				// value stays, for example about 0.626 for a yield of 450 under this rule version.
				if (materialType == MEnumSteelType.CCSA_CCSB && (yieldStrengthReh > 430 && yieldStrengthReh < 470))
				{
					if (cargoTemp <= 25)
					{
						materialFactor = 0.72;
					}
					else if (cargoTemp <= 90)
					{
						materialFactor = 0.74;
					}
				}
			}

			return materialFactor;
		}

        /// <summary>
        /// Unlike MaterialFactor_k_OK, this factor grows with yield. It is 1.0 up to 235 and 1.92
        /// from 460 on, with interpolation in between: 335 lies between 315 and 355 and gives 1.28
        /// + 0.11 * 20 / 40 = 1.335.
        /// </summary>
        public static double MaterialFactor_f1_Steel_HSLC(double yieldStrengthReh)
		{
			double[] sigma_y_tab = new double[7];
			double[] f1_tab = new double[7];

			if (yieldStrengthReh <= 235.0)
			{
				return 1.0;
			}
			else if (yieldStrengthReh >= 460.0)
			{
				return 1.92;
			}
			sigma_y_tab[0] = 235.00;
			sigma_y_tab[1] = 315.00; 
			sigma_y_tab[2] = 355.00;
			sigma_y_tab[3] = 390.00;
			sigma_y_tab[4] = 460.00;
			f1_tab[0] = 1.00;
			f1_tab[1] = 1.28;
            f1_tab[2] = 1.39;
            f1_tab[3] = 1.49;
            f1_tab[4] = 1.92;

            // The arrays have seven slots, but only the first five are filled and passed to
            // Linint.
            return Linint(yieldStrengthReh, 5, sigma_y_tab, f1_tab);
		}
        private static double MaterialFactorForOldObsoleteRules(double yieldStrengthReh, RuleCategories ruleCategory)
        {
            double sigma_f;
            // A yield below 0.1, including zero or a negative value, is treated as 235. This keeps
            // the division below from using a zero yield, and such input gives a factor of 1.0.
            if (yieldStrengthReh < 0.1)
            {
                sigma_f = 235;
            }
            else
            {
                sigma_f = yieldStrengthReh;
            }
            double f1;

            double[] sigma_y_tab = new double[7];
            double[] f1_tab = new double[7];

            if (ruleCategory == RuleCategories.DNVSHIPRULES_KVA2013)
            {
                sigma_y_tab[0] = 235;
                sigma_y_tab[1] = 265;
                sigma_y_tab[2] = 315;
                sigma_y_tab[3] = 335;
                sigma_y_tab[4] = 355;
                sigma_y_tab[5] = 390;
                sigma_y_tab[6] = 460;

                f1_tab[0] = 1.00;
                f1_tab[1] = 0.93;
                f1_tab[2] = 0.78;
                f1_tab[3] = 0.74;
                f1_tab[4] = 0.72;
                f1_tab[5] = 0.68;
                f1_tab[6] = 0.62;

                // Below the first table yield the factor is the inverse ratio 235 / yield, which
                // is above 1, for example 200 gives 1.175. From the first yield on, Linint
                // interpolates, for example 300 gives 0.93 - 0.15 * 35 / 50 = 0.825.
                if (sigma_f < sigma_y_tab[0])
                {
                    f1 = sigma_y_tab[0] / sigma_f;
                }
                else
                {
                    f1 = Linint(sigma_f, 7, sigma_y_tab, f1_tab);
                }
                return f1;
            }

            if (ruleCategory == RuleCategories.SHIPRULES_1998)
            {
                sigma_y_tab[0] = 235;
                sigma_y_tab[1] = 315;
                sigma_y_tab[2] = 355;
                sigma_y_tab[3] = 390;
                sigma_y_tab[4] = 460;

                f1_tab[0] = 1.00;
                f1_tab[1] = 0.78;
                f1_tab[2] = 0.72;
                f1_tab[3] = 0.68;
                f1_tab[4] = 0.62;

                if (sigma_f < sigma_y_tab[0])
                {
                    f1 = sigma_y_tab[0] / sigma_f;
                }
                else
                {
                    f1 = Linint(sigma_f, 5, sigma_y_tab, f1_tab);
                }

                return f1;
            }

            // Categories other than the two handled above get 1.0.
            return 1.0;
        }
        /// <summary>
        /// Piecewise linear lookup over the first np points of x, which must be in ascending order.
        /// Values at or beyond either end take the end value, and np below 1 returns 0.
        /// </summary>
        private static double  Linint(double xval, int np, double[] x, double[] y) 
		{ 
			int i = 0; 
			double linintResult = 0.0;  

			if (np < 1) 
			{ 
				return linintResult; 
			} 

			if (xval <= x[0]) 
			{ 
				linintResult = y[0]; 
			} 
			else if (xval >= x[np - 1]) 
			{ 
				linintResult = y[np - 1]; 
			} 
			else 
			{ 
				// The else branch is reached only when xval is above x[0], so i ends at 1 or more
				// and x[i - 1] is always a valid index. i stops at the first point at or above
				// xval.
				while (xval > x[i] && i < np - 1) 
				{ 
					i++; 
				} 
				// If two neighbouring points share the same x, the lower y is returned instead of
				// dividing by zero.
				if (Math.Abs(x[i] - x[i - 1]) < 1.0e-10) 
				{ 
					linintResult = y[i - 1]; 
				} 
				else 
				{ 
					linintResult = y[i - 1] + (y[i] - y[i - 1]) / (x[i] - x[i - 1]) * (xval - x[i - 1]); 
				} 
			} 
			return linintResult; 
		} 

	}
	#endregion MMaterial
	#region MNode
	[System.Runtime.InteropServices.Guid("8AB4D5C6-44F3-476d-A541-2CA04534DF0F")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	public class MNode : MPoint
	{
		[System.Xml.Serialization.XmlIgnore]
		public Object UVNode {get;set;}
		public int NodeNo;
		[XmlIgnore]
		private MList<MSegment> _segments = new MList<MSegment>();
        public MNode()
		{
		}
		/// <summary>
		/// Only Y and Z are copied, so the new node starts with NodeNo 0 and no segments.
		/// </summary>
		public MNode(MPoint p)
		{
			this.Y = p.Y;
			this.Z = p.Z;
		}
		public MNode(double y, double z)
		{
			this.Y = y;
			this.Z = z;
		}
		public void Move(MPoint p)
		{
			this.Y = p.Y;
			this.Z = p.Z;
		}
		[XmlIgnore]
		public MList<MSegment> Segments
		{
			get	{return _segments;}
		}
		/// <summary>
		/// A segment that is already present is not added again, so each segment appears at most
		/// once.
		/// </summary>
		public void AddSegment(MSegment seg)
		{
			if (_segments != null)
			{
				if (!_segments.Contains(seg))
					_segments.Add(seg);
			}
		}
		/// <summary>
		/// Removes every segment that no longer has this node as its start or end node. The loop
		/// removes one segment, leaves the enumeration at once, and then rescans from the beginning
		/// through the recursive call until a full pass removes nothing.
		/// </summary>
		public void RemoveInvalidSegments()
		{
			bool flag = false;
			foreach (MSegment seg in _segments)	
			{
				if (seg.StartNode != this && seg.EndNode != this)
				{
					_segments.Remove(seg);
					flag = true;
					break;
				}
			}
			if (flag)
				RemoveInvalidSegments();
		}

		public MSegment GetLeftTurnSegment(bool ifCompCell, MSegment startSeg)
		{
			//- 1 segmentin bulundugu bir node 2 veya daha fazla segmente baglidir.
			//- Segmentler, node etrafinda yonleri ile ayni sekilde siralanmislardir.
			//		yon=> saat yonu tersinedir
			//		siralama => saat yonu tersinedir
			//- startSeg nodda baglidir.
			MEnumLevel1 level1Position = MEnumLevel1.SideShellPS;
			// The walk keeps turning clockwise from the last segment found, skipping free-end
			// segments, Weather segments, and StartBulkhead segments when ifCompCell is true. If
			// the search returns null, so does the walk.
			MSegment nextSegm = startSeg;
			do
			{
				nextSegm = this.getNearestSegment(nextSegm, MEnumRotationDirection.Clockwise, true);
				if (nextSegm == null)
				{
					return null;
				}
				level1Position = nextSegm.Level1Position;
			} while (nextSegm.IsFreeEndSegm() || 
				level1Position == MEnumLevel1.Weather ||
				level1Position == MEnumLevel1.StartBulkhead && ifCompCell);
			
			// If the walk comes back round to startSeg, no other usable segment exists and null is
			// returned.
			if (nextSegm != startSeg && level1Position != MEnumLevel1.Weather && !(level1Position == MEnumLevel1.StartBulkhead && ifCompCell))
			{
				return nextSegm;
			}
			return null;
		}
		// verilen segmentten saat yonunde veya saat yonunun tersinde yer alan en yakin segmentin aci farkini bulur
		public MSegment getNearestSegment(MSegment startSeg, MEnumRotationDirection dir, bool straightLines)
		{
			int i;
			double angMax;
			double angle;
			MSegment nearestSegment = null;

			// check parameters passed to the function and error exit if they don't fit
			if (dir != MEnumRotationDirection.Clockwise && dir != MEnumRotationDirection.CounterClockwise)
				return (null);		// invalid direction passed
			if (startSeg == null)
				return (null);		// null pointer passed
			if (startSeg.StartNode != this && startSeg.EndNode != this)
				return (null);		// invalid node passed
			
			// Clockwise keeps the largest angle, starting from 0. Counter-clockwise keeps the
			// smallest, starting from 2π. A segment is chosen only if it beats the starting bound
			// strictly, so with no other segment the result is null.
			if (dir == MEnumRotationDirection.Clockwise)
				angMax = 0.0;
			else
				angMax = MConst.TWOPI;
			
			// get angle maximum or minimum (depends on rotation direction)
			
			int k = _segments.GetItemsInContainer();
			MContainerIterator<MSegment> seg_it = _segments.InitIterator();
			for (i=0; i<k; i++)
			{
				MSegment s = seg_it.Current();
				if (s != startSeg)
				{
					// angle to the startsegment (>=0)
					angle = MUtil.uniqueAngle(MEnumAngMode.RADIANS, startSeg.GetAngleToSegment(s, straightLines));
					// Angles are measured from startSeg to each other segment here, and startSeg
					// itself is skipped.
					if (dir == MEnumRotationDirection.Clockwise && angle > angMax ||
						dir == MEnumRotationDirection.CounterClockwise && angle < angMax)
					{
						angMax = angle;
						nearestSegment = s;
					}
				}
				seg_it++;
			}
			return (nearestSegment);
		}
		public MSegment GetNextFreeEndSeg(MCrossSection crossSection, MSegment currSeg)
		{
			//- The node contains the free end ,0 and only 1, non-free-end segment except currSeg. 
			//   The error condition if The total number of the segments joining the node is 1
			//- the angle between currSeg and the free end seg is more than 180*DegRad;
			//    If the common node is on the symmetry line then the segments must be symmetric
			//    with respect to the symmetry line
			//- start point of the segment with smaller y of currSeg equals to end point of the 
			//    segment with greater y of currSeg
			//  start point of the segment with greater y of currSeg equals to end point of the 
			//    segment with smaller y of currSeg


			//control if the segment is a freeEnd-segment
			if (currSeg.IsFreeEndSegm() == false)
				return (null);          // no next segment found
			//Find the next non-free-end segment in the node segment list
			int nPare = 0;
			MSegment nextNonFreeEndSegm = null;
			
			// currSeg is a free-end segment, so it never adds to the count. The result must be the
			// only non-free-end segment at this node.
			int k = _segments.GetItemsInContainer();
			MContainerIterator<MSegment> seg_it = _segments.InitIterator();
			for (int i = 0; i < k; i++)
			{
				MSegment s = seg_it.Current();
				if (s.IsFreeEndSegm() == false)
				{
					nPare++;
					nextNonFreeEndSegm = s;
				}
				seg_it++;
			}
			if (nPare != 1)
			{
				return (null);           // no next segment found
			}
			else
			{
				//- Nesnenin ortak noktasi gemi simetri cizgisinde ise		
				//	* bagli segmentlerden hicbir tanesi, akif simetri kosullarindan veya uzamalardan 
				//    (crossSectionExtent) en az birisini ihlal etmemelidir. (P-B)
				double yStart;
				double yEnd;

				yStart = nextNonFreeEndSegm.StartNode.Y;
				yEnd = nextNonFreeEndSegm.EndNode.Y;
				// On a symmetric cross-section, a node on the centre line, with Y compared equal
				// to 0 through MUtil.compare, accepts the segment only if it also lies on the
				// centre line.
				if (crossSection.IsSymmetric && MUtil.compare(this.Y, "==", 0) && !nextNonFreeEndSegm.IsOnCL)
				{
					return (null);           // no next segment found
				}
			}
			return (nextNonFreeEndSegm);
		}
		public void getNodeCoordinates(ref double yVal, ref double zVal)
		{
			yVal = Y;
			zVal = Z;
		}
		// check whether the node is a structural node ( = 2 segments with a difference of >20deg from 180deg,
		// or 2 segments, and at least one of them has a radius of < 800)
		public bool IsStiffNode()
		{
			return IsStiffNode(20, true);
		}
		public bool IsStiffNode(double angleCriteria, bool setStiffNodeBetweenCircularStraightRadiusLessThan800)
		{
			bool stiffNode = false;
			MContainerIterator<MSegment> seg_it = this.Segments.InitIterator();
			// multiple hotspot fatigue procedures end with only one segment left :)
			if(this.Segments.GetItemsInContainer() != 2)
				stiffNode = true;
			else
			{
				MSegment seg1 = seg_it.Current();
				seg_it++;
				MSegment seg2 = seg_it.Current();
				// The angle between the two segments is converted to degrees. With the default
				// criterion of 20, any angle outside 160 to 200 makes the node stiff, for example
				// 150.
				double angle = seg1.GetAngleToSegment(seg2, false)*180/MConst.PI;
				if((angle < 180-angleCriteria) || (angle > 180+angleCriteria))
					stiffNode = true;
				else if (setStiffNodeBetweenCircularStraightRadiusLessThan800)
				{
					// A near-straight joint, such as one at 175 degrees, is still stiff when the
					// flag is set and it joins a straight segment to a circular one with a radius
					// below 800. The order of the two segments does not matter.
					if (((seg1.Form == MEnumForm.Straight) && (seg2.Form == MEnumForm.Circular) && (seg2.Radius < 800))
						|| ((seg1.Form == MEnumForm.Circular) && (seg2.Form == MEnumForm.Straight) && (seg1.Radius < 800)))
						stiffNode = true;
				}
			}
			return stiffNode;
		}
	}
	#endregion MNode
}
