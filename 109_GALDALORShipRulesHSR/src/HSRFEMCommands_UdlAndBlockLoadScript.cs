/*
 * Builds text fragments of a load script for the HSR rules. The script uses units such as m and
 * kN/m2 and calls Math.sqrt and Math.max. One class replaces the base script for the vertical
 * acceleration with an envelope formula. The other class builds the deck pressure script for two
 * groups of load cases. Each method joins the helper outputs from SeaPressureClass in a fixed
 * order, because later script lines read variables that earlier pieces define, such as T_lc, y_dk,
 * f_t and P_w. Both deck methods take their y offset and draught the same way, from
 * loadCondCommand and rlsDef.Tlc.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;
using Model = GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.ShipRules.HSR
{
	//###################################################################################################
	//###################################################################################################
	//###################################################################################################
	//##################   HSRFEMCommands_UdlAndBlockLoadScript:
	internal class HSRFEMCommands_UdlAndBlockLoadScript : CommonUdlAndBlockLoadScript
	{
		//#########################################################################
		internal HSRFEMCommands_UdlAndBlockLoadScript(
			FEMCommands_LoadConditions loadCondParent,
			CommonSeaPressureScript seaPressureClass) :
				base(loadCondParent, seaPressureClass)
		{
		}

		//#########################################################################
		protected override string GetScriptForEnvZ(HSRLoadCaseEnum loadCase)
		{
			string ret = "";
			ret += "// Vertical envelope acceleration according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 [3.3.3]:\n";
			// Dividing by 1.0 m makes the lever arm from 0.45 L a plain number. For example, with
			// L = 100 m and xToUse = 70 m the factor is 25, so a_pitch_z = 25 * a_pitch, and aft
			// of 0.45 L the factor is negative.
			ret += "a_pitch_z = a_pitch * ( xToUse - 0.45 * L) / 1.0 m;\n";
			ret += "a_roll_z = a_roll * y / 1.0 m;\n";
			// The three terms are joined as a root sum of squares, so the sign of a_pitch_z and
			// a_roll_z drops out. The pitch weight grows with length; for L = 100 m it is 0.3 +
			// 100/325, about 0.608.
			ret += "a_z_env = Math.sqrt(a_heave * a_heave + Math.pow((0.3 + L / 325.0 m) * a_pitch_z, 2) + Math.pow(1.2 * a_roll_z, 2));\n";
			ret += "a_z = a_z_env;\n";
			return ret;
		}

		//#########################################################################

	} //########  End class definition.

	//###################################################################################################
	//###################################################################################################
	//###################################################################################################
	//##################   HSR_IACSFEMCommands_DeckPressureScript:
	internal class HSR_IACSFEMCommands_DeckPressureScript : CommonDeckPressureScript
	{
		//##################################################################################################
		//##################################################################################################
		//##################################################################################################
		public HSR_IACSFEMCommands_DeckPressureScript( CommonSeaPressureScript seaPressureClass) : base(seaPressureClass)
		{
		}

		//##################################################################################################
		//##################################################################################################
		//##################################################################################################
		protected override string GetScriptForPdHsmHsaFsm(
			HSRLoadCaseEnum loadCase,
			Model.CSRHLoadScenarioEnum loadScenario,
			FEMCommands_LoadConditions loadCondCommand,
			Model.Ship shipHullModel,
			RLOAD_SCENARIO_dummy rlsDef,
			FEMCommands_HullGeometry hullGeomCmd,
			double xMinMeter,
			double xMaxMeter,
			string yToUse,
			string zToUse,
			string offShoreFactorMultiply)
		{
			double xForeUtilXmlProps = 0.0, xFwdPPXmlProps = 0.0, xPernPosteriorXmlProps = 0.0;
			// GetXMLTransformation fills the three locals through ref. Only the first value is
			// used below, and it enters the helper calls with its sign reversed.
			loadCondCommand.GetXMLTransformation(ref xForeUtilXmlProps, ref xFwdPPXmlProps, ref xPernPosteriorXmlProps);
			double yUtilXmlProps = -xForeUtilXmlProps;

			RLOAD_SCENARIO_dummy rls = rlsDef;
			// The draught for this load scenario comes from rlsDef, not from the hull model.
			// ToriginalZero below keeps the hull model draught so that GetScriptForFt can compare
			// the two.
			double TlcGivenRLOAD = rls.Tlc;

			//#####################################
			double ToriginalZero = shipHullModel.MainDimensions.T;
			double L = shipHullModel.MainDimensions.L;
			double B = System.Math.Max(L, 110.0);
			double Cb = shipHullModel.MainDimensions.Cb;
			int RuleEdition = shipHullModel.ApplicableRules.RuleEdition;
			RestrictedServiceTypes ServiceCode = shipHullModel.ApplicableRules.ServiceCode;
			bool IsOBBEBEX_Offshore = shipHullModel.ApplicableRules.IsOBBEBEX_Offshore;
			//#####################################

			//############################################################
			string ret = ""; //This is the local return variable, which will be returned at the end of this function.

			ret += CommonSeaPressureScript.GetBxFunction(shipHullModel, hullGeomCmd, TlcGivenRLOAD, xMinMeter, xMaxMeter, yUtilXmlProps);

			ret += SeaPressureClass.GetScriptForFxL(L);
			double f_t_givenRLS;
			// f_t_givenRLS is returned through out as well as being written into the script,
			// because GetScriptForHsmHsaFsmPw needs the number on the C# side.
			ret += SeaPressureClass.GetScriptForFt(TlcGivenRLOAD, ToriginalZero, out f_t_givenRLS);
			// The invariant culture keeps a dot as the decimal separator in the script whatever
			// the machine locale is. The format "0.0###" writes 8.5 as "8.5" and 12.34567 as
			// "12.3457".
			ret += "T_lc = " + TlcGivenRLOAD.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";

			ret += SeaPressureClass.GetYDeckFunction(shipHullModel, hullGeomCmd, xMinMeter, xMaxMeter, yUtilXmlProps);
			ret += SeaPressureClass.GetZDeckFunction(shipHullModel, hullGeomCmd, xMinMeter, xMaxMeter, yUtilXmlProps);
			ret += CommonSeaPressureScript.GetBxFunction(shipHullModel, hullGeomCmd, TlcGivenRLOAD, xMinMeter, xMaxMeter, yUtilXmlProps); //We repeat this from above, since we want z_dk calculated based on yUtilXmlProps.
			ret += SeaPressureClass.GetScriptForFyB(yToUse);
			ret += SeaPressureClass.GetScriptForFz(zToUse);

			// The script built so far is passed in and then replaced by the returned string.
			// Anything added to ret before this call survives only if the helper keeps it.
			ret = SeaPressureClass.GetScriptForHsmHsaFsmPw(shipHullModel, loadCase, loadScenario, L, B, Cb, f_t_givenRLS, RuleEdition, false, ServiceCode, IsOBBEBEX_Offshore, yToUse, zToUse, offShoreFactorMultiply, ret);

			ret += "chi = 1.0;\n";
			ret += "P_D_min = 0.0 kN/m2;\n";
			// With chi = 1 and P_D_min = 0, the result is P_w with negative values cut to zero.
			ret += "P_D = Math.max( chi * P_D_min, P_w);\n";

			//########
			return ret;
		}

		//##################################################################################################
		//##################################################################################################
		//##################################################################################################
		protected override string GetScriptForPdBsrBspOstOsa(
			HSRLoadCaseEnum loadCase,
			Model.CSRHLoadScenarioEnum loadScenario,
			FEMCommands_LoadConditions loadCondCommand,
			Model.Ship shipHullModel,
			RLOAD_SCENARIO_dummy rlsDef,
			FEMCommands_HullGeometry hullGeomCmd,
			double xMinMeter,
			double xMaxMeter,
			string offShoreFactorMultiply)
		{
			double xForeUtilXmlProps = 0.0, xFwdPPXmlProps = 0.0, xPernPosteriorXmlProps = 0.0;
			loadCondCommand.GetXMLTransformation(ref xForeUtilXmlProps, ref xFwdPPXmlProps, ref xPernPosteriorXmlProps);
			double yUtilXmlProps = -xForeUtilXmlProps;

			RLOAD_SCENARIO_dummy rls = rlsDef;
			double TlcGivenRLOAD = rls.Tlc;

			//#####################################
			double ToriginalZero = shipHullModel.MainDimensions.T;
			double L = shipHullModel.MainDimensions.L;
			// This method writes the hull model breadth straight into the script as B.
			double B = shipHullModel.MainDimensions.B;
			//#####################################

			//############################################################
			string ret = ""; //This is the local return variable, which will be returned at the end of this function.

			ret += "// Moulded breadth of ship according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 2 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 2:\n";
			ret += "B = " + B.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
			ret += CommonSeaPressureScript.GetBxFunction(shipHullModel, hullGeomCmd, TlcGivenRLOAD, xMinMeter, xMaxMeter, yUtilXmlProps);

			ret += SeaPressureClass.GetScriptForFxL(L);
			ret += "// Draught amidships for the considered loading condition according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 Symbols and CSR Bc&Ot Pt.1 Ch.4 Sec.3 Symbols:\n";
			ret += "T_lc = " + TlcGivenRLOAD.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
			double f_t_givenRLS;
			// Here T_lc is written before the f_t script, while the other deck method writes it
			// after.
			ret += SeaPressureClass.GetScriptForFt(TlcGivenRLOAD, ToriginalZero, out f_t_givenRLS);

			ret += SeaPressureClass.GetYDeckFunction(shipHullModel, hullGeomCmd, xMinMeter, xMaxMeter, yUtilXmlProps);
			ret += SeaPressureClass.GetZDeckFunction(shipHullModel, hullGeomCmd, xMinMeter, xMaxMeter, yUtilXmlProps);

			//####################
			ret += "// PORT SIDE:  Calculating sea pressure at port side deck corner:\n";
			// The next line copies P_w, so the generated piece must leave P_w defined for the port
			// corner, where y_dk is still the port value.
			ret += GetScriptForPwBsrBspOstOsaAtGivenDeckCorner(loadCase, loadScenario, loadCondCommand, shipHullModel, rlsDef, f_t_givenRLS, offShoreFactorMultiply);
			ret += "P_WD_pt = P_w;\n";

			//####################
			ret += "// STARBOARD SIDE:  Calculating sea pressure at starboard side deck corner:\n";
			// Reversing the sign of y_dk moves the same corner calculation to the starboard side.
			// Reversing it again after the copy restores the port value, which the interpolation
			// below relies on.
			ret += "y_dk = -y_dk;\n";
			ret += GetScriptForPwBsrBspOstOsaAtGivenDeckCorner(loadCase, loadScenario, loadCondCommand, shipHullModel, rlsDef, f_t_givenRLS, offShoreFactorMultiply);
			ret += "P_WD_stb = P_w;\n";
			ret += "y_dk = -y_dk;\n";

			//####################
			ret += "// Calculating green sea pressure on deck at given y and z coordinate:\n";
			// This is a straight line in y through P_WD_pt at y = y_dk and P_WD_stb at y = -y_dk.
			// For example, with pt = 20, stb = 10 and y = 0 it gives 15. It divides by y_dk, so a
			// zero y_dk gives no finite value.
			ret += "P_WD_int = (P_WD_pt - P_WD_stb) * y / (2.0 * y_dk) + (P_WD_pt + P_WD_stb) / 2.0;\n";
			// Any negative pressure from the interpolation is set to zero kN/m2.
			ret += "P_D = Math.max( 0.0 kN/m2, P_WD_int);\n";

			//########
			return ret;
		}
	}
}
