using System;
using System.Data;
using System.Diagnostics;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model {
public partial class PressCalcDS : System.Data.DataSet
{
	public partial class ReqCalcLSMRow : System.Data.DataRow
	{
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmIceSupportFixityNull()
		{
			this[this.tableReqCalcLSM.mIceSupportFixityColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmIceBoundCondM0Null()
		{
			return this.IsNull(this.tableReqCalcLSM.mIceBoundCondM0Column);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmIceBoundCondM0Null()
		{
			this[this.tableReqCalcLSM.mIceBoundCondM0Column] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmIceBoundCondM1Null()
		{
			return this.IsNull(this.tableReqCalcLSM.mIceBoundCondM1Column);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmIceBoundCondM1Null()
		{
			this[this.tableReqCalcLSM.mIceBoundCondM1Column] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmPdl_sNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mPdl_sColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmPdl_sNull()
		{
			this[this.tableReqCalcLSM.mPdl_sColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmBetaHorAngNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mBetaHorAngColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmBetaHorAngNull()
		{
			this[this.tableReqCalcLSM.mBetaHorAngColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmWaterlineAngNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mWaterlineAngColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmWaterlineAngNull()
		{
			this[this.tableReqCalcLSM.mWaterlineAngColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmFlareAngNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mFlareAngColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmFlareAngNull()
		{
			this[this.tableReqCalcLSM.mFlareAngColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmZHighestDeckNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mZHighestDeckColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmZHighestDeckNull()
		{
			this[this.tableReqCalcLSM.mZHighestDeckColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmIsBowDoorNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mIsBowDoorColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmIsBowDoorNull()
		{
			this[this.tableReqCalcLSM.mIsBowDoorColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmBowDoorTypeNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mBowDoorTypeColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmBowDoorTypeNull()
		{
			this[this.tableReqCalcLSM.mBowDoorTypeColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmDeadriseNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mDeadriseColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmDeadriseNull()
		{
			this[this.tableReqCalcLSM.mDeadriseColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmExtent_eNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mExtent_eColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmExtent_eNull()
		{
			this[this.tableReqCalcLSM.mExtent_eColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmAlphaTierNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mAlphaTierColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmAlphaTierNull()
		{
			this[this.tableReqCalcLSM.mAlphaTierColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmSlosh_BreadthStringerGirderNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mSlosh_BreadthStringerGirderColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmSlosh_BreadthStringerGirderNull()
		{
			this[this.tableReqCalcLSM.mSlosh_BreadthStringerGirderColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmYDeckCornerNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mYDeckCornerColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmYDeckCornerNull()
		{
			this[this.tableReqCalcLSM.mYDeckCornerColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmZDeckCornerNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mZDeckCornerColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmZDeckCornerNull()
		{
			this[this.tableReqCalcLSM.mZDeckCornerColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmInfoNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mInfoColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmInfoNull()
		{
			this[this.tableReqCalcLSM.mInfoColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmZreq_netNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mZreq_netColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmZreq_netNull()
		{
			this[this.tableReqCalcLSM.mZreq_netColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmZact_netNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mZact_netColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmZact_netNull()
		{
			this[this.tableReqCalcLSM.mZact_netColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmAreqNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mAreqColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmAreqNull()
		{
			this[this.tableReqCalcLSM.mAreqColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmAactNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mAactColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmAactNull()
		{
			this[this.tableReqCalcLSM.mAactColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmIreqNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mIreqColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmIreqNull()
		{
			this[this.tableReqCalcLSM.mIreqColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmIactNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mIactColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmIactNull()
		{
			this[this.tableReqCalcLSM.mIactColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismtw_req_netNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mtw_req_netColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmtw_req_netNull()
		{
			this[this.tableReqCalcLSM.mtw_req_netColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismtw_act_netNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mtw_act_netColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmtw_act_netNull()
		{
			this[this.tableReqCalcLSM.mtw_act_netColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismtw_yieldNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mtw_yieldColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmtw_yieldNull()
		{
			this[this.tableReqCalcLSM.mtw_yieldColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismtw_minNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mtw_minColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmtw_minNull()
		{
			this[this.tableReqCalcLSM.mtw_minColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismtw_slendNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mtw_slendColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmtw_slendNull()
		{
			this[this.tableReqCalcLSM.mtw_slendColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismn_buclNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mn_buclColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmn_buclNull()
		{
			this[this.tableReqCalcLSM.mn_buclColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismn_bucl_actNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mn_bucl_actColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmn_bucl_actNull()
		{
			this[this.tableReqCalcLSM.mn_bucl_actColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismtf_slendNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mtf_slendColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmtf_slendNull()
		{
			this[this.tableReqCalcLSM.mtf_slendColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismtf_slend_actNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mtf_slend_actColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmtf_slend_actNull()
		{
			this[this.tableReqCalcLSM.mtf_slend_actColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismbf_slendNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mbf_slendColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmbf_slendNull()
		{
			this[this.tableReqCalcLSM.mbf_slendColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismbf_slend_actNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mbf_slend_actColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmbf_slend_actNull()
		{
			this[this.tableReqCalcLSM.mbf_slend_actColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmIst_slendNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mIst_slendColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmIst_slendNull()
		{
			this[this.tableReqCalcLSM.mIst_slendColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmIst_slend_actNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mIst_slend_actColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmIst_slend_actNull()
		{
			this[this.tableReqCalcLSM.mIst_slend_actColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismt_req_netNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mt_req_netColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmt_req_netNull()
		{
			this[this.tableReqCalcLSM.mt_req_netColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismt_act_netNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mt_act_netColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmt_act_netNull()
		{
			this[this.tableReqCalcLSM.mt_act_netColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismt_yieldNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mt_yieldColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmt_yieldNull()
		{
			this[this.tableReqCalcLSM.mt_yieldColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismt_bucklNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mt_bucklColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmt_bucklNull()
		{
			this[this.tableReqCalcLSM.mt_bucklColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismt_slendNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mt_slendColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmt_slendNull()
		{
			this[this.tableReqCalcLSM.mt_slendColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool Ismt_minNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mt_minColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void Setmt_minNull()
		{
			this[this.tableReqCalcLSM.mt_minColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmGovCaseNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mGovCaseColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmGovCaseNull()
		{
			this[this.tableReqCalcLSM.mGovCaseColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmGovCaseStiffNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mGovCaseStiffColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmGovCaseStiffNull()
		{
			this[this.tableReqCalcLSM.mGovCaseStiffColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmResPltDesPrNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mResPltDesPrColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmResPltDesPrNull()
		{
			this[this.tableReqCalcLSM.mResPltDesPrColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmResPltDesMaxPNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mResPltDesMaxPColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmResPltDesMaxPNull()
		{
			this[this.tableReqCalcLSM.mResPltDesMaxPColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmResPltAcptCrNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mResPltAcptCrColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmResPltAcptCrNull()
		{
			this[this.tableReqCalcLSM.mResPltAcptCrColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmResPltTYieldGrNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mResPltTYieldGrColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmResPltTYieldGrNull()
		{
			this[this.tableReqCalcLSM.mResPltTYieldGrColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmResPltTMinGrNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mResPltTMinGrColumn);
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public void SetmResPltTMinGrNull()
		{
			this[this.tableReqCalcLSM.mResPltTMinGrColumn] = System.Convert.DBNull;
		}
		
		[DebuggerNonUserCode()]
		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
		public bool IsmResStfDesPNull()
		{
			return this.IsNull(this.tableReqCalcLSM.mResStfDesPColumn);
		}
	}
}
}
#pragma warning restore 1591
