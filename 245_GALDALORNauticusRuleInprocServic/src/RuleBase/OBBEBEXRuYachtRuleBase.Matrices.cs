using System;
using System.Linq;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
  public static partial class OBBEBEXRuYachtRuleBase
  {
    #region Composite Materials library option

    /// <summary>
    /// OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_3_4_Matrices
    /// </summary>
    /// <param name="iMode">[in] Specify the property of interest</param>
    /// <param name="iMatrix">[in] Name of matrix library entry to load the data from</param>
    /// <param name="iMatrixList">[in] CompositeConstituentMaterials Object where library values for the matrices data group are loaded.</param>
    /// <param name="oRhom">[out] Density of the matrix material</param>
    /// <param name="oEm">[out] Young's modulus of the matrix material in N/mm^2</param>
    /// <param name="oG12m">[out] Shear modulus of the matrix material in N/mm^2</param>
    /// <param name="oNuem">[out] Poisson's ratio of the matrix material</param>
    /// <param name="oNumErr">[out] Number of errors during method execution</param>
    /// <param name="uMessageLog">[in] MessageLog instance.</param>
    public static bool OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_3_4_Matrices(int iMode, string iMatrix, CompositeConstituentMaterials iMatrixList, out double oRhom, out double oEm, out double oG12m, out double oNuem, out int oNumErr, MessageLog uMessageLog)
    {
      // C# requires every out parameter to be assigned before any return, so all outputs start at
      // zero; a caller that gets false sees zeros and an error count of 0.
      oRhom = 0;
      oEm = 0;
      oG12m = 0;
      oNuem = 0;
      oNumErr = 0;

      if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
        return false;

      dynamic rules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_3_4_Matrices;
      // All inputs are set on the rule object before any output is read, so each output reflects
      // these inputs.
      rules.iMode = iMode;
      rules.iMatrix = iMatrix;
      rules.iMatrixList = iMatrixList;
      rules.uMessageLog = uMessageLog;
      // The dynamic binder casts at run time; an output that does not convert to double throws
      // instead of returning false.
      oRhom = (double)rules.oRhom;
      oEm = (double)rules.oEm;
      oG12m = (double)rules.oG12m;
      oNuem = (double)rules.oNuem;
      oNumErr = (int)rules.oNumErr;
      return true;
    }
    #endregion
  }
}
