/*
 * Both methods pass rudder rule inputs to a dynamic rule object on the shared
 * OBBEBEXTaskModelRunner.RudderClient and read its outputs back. Each method returns false, with
 * its default outputs, when that client is null.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
 public static partial class OBBEBEXRudderRuleBase
{

public static bool OBBEBEX_Pt3_Ch14_Sec1_5_2_1( int iMode , double iTSC , double is_ , double ib , double ik , double iA , double iCr , out double ot , out int oNumErr , GALDALOR.Common.MessageLog uMessageLog )
{ 
ot = 0; 
oNumErr = 0; 

// With no client, the method returns false and ot and oNumErr keep their 0 defaults.
if ( OBBEBEXTaskModelRunner.RudderClient == null )
{
  return false;
}

dynamic rules = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_5_2_1;

rules.iMode = 1;
rules.iTSC = iTSC;
rules.is_ = is_;
rules.ib = ib;
rules.ik = ik;
rules.iA = iA;
rules.iCr = iCr;
rules.uMessageLog = uMessageLog;
  // Outputs are read only after every input property has been assigned.
  ot = rules.ot;
  oNumErr = rules.oNumErr;

return true; 
} 




public static bool OBBEBEX_Pt3_Ch14_Sec1_5_3_3_Ws( int iMode , bool iOpening , double idc , double ik , double iks , double iHE , double iHx , out double oWs , out int oNumErr , GALDALOR.Common.MessageLog uMessageLog )
{ 
// oWs defaults to 1e+99 rather than 0, so a false return leaves a very large value.
oWs = 1e+99; 
oNumErr = 0; 

if ( OBBEBEXTaskModelRunner.RudderClient == null )
{
  return false;
}

dynamic rules = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_5_3_3_Ws;

rules.iMode = iMode;
rules.iOpening = iOpening;
rules.idc = idc;
rules.ik = ik;
rules.iks = iks;
rules.iHE = iHE;
rules.iHx = iHx;
rules.uMessageLog = uMessageLog;
  // As above, oWs and oNumErr are read only after all inputs are set.
  oWs = rules.oWs;
  oNumErr = rules.oNumErr;

return true; 
} 




}
}
