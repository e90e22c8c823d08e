using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Globalization;
using EBracketType = GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.EBracketType;
using EHeelType = GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.EHeelType;
using ESuppStiffener = GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.ESuppStiffener;
using EWeldedTo = GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.EWeldedTo;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Capacity data for a curved shell panel, exposed both as public properties and through the
    /// explicit IRpShell members. Both views read and write the same fields, so a value set through
    /// either one is seen by the other.
    /// </summary>
    public class MCurvedCapacityModel : MCapacityModel, GALDALOR.ShipRules.MELVENIX.IRpShell
    {
        private double _EModule;
        private double _length;
        private double _uc_sigma11;
        private double _uc_tau12;
        private double _bf;
        private double _fys;
        private double _hw;
        private int _loadcase;
        private double _ny;
        private double _r;
        private double _s;
        private int _stiffenerType;
        private double _tf;
        private double _tw;
        private int _bucklingMode;
        private double _sigma11;
        private double _tau12;
        private double _ucUsageFactor;

        public double E
        {
          get
          {
            return this._EModule;
          }
          set
          {
            this._EModule = value;
          }
        }

        public double L
        {
          get
          {
            return this._length;
          }
          set
          {
            this._length = value;
          }
        }

        public double UC_Sigma11
        {
          get
          {
            return this._uc_sigma11;
          }
          set
          {
            this._uc_sigma11 = value;
          }
        }

        public double UC_Tau12
        {
          get
          {
            return this._uc_tau12;
          }
          set
          {
            this._uc_tau12 = value;
          }
        }

        public double bf
        {
          get
          {
            return this._bf;
          }
          set
          {
            this._bf = value;
          }
        }

        public double fys
        {
          get
          {
            return this._fys;
          }
          set
          {
            this._fys = value;
          }
        }

        public double hw
        {
          get
          {
            return this._hw;
          }
          set
          {
            this._hw = value;
          }
        }

        public int loadCase
        {
          get
          {
            return this._loadcase;
          }
          set
          {
            this._loadcase = value;
          }
        }

        public double ny
        {
          get
          {
            return this._ny;
          }
          set
          {
            this._ny = value;
          }
        }

        public double r
        {
          get
          {
            return this._r;
          }
          set
          {
            this._r = value;
          }
        }

        public double s
        {
          get
          {
            return this._s;
          }
          set
          {
            this._s = value;
          }
        }

        public int stiffenerType
        {
          get
          {
            return this._stiffenerType;
          }
          set
          {
            this._stiffenerType = value;
          }
        }

        public double tf
        {
          get
          {
            return this._tf;
          }
          set
          {
            this._tf = value;
          }
        }

        public double tw
        {
          get
          {
            return this._tw;
          }
          set
          {
            this._tw = value;
          }
        }

        public int bucklingMode
        {
          get
          {
            return this._bucklingMode;
          }
          set
          {
            this._bucklingMode = value;
          }
        }

        public double Sigma11
        {
          get
          {
            return this._sigma11;
          }
          set
          {
            this._sigma11 = value;
          }
        }

        public double Tau12
        {
          get
          {
            return this._tau12;
          }
          set
          {
            this._tau12 = value;
          }
        }

        public double UCUsageFactor
        {
          get
          {
            return this._ucUsageFactor;
          }
          set
          {
            this._ucUsageFactor = value;
          }
        }

        /// <summary>
        /// Copies the base identity and position through InitializeCapacityModel, then copies the
        /// stored fields. fy, t and the start and end coordinates are not copied, because they are
        /// always derived from the panel and geometry set up by that initialisation.
        /// </summary>
        public MCurvedCapacityModel GetCurvedCapacityModelCopy()
        {
          MCurvedCapacityModel curvedCapacityModel = new MCurvedCapacityModel();
          // The copy is created without a panel; it takes this.Panel and the same IDs here, so it
          // refers to the same panel and does not own a separate one.
          curvedCapacityModel.InitializeCapacityModel(this.RowID, this.Panel, this.ID, this.PanelID, this.XPosition, this.ElementType, this.CurveDistance, this.getEndCurveDistance());
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).E = this._EModule;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).L = this._length;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).UC_Sigma11 = this._uc_sigma11;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).UC_Tau12 = this._uc_tau12;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).bf = this._bf;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).fys = this._fys;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).hw = this._hw;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).loadCase = this._loadcase;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).ny = this._ny;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).r = this._r;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).s = this._s;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).stiffenerType = this._stiffenerType;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).tf = this._tf;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).tw = this._tw;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).bucklingMode = this._bucklingMode;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).Sigma11 = this._sigma11;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).Tau12 = this._tau12;
          ((GALDALOR.ShipRules.MELVENIX.IRpShell) curvedCapacityModel).UCUsageFactor = this._ucUsageFactor;
          return curvedCapacityModel;
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.E
        {
          get
          {
            return this._EModule;
          }
          set
          {
            this._EModule = value;
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.L
        {
          get
          {
            return this._length;
          }
          set
          {
            this._length = value;
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.UC_Sigma11
        {
          get
          {
            return this._uc_sigma11;
          }
          set
          {
            this._uc_sigma11 = value;
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.UC_Tau12
        {
          get
          {
            return this._uc_tau12;
          }
          set
          {
            this._uc_tau12 = value;
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.bf
        {
          get
          {
            return this._bf;
          }
          set
          {
            this._bf = value;
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.fy
        {
          get
          {
            // Inside the class, this.fy resolves to the public property, not to this explicit
            // member, so this getter does not call itself.
            return this.fy;
          }
          set
          {
          }
        }

        /// <summary>
        /// fy is always recomputed from the panel average, so every read repeats the averaging. The
        /// setter is empty, so assigned values are discarded.
        /// </summary>
        public double fy
        {
          get
          {
            double averageYield = 0.0;
            double averageThickness = 0.0;
            // Only the average yield is returned; the average thickness computed alongside it is
            // dropped.
            CalculateAverageYieldAndThickness(out averageThickness, out averageYield);
            return averageYield;
          }
          set
          {
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.fys
        {
          get
          {
            return this._fys;
          }
          set
          {
            this._fys = value;
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.hw
        {
          get
          {
            return this._hw;
          }
          set
          {
            this._hw = value;
          }
        }

        int GALDALOR.ShipRules.MELVENIX.IRpShell.loadCase
        {
          get
          {
            return this._loadcase;
          }
          set
          {
            this._loadcase = value;
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.ny
        {
          get
          {
            return this._ny;
          }
          set
          {
            this._ny = value;
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.r
        {
          get
          {
            return this._r;
          }
          set
          {
            this._r = value;
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.s
        {
          get
          {
            return this._s;
          }
          set
          {
            this._s = value;
          }
        }

        int GALDALOR.ShipRules.MELVENIX.IRpShell.stiffenerType
        {
          get
          {
            return this._stiffenerType;
          }
          set
          {
            this._stiffenerType = value;
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.t
        {
          get
          {
            // This resolves to the public t property, which returns the average thickness. Writes
            // through the interface are ignored.
            return this.t;
          }
          set
          {
          }
        }

        /// <summary>
        /// t+n  Plate thickness in mm (RuleBase)
        /// </summary>
        public double t
        {
          get
          {
            double averageYield = 0.0;
            double averageThickness = 0.0;
            // Only the average thickness is returned; the average yield computed alongside it is
            // dropped.
            CalculateAverageYieldAndThickness(out averageThickness, out averageYield);
            return averageThickness;
          }
          set
          {
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.tf
        {
          get
          {
            return this._tf;
          }
          set
          {
            this._tf = value;
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.tw
        {
          get
          {
            return this._tw;
          }
          set
          {
            this._tw = value;
          }
        }

        int GALDALOR.ShipRules.MELVENIX.IRpShell.bucklingMode
        {
          get
          {
            return this._bucklingMode;
          }
          set
          {
            this._bucklingMode = value;
          }
        }

        int GALDALOR.ShipRules.MELVENIX.IRpShell.ID
        {
          get
          {
            return this.ID;
          }
          set
          {
            this.ID = value;
          }
        }

        int GALDALOR.ShipRules.MELVENIX.IRpShell.PanelID
        {
          get
          {
            return this.PanelID;
          }
          set
          {
            this.PanelID = value;
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.FrameNo
        {
          get
          {
            // The interface FrameNo is stored in the base XPosition.
            return this.XPosition;
          }
          set
          {
            this.XPosition = value;
          }
        }

        int GALDALOR.ShipRules.MELVENIX.IRpShell.RowID
        {
          get
          {
            return this.RowID;
          }
          set
          {
            this.RowID = value;
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.Sigma11
        {
          get
          {
            return this._sigma11;
          }
          set
          {
            this._sigma11 = value;
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.Tau12
        {
          get
          {
            return this._tau12;
          }
          set
          {
            this._tau12 = value;
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.UCUsageFactor
        {
          get
          {
            return this._ucUsageFactor;
          }
          set
          {
            this._ucUsageFactor = value;
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.yEnd
        {
          get
          {
            return this.yEnd;
          }
          set
          {
          }
        }

        /// <summary>
        /// yEnd, yStart, zEnd and zStart are read from the end and start points. Their setters are
        /// empty, so interface writes have no effect.
        /// </summary>
        public double yEnd
        {
          get
          {
            return this.EndPoint.Y;
          }
          set
          {
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.yStart
        {
          get
          {
            return this.yStart;
          }
          set
          {
          }
        }

        public double yStart
        {
          get
          {
            return this.StartPoint.Y;
          }
          set
          {
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.zEnd
        {
          get
          {
            return this.zEnd;
          }
          set
          {
          }
        }

        public double zEnd
        {
          get
          {
            return this.EndPoint.Z;
          }
          set
          {
          }
        }

        double GALDALOR.ShipRules.MELVENIX.IRpShell.zStart
        {
          get
          {
            return this.zStart;
          }
          set
          {
          }
        }

        public double zStart
        {
          get
          {
            return this.StartPoint.Z;
          }
          set
          {
          }
        }
    }
}

namespace GALDALOR.Nauticus.Hull.CrossSection
{
        [Guid("269D2AF9-6983-403d-A4FF-14D0192037DA")]
        [ClassInterface(ClassInterfaceType.AutoDual)]
	public class MCutOut : MPanelObject		
	{
        // Constructor
        public MCutOut()
        {
        }
        
        // Constructor 
        public MCutOut(MPanel panelP, MPoint point1P, MPoint point2P) 
        {
          // Panel is used at once below, so panelP must not be null.
          Panel = panelP;

          // The ScriptId is taken from the panel's existing cutouts before this cutout is added to
          // them, so it is unique among the cutouts already on the panel.
          ScriptId = MPilotObject.GetUniqueScriptID( Panel.Cutouts.GetArrayList(), "CutOut" );	                    
          Panel.Cutouts.Add( this );
          // The cutout must be moved before its breadth is set, because curLen measures along the
          // panel from Position to point2P.
          move( point1P );
          // The breadth is the length along the panel curve, not the straight chord between the
          // two points.
          setBreadth( Panel.curLen( Position, point2P ) );
        }

    		/// <summary>
    		/// h_lo is larger than 900mm
    		/// </summary>
    		public bool IsLargeOpening 
    		{
    			get 
    			{
    				bool returnBool = false;

    				// Circular cutouts count as large above a breadth of 900. Every other type
    				// counts as large above 1200. For example, a breadth of 1000 is large for a
    				// circular cutout but not for a contour cutout. Both limits are strict, so a
    				// breadth of exactly 900 or 1200 is not large.
    				if(_type == MCutOutType.Circular) 
    				{
    					if(BreadthSet > 900) 
    					{
    						returnBool = true;
    					}
    				} 
    				else 
    				{
    					if(BreadthSet > 1200) 
    					{
    						returnBool = true;
    					}
    				}

    				return returnBool;
    			}
    		}

    		/// <summary>
    		/// Alias to base.Breadth
    		/// </summary>		
    		public double BreadthSet 
    		{ 
    			get
    			{
    				return base.Breadth;
    			}

    			set 
    			{
    				// The script line is recorded under the name "BreadthSet", so scripts replay
    				// it through this alias and not through Breadth.
    				__ScriptProperty( "BreadthSet", value );
                    base.Breadth = value;
                    __EndScriptProperty();
    			}
    		}
        private MCutOutType _type;
  
  		/// <summary>
        /// Contour, circular etc.
        /// </summary>    
  		public MCutOutType Type 
  		{ 
    			get 
    			{
    				return _type;
    			}

    			set 
    			{
					__ScriptProperty( "Type", value );
    				_type = value;
                    __EndScriptProperty();
    			}
  		}
	}
}

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	public class MCutOutCN301CapacityModel : MCapacityModel 
	{
		public MClassNote301CapacityModel Part1;

		public MClassNote301CapacityModel Part2;
	}
}

namespace GALDALOR.Nauticus.Hull.CrossSection
{
        [Guid("342EA4A7-FD8B-48cd-8319-0F760AA0CC71")]
        [ClassInterface(ClassInterfaceType.AutoDual)]
	public class MDeckArrangement 
	{
		public double Ll;

		public double Bl;

		public double Blc;

		public double Lh;

		public double Hd;

		public double Ah;

		public double Bs;

		public double Tds;

		public double Bfs1;

		public double Tfs1;

		public double Bfs2;

		public double Tfs2;

		public double Is;

		public double As;

		public double Bc;

		public double Tdc;

		public double Bfc1;

		public double Tfc1;

		public double Bfc2;

		public double Tfc2;

		public double Ic;

		public double Ac;

		public double Bt;

		public double Tdt;

		public double Bft1;

		public double Tft1;

		public double Bft2;

		public double Tft2;

		public double Ts;

		public double Tc;

		public double It;

		public double At;
	}
}

namespace GALDALOR.Nauticus.Hull.CrossSection
{
        [Guid("C7BCE3AF-BB88-4894-8F20-AEBA4609680D")]
        [ClassInterface(ClassInterfaceType.AutoDual)]
	public class MDeckLoad : MPanelObject 
	{
    		/// <summary>
        /// Stowage rate q.
        /// </summary>
		public double StowageRate;

    		/// <summary>
        /// Stowage height h.
        /// </summary>
		public double StowageHeight;

		/// <summary>
        /// Enum representing which side of the panel this is on.
        /// </summary>
		public MEnumSegmentSide PanelSide;
	
		public MDeckLoad() 
		{
		}

		public MDeckLoad(MPanel InPanelP, double stowRateP, double stowHeightP, MEnumSegmentSide panelSideP, MPoint startPointP, MPoint endPointP) 
		{
				Panel = InPanelP;
		        // The load is added to the panel's DeckLoads before its geometry and stowage
		        // values are set. Unlike a cutout, no ScriptId is assigned here.
		        Panel.DeckLoads.Add(this);				
				// Position must be set before the breadth, because curLen measures from Position
				// to endPointP.
				move(startPointP);
				Breadth = Panel.curLen( Position, endPointP);
			
				StowageRate = stowRateP;
				StowageHeight = stowHeightP;
				PanelSide = panelSideP;
		}
	}
}
namespace GALDALOR.Nauticus.Hull.CrossSection
{
        [Guid("4AFA1F75-798F-421a-B3D0-E3901B1DFFBE"), ClassInterface(ClassInterfaceType.AutoDual)]
        [GALDALOR.ShipRules.Common.RuleInterfaceVisible("EndConnection", "object", false, "StiffenerEndConnection")]
        public class MEndConnection : MPilotObject
        {
            /// <summary>
            /// X pos at Start
            /// </summary>            
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("XPos", "object", false, "XPos")]
            public double XPos;

            /// <summary>
            /// X pos at end
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("XPos2", "object", false, "XPos2")]
            public double XPos2;


            private bool _isEndConnSpecified;

            /// <summary>
            /// If the end connection type has been specified by the user.
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("IsEndConnSpecified", "object", false, "IsEndConnSpecified")]
            public bool IsEndConnSpecified
            {
                get
                {
                    return _isEndConnSpecified;
                }
                set
                {
                    __ScriptProperty("IsEndConnSpecified", value);
                    _isEndConnSpecified = value;
                    __EndScriptProperty();
                }
            }

            // Tri-bracket
            private ESuppStiffener _suppStiffener;

            private EWeldedTo _weldedTo;

            private bool _doubleSkin;

            private double _suppStiffHeight;

            private double _suppStiffThickness;

            private double _triBracketTop;
            private double _triBracketBottom;
            private double _triBracketHeight;

            private bool _triBracketToeScallop;

            private bool _softToe;
            private double _softToelength;
            private double _softToeRadius;

            private EHeelType _heelType;
            private double _heelTypeRadius;

            private double _bracketLenghtFwd;
            private double _bracketRadiusFwd;
            private double _bracketThicknessFwd;
            private EBracketType _bracketTypeFwd;

            private double _bracketRadiusAft;
            private double _bracketLenghtAft;
            private double _bracketThicknessAft;
            private EBracketType _bracketTypeAft;

            /// <summary>
            /// Indicates whether the soft toe exists
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("HasTriBracketToeScallop", "object", false, "Has TriBracketToeScallop")]
            public bool TriBracketToeScallop
            {
                get
                {
                    return _triBracketToeScallop;
                }
                set
                {
                    __ScriptProperty("TriBracketToeScallop", value);
                    _triBracketToeScallop = value;
                    __EndScriptProperty();
                }
            }
            
            /// <summary>
            /// The length from the cutout edge on the web to the breakpoint on the bracket face.
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("TriBracketBottom", "object", false, "TrippingBracketBottom")]
            public double TriBracketBottom
            {
                get
                {
                    return _triBracketBottom;
                }
                set
                {
                    __ScriptProperty("TriBracketBottom", value);
                    _triBracketBottom = value;
                    __EndScriptProperty();
                }
            }

            /// <summary>
            /// The length from the plating to where the bracket becomes vertical
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("TriBracketTop", "object", false, "TrippingBracketTop")]
            public double TriBracketTop
            {
                get
                {
                    return _triBracketTop;
                }
                set
                {
                    __ScriptProperty("TriBracketTop", value);
                    _triBracketTop = value;
                    __EndScriptProperty();
                }
            }

            /// <summary>
            /// Height of bracket
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("TriBracketHeight", "object", false, "TrippingBracketHeight")]
            public double TriBracketHeight
            {
                get
                {
                    return _triBracketHeight;
                }
                set
                {
                    __ScriptProperty("TriBracketHeight", value);
                    _triBracketHeight = value;
                    __EndScriptProperty();
                }
            }

            /// <summary>
            ///  for bracket or swb in tanks
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("IsDoubleSkin", "object", false, "If DoubleSkin")]
            public bool DoubleSkin
            {
                get
                {
                    return _doubleSkin;
                }
                set
                {
                    __ScriptProperty("DoubleSkin", value);
                    _doubleSkin = value;
                    __EndScriptProperty();
                }
            }

            /// <summary>
            /// Support stiffener type
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("SupportStiffenerType", "object", false, "Type of Support")]
            public ESuppStiffener SupportStiffener
            {
                get
                {
                    return _suppStiffener;
                }
                set
                {
                    __ScriptProperty("SupportStiffener", value);
                    _suppStiffener = value;
                    __EndScriptProperty();
                }
            }

            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("SuppStiffHeight", "object", false, "SuppStiffHeight")]
            public double SuppStiffHeight
            {
                get
                {
                    return _suppStiffHeight;
                }
                set
                {
                    __ScriptProperty("SuppStiffHeight", value);
                    _suppStiffHeight = value;
                    __EndScriptProperty();
                }
            }

            /// <summary>
            /// The end connection is at stiffener's edge, its heel is welded to either this web or the flage(only need to be specified when DoubleSkin == true)
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("WeldedTo", "object", false, "WeldedTo flange or web")]
            public EWeldedTo WeldedTo
            {
                get
                {
                    return _weldedTo;
                }
                set
                {
                    __ScriptProperty("WeldedTo", value);
                    _weldedTo = value;
                    __EndScriptProperty();
                }
            }
            /// <summary>
            /// Applicable For Web stiffener
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("SuppStiffThickness", "object", false, "SuppStiffThickness")]
            public double SuppStiffThickness
            {
                get
                {
                    return _suppStiffThickness;
                }
                set
                {
                    __ScriptProperty("SuppStiffThickness", value);
                    _suppStiffThickness = value;
                    __EndScriptProperty();
                }
            }

            /// <summary>
            /// The radius of the web stiffener cut-out near its toe. This is used to identify a restricted situation where there are combined SCFs.<br/> 
            /// The SoftToe is set implicitly by looking at the web stiffener's toe cutout radius. If one (OR BOTH FOR HS ??)  is &lt; 0 the web stiffener is assumed<br/>
            /// to have a normal (not "soft") toe.
            /// </summary>            
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("HasSoftToe", "object", false, "Has SoftToe")]
            [System.Xml.Serialization.XmlIgnore]
            public bool SoftToe
            {
                get
                {
                    // SoftToe is derived on every read and never returns _softToe. It is true for
                    // a web-stiffener support (fwd or aft) only when both the soft-toe length and
                    // the radius are greater than 0. It is true for a tripping bracket (fwd or
                    // aft) when the length alone is greater than 0. Every other support type gives
                    // false.
                    if ((_suppStiffener == ESuppStiffener.SUPPWEBSTIFFAFT || _suppStiffener == ESuppStiffener.SUPPWEBSTIFFFWD) && _softToelength > 0 && _softToeRadius > 0 || (_suppStiffener == ESuppStiffener.TRIBRACKETAFT || _suppStiffener == ESuppStiffener.TRIBRACKETFWD) && _softToelength > 0)
                        return true;
                    return false;
                }
                // The setter still records a script line and stores _softToe, but the getter
                // ignores the stored value. Because the property is XmlIgnore, it is not written
                // to XML either.
                set
                {
                    __ScriptProperty("SoftToe", value);
                    _softToe = value;
                    __EndScriptProperty();
                }
            }

            /// <summary>
            /// Distance "SD1" in TPUL.
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("SoftToelength", "object", false, "SoftToelength")]
            public double SoftToelength
            {
                get
                {
                    return _softToelength;
                }
                set
                {
                    __ScriptProperty("SoftToelength", value);
                    _softToelength = value;
                    __EndScriptProperty();
                }
            }

            /// <summary>
            /// The "r0" cutout radius on the web stiffener.
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("SoftToeRadius", "object", false, "SoftToeRadius")]
            public double SoftToeRadius
            {
                get
                {
                    return _softToeRadius;
                }
                set
                {
                    __ScriptProperty("SoftToeRadius", value);
                    _softToeRadius = value;
                    __EndScriptProperty();
                }
            }

            /// <summary>
            /// Type of the heel between the web stiffener and shell (inner shell if there are tank tops etc)
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("HeelType", "object", false, "Type of heel")]
            public EHeelType HeelType
            {
                get
                {
                    return _heelType;
                }
                set
                {
                    __ScriptProperty("HeelType", value);
                    _heelType = value;
                    __EndScriptProperty();
                }
            }
            /// <summary>
            /// The distance between the interesection of the inner shell and the cutout radius on the web
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("HeelTypeRadius", "object", false, "HeelTypeRadius")]
            public double HeelTypeRadius
            {
                get
                {
                    return _heelTypeRadius;
                }
                set
                {
                    __ScriptProperty("HeelTypeRadius", value);
                    _heelTypeRadius = value;
                    __EndScriptProperty();
                }
            }
            /// <summary>
            /// The distance between the toe of the web stiffener and the breakpoint of the bracket face
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("BracketLenghtFwd", "object", false, "BracketLenghtFwd")]
            public double BracketLenghtFwd
            {
                get
                {
                    return _bracketLenghtFwd;
                }
                set
                {
                    __ScriptProperty("BracketLenghtFwd", value);
                    _bracketLenghtFwd = value;
                    __EndScriptProperty();
                }
            }
            /// <summary>
            /// Thickness of bracket
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("BracketThicknessFwd", "object", false, "BracketThicknessFwd")]
            public double BracketThicknessFwd
            {
                get
                {
                    return _bracketThicknessFwd;
                }
                set
                {
                    __ScriptProperty("BracketThicknessFwd", value);
                    _bracketThicknessFwd = value;
                    __EndScriptProperty();
                }
            }
            /// <summary>
            /// The radius of the web stiffener cut-out near the heel. This is used to identify a restricted situation where there are combined SCFs.
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("BracketRadiusFwd", "object", false, "BracketRadiusFwd")]
            public double BracketRadiusFwd
            {
                get
                {
                    return _bracketRadiusFwd;
                }
                set
                {
                    __ScriptProperty("BracketRadiusFwd", value);
                    _bracketRadiusFwd = value;
                    __EndScriptProperty();
                }
            }
            /// <summary>
            /// Bracket type describes end connections at various supports or flanges. (F, A, D or S)    FORWARD
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("BracketTypeFwd", "object", false, "Type of Bracket Fwd")]
            public EBracketType BracketTypeFwd
            {
                get
                {
                    return _bracketTypeFwd;
                }
                set
                {
                    __ScriptProperty("BracketTypeFwd", value);
                    _bracketTypeFwd = value;
                    __EndScriptProperty();
                }
            }
            /// <summary>
            /// The distance between the toe of the web stiffener and the breakpoint of the bracket face
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("BracketLenghtAft", "object", false, "BracketLenghtAft")]
            public double BracketLenghtAft
            {
                get
                {
                    return _bracketLenghtAft;
                }
                set
                {
                    __ScriptProperty("BracketLenghtAft", value);
                    _bracketLenghtAft = value;
                    __EndScriptProperty();
                }
            }
            /// <summary>
            /// Thickness of bracket
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("BracketThicknessAft", "object", false, "BracketThicknessAft")]
            public double BracketThicknessAft
            {
                get
                {
                    return _bracketThicknessAft;
                }
                set
                {
                    __ScriptProperty("BracketThicknessAft", value);
                    _bracketThicknessAft = value;
                    __EndScriptProperty();
                }
            }
            /// <summary>
            /// The radius of the web stiffener cut-out near the heel. This is used to identify a restricted situation where there are combined SCFs.
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("BracketRadiusAft", "object", false, "BracketRadiusAft")]
            public double BracketRadiusAft
            {
                get
                {
                    return _bracketRadiusAft;
                }
                set
                {
                    __ScriptProperty("BracketRadiusAft", value);
                    _bracketRadiusAft = value;
                    __EndScriptProperty();
                }
            }

            /// <summary>
            /// Bracket type describes end connections at various supports or flanges. (F, A, D or S)      AFT
            /// </summary>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("BracketTypeAft", "object", false, "Type of Bracket Aft")]
            public EBracketType BracketTypeAft
            {
                get
                {
                    return _bracketTypeAft;
                }
                set
                {
                    __ScriptProperty("BracketTypeAft", value);
                    _bracketTypeAft = value;
                    __EndScriptProperty();
                }
            }

            /// <summary>
            /// The user may enter their own value to the usage factor
            /// </summary>

            private bool _overWriteGeomSCFs;
            /// <summary>
            /// Unlike most setters in this class, this flag and the other Overwrite flags without
            /// __ScriptProperty calls change the value without recording a script line.
            /// </summary>
            public bool OverWriteGeomSCFs
            {
                get {
                    return _overWriteGeomSCFs;
                }
                set 
                {
                    _overWriteGeomSCFs = value;
                }
            }

            /// <summary>
            /// The user may enter their own value to the thickness effect
            /// </summary>
            private bool _overwriteThicknessEffect;
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("OverwriteThicknessEffect", "object", false, "OverwriteThicknessEffect")]
            public bool OverwriteThicknessEffect
            {
                get 
                {
                    return _overwriteThicknessEffect;
                }
                set 
                {
                    _overwriteThicknessEffect = value;
                }
            }

            /// <summary>
            /// The thickness effect to be used. If OverwriteThicknessEffect is false this will be automatically calculated.
            /// </summary>
            /// <returns>returns thick effect. Must be identical to Kb in the NCG</returns>
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("ThicknessEffect", "object", false, "ThicknessEffect")]
            public double ThicknessEffect {get; set; }
            
            /// <summary>
            /// The user may enter their own value to the unsymmetric profile factor
            /// </summary>
            private bool _overwriteUnsymmetricProf;
            public bool OverwriteUnsymmetricProf
            {
                get {
                    return _overwriteUnsymmetricProf;
                }
                set {
                    _overwriteUnsymmetricProf = value;
                }
            }

            /// <summary>
            /// In beam formula if the girder is symmetric this value is 1.0 if the girder is unsymmetric  it is 1.0-2*SUF.
            /// </summary>
            /// <returns>returns unsymm profile factor</returns>
            public double UnsymmetricalProfileFactor { get; set; }

            /// <summary>
            /// The user may enter their own value to the proportion of WSA to TSA
            /// </summary>            

            private bool _overwriteRelDefFactor;
            public bool OverwriteRelDefFactor
            {
                get {
                    return _overwriteRelDefFactor;
                }
                set {
                    _overwriteRelDefFactor = value;
                }
            }

            /// <summary>
            /// Proportion of WSA to TSA for the homogenous ship loading condition, if OverwriteRelDef = true then this value will be used.
            /// </summary>
            public double RelDefHomogenous { get; set; }

            /// <summary>
            /// Proportion of WSA to TSA for the homogenous ship loading condition, if OverwriteRelDef = true then this value will be used.
            /// 1.0 if cargo hold isn't normally ballasted, else 1.5
            /// </summary>
            public double RelDefAlternate { get; set; }

            /// <summary>
            /// Proportion of WSA to TSA for the homogenous ship loading condition, if OverwriteRelDef = true then this value will be used
            /// 0.0
            /// </summary>
            public double RelDefBallast { get; set; }

            /// <summary>
            /// Proportion of WSA to TSA for the homogenous ship loading condition, if OverwriteRelDef = true then this value will be used
            /// 0.65
            /// </summary>
            public double RelDefHeavyBallast { get; set; }

            public bool h_HS_IsSet
            {
                get { return _h_HS_IsSet; }
                set { _h_HS_IsSet = value; }
            }
            private bool _h_HS_IsSet;

            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("DistStiffEdgeAndFaceEnd", "object", false, "DistStiffEdgeAndFaceEnd")]
            public double DistStiffEdgeAndFaceEnd;

            /// <summary>
            /// The flags DistStiffEdgeIsSet and h_HS_IsSet are not compared by IsAlike.
            /// </summary>
            public Boolean DistStiffEdgeIsSet
            {
                get;
                set;
            }
            

            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("ScallopRadius", "object", false, "ScallopRadius")]
            public double ScallopRadius;

            private bool _overwriteEffSpan;

            /// <summary>
            /// This setter records a script line, unlike OverwriteThicknessEffect and the similar
            /// flags.
            /// </summary>
            public Boolean OverwriteEffSpan
            {
                get 
                {
                    return _overwriteEffSpan;
                }
                set 
                {
                    __ScriptProperty("OverwriteEffSpan", value);
                    _overwriteEffSpan = value;
                    __EndScriptProperty();
                }
            }

            private bool _overwriteXe;

            public Boolean OverwriteXe
            {
                get 
                {
                    return _overwriteXe;
                }
                set 
                {
                    __ScriptProperty("OverwriteXe", value);
                    _overwriteXe = value;
                    __EndScriptProperty();
                }
            }

            private double _effectiveSpan;

            public double EffectiveSpan
            {
                get 
                {
                    return _effectiveSpan;
                }
                set 
                {
                    __ScriptProperty("EffectiveSpan", value);
                    _effectiveSpan = value;
                    __EndScriptProperty();
                }
            }

            private double _x_e;

            public double x_e
            {
                get 
                {
                    return _x_e;
                }
                set 
                {
                    __ScriptProperty("x_e", value);
                    _x_e = value;
                    __EndScriptProperty();
                }
            }

            public double Ka_1 { get; set; }

            public double Kb_1 { get; set; }

            public double Ka_2 { get; set; }

            public double Kb_2 { get; set; }

            public double h_HS_Aft { get; set; }

            public double h_HS_Fwd { get; set; }

            /// <summary>
            ///  Temporary value for throwing back to server after calculations.
            /// </summary>
            public int RefIdToCSlot
            {
                get 
                {
                    return _slotId;
                }
                set 
                {
                    _slotId = value;
                }
            }

            public int RefIdToCEndConnections { get; set; }     
            
            [GALDALOR.ShipRules.Common.RuleInterfaceVisible("TypeText", "object", false, "TypeText")]
            public string TypeText;           

  			/// <summary>
  			/// -1 means no slot reference has been assigned yet.
  			/// </summary>
  			private int _slotId = -1;

            /// <summary>
            /// Turns a property assignment into one script line of the form
            /// "&lt;Parent.ScriptId&gt;.&lt;TypeText&gt;.&lt;property&gt; = &lt;value&gt;;".
            /// Property setters call this before storing the new value and call __EndScriptProperty
            /// after it. Nothing is recorded while XML is being read, while scripting is skipped,
            /// while already inside a script property or script method, or when there is no
            /// ScriptLines list.
            /// </summary>
            public override void __ScriptProperty(string propertyP, object valueP)
            {
                if (IsReadingXML || SkipScripting)
                {
                    return;
                }
                if (IsInsideScriptProperty)
                {
                    return;
                }
                if (IsInsideScriptMethod)
                {
                    return;
                }
                if (ScriptLines == null)
                {
                    return;
                }

                // Any exception while building the line is swallowed, so a failed line is simply
                // not recorded. This includes a null value, which throws at GetType, or a null
                // Parent. The property assignment itself still goes ahead.
                try
                {
                    // This flag blocks nested setters from recording their own lines while this
                    // one is active.
                    IsInsideScriptProperty = true;
                    StringBuilder strBuild = new StringBuilder();

                    // TypeText sits between the parent's ScriptId and the property name, so the
                    // line reflects whatever TypeText holds when the setter runs.
                    strBuild.Append(Parent.ScriptId + "." + TypeText + "." + propertyP + " = ");
                    if (valueP is string)
                        strBuild.Append("\"" + valueP.ToString() + "\"");
                    else if (valueP is double)
                    {
                        // Invariant culture keeps the decimal separator a dot, so 1.5 is written
                        // as "1.5" and not "1,5" on a comma-decimal system.
                        strBuild.Append(((double)valueP).ToString(CultureInfo.InvariantCulture));
                    }
                    else if (valueP.GetType() == typeof(EHeelType))
                    {
                        // Enum values are written with their type name, for example
                        // "EHeelType.SOFTHEEL", so the line names the enum member and not a bare
                        // name or number.
                        strBuild.Append("EHeelType." + valueP.ToString());
                    }
                    else if (valueP.GetType() == typeof(EWeldedTo))
                    {
                        strBuild.Append("EWeldedTo." + valueP.ToString());
                    }
                    else if (valueP.GetType() == typeof(ESuppStiffener))
                    {
                        strBuild.Append("ESuppStiffener." + valueP.ToString());
                    }
                    else if (valueP.GetType() == typeof(EBracketType))
                    {
                        strBuild.Append("EBracketType." + valueP.ToString());
                    }
                    else if (valueP.GetType() == typeof(Boolean)) //not lower {false,true} become {0,1}
                    {
                        // Boolean.ToString gives "True" or "False". Lowering the case gives "true"
                        // or "false".
                        strBuild.Append(valueP.ToString().ToLower());
                    }
                    else
                        strBuild.Append(valueP.ToString());
                    strBuild.Append(";");
                    ScriptLines.Add(strBuild.ToString());
                }
                catch (Exception)
                {
                }
            }


            /// <summary>
            /// If all the relevant fields in the 2 end connections to be compared are identical, returns true
            /// </summary>
            /// <param name="ec2"></param>
            /// <returns></returns>
            public bool IsAlike(MEndConnection ec2)
            {

                // Doubles are compared for exact equality, so 0.1 and a value that only rounds to
                // 0.1 count as different. The comparison leaves out XPos and XPos2,
                // SuppStiffThickness, HeelTypeRadius, the bracket thicknesses, ScallopRadius, the
                // overwrite flags and their values, effective span, x_e, the Ka/Kb values and
                // TypeText. Two connections that differ only in those fields count as alike.
                if (IsEndConnSpecified != ec2.IsEndConnSpecified ||
                    SupportStiffener != ec2.SupportStiffener ||
                    SuppStiffHeight != ec2.SuppStiffHeight ||
                    BracketLenghtAft != ec2.BracketLenghtAft ||
                    BracketLenghtFwd != ec2.BracketLenghtFwd ||
                    BracketRadiusAft != ec2.BracketRadiusAft ||
                    BracketRadiusFwd != ec2.BracketRadiusFwd ||
                    BracketTypeAft != ec2.BracketTypeAft ||
                    BracketTypeFwd != ec2.BracketTypeFwd ||
                    HeelType != ec2.HeelType ||
                    SoftToeRadius != ec2.SoftToeRadius ||
                    TriBracketBottom != ec2.TriBracketBottom ||
                    TriBracketHeight != ec2.TriBracketHeight ||
                    TriBracketToeScallop != ec2.TriBracketToeScallop ||
                    TriBracketTop != ec2.TriBracketTop ||
                    DoubleSkin != ec2.DoubleSkin ||
                    WeldedTo != ec2.WeldedTo ||
                    h_HS_Aft != ec2.h_HS_Aft ||
                    h_HS_Fwd != ec2.h_HS_Fwd ||
                    DistStiffEdgeAndFaceEnd != ec2.DistStiffEdgeAndFaceEnd ||
                    SoftToelength != ec2.SoftToelength)                   
                {
                    return false;
                }

                return true;
            }

            public override string ToString()
            {
                // An end connection that is not specified is reported as undefined, whatever its
                // other fields hold.
                if (!IsEndConnSpecified)
                    return "End connection undefined";

                string returnStr;
                switch (SupportStiffener)
                {
                    case ESuppStiffener.NOWEBSTIFF:
                        returnStr = "None";
                        return returnStr;
                    case ESuppStiffener.SUPPWEBSTIFFFWD:
                    case ESuppStiffener.SUPPWEBSTIFFAFT:
                        // "F0" rounds to whole units and uses the current culture.
                        returnStr = "Web stiff. " + SuppStiffHeight.ToString("F0");
                        break;
                    case ESuppStiffener.TRIBRACKETFWD:
                    case ESuppStiffener.TRIBRACKETAFT:
                        // The values are shown in the order bottom, top, height, labelled b, t and
                        // h.
                        returnStr = string.Format("Tr.bracket b{0} t{1} h{2}",
                            TriBracketBottom.ToString("F0"),
                            TriBracketTop.ToString("F0"),
                            TriBracketHeight.ToString("F0"));
                        break;
                    default:
                        return "Unknown end connection";
                }

                // The " ST" tag checks only the length. A web stiffener with a length but a radius
                // of 0 gets " ST" here even though SoftToe returns false.
                if (SoftToelength > 0)
                    returnStr += " ST";

                if (HeelType == EHeelType.SOFTHEEL)
                    returnStr += " SH";
                else if (HeelType == EHeelType.TIGHTCOLLAR)
                    returnStr += " TC";

                // At most one bracket suffix is added: " aft+fwd" when both sides have a bracket,
                // otherwise the side that has one.
                if (BracketTypeAft != EBracketType.NOBRACKET || BracketTypeFwd != EBracketType.NOBRACKET)
                {
                    if (BracketTypeAft != EBracketType.NOBRACKET && BracketTypeFwd != EBracketType.NOBRACKET)
                        returnStr += " Br. aft+fwd";
                    else if (BracketTypeAft != EBracketType.NOBRACKET)
                        returnStr += " Br. aft";
                    else if (BracketTypeFwd != EBracketType.NOBRACKET)
                        returnStr += " Br. fwd";
                }         
                return returnStr;
            }
          
        }
}
namespace GALDALOR.Nauticus.Hull.CrossSection
{
	/// <summary>
	/// Wraps MEnumDistRef through EnumFacade and adds no members.
	/// </summary>
	public class MDistRef : GALDALOR.Nauticus.Hull.Basis.EnumFacade<MEnumDistRef> 
	{

	}
}

// The enums below stood in CrossSection.2.cs beside copies of EBracketType, EHeelType, ESuppStiffener
// and EWeldedTo; those are ShipDataDS's (aliased at the top of this file).
namespace GALDALOR.Nauticus.Hull.CrossSection
{

    public enum EndConn
    {
        /// <summary>
        /// The values are fixed at 0 to 20 and are in step with their positions, so they can be
        /// used as indexes from 0 to 20.
        /// </summary>
        WEBSTIFF1 = 0,
        WEBSTIFF2 = 1,
        WEBSTIFF3 = 2,
        WEBSTIFF4 = 3,
        WEBSTIFF5 = 4,
        WEBSTIFF6 = 5,
        WEBSTIFF7 = 6,
        WEBSTIFF8 = 7,
        WEBSTIFF9 = 8,
        STIFFSOFTTOE4 = 9,
        STIFFSOFTTOE5 = 10,
        STIFFSOFTTOE6 = 11,
        STIFFSOFTTOE7 = 12,
        TBRACKET4 = 13,
        TBRACKET5 = 14,
        TBRACKET6 = 15,
        TBRACKET7 = 16,
        TBRACKETSOFTTOE4 = 17,
        TBRACKETSOFTTOE5 = 18,
        TBRACKETSOFTTOE6 = 19,
        TBRACKETSOFTTOE7 = 20,
    }

    /// <summary>
    /// Type of selection
    /// </summary>
    public enum EnumSelectType
    {
        /// <summary>
        /// Undefined is 0 and is the default selection type. The other members count up from 1 in
        /// the order they are listed, so inserting a member shifts every value after it.
        /// </summary>
        Undefined,
        Extent,
        CrossSection,
        Panel,
        Segment,
        Plate,
        Stiffener,
        Node,
        Lcp,
        Epp,
        Compartment,
        Cell,
        FEAResult,
        Status,
        CutOut,
        TransStiffener,
        HotSpot,
    }

    /// <summary>
    /// Type of Stiffener
    /// </summary>
    public enum HgEnumStiffeningGrad
    {
        /// <summary>
        /// Undefined is 0, so an unset stiffening grade does not read as Primary.
        /// </summary>
        Undefined,
        /// <summary> Primary stiffener </summary>
        Primary,
        /// <summary> Stiffener</summary>
        Secondary,
        /// <summary> Transverse frame</summary>
        TransverseFrame
    }

    public enum MEnumAnalysisObjectType
    {
        /// <summary>
        /// Undefined is 0. Adding members anywhere except at the end changes the values of the
        /// members that follow.
        /// </summary>
        Undefined,
        HullGirderCalc,
        GlobalULS,
        PrescriptiveCalc,
        ShearFlow,
        Fatigue,
        ShearFlowS11A,
        // The hull girder calculation's tag for S11A shear flow objects it has taken over (267).
        HgNewAnalysisS11A,
    }

    /// <summary>
    /// Type of measurements 
    /// </summary>
    public enum MEnumAngMode
    {
        /// <summary>
        /// RADIANS is 0, so it is the default mode for an unset field.
        /// </summary>
        RADIANS, DEGREES
    }

    /// <summary>
    /// Type of BitMap
    /// </summary>
    public enum MEnumBitMapRC
    {
        /// <summary>
        /// Undefined type
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// This is the only named bitmap value besides Undefined. Any other integer cast to this
        /// enum is still accepted but has no name.
        /// </summary>
        CM_3_PLATE = 693,
    }

    /// <summary>
    /// Comparison for calculation
    /// </summary>
    public enum MEnumComparison
    {
        // \brief To be used in the distribution of non-structural mass

        ///<summary>
        ///Less than or equal
        ///</summary>
        LEQ,
        ///<summary>
        ///Greater than or equal
        ///</summary>
        GEQ,
        ///<summary>
        ///Equal
        ///</summary>
        EQ,
        ///<summary>
        ///Nearest
        ///</summary>
        NEAREST
    }

    public enum MEnumCompartmentType
    {
        Undefined = 0,
        /// <summary>
        /// VOIDSPACE is 100, which leaves the values between 1 and 99 without names. The default of
        /// 0 reads as Undefined.
        /// </summary>
        VOIDSPACE = 100,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        MEnumCompartmentType_Normal,
    }

    public enum MEnumCutOutplacement
    {
        /// <summary>
        /// The first value is 1, so the default value 0 of an MEnumCutOutplacement field does not
        /// match any named member.
        /// </summary>
        Panel = 1,  //Nodetyp A
        Segment,
        Node,
        Stiffener
    }

    public enum MEnumDirection
    {
        Undefined,
        LEFT,
        RIGHT
    }

    /// <summary>
    /// Reference for distance measurement
    /// </summary>
    public enum MEnumDistRef
    {
        /// <summary> Undefined</summary>
        [Basis.shortText("Undefined")]
        UNDEFINED,

        /// <summary> Local X</summary>
        [Basis.shortText("Local X")]
        LOCALX,

        /// <summary> Local Y</summary>
        [Basis.shortText("Local Y")]
        LOCALY,

        /// <summary> Local Z</summary>
        [Basis.shortText("Local Z")]
        LOCALZ,

        /// <summary> Along curve</summary>
        [Basis.shortText("Along Curve")]
        DISTCURVE,

        /// <summary> Global X</summary>
        [Basis.shortText("Global X")]
        GLOBALX,

        /// <summary> Global Y</summary>
        [Basis.shortText("Global Y")]
        GLOBALY,

        /// <summary> Global Z</summary>
        [Basis.shortText("Global Z")]
        GLOBALZ,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        CurvePointOfReference,
        DOWN_LEEWARD,
        End,
        FromAbove,
        FromAftSide,
        FromBelow,
        FromFwdSide,
        OffsetType,
        UP_WINDWARD,
        MAX_PLATE_EDGE,
    }

    /// <summary>
    /// Type of element
    /// </summary>
    public enum MEnumElementType
    {
        Undefined = 0,
        S3longitudinal,
        U3element,
        CurvedElement,
        CutOutCN301,
        FreeEdgeElement,
        S3transverse,
        /// <summary>
        /// The explicit 7 matches the position that follows on from S3transverse (6). The members
        /// after it continue from this value: CutOutLongStiffened is 8 and CutOutTransvStiffened is
        /// 11.
        /// </summary>
        DummyPanel = 7,
        CutOutLongStiffened,
        CutOutTransvStiffenedWithSecStiff,
        CutOutU3,
        CutOutTransvStiffened,
        // Hull element kinds the global ULS calculation (288) gives its clipped-efficiency tolerances by; appended.
        BOTTOM,
        BOTT_STIFF,
        SIDE_STRAKE,
        INNER_SIDE,
        INNER_BOT,
        SIDE_STIFF_WEBFB_MEDIUM,
        DECK_STIFF_WEBFB_MEDIUM,
        DECK,
        SIDE_STIFF_BRACKET,
        DECK_STIFF_BRACKET,
    }
    /// <summary>
    /// Number of end brackets
    /// </summary>
    public enum MEnumEndBracket
    {
        NONE,
        SINGLE,
        DOUBLE,
    }
    /// <summary>
    /// Type of end connection
    /// </summary>
    public enum MEnumEndConnectionTypes
    {
        Undefined = 0,
        ACONNECT,
        BCONNECT,
        CCONNECT
    }
    /// <summary>
    /// Type of Error
    /// </summary>
    public enum MEnumError
    {
        /// <summary>
        /// Success is 0 and every failure is negative, so callers can check for failure with a
        /// result &lt; 0.
        /// </summary>
        MSuccess = 0,
        MFailed = -1,
        MNullPointer = -2,
        MNegativeValueNotApplicable = -3,
        MZeroValueNotApplicable = -4,
        MPositiveValueNotApplicable = -5,
        MAbnormalValue = -6,
        MNotValidType = -7
    }

    public enum MEnumFatLogFileOption
    {
        /// <summary> if selected, no logfile will be written </summary>
        DoNotWrite,

        /// <summary> if selected, the new logfile will be written to the fatigue directory </summary>
        WriteToFatigueDir,

        /// <summary> if selected, the new logfile will be written to the temp directory </summary>
        WriteToTemp
    }
    /// <summary>
    /// Flange side of sturdy
    /// </summary>
    public enum MEnumFlangeOrientation
    {
        Undefined,
        Left,
        Right
    }
    /// <summary>
    /// Line Form type
    /// </summary>
    public enum MEnumForm
    {
        /// <summary> No form/line type </summary>
        [Basis.shortText("None")]
        NoForm = 0,

        /// <summary> Straight line</summary>
        [Basis.shortText("Straight")]
        Straight = 1,

        /// <summary> Circular line </summary> 
        [Basis.shortText("Circular")]
        Circular = 2,

        /// <summary> Corrugated </summary> 
        [Basis.shortText("Corrugated")]
        Corrugated = 3,

        /// <summary> Vertical Corrugated </summary> 
        [Basis.shortText("Vertical Corrugated")]
        VerticalCorrugated = 4,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        FREE,
    }

    public enum MEnumFormGUI
    {
        // DO NOT add & DO NOT change the below two enum sequence ID, else, it will impact the MCM Level 2 component and which will give wrong relation on Table text.
        // Constrained the form type to the two line types that are supported.
        // Need to make sure that user sees only "Straight" and "Circular" as FormType options in the table.
        /// <summary> Straight </summary>
        [Basis.shortText("Straight")]
        Straight = 1 /* do not change priority */,

        /// <summary> Circular </summary> 
        [Basis.shortText("Circular")]
        Circular = 2 /* do not change priority */,
    }
    /// <summary>
    /// Type of Hull States Analysis type
    /// </summary>
    public enum MEnumHULSAnalysisType
    {
        /// <summary>
        /// Loads for container ship scantling
        /// </summary>
        ContainerULS,
        /// <summary>
        /// Loads for offshore ship scantling
        /// </summary>
        OffshoreULS,
        // Analysis kind the commands use that no copy holds, appended.
        Efficiency
    }
    /// <summary>
    /// Type of line-line intersections 
    /// </summary>
    public enum MEnumIntersect
    {
        /// <summary>
        /// Zero is kept for Undefined, so an intersection result that has never been set does not
        /// read as a real case. Note that CIRX2B, with a value of 3, comes before CIRX2A, which is
        /// 4.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Single point intersection
        /// </summary>
        CIRX0A = 1,
        /// <summary>
        /// At least one common point  
        /// </summary>
        CIRX1,
        /// <summary>
        /// Lines intersect in one common straight segment
        /// </summary>
        CIRX2B,
        /// <summary>
        /// At least two common points. In this case straight lines intersect 
        /// in one common segment
        /// </summary>
        CIRX2A,
        /// <summary>
        /// Zero length intersection 
        /// </summary>
        CIRX0B
    }

    /// <summary>
    /// Level 2 element types shown in the GUI
    /// </summary>
    public enum MEnumLevel2GUI
    {
        /// <summary> Undefined</summary>
        [Basis.shortText("Undefined")]
        Undefined = 0,            // Undefined (only for initialization)

        // Primary GUI Class
        /// <summary> Longitudinal girder</summary>
        [Basis.shortText("Long. girder")]
        LGIRDER = 201,      // Longitudinal girder - for displaying ore girder

        /// <summary> Transverse girder</summary>
        [Basis.shortText("Transv. girder")]
        TGIRDER = (int)MEnumLevel3Element.TGIRDER,      // Transverse girder

        /// <summary> Vertical Girder</summary>
        [Basis.shortText("Vertical girder")]
        VGIRDER = 203,      // Vertical girder

        /// <summary> Transverse web frame</summary>
        [Basis.shortText("Transverse web frame")]
        WEBFRAME = 204,   // Transverse web frame

        /// <summary> Longitudinal web frame</summary>
        [Basis.shortText("Longitudinal web frame")]
        LWEBFRAME = 205,      // Longitudinal web frame

        /// <summary> Stringer</summary>
        [Basis.shortText("Stringer")]
        STRINGER = 206,     // Stringer

        /// <summary> Floor</summary>
        [Basis.shortText("Floor")]
        FLOOR = 207,     // Floor

        /// <summary> Transverse break</summary>
        [Basis.shortText("Cross tie")]
        CROSSTIE = 208,    // Transverse break

        /// <summary> In general</summary>
        [Basis.shortText("Bracket in general")]
        BRACKET = 209,      // In general

        /// <summary> Upper bracket</summary>
        [Basis.shortText("Upper bracket")]
        UBRACKET = 210,    // Upper bracket

        /// <summary> lower bracket</summary>
        [Basis.shortText("Lower bracket")]
        LBRACKET = 211,

        /// <summary> Girder flange</summary>
        [Basis.shortText("Girder flange")]
        GIRDERFLG = 212,
    }

    /// <summary>
    /// Level 3 element types
    /// </summary>
    public enum MEnumLevel3Element
    {
        // Sequence may NOT BE MANIPULATED - see HULL_MAT_MigrateTGIRDERs !!!
        // also used in LevelChange !!
        Undefined = 0, // Undefined (only for initialization)
        /// <summary>
        /// TGIRDER is 202, which is inside the range used by MEnumLevel2GUI. MEnumLevel2GUI.TGIRDER
        /// takes its value from this member, so changing it also changes the GUI value.
        /// </summary>
        TGIRDER = 202,		// Transverse girder

        // Secondary Section Classes
        PLATE = 301,			// Plate
        /// <summary>
        /// The members from here on count up from PLATE = 301: LSTIF is 302 and LBRACKET_MFRAME is
        /// 315. Inserting or reordering members shifts every value after that point.
        /// </summary>
        LSTIF ,			// Longitudinal stiffener
        TSTIF ,			// Transverse stiffener
        HSTIF ,			// Horizontal stiffener (in the o-o-x-section)
        VSTIF ,			// Vertical stiffener
        GSTIF ,			// Girder stiffener (in the o-o-cross-section)
        MFRAME ,		// Main frame
        TDFRAME ,		// Tween deck frame

        // Supp. Sect Classes
        STRUT ,			// Strut
        FREEFLANGE ,	// Free stiffener web flange
        FLANGERING ,	// Ring flange /a hole

        SHEDDERPLATE ,	// Vertical end connection

        GUSSETPLATE ,	// Diagonal instead of a vertical end connection
        UBRACKET_MFRAME,// Upper bracket for transverse web frames

        LBRACKET_MFRAME, // Lower bracket for transverse web frames
        // Transverse member kind the hull girder calculation (267) leaves out of the section.
        TrackLineBracket,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        HorizontalStiffenerOld,
        TRANSVERSE_DECK_SHELL_PANEL,
        TRANSVERSE_FLOOR,
        TRVCORRBHD,
        TransverseArbitraryProfile,
        TransverseFrame,
    }

    /// <summary>
    /// Direction of lines
    /// </summary>
    public enum MEnumLineDirection
    {
        Undefined,
        Horizontal,
        Vertical
    }

    /// <summary>
    /// 	extrapolation types of curves
    /// </summary>
    public enum MEnumLinearityType
    {
        /// <summary>
        /// Horizontal extrapolation till x_max
        /// in which x_max is the biggest x-Wert of curvepart.
        /// </summary>
        LinearFrom,

        /// <summary>
        /// Horizontal extrapolation till x_min
        /// in which x_min is the minimum x-Wert of curvepart
        ///  </summary>
        LinearTo,

        /// <summary>
        /// Horizontal extrapolation be tween the given strict,
        /// so the points between x_min and x_max are approtiated linear
        /// otherwise the value of x_min then x_max
        /// </summary>
        LinearBetween
    }

    /// <summary>
    /// Type of load
    /// </summary>
    public enum MEnumLoadType
    {
        /// <summary>
        /// Zero is the default value of any MEnumLoadType field, so a load that has never been
        /// assigned reads as UNDEF.
        /// </summary>
        UNDEF = 0,       // for initialization zero is meaningful
        WB,
        OIL,
        LIQUID,
        HEAVYLIQ,
        BULK,
        ORE,
        HC,
        HCE,
        /// <summary>Heavy Cargo explicite with level from cargo configuration</summary>
        HCEA,
        CONTLOAD,
        HCADJ,
        FBULK,
        POINTLOAD,
        FATIGUELOAD,
        EMPTYHOLD,
        FUELOIL,
        HFUELOIL,
        FRESHW,
        LUBEOIL,
        /// <summary>
        /// The explicit 21 only lines up with the counting above while every member from WB through
        /// LUBEOIL keeps its place; WB is 1 and LUBEOIL is 20. Inserting a member before GENCARGO
        /// makes LUBEOIL also 21, so it silently collides with GENCARGO.
        /// </summary>
        GENCARGO = 21,
        /// <summary>
        /// VEHICLE, SEA and GENCARGO restart the numbering at 31, 41 and 21. The members after
        /// VEHICLE and SEA follow on from these: LHVEHICLE is 32, TRAILER 33 and MINLOAD 42.
        /// </summary>
        VEHICLE = 31,
        LHVEHICLE,
        TRAILER,
        SEA = 41,
        MINLOAD,
    }

    /// <summary>
    /// Offset on body lines
    /// </summary>
    public enum MEnumMaterialSide
    {
        /// <summary> Center </summary>
        [Basis.shortText("Centered")]
        Center,

        /// <summary> Port side </summary>
        [Basis.shortText("Left side")]
        Left,

        /// <summary> Starboard side </summary>
        [Basis.shortText("Right side")]
        Right,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        InSide,
        OutSide,
    }

    public enum MEnumMovingDirection
    {
        UNDEF,
        ALONGSTIF,
        ACROSS_STIF,
        MOVESFREE,
        ALONGSHIP,
        ATHWARTSHIPS
    }

    public enum MEnumPanelSides
    {
        Undefined,
        FrontSide,
        BackSide
    }

    public enum MEnumProceed
    {
        Forward,
        Backward
    }

    public enum MEnumPulsStiffenerType
    {
        /// <summary>
        /// The values are explicit, 0 to 5, so they stay fixed if members are reordered. stAngle is
        /// 0, which makes it the default for an unset field.
        /// </summary>
        stAngle = 0,
        stT = 1,
        stFlatbar = 2,
        stUser = 3,
        stBulb = 4,
        stDoubleBulb = 5,
    }

    public enum MEnumReferencePoint
    {
        /// <summary> Forward of corrugation </summary>
        [Basis.shortText("Forward of corrugation")]
        Forward,

        /// <summary> Aft of corrugation </summary>
        [Basis.shortText("Aft of corrugation")]
        Aft,
        // Reference point not yet chosen, appended.
        CS_REF_POINT_NOT_SET
    }

    public enum MEnumRotationDirection
    {
        NoRotation = 0,
        /// <summary>
        /// The sign of the value gives the direction: -1 is clockwise and +1 is counter-clockwise.
        /// Multiplying by the value flips or zeroes an angle, for example 30 * Clockwise gives -30.
        /// </summary>
        Clockwise = -1,
        CounterClockwise = 1
    }

    /// <summary>
    /// The values are spaced in steps of 10 from 20 to 60, and Undefined is 0, so a category that
    /// has never been set reads as Undefined.
    /// </summary>
    public enum MEnumRuleCategories
    {
        /// <summary>nothing specified</summary>
        Undefined = 0,
        /// <summary>Classification notes 30.2 + 30.7</summary>
        RENDAFEN = 20,
        /// <summary>Joint Tanker Project - Guidelines for offshore scantlings - TSA - global hull bending stresses</summary>
        JTPRULES = 30,
        /// <summary>Joint BULK Project - Guidelines for offshore scantlings - TSA - global hull bending stresses</summary>
        JBPRULES = 40,
        /// <summary>Common Structural Rules for Bulk Carriers and Tankers</summary>
        CSRHRULES = 50,
        /// <summary>Rules for Ships 2005 -2016, Sep 2005, Nov 2008 and Jul 2014</summary>
        GALRETORULES = 60
    }

    public enum MEnumSegmentSide
    {
        /// <summary>
        /// The shortText labels for the plain names and the ...Side aliases match because each pair
        /// shares one value.
        /// </summary>
        [Basis.shortText("No side")]
        MNoSide = 0,

        [Basis.shortText("Left")]
        MLeft = 1,

        [Basis.shortText("Right")]
        MRight = 2,

        [Basis.shortText("Front")]
        MFront = 3,

        [Basis.shortText("Aft")]
        MAft = 4,

        // Names the prescriptive model (128) uses; the deck side of a deck load appended.
        DECK = 5,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        InSide,
        OutSide,
        Port,
        // names the rule calculator (155) uses
        Starboard = 9,
    }

    public enum MEnumSelectFilter
    {
        /// <summary> All selectable </summary>
        SEL_ALL = 0,

        /// <summary> Node selectable </summary>
        SEL_NODE = 1,

        /// <summary> Segment selectable </summary>
        SEL_SEGMENT = 2,

        /// <summary> Plate selectable </summary>
        SEL_PLATE = 3,

        /// <summary> Stiffener selectable </summary>
        SEL_STIFFENER = 4,

        /// <summary> Girder selectable </summary>
        SEL_GIRDER = 5,

        /// <summary> Cutout selectible </summary>
        SEL_CUTOUT = 6,

        /// <summary> Transverse plate element selectable </summary>
        SEL_TRANS_PLATE = 8,

        /// <summary> Transverse stiffener selectable </summary>
        SEL_TRANS_STIFFENER = 7,

        // Added to support FEA
        SEL_FACE = 8,

        /// <summary> Decklod </summary>
        SEL_DECKLOAD = 9,

        /// <summary> Vehicle </summary>
        SEL_VEHICLE = 10,

        /// <summary> None selectable </summary>
        SEL_NONE = 11,

        /// <summary>
        /// This member has no summary. Its value of 12 keeps it distinct from the neighbouring
        /// filters.
        /// </summary>
        SEL_CANCELSEG = 12,

        /// <summary> Compartment </summary>
        SEL_COMPARTMENT = 13,

        /// <summary> EPP selectible </summary>
        SEL_EPP = 14,

        /// <summary> LCP </summary>
        SEL_LCP = 15,
    }

    /// <summary>
    /// Each member copies its value from MEnumSelectFilter, so a value cast between the two enums
    /// keeps its meaning. Only the subset listed here is offered in the GUI. SEL_TRANS_PLATE is 8,
    /// the same value as MEnumSelectFilter.SEL_FACE, so casting SEL_FACE into this enum gives
    /// SEL_TRANS_PLATE.
    /// </summary>
    public enum MEnumSelectFilterGUI
    {
        /// <summary> All selectable </summary>
        [Basis.shortText("None")]
        SEL_ALL = MEnumSelectFilter.SEL_ALL,

        /// <summary> Node selectable </summary>
        [Basis.shortText("Node")]
        SEL_NODE = MEnumSelectFilter.SEL_NODE,

        /// <summary> Segment selectable </summary>
        [Basis.shortText("Segment")]
        SEL_SEGMENT = MEnumSelectFilter.SEL_SEGMENT,

        /// <summary> Plate selectable </summary>
        [Basis.shortText("Plate")]
        SEL_PLATE = MEnumSelectFilter.SEL_PLATE,

        /// <summary> Stiffener selectable </summary>
        [Basis.shortText("Stiffener")]
        SEL_STIFFENER = MEnumSelectFilter.SEL_STIFFENER,

        /// <summary> Girder selectable </summary>
        [Basis.shortText("Girder")]
        SEL_GIRDER = MEnumSelectFilter.SEL_GIRDER,

        /// <summary> Cutout selectible </summary>
        [Basis.shortText("Cutout")]
        SEL_CUTOUT = MEnumSelectFilter.SEL_CUTOUT,

        /// <summary> Transverse plate element selectable </summary>
        [Basis.shortText("Transv. plate")]
        SEL_TRANS_PLATE = MEnumSelectFilter.SEL_TRANS_PLATE,

        /// <summary> Transverse stiffener selectable </summary>
        [Basis.shortText("Transv. stiff")]
        SEL_TRANS_STIFFENER = MEnumSelectFilter.SEL_TRANS_STIFFENER,

        /// <summary> EPP selectible </summary>
        [Basis.shortText("Epp")]
        SEL_EPP = MEnumSelectFilter.SEL_EPP,

        /// <summary> LCP </summary>
        [Basis.shortText("Lcp")]
        SEL_LCP = MEnumSelectFilter.SEL_LCP
    }

    public enum MEnumStepDirection
    {
        /// <summary> Forward to aft </summary>
        [Basis.shortText("Forward to aft")]
        Dec,

        /// <summary> Aft to forward </summary>
        [Basis.shortText("Aft to forward")]
        Inc
    }

    public enum MEnumStiffening
    {
        /// <summary>
        /// The values start at 1, so an unset field holds 0, which has no name here.
        /// </summary>
        LONGITUD = 1,
        TRANSV = 2,
        HORIZ = 3,
        VERT = 4,
        HCORRUG = 5,
        VCORRUG = 6,
        PLANEPLATE = 7,

    }


    public enum MEnumSymmetry
    {
        /// <summary> Port side </summary>
        [Basis.shortText("Port side")]
        Port,

        /// <summary> Both sides </summary>
        [Basis.shortText("Both sides")]
        Both
    }

    public enum MEnumTBHDrelation
    {
        /// <summary>
        /// The values are fixed at 0 to 2. Otherwise, being 0, is the default for an unset field.
        /// </summary>
        Otherwise = 0,		// placement in segment
        AtTBHD = 1,		// placement in segment
        SwashBHD = 2		// placement in segment
    }

    public enum MEnumTopSideTank
    {
        Undefined = 0,
        // IF THERE ARE NEW UPDATES TO THIS ENUM, pls ensure another UPDATE for MEnumLevel2GUI additions
        /// <summary>
        /// The number of sides in each name matches its value only by its spelling; the values
        /// themselves are 1 and 2, with 0 reserved for Undefined.
        /// </summary>
        FiveSided = 1,
        FourSided = 2
    }

    public enum MEnumWebDirection
    {
        /// <summary> Undefined </summary>
        [Basis.shortText("Undefined")]
        Undefined = 0,

        /// <summary> Horizontal </summary>
        [Basis.shortText("Horizontal")]
        Horizontal = 1,

        /// <summary> Vertical </summary>
        [Basis.shortText("Vertical")]
        Vertical = 2,

        /// <summary> Normal </summary>
        [Basis.shortText("Normal")]
        Normal = 3
    }
    /// <summary>
    /// Object types for error
    /// </summary>
    public enum MStatusObjectTypes
    {
        /// <summary>
        /// These values depend on their order alone, starting with Plate as 0, so adding a member
        /// before the end changes the values of the members after it.
        /// </summary>
        Plate,
        Stiffener,
        Epp,
        GlobalULS,
        /// <summary> for transv stiffener tab display to be shown </summary>
        TrvStiffener
    }

    /// <summary>
    /// This enum is internal, so only code in this assembly can use SideEnum. Port is 0 and is the
    /// default.
    /// </summary>
    internal enum SideEnum
    {
        Port,
        SB,
        Centre
    }
}
