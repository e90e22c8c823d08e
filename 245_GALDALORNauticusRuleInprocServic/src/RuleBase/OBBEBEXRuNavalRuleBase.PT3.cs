/*
 * Hands one hull rule calculation, identified as Pt3 Ch1 Sec5 6.3 PT3, to the rule client held in
 * the static DNVGLRUNAVTaskModelRunner.RuNavalRuleClient, and returns its results through out
 * parameters. The single method zeroes its outputs, stops if no client is present, copies every
 * input onto a dynamic rule object taken from the client, and then reads the outputs back from
 * that same object. The only shared state is the static client reference.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;

using GALDALOR.Common;


namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
	public static partial class OBBEBEXRuNavalRuleBase
	{


		#region HL Rule Runner


		/// <summary>
		/// Returns false only when no rule client is set. True means the call went through, not
		/// that the rule passed, so callers should still check oNumErr and the message log.
		/// </summary>
		public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_6_3_PT3(
				int                     iMode               ,
				Ship                    iShipHM             ,
				double                  iL                  ,
				double                  iXdL                , 
				double                  iCB                 ,
				double                  iV0                 ,
				double                  iB                  ,
				double                  iH                  ,

				// =============================================================================
				// 單一船相關資訊
				string                  iRSA                ,   // Rule-based Seakeeping Acceptance notation
				double                  iz                  ,   // distance from summer load waterline (in m)
				                                        // (for loadcase 2 and 3 tank content height respectively)
				// =============================================================================

				// =============================================================================
				// 船隻相對風浪浪向相關參數   
				int                     iFQType             ,   // flag for the calculation formula to be used
				                                        // =1 PT3 by formula (5.12)
				                                        // =2 PT3 by formula (5.13, 5.14)
				                                        // =3 PT3 is input directly

				// =============================================================================

				// =============================================================================
				// Load Cases 1 計畫吃水時船進水浪衝擊，積水高度相關計算參數
				double                  iDelta              , 		// desplacement of ship (in t)

				// =============================================================================
				// Load Cases 2, 3 儲存區內含液態物理量資訊 
				int                     iN                  ,       // formula for calculation of H3/H3/
				                                        // =1 H3 = 0.42*H (load case 2, 3) 
				                                        // =2 H3 = min( 6, 3.5*d/z(HSK) )  (load case 2, 3)
				                                        // (d=draft) and 0 if z<=hsk
				                                        // =3 H3 = min( 6, (3.24+0.85*T)*d/z(Hsk))  (load case 2, 3)
				                                        // (T=wave period = 2*PI*sqrt(zz)) and 0 if z<=Hsk
				                                        // ( 0.85*g = 8.25 )
				double                  iH3slash            , 	// hight of tank content to calculate H3
				double                  iRhoTank            , 	// tank content specific weight in t/m3           
				double                  iDeltaP             ,

				// =============================================================================
				// output
				out double              oPT3                ,
				out double              oPT3stat            ,
				out double              oPT3dyn             ,
				out double              oAz                 ,
				out double              oH3                 ,
				out int                 oNumErr             ,

				// =============================================================================
				// Logging information
				MessageLog              uMessageLog
							 		)
		{
			// All outputs are zeroed first so that an early return with false still leaves every
			// out parameter defined at 0.
			oPT3            = 0.0;
			oPT3stat        = 0.0;
			oPT3dyn         = 0.0;
			oAz             = 0.0;
			oH3             = 0.0;
			oNumErr         = 0;

			// With no client there is nothing to evaluate, so the method returns false and the
			// zeroed outputs stay as they are.
			if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
				return false;

			//
			// RuNaval.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_6_3_PT3() 
			// 參數資訊
			dynamic result                                  = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_6_3_PT3;
			// The members are bound at run time through dynamic, so a misspelled name or a wrong
			// value type is not caught at compile time and only fails when this line runs. The
			// ship model goes into a member named shipHM, which has no i prefix, unlike the other
			// inputs.
			result.iMode                                    = iMode;
			result.shipHM                                   = iShipHM;
			result.iL                                       = iL;
			result.iXdL                                     = iXdL;					
			result.iCB                                      = iCB;					
			result.iV0                                      = iV0;					
			result.iB                                       = iB;					
			result.iH                                       = iH;			
			result.iRSA                                     = iRSA;
			result.iz                                       = iz;
			result.iFQType                                  = iFQType;
			result.iDelta                                   = iDelta;				
			result.iN                                       = iN;					
			result.iH3slash                                 = iH3slash;				
			result.iRhoTank                                 = iRhoTank;				
			result.iDeltaP                                  = iDeltaP;				
			// The log object is passed along with the inputs so the rule object can write its
			// messages to the caller's log.
			result.uMessageLog                              = uMessageLog;				

			// Outputs are read from the same object only after every input above has been
			// assigned, so any new input must also be set before these reads.
			oPT3                                            = result.oPT3; 					
			oPT3stat                                        = result.oPT3stat; 				
			oPT3dyn                                         = result.oPT3dyn; 				
			oAz                                             = result.oAz;
			oH3                                             = result.oH3; 					
			// oNumErr comes from the rule object, so a nonzero count here can still come back with
			// a true return value.
			oNumErr                                         = result.oNumErr; 	

			//
			return true;
		}


		#endregion
	}

}
