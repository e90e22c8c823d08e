/*
 * Defines the numeric attribute codes for compartments (AttrComp) and brackets (AttrBracket). Each
 * enum numbers its ordinary codes from 1 and keeps a separate block from 900.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel
{
    public enum AttrComp
    {
        /// <summary>
        /// Only the first member is given a value, so each following member is one higher:
        /// IDAS_COMP_GROUP_NO is 2 and IDAS_COMP_ID at the end of the run is 63. Inserting a member
        /// anywhere in this run shifts every code after it.
        /// </summary>
        IDAS_COMP_GROUP = 1,
        IDAS_COMP_GROUP_NO,
        IDAL_COMP_CATEGORY,
        IDAS_COMP_FRAMENO_AFTEND,
        IDAS_COMP_FRAMENO_FWDEND,
        IDAB_COMP_WATER_BALLAST,
        IDAB_COMP_OIL_CARGO,
        IDAB_COMP_LIQUID_CARGO,
        IDAB_COMP_HEAVY_LIQUID_CARGO,
        IDAB_COMP_BULK_CARGO,
        IDAB_COMP_RESTRICTED_FILLING,
        IDAL_COMP_TANK_COATING,
        IDAD_COMP_TANK_COATING_HEIGHT,
        IDAD_COMP_TANK_LENGTH,
        IDAD_COMP_TANK_HEIGHT,
        IDAD_COMP_SLOASHING_LENGTH,
        IDAD_COMP_SLOASHING_BREADTH,
        IDAD_COMP_TOP_OF_AIR_PIPE,
        IDAD_COMP_OVERPRESSURE_PO,
        IDAD_COMP_TANK_TOP_X,
        IDAD_COMP_TANK_TOP_Y,
        IDAD_COMP_TANK_TOP_Z,
        IDAD_COMP_TANK_BREADTH,
        IDAD_COMP_TANK_Z,
        IDAD_COMP_DAMAGE_HEIGHT,
        IDAD_COMP_BOX_X1,
        IDAD_COMP_BOX_Y1,
        IDAD_COMP_BOX_Z1,
        IDAD_COMP_BOX_X2,
        IDAD_COMP_BOX_Y2,
        IDAD_COMP_BOX_Z2,
        IDAD_COMP_TOP_OF_HATCH,
        IDAD_COMP_VOLUME,
        IDAD_COMP_REDUCED_VOLUME,
        IDAD_COMP_DPDYN,
        IDAD_COMP_XCOG,
        IDAD_COMP_YCOG,
        IDAD_COMP_ZCOG,
        IDAD_COMP_YFS,
        IDAD_COMP_LENGTH_OF_HATCH,
        IDAD_COMP_BREADTH_OF_HATCH,
        IDAS_COMP_NPSID,
        IDAS_COMP_NPSNAME,
        IDAD_COMP_MH,
        IDAD_COMP_MHD,
        IDAB_COMP_BWE,
        IDAL_COMPCOAT_ENV_TYPE,
        IDAD_COMPCOAT_ENV_USER,
        IDAL_COMPCOAT_PROT_TYPE,
        IDAD_COMPCOAT_PROT_USER,
        IDAS_COMP_MODELID,
        IDAB_COMP_HCP,
        IDAD_COMP_LOWER_STOOL_VOLUME,
        IDAS_COMP_NAME,
        IDAL_COMP_DATAVERSION,
        IDAL_COMP_CSR_COMP_TYPE,
        IDAD_COMP_MAXPOINT_HEEL_STB_Y,
        IDAD_COMP_MAXPOINT_HEEL_STB_Z,
        IDAD_COMP_MAXPOINT_HEEL_PORT_Y,
        IDAD_COMP_MAXPOINT_HEEL_PORT_Z,
        IDAB_COMP_USE_MAXPOINT_HEEL,
        IDAD_COMP_TEST_HEIGHT,
        IDAS_COMP_ID,

        #region special AVEVA attributes
        /// <summary>
        /// The block restarts at 900, so IDAS_CIBS_FUNC_CODE is 901 and IDAS_CIBS_COMP_CODE is 902.
        /// The gap lets the run above grow up to 899 without colliding.
        /// </summary>
        IDAS_DBID = 900,
        IDAS_CIBS_FUNC_CODE,
        /// <summary>
        /// Tillaeg below follows this member without a value of its own, so it takes 903.
        /// </summary>
        IDAS_CIBS_COMP_CODE,
        #endregion

        // Names the hull model uses; no evidence for their codes: appended. Aliases join names callers use for existing members.
        Tillaeg
    }

    public enum AttrBracket
    {
        /// <summary>
        /// Numbered the same way: IDAL_BRACKET_TYPE is 1 and IDAD_BRACKET_D is 7, with the 900
        /// block repeated below.
        /// </summary>
        IDAL_BRACKET_TYPE = 1,
        IDAD_BRACKET_B1,
        IDAD_BRACKET_R1,
        IDAD_BRACKET_B2,
        IDAD_BRACKET_R2,
        IDAD_BRACKET_H,
        IDAD_BRACKET_D,
        #region special AVEVA attributes
        IDAS_DBID = 900,
        IDAS_CIBS_FUNC_CODE,
        IDAS_CIBS_COMP_CODE,
        #endregion
    }
}
