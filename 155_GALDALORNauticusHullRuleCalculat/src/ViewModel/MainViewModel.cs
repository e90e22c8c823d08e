using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Clients;
using log4net;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel
{
    /// <summary>
    /// The rule calculator's state for one vessel and one calculation file: the vessel's ship data (CSIS and hull model), its
    /// rule clients, the calculation dataset and the tab view models over it.
    /// </summary>
    public class MainViewModel : ViewModelBase, IMainViewModelInterface
    {
        private readonly CommandsViewModel _commandsViewModel;

        public MainViewModel(CommandsViewModel commandsViewModel, string vesselId, string fileName)
        {
            _commandsViewModel = commandsViewModel;
            VesselId = vesselId;
            FileName = fileName;
        }

        public string VesselId { get; }

        internal CommandsViewModel CommandsViewModel => _commandsViewModel;

        public string? FileName { get; set; }
        public PressCalcDS Dataset { get; private set; }
        public CsisShip Ship { get; private set; }
        public GALDALOR.Nauticus.Hull.Model.Ship ShipHM { get; private set; }
        public RuleInprocClient RuleClient { get; set; }
        public RuleInprocClient RuleClientFatigue { get; set; }
        public RuleInprocClient RuleClientPSM { get; set; }

        /// <summary>The vessel's class notation text shown in the title.</summary>
        public string ShipType => Ship?.ClassNotationInfo();

        public bool IsRV5 => Ship != null && Ship.ShipData.IsGALRETO();
        public bool IsCsrh => Ship != null && Ship.ShipData.IsCSR_H();
        public bool IsHSLC => Ship != null && Ship.ShipData.IsOBBEBEX_HSLC();
        public bool IsNotHSLC => !IsHSLC;
        public bool IsCsrhBulk => IsCsrh && Ship.ShipData.IsBulkCarrier();
        public bool IsOSVPlus => ShipHM != null && ShipHM.ApplicableRules.IsOSVPlus;

        /// <summary>Compartment OID and name, for the compartment columns.</summary>
        public List<KeyValuePair<string, string>> CsisCompList { get; } = new List<KeyValuePair<string, string>>();

        /// <summary>Compartments with their x extent, to offer those at a position.</summary>
        public List<CompInfo> CsisCompInfoList { get; } = new List<CompInfo>();

        public List<KeyValuePair<int, string>> PosLev1List { get; } = EnumList<MEnumLevel1>();
        public List<KeyValuePair<int, string>> GirderLev2List { get; } = EnumList<MEnumLevel2>();

        /// <summary>The slenderness check's member kinds, flat bar (Cw) and flange (Cf) edge kinds and web stiffener arrangements.</summary>
        public List<KeyValuePair<int, string>> StiffenerOrPSMList { get; } = new List<KeyValuePair<int, string>>
            { new KeyValuePair<int, string>(1, "Stiffener"), new KeyValuePair<int, string>(2, "PSM angle"), new KeyValuePair<int, string>(3, "PSM T") };
        public List<KeyValuePair<int, string>> FlatbarCwList { get; } = new List<KeyValuePair<int, string>>
            { new KeyValuePair<int, string>(1, "Flat bar"), new KeyValuePair<int, string>(2, "T flat flange"), new KeyValuePair<int, string>(3, "T round flange") };
        public List<KeyValuePair<int, string>> FlangeCfList { get; } = new List<KeyValuePair<int, string>>
            { new KeyValuePair<int, string>(1, "Flange"), new KeyValuePair<int, string>(2, "Curved flange") };
        public List<KeyValuePair<int, string>> WebStiffenerArrangementList { get; } = new List<KeyValuePair<int, string>>
            { new KeyValuePair<int, string>(1, "Normal to the PSM web"), new KeyValuePair<int, string>(2, "Along the PSM") };

        /// <summary>The vessel's materials by their id.</summary>
        public List<KeyValuePair<int, string>> MaterialList { get; } = new List<KeyValuePair<int, string>>();

        /// <summary>The view options stored with the calculation file (one row, made when the file has none).</summary>
        public PressCalcDS.OptionsRow Options
        {
            get
            {
                if (Dataset.Options.Count == 0)
                    Dataset.Options.AddOptionsRow(Dataset.Options.NewOptionsRow());
                return Dataset.Options[0];
            }
        }

        public ProfilesListViewModel ProfilesListViewModel { get; private set; }
        public ReqCalcPSMViewModel ReqCalcPSMViewModel { get; private set; }
        public ReqCalcLSMViewModel ReqCalcLSMViewModel { get; private set; }
        public HSLC_ReqCalcLSMViewModel HSLC_ReqCalcLSMViewModel { get; private set; }
        public TrippingBracketsVM TrippingBracketsVM { get; private set; }
        public EndBracketsVM EndBracketsVM { get; private set; }
        public AccelerationViewModel AccelerationViewModel { get; private set; }
        public SlendernessStiffAndPSMsVM SlendernessStiffAndPSMsVM { get; private set; }
        public CorrBhdFloodedViewModel CorrBhdFloodedViewModel { get; private set; }
        public CorrBhdViewModel CorrBhdViewModel { get; private set; }
        public FloodedTBHDViewModel FloodedTBHDViewModel { get; private set; }
        public GrillagePSMViewModel GrillagePSMViewModel { get; private set; }

        /// <summary>The pressure tab (CalcGeneral): the PressCalc table calculated by the vessel's rules.</summary>
        public PressCalcViewModel PressCalcViewModel { get; private set; }
        public PressCalcBase CalcBase => PressCalcViewModel?.CalcBase;
        public System.Data.DataView Calculations => PressCalcViewModel?.Calculations;
        public object CurrentCalc
        {
            get => PressCalcViewModel?.CurrentCalc;
            set => PressCalcViewModel.CurrentCalc = value;
        }
        public System.Windows.Input.ICommand CalculateCommand => PressCalcViewModel?.CalculateCommand;
        public bool DebugMode { get; set; }
        public bool IsTanker => Ship != null && Ship.ShipData.IsTanker();

        /// <summary>The compartments at a position (mm), or all of them.</summary>
        internal List<CompInfo> GetCompartments(object xposMM) => new List<CompInfo>(CsisCompInfoList.Where(item => item.IsInside(xposMM)));

        /// <summary>
        /// Opens the vessel, then reads the calculation file (a blank name gives an empty calculation) and makes the tab view
        /// models; these take the UI thread's synchronisation context, so without one (no window) they are not made.
        /// </summary>
        public void Init()
        {
            OpenShip();
            Dataset = _commandsViewModel.LoadDS(FileName);
            if (SynchronizationContext.Current != null)
                MakeTabViewModels();
        }

        public void OpenShip()
        {
            ShipHM = new GALDALOR.Nauticus.Hull.Model.Ship(VesselId);
            Ship = ShipHM.CsisShip;

            CsisCompList.Clear();
            CsisCompInfoList.Clear();
            foreach (CompAndLoadsDS.CCompartment comp in Ship.CompAndLoads.DataSet.CCompartmentTable)
            {
                CsisCompList.Add(new KeyValuePair<string, string>(comp.C_OID, comp.mName));
                CompAndLoadsDS.CBoundingBox box = comp.GetCBoundingBoxRows().FirstOrDefault();
                CsisCompInfoList.Add(new CompInfo
                {
                    OID = comp.C_OID,
                    Name = comp.mName,
                    NameAndFrame = comp.mName + " (" + CompartmentsDSF.GetCSISCompartmentFrameNoAftEnd(comp) + " - " +
                                   CompartmentsDSF.GetCSISCompartmentFrameNoFwdEnd(comp) + ")",
                    FromMM = box == null || box.IsmBBoxMinXNull() ? double.MinValue : box.mBBoxMinX,
                    ToMM = box == null || box.IsmBBoxMaxXNull() ? double.MaxValue : box.mBBoxMaxX
                });
            }

            MaterialList.Clear();
            foreach (ShipDataDS.CMaterialsRow material in Ship.ShipData.DataSet.CMaterials)
                MaterialList.Add(new KeyValuePair<int, string>(material.mId, material.IsmNameNull() ? material.mId.ToString() : material.mName));

            OpenRuleClients();
        }

        /// <summary>
        /// The rule clients of the vessel's rule category and edition; a rule base that can't be loaded leaves them unset
        /// (the calculations then report it).
        /// </summary>
        private void OpenRuleClients()
        {
            try
            {
                RuleCategories category = (RuleCategories)csisShipDataDSF.GetRuleCategory(Ship.ShipData.DataSet);
                switch (new RuleCalculationsClientProvider().GetClient(category, Ship.ShipData.RuleEdition))
                {
                    case OBBEBEXClient client:
                        RuleClient = client.PrescriptiveClient;
                        RuleClientFatigue = client.FatigueClient;
                        RuleClientPSM = client.PrescriptivePSMClient;
                        break;
                    case CSRHClient client:
                        RuleClient = RuleClientPSM = client.PrescriptiveClient;
                        RuleClientFatigue = client.FatigueClient;
                        break;
                    case OBBEBEX_HSLCClient client:
                        RuleClient = RuleClientPSM = client.PrescriptiveClient;
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("No rule client for vessel {0}: {1}", VesselId, ex.Message);
            }
        }

        private void MakeTabViewModels()
        {
            ProfilesListViewModel = new ProfilesListViewModel(this);
            PressCalcViewModel = new PressCalcViewModel(this);
            ReqCalcPSMViewModel = new ReqCalcPSMViewModel(this);
            TrippingBracketsVM = new TrippingBracketsVM(this);
            EndBracketsVM = new EndBracketsVM(this);
            AccelerationViewModel = new AccelerationViewModel(this);
            SlendernessStiffAndPSMsVM = new SlendernessStiffAndPSMsVM(this);
            CorrBhdFloodedViewModel = new CorrBhdFloodedViewModel(this);
            CorrBhdViewModel = new CorrBhdViewModel(this);
            if (!IsHSLC)
                FloodedTBHDViewModel = new FloodedTBHDViewModel(this);
            // the grillage PSM tab for a vessel whose rules and compartment loads the grillage calculation needs
            if (RV5GrillagePSM.CanOpen(Ship, out _))
                GrillagePSMViewModel = new GrillagePSMViewModel(this);
            if (IsHSLC)
                HSLC_ReqCalcLSMViewModel = new HSLC_ReqCalcLSMViewModel(this);
            else
                ReqCalcLSMViewModel = new ReqCalcLSMViewModel(this);
        }

        internal static List<KeyValuePair<int, string>> EnumList<T>() where T : Enum =>
            Enum.GetValues(typeof(T)).Cast<T>().Select(e => new KeyValuePair<int, string>(Convert.ToInt32(e), e.ToString())).ToList();

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
