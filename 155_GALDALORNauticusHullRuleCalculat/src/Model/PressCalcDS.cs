namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    using System;
    using System.Data;
    using System.Diagnostics;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.ComponentModel.Design;


    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class PressCalcDS : DataSet
    {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class GrillagePSMRow : DataRow
        {
            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmX2Null()
            {
                this[this.tableGrillagePSM.mX2Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmXPos1Null()
            {
                return this.IsNull(this.tableGrillagePSM.mXPos1Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmXPos1Null()
            {
                this[this.tableGrillagePSM.mXPos1Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmXPos2Null()
            {
                return this.IsNull(this.tableGrillagePSM.mXPos2Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmXPos2Null()
            {
                this[this.tableGrillagePSM.mXPos2Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmY1_1Null()
            {
                return this.IsNull(this.tableGrillagePSM.mY1_1Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmY1_1Null()
            {
                this[this.tableGrillagePSM.mY1_1Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmY1_2Null()
            {
                return this.IsNull(this.tableGrillagePSM.mY1_2Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmY1_2Null()
            {
                this[this.tableGrillagePSM.mY1_2Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmY1_1_hgsNull()
            {
                return this.IsNull(this.tableGrillagePSM.mY1_1_hgsColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmY1_1_hgsNull()
            {
                this[this.tableGrillagePSM.mY1_1_hgsColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmZ1_1Null()
            {
                return this.IsNull(this.tableGrillagePSM.mZ1_1Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmZ1_1Null()
            {
                this[this.tableGrillagePSM.mZ1_1Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmZ1_2Null()
            {
                return this.IsNull(this.tableGrillagePSM.mZ1_2Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmZ1_2Null()
            {
                this[this.tableGrillagePSM.mZ1_2Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmZ1_1_hgsNull()
            {
                return this.IsNull(this.tableGrillagePSM.mZ1_1_hgsColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmZ1_1_hgsNull()
            {
                this[this.tableGrillagePSM.mZ1_1_hgsColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmY2_1Null()
            {
                return this.IsNull(this.tableGrillagePSM.mY2_1Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmY2_1Null()
            {
                this[this.tableGrillagePSM.mY2_1Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmY2_2Null()
            {
                return this.IsNull(this.tableGrillagePSM.mY2_2Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmY2_2Null()
            {
                this[this.tableGrillagePSM.mY2_2Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmY2_1_hgsNull()
            {
                return this.IsNull(this.tableGrillagePSM.mY2_1_hgsColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmY2_1_hgsNull()
            {
                this[this.tableGrillagePSM.mY2_1_hgsColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmZ2_1Null()
            {
                return this.IsNull(this.tableGrillagePSM.mZ2_1Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmZ2_1Null()
            {
                this[this.tableGrillagePSM.mZ2_1Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmZ2_2Null()
            {
                return this.IsNull(this.tableGrillagePSM.mZ2_2Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmZ2_2Null()
            {
                this[this.tableGrillagePSM.mZ2_2Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmZ2_1_hgsNull()
            {
                return this.IsNull(this.tableGrillagePSM.mZ2_1_hgsColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmZ2_1_hgsNull()
            {
                this[this.tableGrillagePSM.mZ2_1_hgsColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmComp1OIDNull()
            {
                return this.IsNull(this.tableGrillagePSM.mComp1OIDColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmComp1OIDNull()
            {
                this[this.tableGrillagePSM.mComp1OIDColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmComp2OIDNull()
            {
                return this.IsNull(this.tableGrillagePSM.mComp2OIDColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmComp2OIDNull()
            {
                this[this.tableGrillagePSM.mComp2OIDColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmComp3OIDNull()
            {
                return this.IsNull(this.tableGrillagePSM.mComp3OIDColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmComp3OIDNull()
            {
                this[this.tableGrillagePSM.mComp3OIDColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmDistributedDeckLoadNull()
            {
                return this.IsNull(this.tableGrillagePSM.mDistributedDeckLoadColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmDistributedDeckLoadNull()
            {
                this[this.tableGrillagePSM.mDistributedDeckLoadColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmConcentratedDeckLoadNull()
            {
                return this.IsNull(this.tableGrillagePSM.mConcentratedDeckLoadColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmConcentratedDeckLoadNull()
            {
                this[this.tableGrillagePSM.mConcentratedDeckLoadColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmPosConcentratedDeckLoadNull()
            {
                return this.IsNull(this.tableGrillagePSM.mPosConcentratedDeckLoadColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmPosConcentratedDeckLoadNull()
            {
                this[this.tableGrillagePSM.mPosConcentratedDeckLoadColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmLoadBreadthNull()
            {
                return this.IsNull(this.tableGrillagePSM.mLoadBreadthColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmLoadBreadthNull()
            {
                this[this.tableGrillagePSM.mLoadBreadthColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmZInnerBottom_CL1Null()
            {
                return this.IsNull(this.tableGrillagePSM.mZInnerBottom_CL1Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmZInnerBottom_CL1Null()
            {
                this[this.tableGrillagePSM.mZInnerBottom_CL1Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmZInnerBottom_CL2Null()
            {
                return this.IsNull(this.tableGrillagePSM.mZInnerBottom_CL2Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmZInnerBottom_CL2Null()
            {
                this[this.tableGrillagePSM.mZInnerBottom_CL2Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmYDeckCorner1Null()
            {
                return this.IsNull(this.tableGrillagePSM.mYDeckCorner1Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmYDeckCorner1Null()
            {
                this[this.tableGrillagePSM.mYDeckCorner1Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmYDeckCorner2Null()
            {
                return this.IsNull(this.tableGrillagePSM.mYDeckCorner2Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmYDeckCorner2Null()
            {
                this[this.tableGrillagePSM.mYDeckCorner2Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmZDeckCorner1Null()
            {
                return this.IsNull(this.tableGrillagePSM.mZDeckCorner1Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmZDeckCorner1Null()
            {
                this[this.tableGrillagePSM.mZDeckCorner1Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmZDeckCorner2Null()
            {
                return this.IsNull(this.tableGrillagePSM.mZDeckCorner2Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmZDeckCorner2Null()
            {
                this[this.tableGrillagePSM.mZDeckCorner2Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmCsCentroidY1Null()
            {
                return this.IsNull(this.tableGrillagePSM.mCsCentroidY1Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmCsCentroidY1Null()
            {
                this[this.tableGrillagePSM.mCsCentroidY1Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmCsCentroidY2Null()
            {
                return this.IsNull(this.tableGrillagePSM.mCsCentroidY2Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmCsCentroidY2Null()
            {
                this[this.tableGrillagePSM.mCsCentroidY2Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmCsCentroidZ1Null()
            {
                return this.IsNull(this.tableGrillagePSM.mCsCentroidZ1Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmCsCentroidZ1Null()
            {
                this[this.tableGrillagePSM.mCsCentroidZ1Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmCsCentroidZ2Null()
            {
                return this.IsNull(this.tableGrillagePSM.mCsCentroidZ2Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmCsCentroidZ2Null()
            {
                this[this.tableGrillagePSM.mCsCentroidZ2Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmCsIy1Null()
            {
                return this.IsNull(this.tableGrillagePSM.mCsIy1Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmCsIy1Null()
            {
                this[this.tableGrillagePSM.mCsIy1Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmCsIy2Null()
            {
                return this.IsNull(this.tableGrillagePSM.mCsIy2Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmCsIy2Null()
            {
                this[this.tableGrillagePSM.mCsIy2Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmCsIz1Null()
            {
                return this.IsNull(this.tableGrillagePSM.mCsIz1Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmCsIz1Null()
            {
                this[this.tableGrillagePSM.mCsIz1Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmCsIz2Null()
            {
                return this.IsNull(this.tableGrillagePSM.mCsIz2Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmCsIz2Null()
            {
                this[this.tableGrillagePSM.mCsIz2Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmPositionLev1Null()
            {
                return this.IsNull(this.tableGrillagePSM.mPositionLev1Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmPositionLev1Null()
            {
                this[this.tableGrillagePSM.mPositionLev1Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmSlopeNull()
            {
                return this.IsNull(this.tableGrillagePSM.mSlopeColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmSlopeNull()
            {
                this[this.tableGrillagePSM.mSlopeColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmOrientationPSMNull()
            {
                return this.IsNull(this.tableGrillagePSM.mOrientationPSMColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmOrientationPSMNull()
            {
                this[this.tableGrillagePSM.mOrientationPSMColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmOrientationStiffenersNull()
            {
                return this.IsNull(this.tableGrillagePSM.mOrientationStiffenersColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmOrientationStiffenersNull()
            {
                this[this.tableGrillagePSM.mOrientationStiffenersColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmInfoNull()
            {
                return this.IsNull(this.tableGrillagePSM.mInfoColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmInfoNull()
            {
                this[this.tableGrillagePSM.mInfoColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmBucklingPanelLengthNull()
            {
                return this.IsNull(this.tableGrillagePSM.mBucklingPanelLengthColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmBucklingPanelLengthNull()
            {
                this[this.tableGrillagePSM.mBucklingPanelLengthColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmBucklingPanelBreadthNull()
            {
                return this.IsNull(this.tableGrillagePSM.mBucklingPanelBreadthColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmBucklingPanelBreadthNull()
            {
                this[this.tableGrillagePSM.mBucklingPanelBreadthColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmCorrAddFlange_2Null()
            {
                return this.IsNull(this.tableGrillagePSM.mCorrAddFlange_2Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmCorrAddFlange_2Null()
            {
                this[this.tableGrillagePSM.mCorrAddFlange_2Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmFlongNull()
            {
                return this.IsNull(this.tableGrillagePSM.mFlongColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmFlongNull()
            {
                this[this.tableGrillagePSM.mFlongColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmDeckLoadsApplicableNull()
            {
                return this.IsNull(this.tableGrillagePSM.mDeckLoadsApplicableColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmDeckLoadsApplicableNull()
            {
                this[this.tableGrillagePSM.mDeckLoadsApplicableColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmInternalPresureApplicableNull()
            {
                return this.IsNull(this.tableGrillagePSM.mInternalPresureApplicableColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmInternalPresureApplicableNull()
            {
                this[this.tableGrillagePSM.mInternalPresureApplicableColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmLoadRefMaxDeltaPNull()
            {
                return this.IsNull(this.tableGrillagePSM.mLoadRefMaxDeltaPColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmLoadRefMaxDeltaPNull()
            {
                this[this.tableGrillagePSM.mLoadRefMaxDeltaPColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsmMaxDeltaPNull()
            {
                return this.IsNull(this.tableGrillagePSM.mMaxDeltaPColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void SetmMaxDeltaPNull()
            {
                this[this.tableGrillagePSM.mMaxDeltaPColumn] = Convert.DBNull;
            }
        }
    }
}
