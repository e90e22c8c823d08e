using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	/// <summary>
	/// Summary description for MPlate.
	/// </summary>
	[Guid("2FF76D67-3546-424b-AEA4-BDFBE95645FA")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[RuleInterfaceVisible("Plate", "object", false, "The Plate object type")]
	public class MPlate : MPanelObject
	{
		// ---------------------------
		//  Variables
		// ---------------------------
		private double				breadthInput;
		private double				thickness;
		private double				tAct;
		private MEnumSteelType		steelType;
		private double				_bendingEfficiency;
		private double				_shearEfficiency;
		private MEnumMaterialSide	materialSide;
		private bool				dimFixed;
		private int[]				_appCommentNos = new int[3];
		private MWelding			_welding;
		public MMaterial			Material = new MMaterial();
		public MExternalLink		ExternalLink = new MExternalLink();

		private double[]			sigmaxl_f = new double[2];
		private double[]			sigmaxl_b = new double[2];
		private double[]			sigmay_f = new double[2];
		private double[]			sigmay_b = new double[2];
		private double[]			taul_f = new double[2];
		private double[]			taul_b = new double[2];
		private double				flgThickness;


		/// <summary>
		/// Flage that indicate if the plate has been updated due to a change of buckling scantlings.
		/// </summary>
		[XmlIgnore]
		public bool Updated = false;

		/// <summary>
		/// Defines inputted Fatigue plate weld width in case of butt weld.
		/// The value 2*t is used if the inputted value is not in the range 1 to 2*t.
		/// </summary>
		private double _fatigue_WeldWidth_d_buttWeld;

		/// <summary>
		/// Defines inputted Fatigue plate weld width in case of trans/att.cruciform weld.
		/// The value 2*t is used if the inputted value is not in the range 1 to 2*t.
		/// </summary>
		private double _fatigue_WeldWidth_d_transAttCruci;

		/// <summary>
		/// Defines whether to disregard mean stress.
		/// </summary>
		private bool _fatigueDisregardMeanStress;

		/// <summary>
		/// Defines S-N curve to use for fatigue life.
		/// </summary>
		private string _fatigue_SNCurve;

		/// <summary>
		/// Defines reference stress to use for fatigue life.
		/// </summary>
		private double _fatigue_X_ReferenceStress;

		private MPanelCollection<MSegment> _segments;
            
		// ---------------------------
		//  Accessors
		// ---------------------------
		public double[] Sigmaxl_f
		{ get { return sigmaxl_f; } set { sigmaxl_f = value;} }
		public double[] Sigmaxl_b
		{ get { return sigmaxl_b; } set { sigmaxl_b = value;} }
		public double[] Sigmay_f
		{ get { return sigmay_f; } set { sigmay_f = value;} }
		public double[] Sigmay_b
		{ get { return sigmay_b; } set { sigmay_b = value;} }
		public double[] Taul_f
		{ get { return taul_f; } set { taul_f = value;} }
		public double[] Taul_b
		{ get { return taul_b; } set { taul_b = value;}}

		public int[] AppCommentNos
		{ get { return _appCommentNos; } set { _appCommentNos = value; } }

		public MWelding Welding
		{ get { return _welding; } set { _welding = value; } }

		public double Fatigue_WeldWidth_d_buttWeld
		{ 
			get { return _fatigue_WeldWidth_d_buttWeld; }
			set 
			{ 
				__ScriptProperty("Fatigue_WeldWidth_d_buttWeld", value);
				_fatigue_WeldWidth_d_buttWeld = value;
				__EndScriptProperty();
			}
		}

		public double Fatigue_WeldWidth_d_transAttCruci
		{ 
			get { return _fatigue_WeldWidth_d_transAttCruci; }
			set 
			{ 
				__ScriptProperty("Fatigue_WeldWidth_d_transAttCruci", value);
				_fatigue_WeldWidth_d_transAttCruci = value;
				__EndScriptProperty();
			}
		}
		public bool FatigueDisregardMeanStress
		{ 
			get { return _fatigueDisregardMeanStress; }
			set 
			{ 
				__ScriptProperty("FatigueDisregardMeanStress", value);
				_fatigueDisregardMeanStress = value;
				__EndScriptProperty();
			}
		}
		public string Fatigue_SNCurve
		{ 
			get { return _fatigue_SNCurve; }
			set 
			{ 
				__ScriptProperty("Fatigue_SNCurve", value);
				_fatigue_SNCurve = value;
				__EndScriptProperty();
			}
		}
		public double Fatigue_X_ReferenceStress
		{ 
			get { return _fatigue_X_ReferenceStress; }
			set 
			{ 
				__ScriptProperty("Fatigue_X_ReferenceStress", value);
				_fatigue_X_ReferenceStress = value;
				__EndScriptProperty();
			}
		}

		/**
		 * Constructor.
		 */
		public MPlate() 
		{
			// No panel here, so ScriptId is left unassigned and the plate is added to no panel's
			// Plates.
			init(null);
		}

		/**
		 * Constructor.
		 */
		public MPlate(ref MPanel panel, double y1, double z1, 
			double y2, double z2, double newThickness, ref int status) 
		{
			// init runs before attachToPanel, so the ScriptId search never sees this plate in
			// panel.Plates.
			init(panel);
			setPosition(y1, z1);
			attachToPanel(ref panel);

			MPoint end = new MPoint(y2,z2);
			setBreadth(panel.curLen(this.Position, end));
			this.setThickness(newThickness);

			// The breadth is returned through status truncated to an int, e.g. a breadth of 812.7
			// gives 812.
			status = (int)getBreadth();
		}

		public MPlate(ref MPanel panel, ref MPoint point1, ref MPoint point2, double newThickness) : base(point1)
		{
			init(panel);
			// attach removes the plate from any earlier panel before adding it, so it is never
			// listed in two panels.
			attach(ref panel);
			this.setBreadth(panel.curLen(this.Position, point2));

			// A NaN breadth from curLen is stored as 0 so the area results stay finite.
			if(double.IsNaN(this.Breadth))
				this.Breadth = 0;
			this.setThickness(newThickness);				
		}
		[XmlIgnore]
		public MList<MEpp> Epps
		{
			get { return _epps; }
			set { _epps = value; }
		}

		private MList<MEpp> _epps = new MList<MEpp>();

		/// <summary>
		/// This method returns the list of segments between the start and the end of the plate.
		/// The segments are intersected with plate start and end.
		/// </summary>
		[XmlIgnore]
		public MPanelCollection<MSegment> ActualSegments
		{ 
			get { return _segments; }
			set { _segments = value; }
		}

		/// <summary>
		/// This method returns the distance measured along the plate's path 
		/// between the projection of the plate's startpoint and the actual plate startpoint.
		/// </summary>
		[XmlIgnore]
		public double ActualStartPntCurveDistanceOffset
		{
			get 
			{
				double dist = 0;
				try
				{
					// Do the right thing when start point is changed.
					if(  _segments != null && _segments.Count > 1 )
					{    
						dist = this.StartPoint.Distance( _segments[0].StartPoint );

						// Gaps under 0.005 count as no offset.
						if( dist < .005 )
							return 0;

						// With material off centre, dist is treated as a hypotenuse with half the
						// thickness as the other leg. For example, dist 0.05 and thickness 0.02
						// give sqrt(0.0025 - 0.0001) = 0.0490.
						if( materialSide != MEnumMaterialSide.Center )
						{
							if( Math.Abs( dist) > .0001 )
							{
								double a = dist;
								double b = thickness/2.0;

								double sqrtArg = a*a-b*b;
								// When half the thickness reaches dist or more, the offset is 0
								// rather than NaN.
								if( sqrtArg > 0 )
									dist = Math.Sqrt( sqrtArg );
								else
									dist = 0;
							}
						}
					}
				}
				catch(Exception ex)
				{
					// Any failure while measuring is written to the console and read as a zero
					// offset.
					Console.WriteLine(ex);
					return 0;
				}
				return dist;	
			}
		}

		/// <summary>
		/// This method returns the distance measured along the plate's path 
		/// between the projection of the plate's endpoint and the actual plate endpoint.
		/// </summary>
		[XmlIgnore]
		public double ActualEndPointCurveDistanceOffset
		{
			get 
			{
				double dist = 0;
				try
				{
					// Do the right thing when start point is changed.
					if( _segments != null && _segments.Count > 1 )
					{    
						// This mirrors the start offset, measured against the end point of the
						// last segment.
						dist = this.EndPoint.Distance( _segments[ _segments.Count - 1 ].EndPoint);

						// Gaps under 0.005 count as no offset.
						if( dist < .005 )
							return 0;

						if( materialSide != MEnumMaterialSide.Center )
						{
							if( Math.Abs( dist) > .0001 )
							{
								double a = dist;
								double b = thickness/2.0;

								double sqrtArg = a*a-b*b;
								// When half the thickness reaches dist or more, the offset is 0
								// rather than NaN.
								if( sqrtArg > 0 )
									dist = Math.Sqrt( sqrtArg );
								else
									dist = 0;
							}
						}
					}
				}
				catch(Exception ex)
				{
					Console.WriteLine(ex);
					return 0;
				}
				return dist;	
			}
		}

        /////////////////////catching and overriding corrosion addition////////


        /// <summary>
        /// Use this property to indicate that a user has overridden the calculated corrosion addition for the plate  
        /// </summary>
        [XmlIgnore]
        public bool IsCorrosionAdditionOverridden { get; set; }


        /// <summary>
        /// Catch the value here when the corrosion addition is being overridden
        /// </summary>
        [XmlIgnore]
        public double CorrosionAdditionOverrideValue { get; set; }


        ////----------Catching and overriding corrosion addition ends--------////
        /**
	  * init
	  */
		private void init(MPanel panel) 
		{

			this.MaterialSide=MEnumMaterialSide.Center;

			// Må lage unik ScriptId, ellers kommer det alltid problemer med Rules ifht å angi verdier o.l.
			if ( panel != null )
			{
				// Tries Plate0 to Plate999 and keeps the first id no plate on the panel uses. If
				// all thousand are taken, the id stays Plate999.
				for (int i=0; i<1000; i++)
				{
					ScriptId = "Plate" + i;
					bool ok = true;
					foreach ( MPlate p in panel.Plates )
					{
						if ( ScriptId == p.ScriptId )
						{
							ok = false;
							break;
						}
					}
					if ( ok )
					{
						break;
					}
				}
			}

			Breadth		= 0;
			thickness       = 0;
            flgThickness    = 0;
            tAct  = 0;
			breadthInput	= 0;
			steelType		= MEnumSteelType.STDSTEEL;
			dimFixed		= false;

			this._appCommentNos[0] = 0;
			this._appCommentNos[1] = 0;
			this._appCommentNos[2] = 0;

			for (int i=0; i<2; i++)
			{
				// Both entries of every stress array start at 1e+10, not 0, until results are set.
				sigmaxl_f[i] = 1e+10;
				sigmaxl_b[i] = 1e+10;

				sigmay_f[i] = 1e+10;
				sigmay_b[i] = 1e+10;

				taul_f[i] = 1e+10;
				taul_b[i] = 1e+10;
			}

			// Material points back to this plate. UpdateRelations restores the link when Material
			// is replaced.
			Material.Parent = this;

		}

		/// <summary>
		/// Sets sigmaxlF[] for result output.
		/// </summary>
		public void Set_sigmaxl_f(int i, double value)
		{
			sigmaxl_f[i] = value;
		}
		/// <summary>
		/// Gets sigmaxlF[] for result output
		/// </summary>
		public double Get_sigmaxl_f(int i)
		{
			return sigmaxl_f[i];
		}


		/// <summary>
		/// Sets sigmaxlB[] for result output.
		/// </summary>
		public void Set_sigmaxl_b(int i, double value)
		{
			sigmaxl_b[i] = value;
		}
		/// <summary>
		/// Gets sigmaxlB[] for result output
		/// </summary>
		public double Get_sigmaxl_b(int i)
		{
			return sigmaxl_b[i];
		}



		/// <summary>
		/// Sets sigmayF[] for result output.
		/// </summary>
		public void Set_sigmay_f(int i, double value)
		{
			sigmay_f[i] = value;
		}
		/// <summary>
		/// Gets sigmayF[] for result output
		/// </summary>
		public double Get_sigmay_f(int i)
		{
			return sigmay_f[i];
		}


		/// <summary>
		/// Sets sigmayB[] for result output.
		/// </summary>
		public void Set_sigmay_b(int i, double value)
		{
			sigmay_b[i] = value;
		}
		/// <summary>
		/// Gets sigmayB[] for result output
		/// </summary>
		public double Get_sigmay_b(int i)
		{
			return sigmay_b[i];
		}


		/// <summary>
		/// Sets taulF[] for result output.
		/// </summary>
		public void Set_taul_f(int i, double value)
		{
			taul_f[i] = value;
		}
		/// <summary>
		/// Gets taulF[] for result output
		/// </summary>
		public double Get_taul_f(int i)
		{
			return taul_f[i];
		}


		/// <summary>
		/// Sets taulB[] for result output.
		/// </summary>
		public void Set_taul_b(int i, double value)
		{
			taul_b[i] = value;
		}
		/// <summary>
		/// Gets taulB[] for result output
		/// </summary>
		public double Get_taul_b(int i)
		{
			return taul_b[i];
		}

		/// <summary>
		/// To make sure the deep copy is deep enough - Use serialisation and deserialisation
		/// to produce in-memory copy of the object.
		/// </summary>
		public MPlate Copy()
		{
			// A deep copy made by an XML round trip. Members marked XmlIgnore (Epps,
			// ActualSegments, Table, Updated, MaterialSide, the corrosion override values) come
			// back with their constructor defaults, not the source values.
			XmlSerializer orgSerializer = new XmlSerializer(typeof(MPlate));
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			System.Xml.Serialization.XmlSerializerNamespaces ns = new System.Xml.Serialization.XmlSerializerNamespaces();
			ns.Add("", "");

			orgSerializer.Serialize(ms, this, ns);

			byte[] bytes = ms.ToArray();

			string xmlString = new System.Text.ASCIIEncoding().GetString(bytes);

			byte[] byteArray = new System.Text.ASCIIEncoding().GetBytes(xmlString);
			System.IO.MemoryStream fs = new System.IO.MemoryStream(byteArray);


			XmlSerializer cloneSerializer = new XmlSerializer(typeof(MPlate));
			MPlate copy = (MPlate)cloneSerializer.Deserialize(fs);

			// Panel, Parent and Material.Parent are set again by hand from the source object.
			copy.Panel = Panel;
			copy.Parent = Parent;

			copy.Material.Parent = Material.Parent;

			// The fatigue settings are set again through their script-recording setters.
			copy.Fatigue_SNCurve = Fatigue_SNCurve;
			copy.Fatigue_X_ReferenceStress = Fatigue_X_ReferenceStress;
			copy.Fatigue_WeldWidth_d_buttWeld = Fatigue_WeldWidth_d_buttWeld;
			copy.Fatigue_WeldWidth_d_transAttCruci = Fatigue_WeldWidth_d_transAttCruci;
			copy.FatigueDisregardMeanStress = FatigueDisregardMeanStress;
			return copy;
		}

		/// <summary>
		/// Calculates plate position codes.
		/// </summary>
		/// <param name="level1Pos">Level 1 position code.</param>
		/// <param name="level2Pos">Level 2 position code.</param>
		public void CalculatePositionCodes(out MEnumLevel1 level1Pos, out MEnumLevel2 level2Pos)
		{
			// These defaults are returned when the panel or either end point is missing.
			level1Pos = MEnumLevel1.LATERAL;	// default “LATERAL”
			level2Pos = MEnumLevel2.COLLISION;	// default “COLLISION” (for platform side shell)
			if (Panel == null)
			{
				return;
			}
			if (this.StartPoint == null)
			{
				return;
			}
			if (this.EndPoint == null)
			{
				return;
			}
			// The panel decides the codes from the curve lengths of both plate ends.
			double curlen1 = Panel.curLen( this.StartPoint );
			double curlen2 = Panel.curLen( this.EndPoint );
			Panel.CalculatePositionCodes(curlen1, curlen2, out level1Pos, out level2Pos);
		}

		/// <summary>
		/// Gets or sets the breadth input. Setting it updates the plate layout of the panel.
		/// </summary>
		public double BreadthInput
		{ 
			get { return breadthInput; }
			set 
			{ 
				__ScriptProperty("BreadthInput", value);
				breadthInput = value;
				__EndScriptProperty();

        // The layout is updated only after the script bracket closes, and only when the plate
        // belongs to a panel.
        if (this.Panel != null)
        {
            this.Panel.updatePlateLayout();
        }
			}
		}
		public MEnumDistRef SetMessureAlong
		{ 
			set 
			{ 
                __ScriptProperty("SetMessureAlong", value);
				MessureAlong = value; 
                __EndScriptProperty();
			}
		}

		[RuleInterfaceVisible("Thickness", "object", false, "Thickness of the plate")]
		public double Thickness
		{ 
			get 
			{ 
				return thickness; 
			}
			set 
			{ 
				__ScriptProperty("Thickness", value);
				thickness = value; 
                __EndScriptProperty();
			}
		}

		public double TAct
		{ 
			get 
			{ 
				return tAct; 
			}
			set 
			{
					tAct = value; 
			}
		}
		public MEnumSteelType SteelType
		{
			get 
			{ 
				return steelType; 
			}
			set 
        {
            // The EnumFacade instance is built and not kept.
            new EnumFacade<MEnumSteelType>();
            __ScriptProperty("SteelType", value);
            steelType = value;
            __EndScriptProperty();
			}
		}
		[RuleInterfaceVisible("BendingEfficiency", "object", false, "Bending efficiency of plate")]
		public double BendingEfficiency
		{
			get
			{ 
				return _bendingEfficiency;
			}
			set 
			{
				__ScriptProperty("BendingEfficiency", value);
				_bendingEfficiency = value; 
                __EndScriptProperty();
			}
		}
		[RuleInterfaceVisible("ShearEfficiency", "object", false, "Shear efficiency of plate")]
		public double ShearEfficiency
		{
			get 
			{ 
				return _shearEfficiency;
			}
			set 
			{ 
				__ScriptProperty("ShearEfficiency", value);
				_shearEfficiency = value; 
                __EndScriptProperty();
			}
		}
		[XmlIgnore]
		public MEnumMaterialSide	MaterialSide
		{
			get
			{ 
				return materialSide; 
			}
			set 
			{ 
				materialSide = value; 
			}
		}

		public bool DimFixed
		{
			get
			{ 
				return dimFixed;
			}
			set 
			{ 
				__ScriptProperty("DimFixed", value);
				dimFixed = value; 
				__EndScriptProperty();
			}
		}

		///////////////////////////
		// Methods
		//////////////////////////
		public void SetAppCommentNos(int memberP, int valueP)
		{
			// memberP must be 0, 1 or 2, because the array holds three entries.
			_appCommentNos[memberP] = valueP;
		}
		public int GetAppCommentNos(int memberP)
		{
			return _appCommentNos[memberP];
		}

		public void UpdateRelations()
		{
			if (this.Material != null)
			{
				this.Material.Parent = this;	
			}	
		}


		private void attachToPanel(ref MPanel newPanel)
		{
			// CurveDistance is kept when already set; it is measured from Position only when it is
			// still the not-set marker.
			Panel = newPanel;
			if (CurveDistance == MConst.MCurveDistanceNotSet)
				CurveDistance = newPanel.curLen(Position);
			newPanel.Plates.Add(this);
		}

		private void attach(ref MPanel newPanel)
		{
			if (Panel != null)
				Panel.Plates.Remove(this);
			attachToPanel(ref newPanel);
		}
		/**
		 * getBreadth.
		 */
		public double getBreadth()
		{
			return Breadth;
		}

		/**
		 * getBreadthInput.
		 */
		public double getBreadthInput()
		{
			return breadthInput;
		}

		/**
		 * slide.
		 */
		public int slide(double dist)
		{
			// Moves the plate so it starts dist further along the panel curve; the return code is
			// the one move gives.
			return move(CurveDistance + dist);
		}

		/**
		 * Sets the breadthInput.
		 */
		public int setBreadthInput(double newBreadthInput)
		{
			// Unlike BreadthInput, this setter records no script and does not update the panel
			// layout.
			breadthInput = newBreadthInput;
			return 0;
		}

		/**
		 * setThickness.
		 */
		public int setThickness(double newThickness)
		{
			// Accepts thicknesses between 0 and 10000 only; the status comes from
			// MUtil.setValueBetween.
			return MUtil.setValueBetween(ref thickness, 0, 10000, newThickness);
		}

		/**
		 * setTact.
		 */
		public int setTact(double newThickness)
		{
			// Same 0 to 10000 range as the design thickness.
			return MUtil.setValueBetween(ref tAct, 0, 10000, newThickness);
		}

		/**
		 * setFlgThickness.
		 */
		public int setFlgThickness(double newThickness)
		{
			return MUtil.setValueBetween(ref flgThickness, 0, 10000, newThickness);
		}

		private MTable _table = new MTable();
		[XmlIgnore]
		public MTable Table
		{
			get   {	return _table;	}
			set   {	_table = value;	}
		}



		/// <summary>
		/// Sets stainless pl1 and pl2 for the plate based on the platefield outside the plate and the steel type
		/// </summary>
		public MEnumSteelType getSteelType(ref MEnumSteelType stainPl1, ref MEnumSteelType stainPl2)
		{
			stainPl1 = MEnumSteelType.STDSTEEL;
			stainPl2 = MEnumSteelType.STDSTEEL;
			MEnumSteelType retSteelType = MEnumSteelType.STDSTEEL;
			// Stainless and HighTensile are copied to both sides. Any other type except Alloy
			// leaves Mild on both.
			if (steelType  == MEnumSteelType.STAINLESS)
			{
				stainPl1 = MEnumSteelType.STAINLESS;
				stainPl2 = MEnumSteelType.STAINLESS;
				retSteelType = MEnumSteelType.STAINLESS;
			}
			else if (steelType == MEnumSteelType.HighTensile)
			{
				stainPl1 = MEnumSteelType.HighTensile;
				stainPl2 = MEnumSteelType.HighTensile;
				retSteelType = MEnumSteelType.HighTensile;
			}
			else if (steelType == MEnumSteelType.Alloy)
			{
				// Alloy reads Panel.Stiffeners, so the plate must belong to a panel.
				MPanelIterator<MStiffener> it = this.Panel.Stiffeners.InitIterator();
				MStiffener stiff;
				// Takes the nearest stiffener at or before the plate end, and only if none exists,
				// the nearest after it. A right-side stiffener marks pl1 stainless; any other side
				// marks pl2.
				stiff = it.getObjectAt(this.getEndCurveDistance(), MEnumComparison.LEQ);
				if (stiff != null)
				{
					if (stiff.Side == MEnumSegmentSide.MRight)
						stainPl1 = MEnumSteelType.STAINLESS;
					else
						stainPl2 = MEnumSteelType.STAINLESS;
				}
				else
				{
					stiff = it.getObjectAt(this.getEndCurveDistance(), MEnumComparison.GEQ);
					if (stiff != null) 
					{
						if (stiff.Side == MEnumSegmentSide.MRight)
							stainPl1 = MEnumSteelType.STAINLESS;
						else
							stainPl2 = MEnumSteelType.STAINLESS;				
					}
				}		
				retSteelType = MEnumSteelType.Alloy;
			}
			return retSteelType;
		}

		/**
		 * @returns gross area [cm2] of the plate.
		 */
		private double getGrossArea()
		{
			// Breadth times thickness over 100 gives cm2 when both are in mm, e.g. 800 x 12 / 100
			// = 96 cm2.
			return getBreadth() * Thickness/100;
		}

		/**
		 * @returns net area [cm2] of the plate, i.e. gross area minus cut-out area.
		 */
		private double getNetArea()
		{
			return getGrossArea() - getCutOutArea();
		}


		/// <summary>
		/// Gets the gross area [cm2] of the plate.
		/// </summary>
		public double GrossArea { get { return getGrossArea(); } }

		/// <summary>
		/// Gets the net area [cm2] of the plate,
		/// </summary>
		public double NetArea { get {return getNetArea(); } }


		/**
		 * @returns gross area of the plate with corroded thickness.
		 */
		private double getGrossAreaCorroded()
		{
			// Same as the gross area but with the corroded thickness tAct.
			return getBreadth() * tAct/100;
		}


		private double getNetAreaCorroded()
		{
			double tmpNetArea = getGrossAreaCorroded() - getCutOutAreaCorroded();
			return tmpNetArea;
		}

		/// <summary>
		/// Gets the cut-out area [cm2] of the plate.
		/// </summary>
		public double CutOutArea { get { return getCutOutArea(); } }

		/**
			* This method gives the cutOutArea for this Plate
			*/
		private double getCutOutArea()
		{
			if( Panel == null )
				return 0;

			double cutOutLen = 0;

			// The early break expects Panel.Cutouts ordered by CurveDistance; a cut-out listed out
			// of order after one past the plate end is skipped.
			for(int i=0; i < Panel.Cutouts.Count; i++)
			{
				MCutOut cutOut = Panel.Cutouts[i];

				if( cutOut.CurveDistance > getEndCurveDistance() )
				{
					break;
				}
				if( cutOut.getEndCurveDistance() > CurveDistance )
				{
					// The overlap is the smaller end minus the larger start. A plate at 100 to 300
					// and a cut-out at 250 to 400 give 50.
					double len = Math.Min( getEndCurveDistance(), cutOut.getEndCurveDistance() )
						-Math.Max( this.CurveDistance, cutOut.CurveDistance );

					cutOutLen += len;
				}
			}
			// The cut-out length is scaled by the design thickness, not tAct, e.g. 50 x 12 / 100 =
			// 6 cm2.
			return cutOutLen*thickness/100;
		}

		/// <summary>
		/// Method for measuring the plates corroded cutout area
		/// </summary>
		/// <returns>calculated cutout area</returns>
		private double getCutOutAreaCorroded()
		{
			return 0;
		}

		/// <summary>
		/// Method for measuring the plates net scantlings cutout area
		/// </summary>
		/// <returns>calculated cutout area</returns>
		private double getCutOutAreaNetScantlings()
		{
            if (Panel == null)
                return 0;

			return 0;
		}
		/// <summary>
		/// Method for measuring the plates net sectionl LAN cutout area
		/// </summary>
		/// <returns>calculated cutout area</returns>
		private double getCutOutAreaNetSectionLAN()
		{
            if (Panel == null)
                return 0;

			return 0;
		}
		/// <summary>
		/// Method for measuring the plates net fat LAN cutout area
		/// </summary>
		/// <returns>calculated cutout area</returns>
		private double getCutOutAreaNetFatLAN()
		{
            if (Panel == null)
                return 0;

			return 0;
		}
		/// <summary>
		/// Method for measuring the plates net sectionj BP cutout area
		/// </summary>
		/// <returns>calculated cutout area</returns>
		private double getCutOutAreaNetSectionJBP()
		{
            if (Panel == null)
                return 0;

			return 0;
		}

		private int calculate()
		{
			return 0;
		}

		public int getVCorrugEnds(ref MPoint leftEnd1, ref MPoint leftEnd2, ref MPoint rightEnd1, ref MPoint rightEnd2)
		{
			// The return code is 0 when the ends are found and 1 when the panel is not vertically
			// corrugated.
			int retVal = 0;	// assume ok return
			// Set default values
			leftEnd1.SetCoordinates(0, 0);
			leftEnd2.SetCoordinates(0, 0);
			rightEnd1.SetCoordinates(0, 0); 
			rightEnd2.SetCoordinates(0, 0);

			if (Panel.Form != MEnumForm.VerticalCorrugated) 
			{
				retVal = 1;	// error return
			}
			else
			{
				MPoint start = new MPoint();
				MPoint end = new MPoint();
				getStartPoint(ref start);
				getEndPoint(ref end);
				MSegment startSeg = getSegmentAtStartPoint();
				MSegment endSeg = getSegmentAtEndPoint();

				// The left and right flange ends are found at both the start segment and the end
				// segment.
				startSeg.getVCorrugFlange(MEnumSegmentSide.MLeft, start, ref leftEnd1);
				endSeg.getVCorrugFlange(MEnumSegmentSide.MLeft, end, ref leftEnd2);

				// Find the right ends
				startSeg.getVCorrugFlange(MEnumSegmentSide.MRight, start, ref rightEnd1);
				endSeg.getVCorrugFlange(MEnumSegmentSide.MRight, end, ref rightEnd2);
			}
			return retVal;
		}

		public bool IsWatertight(MPoint point)
		{
            // A point with no segment on this plate is not watertight.
            MSegment seg = getSegment(point);
            if (seg == null)
            {
                return false;
            }
			bool freeEnd = seg.IsFreeEndSegm();
			// A cut-out on the segment, or a free-end segment, also makes the point not
			// watertight.
			if (Panel.CutOutOnSegment(seg) || freeEnd)
			{
				return false;
			}

			return true;
		}
	}

}
