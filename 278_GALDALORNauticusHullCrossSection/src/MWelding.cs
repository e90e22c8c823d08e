/*
 * Holds the input data for one weld as a scriptable object with named, rule-visible properties.
 * These include the welding type, the deposit yield stress, the throat thickness, the correction
 * factor, lengths and a coordinate, and the aft and forward leg lengths for shear and direct
 * loads. Every setter stores its value in a private field between a `__ScriptProperty(name,
 * value)` call and an `__EndScriptProperty()` call, so the inherited script hooks see each change.
 * Getters only return the stored field. No property depends on another, so they can be set in any
 * order.
 */
using System;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;

using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	/// <summary>
	/// Extends MPilotObject, which supplies the `__ScriptProperty` and `__EndScriptProperty` calls
	/// used by every setter here.
	/// </summary>
	public class MWelding : MPilotObject
	{

		//***************************** Declaration of the Class Variables **************************

		private MWeldingType _weldingType;  // Welding type according to Pt.3 Ch.2 Sec.14.1.3
		private double _reHofDeposit;       // Yield stress for weld
		private double _t_gap;              // Nominal throat thicknesses of welding connection
		private double _f;	                // Correction factors for load-carrying welds
		private double _lw;	                // Length of longitudinal weld element
		private double _s_ctr;	            // Coordinate of welding element
		private double _l_weld;             // Length of new weld element
		private double _l_leg_act_Shear_Aft;// Mirror of above
		private double _l_leg_act_Shear_Fwd;// Length of web welding to shell for shear loads
		private double _l_leg_act_Direct_Aft;// Mirror of above
		private double _l_leg_act_Direct_Fwd;// Length of web welding to shell for direct loads

		/// <summary>
		/// The int form is cast straight to MWeldingType and back, so any integer assigned is
		/// returned unchanged even if it has no named enum member.
		/// </summary>
		[RuleInterfaceVisible("WeldingType", "object", false, "WeldingType")]
		public int WeldingType
		{
			get
			{
				return (int)_weldingType;
			}
			set
			{
				// The name passed here matches the attribute name and the property name, and it
				// must keep matching when a property is renamed.
				__ScriptProperty("WeldingType", value);
				_weldingType = (MWeldingType)value;
				__EndScriptProperty();
			}
		}
		[RuleInterfaceVisible("ReHofDeposit", "object", false, "ReHofDeposit")]
		public double ReHofDeposit
		{
			get
			{
				return _reHofDeposit;
			}
			set
			{
				__ScriptProperty("ReHofDeposit", value);
				_reHofDeposit = value;
				__EndScriptProperty();
			}
		}
		[RuleInterfaceVisible("T_gap", "object", false, "T_gap")]
		public double T_gap
		{
			get
			{
				return _t_gap;
			}
			set
			{
				__ScriptProperty("T_gap", value);
				_t_gap = value;
				__EndScriptProperty();
			}
		}
		[RuleInterfaceVisible("F", "object", false, "F")]
		public double F
		{
			get
			{
				return _f;
			}
			set
			{
				__ScriptProperty("F", value);
				_f = value;
				__EndScriptProperty();
			}
		}
		[RuleInterfaceVisible("Lw", "object", false, "Lw")]
		public double Lw
		{
			get
			{
				return _lw;
			}
			set
			{
				__ScriptProperty("Lw", value);
				_lw = value;
				__EndScriptProperty();
			}
		}
		[RuleInterfaceVisible("S_ctr", "object", false, "S_ctr")]
		public double S_ctr
		{
			get
			{
				return _s_ctr;
			}
			set
			{
				__ScriptProperty("S_ctr", value);
				_s_ctr = value;
				__EndScriptProperty();
			}
		}
		[RuleInterfaceVisible("L_weld", "object", false, "L_weld")]
		public double L_weld
		{
			get
			{
				return _l_weld;
			}
			set
			{
				__ScriptProperty("L_weld", value);
				_l_weld = value;
				__EndScriptProperty();
			}
		}
		[RuleInterfaceVisible("L_leg_act_Shear_Aft", "object", false, "L_leg_act_Shear_Aft")]
		public double L_leg_act_Shear_Aft
		{
			get
			{
				return _l_leg_act_Shear_Aft;
			}
			set
			{
				__ScriptProperty("L_leg_act_Shear_Aft", value);
				_l_leg_act_Shear_Aft = value;
				__EndScriptProperty();
			}
		}

		[RuleInterfaceVisible("L_leg_act_Shear_Fwd", "object", false, "L_leg_act_Shear_Fwd")]
		public double L_leg_act_Shear_Fwd
		{
			get
			{
				return _l_leg_act_Shear_Fwd;
			}
			set
			{
				__ScriptProperty("L_leg_act_Shear_Fwd", value);
				_l_leg_act_Shear_Fwd = value;
				__EndScriptProperty();
			}
		}

		[RuleInterfaceVisible("L_leg_act_Direct_Aft", "object", false, "L_leg_act_Direct_Aft")]
		public double L_leg_act_Direct_Aft
		{
			get
			{
				return _l_leg_act_Direct_Aft;
			}
			set
			{
				__ScriptProperty("L_leg_act_Direct_Aft", value);
				_l_leg_act_Direct_Aft = value;
				__EndScriptProperty();
			}
		}
		[RuleInterfaceVisible("L_leg_act_Direct_Fwd", "object", false, "L_leg_act_Direct_Fwd")]
		public double L_leg_act_Direct_Fwd
		{
			get
			{
				return _l_leg_act_Direct_Fwd;
			}
			set
			{
				__ScriptProperty("L_leg_act_Direct_Fwd", value);
				_l_leg_act_Direct_Fwd = value;
				__EndScriptProperty();
			}
		}
#region utility function
		/// <summary>
		/// Reports only the type, ReHofDeposit and T_gap; the doubles are formatted with the
		/// current culture's default format.
		/// </summary>
		public override string ToString()
		{
			return "MWelding, Type = " + _weldingType.ToString() + " ReHdep = " + _reHofDeposit.ToString() + " T gap = " + _t_gap.ToString();
		}
#endregion
	}
}
