using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    partial class FEMLoadCondAndCompLoadsCtrl
    {
        // The FEA columns: the Create...Columns methods make each one the first time they lay out the grids.
        private DataGridViewTextBoxColumn colMidHold;
        private DataGridViewComboBoxColumn colConditionFatigue;
        private DataGridViewComboBoxColumn colLoadScenario;
        private DataGridViewComboBoxColumn colLoadCase;
        private DataGridViewComboBoxColumn colHogSag;
        private DataGridViewTextBoxColumn colLoadingConditionLC;
        private DataGridViewTextBoxColumn colDraughtFEA;
        private DataGridViewTextBoxColumn colDisplFEA;
        private DataGridViewTextBoxColumn colWPAFEA;
        private DataGridViewTextBoxColumn colGMFEA;
        private DataGridViewTextBoxColumn colKrFEA;
        private DataGridViewTextBoxColumn colHeelAngle;
        private DataGridViewTextBoxColumn colCollisionLongitudinalAcceleration;
        private DataGridViewSWBMColumn colStillWaterVerticalMomentButton;
        private DataGridViewTextBoxColumn colFactorSwvBm;
        private DataGridViewTextBoxColumn colFactorWvBm;
        private DataGridViewComboBoxColumn colBMCorrection;
        private DataGridViewComboBoxColumn colTargetCalcPosVBM;
        private DataGridViewTargetColumn colTargetVbmStr;
        private DataGridViewFrameNoColumn colPosAftTargetBhd;
        private DataGridViewFrameNoColumn colPosFwdTargetBhd;
        private DataGridViewComboBoxColumn colSFCorrection;
        private DataGridViewComboBoxColumn colTargetSFBulkhead;
        private DataGridViewTextBoxColumn colFactorSwvSf;
        private DataGridViewTextBoxColumn colTargetVSFAftPos;
        private DataGridViewTextBoxColumn colTargetVSFAftNeg;
        private DataGridViewTextBoxColumn colTargetVSFFwdPos;
        private DataGridViewTextBoxColumn colTargetVSFFwdNeg;
        private DataGridViewTextBoxColumn colSFCorrectionAft;
        private DataGridViewTextBoxColumn colSFCorrectionFwd;
        private DataGridViewComboBoxColumn colHBMCorrection;
        private DataGridViewComboBoxColumn colTargetCalcPosHBM;
        private DataGridViewTargetColumn colTargetHbmStr;
        private DataGridViewComboBoxColumn colTMCorrection;
        private DataGridViewComboBoxColumn colTargetCalcPosTM;
        private DataGridViewFrameNoColumn colTargetAppPosTM;
        private DataGridViewTargetColumn colTargetTmStr;
        private DataGridViewTextBoxColumn colCompartmentType;
        private DataGridViewTextBoxColumn colDensityFactor;
        private DataGridViewTextBoxColumn colPressureValveSettingFEA;
        private DataGridViewComboBoxColumn colAdditionalLoadType;
        private DataGridViewLinkColumn colCLTemperatureLink;
        private DataGridViewComboBoxColumn colContainerBay;
        private DataGridViewLinkColumn colContainersInBay;
        // The base editor's columns that the FEA editor reads, taken from its grids by name.
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colCompartment;
        private DataGridViewTextBoxColumn colDensity;
        private DataGridViewTextBoxColumn colFillingHeight;
        private DataGridViewTextBoxColumn colBulkCargoMass;
        private DataGridViewTextBoxColumn colAngleOfRepose;
        private DataGridViewTextBoxColumn colPressureValveEnabled;
        private DataGridViewTextBoxColumn colDLUDL;
        private DataGridViewTextBoxColumn colDLDeckHeight;
        private DataGridViewCheckBoxColumnEx colDLUseEnvelopeAcc;
        private DataGridViewTextBoxColumn colPLMass;
        private DataGridViewFrameNoColumn colPLXcog;
        private DataGridViewTextBoxColumn colPLYcog;
        private DataGridViewTextBoxColumn colPLZcog;
        private DataGridViewTextBoxColumn colCraneBoom;
        private DataGridViewTextBoxColumn colCraneAngl;
        private DataGridViewTextBoxColumn colCraneFswl;
        private DataGridViewFrameNoColumn colCranePosX;
        private DataGridViewTextBoxColumn colCranePosY;
        private DataGridViewTextBoxColumn colCranePosZ;
        // The target vertical shear forces at the mid-hold's aft and forward ends (kN), shown and hidden with the shear force columns.
        private DataGridViewTextBoxColumn colTargetVSFaft;
        private DataGridViewTextBoxColumn colTargetVSFfwd;

        public FEMLoadCondAndCompLoadsCtrl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.colName = (DataGridViewTextBoxColumn)this.dataGridViewLoadingConditions.Columns["colName"];
            this.colCompartment = (DataGridViewTextBoxColumn)this.dataGridViewCompartmentLoads.Columns["colCompartment"];
            this.colDensity = (DataGridViewTextBoxColumn)this.dataGridViewCompartmentLoads.Columns["colDensity"];
            this.colFillingHeight = (DataGridViewTextBoxColumn)this.dataGridViewCompartmentLoads.Columns["colFillingHeight"];
            this.colBulkCargoMass = (DataGridViewTextBoxColumn)this.dataGridViewCompartmentLoads.Columns["colBulkCargoMass"];
            this.colAngleOfRepose = (DataGridViewTextBoxColumn)this.dataGridViewCompartmentLoads.Columns["colAngleOfRepose"];
            this.colPressureValveEnabled = (DataGridViewTextBoxColumn)this.dataGridViewCompartmentLoads.Columns["colPressureValveEnabled"];
            this.colDLUDL = (DataGridViewTextBoxColumn)this.dataGridViewDeckLoads.Columns["colDLUDL"];
            this.colDLDeckHeight = (DataGridViewTextBoxColumn)this.dataGridViewDeckLoads.Columns["colDLDeckHeight"];
            this.colDLUseEnvelopeAcc = (DataGridViewCheckBoxColumnEx)this.dataGridViewDeckLoads.Columns["colDLUseEnvelopeAcc"];
            this.colPLMass = (DataGridViewTextBoxColumn)this.dataGridViewPointLoads.Columns["colPLMass"];
            this.colPLXcog = (DataGridViewFrameNoColumn)this.dataGridViewPointLoads.Columns["colPLXcog"];
            this.colPLYcog = (DataGridViewTextBoxColumn)this.dataGridViewPointLoads.Columns["colPLYcog"];
            this.colPLZcog = (DataGridViewTextBoxColumn)this.dataGridViewPointLoads.Columns["colPLZcog"];
            this.colCraneBoom = (DataGridViewTextBoxColumn)this.dataGridViewCraneLoads.Columns["colCraneBoom"];
            this.colCraneAngl = (DataGridViewTextBoxColumn)this.dataGridViewCraneLoads.Columns["colCraneAngl"];
            this.colCraneFswl = (DataGridViewTextBoxColumn)this.dataGridViewCraneLoads.Columns["colCraneFswl"];
            this.colCranePosX = (DataGridViewFrameNoColumn)this.dataGridViewCraneLoads.Columns["colCranePosX"];
            this.colCranePosY = (DataGridViewTextBoxColumn)this.dataGridViewCraneLoads.Columns["colCranePosY"];
            this.colCranePosZ = (DataGridViewTextBoxColumn)this.dataGridViewCraneLoads.Columns["colCranePosZ"];
            this.colTargetVSFaft = new DataGridViewTextBoxColumn();
            SetDataGridViewTextBoxColumnProperties(this.colTargetVSFaft, "colTargetVSFaft", "Target VSF\naft (kN)", "Target vertical shear force at the aft end of the mid-hold", "", 70);
            this.colTargetVSFfwd = new DataGridViewTextBoxColumn();
            SetDataGridViewTextBoxColumnProperties(this.colTargetVSFfwd, "colTargetVSFfwd", "Target VSF\nfwd (kN)", "Target vertical shear force at the forward end of the mid-hold", "", 70);
            this.dataGridViewLoadingConditions.Columns.AddRange(new DataGridViewColumn[] { this.colTargetVSFaft, this.colTargetVSFfwd });
        }
    }
}
