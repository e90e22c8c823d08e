using System;
using System.Runtime.InteropServices;
using GALDALOR.Nauticus.Hull.Model.Base;
using System.Text;
using System.Globalization;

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
