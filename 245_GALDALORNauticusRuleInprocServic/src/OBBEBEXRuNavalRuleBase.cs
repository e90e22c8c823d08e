/*
 * Two static wrappers pass rule inputs to a rule client held in a static property and read the
 * results back through dynamic binding. Each wrapper sets input members on the rule object with
 * its own name, then reads output members from that object. Each returns false, with outputs left
 * at zero, when no client is set.
 */
namespace GALDALOR.Nauticus.RuleInprocService
{
    using GALDALOR.Nauticus.RuleInprocService.Clients;
    using GALDALOR.Common;
    using GALDALOR.Commons.PluginInterfaces;
    using GALDALOR.Commons.PluginContainer;
    using GALDALOR.Commons.PluginService;
    using GALDALOR.Common.MessageHandler;
    using RuleService = GALDALOR.ShipRules.RuleServiceLibrary;
	using System.Collections.Concurrent;
    using System.Runtime.CompilerServices;

    namespace RuleBase
	{
        static public partial class OBBEBEXRuNavalRuleBase
		{
			/// <summary>
			/// Sends eight inputs and the log, then returns oLambda, oSigmaKi and oNumErr; returns
			/// true whatever value oNumErr holds.
			/// </summary>
			static public bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_2_Lambda(int iMode, int iType, double iRy,
				double iIs, double iE, double iKs, double ils, double iAeff, out double oLambda,
				out double oSigmaKi, out int oNumErr, MessageLog uMessageLog)
			{
				// Out parameters must be assigned before any return, so the false path yields
				// zeros.
				oLambda = 0.0;
				oSigmaKi = 0.0;
				oNumErr = 0;

				if (null == GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient)
				{
					return false;
				}
            
				// Dynamic rule code calls
				dynamic _Iface_ = GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_2_Lambda;
                
                // Member names resolve only at run time, so a name the rule object lacks is not
                // caught at compile time.
                _Iface_.iMode   =  iMode;
                _Iface_.iType   =  iType;
                _Iface_.iRy     =  iRy;
                _Iface_.iIs     =  iIs;
                _Iface_.iE      =  iE;
                _Iface_.iks     =  iKs;
                _Iface_.ils     =  ils;
                _Iface_.iAeff   =  iAeff;
                _Iface_.uMessageLog = uMessageLog;
                // Each dynamic output is converted to its out type here, which throws if the value
                // cannot convert.
                oLambda = _Iface_.oLambda;
                oSigmaKi = _Iface_.oSigmaKi;
                oNumErr = _Iface_.oNumErr;

				return true;
            }

			/// <summary>
			/// Same pattern with only mode, type and log as inputs.
			/// </summary>
			static public bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_2_Lambda0(int iMode, int iType, out double oLambda0, 
                out double oEtaP, out int oNumErr, MessageLog uMessageLog)
			{
				oLambda0 = 0.0;
				oEtaP = 0.0;
				oNumErr = 0;

				if (null == GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient)
				{
					return false;
				}

				// Dynamic rule code calls
				dynamic _Iface_ = GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_2_Lambda0;
				
                _Iface_.iMode   =  iMode;
                _Iface_.iType   =  iType;
                _Iface_.uMessageLog = uMessageLog;
				oLambda0 = _Iface_.oLambda0;
				oEtaP = _Iface_.oEtaP;
				oNumErr = _Iface_.oNumErr;

				return true;
            }

		}
	}
}
