using System;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent
{
	/// <summary>
	/// The stiffener model for hull girder calculation.
	/// </summary>
	public class HgStiffener : MAnalysisObject
	{
		#region Private fields

		private MStiffener _mStiffener;
		private readonly HgCrossSection _hgCrossSection;
		private readonly HgPanel _hgPanel;
		private double _area;
		private MPoint _centroid;
		private double _IzGlobalAxis;
		private double _IyGlobalAxis;
		private double _IyzGlobalAxis;
		private double _corrosionAdditionWeb;
		private double _corrosionAdditionFlange;
		private double _corrosionAdditionGeneral;
		private double _unitWarping;
		
		private double _areaS11A;
		private MPoint _centroidS11A;
		private double _IzGlobalAxisS11A;
		private double _IyGlobalAxisS11A;
		private double _IyzGlobalAxisS11A;
		private double _corrosionAdditionWebS11A;
		private double _corrosionAdditionFlangeS11A;
		private double _corrosionAdditionGeneralS11A;
		private double _unitWarpingS11A;

		/// <summary>
		/// g (gross) properties
		/// </summary>
		private double _area_gross;
		private MPoint _centroid_gross;
		private double _IzGlobalAxis_gross;
		private double _IyGlobalAxis_gross;
		private double _IyzGlobalAxis_gross;

		#endregion

		#region Public properties


		/// <summary>
		/// Gets or sets the object of MStiffener model.
		/// </summary>
		public MStiffener MStiffener
		{
			get { return _mStiffener; }
			set { _mStiffener = value; }
		}

		/// <summary>
		/// Gets the molded eccentric position.
		/// 
		/// </summary>
		/// <returns>
		/// The vertices of molded eccentric position
		/// </returns>
		public MPoint MoldedEccentricPosition
		{
			get
			{
				// With no stiffener, this returns a default point instead of failing.
				if (_mStiffener == null)
					return new MPoint();


				// An explicit actual position wins over anything derived from the plate.
				if (_mStiffener.ActualPosition != null)
					return _mStiffener.ActualPosition;

				var panelObject = _mStiffener.GetPlate();
				if (panelObject != null)
				{
					// The position is recomputed along the plate's actual segments only when the
					// plate has a positive start offset. Otherwise the plain Position is returned.
					if (panelObject.ActualStartPntCurveDistanceOffset > 0)
					{
						// The distance is measured from the start of the first actual segment: the
						// stiffener curve distance, minus the plate start, minus the offset.
						var stiffenCurveDist = _mStiffener.CurveDistance - panelObject.CurveDistance - panelObject.ActualStartPntCurveDistanceOffset;
						var theSegments = panelObject.ActualSegments;
						if ((theSegments != null) && (theSegments.Count > 0))
						{
							var stiffenerPos = new MPoint();
							var segIndex = 0;
							theSegments[0].Panel.curNewPoint(theSegments[0].StartNode, stiffenCurveDist, MEnumDistRef.DISTCURVE, stiffenerPos, ref segIndex);
							return stiffenerPos;
						}
					}
				}
				return MStiffener.Position;
			}
		}

		/// <summary>
		/// Area of stiffener in mm2.
		/// </summary>
		public double Area
		{
			// Every net property keeps two separate backing values, and the cross-section's IsS11A
			// flag picks which one is read or written. A value set while the flag is on can only
			// be read back while it is still on.
			get { return (_hgCrossSection.IsS11A ? _areaS11A : _area); }
			set
			{
				if (_hgCrossSection.IsS11A)
					_areaS11A = value;
				else
					_area = value;
			}
		}

		/// <summary>
		/// Area tee gross
		/// </summary>
		public double Area_gross
		{
			get { return _area_gross; }
			set { _area_gross = value; }
		}

		/// <summary>
		/// Gets the material.
		/// </summary>
		public Material MaterialLib
		{
			get
			{
				// This reads MStiffener.Material without a null check, so a stiffener without a
				// material object fails here. A missing material list or unknown id returns null
				// instead.
				var refId = MStiffener.Material.RefIdToCMaterials;
				var mat = _hgCrossSection.HullModelShip?.Materials?.GetMaterialById(refId, true);
				return mat;
			}
		}

		/// <summary>
		/// Weight per meter of stiffener in tonne/meter
		/// </summary>
		public double WeightPerMeter
		{
			get
			{
				// A missing material gives a weight of zero rather than an error.
				if (MaterialLib != null)
					return MaterialLib.Density * Area / 1000000000;

				return 0.0;
			}
		}

		/// <summary>
		/// Centroid of area in mm.
		/// </summary>
		public MPoint Centroid
		{
			get { return _hgCrossSection.IsS11A ? _centroidS11A : _centroid; }
			set
			{
				if (_hgCrossSection.IsS11A)
					_centroidS11A = value;
				else
					_centroid = value;
			}
		}

		/// <summary>
		/// Centroid tee gross
		/// </summary>
		public MPoint Centroid_gross
		{
			get { return _centroid_gross; }
			set { _centroid_gross = value; }
		}

		/// <summary>
		/// Second area moment about z axis in mm4.
		/// </summary>
		public double IzGlobalAxis
		{
			get { return _hgCrossSection.IsS11A ? _IzGlobalAxisS11A : _IzGlobalAxis; }
			set
			{
				if (_hgCrossSection.IsS11A)
					_IzGlobalAxisS11A = value;
				else
					_IzGlobalAxis = value;
			}
		}

		/// <summary>
		/// Second area moment about z axis tee gross
		/// </summary>
		public double IzGlobalAxis_gross
		{
			get { return _IzGlobalAxis_gross; }
			set { _IzGlobalAxis_gross = value; }
		}

		/// <summary>
		/// Second area moment about y axis in mm4.
		/// </summary>
		public double IyGlobalAxis
		{
			get { return _hgCrossSection.IsS11A ? _IyGlobalAxisS11A : _IyGlobalAxis; }
			set
			{
				if (_hgCrossSection.IsS11A)
					_IyGlobalAxisS11A = value;
				else
					_IyGlobalAxis = value;
			}
		}

		/// <summary>
		/// Second area moment about y axis tee gross
		/// </summary>
		public double IyGlobalAxis_gross
		{
			get { return _IyGlobalAxis_gross; }
			set { _IyGlobalAxis_gross = value; }
		}

		/// <summary>
		/// Product area about y, z axis in mm4
		/// </summary>
		public double IyzGlobalAxis
		{
			get { return _hgCrossSection.IsS11A ? _IyzGlobalAxisS11A : _IyzGlobalAxis; }
			set
			{
				if (_hgCrossSection.IsS11A)
					_IyzGlobalAxisS11A = value;
				else
					_IyzGlobalAxis = value;
			}
		}

		/// <summary>
		/// Product area moment about y, z axis tee gross
		/// </summary>
		public double IyzGlobalAxis_gross
		{
			get { return _IyzGlobalAxis_gross; }
			set { _IyzGlobalAxis_gross = value; }
		}

		/// <summary>
		/// Corrosion addition of stiffener web in mm
		/// </summary>
		public double CorrosionAdditionWeb
		{
			get { return (_hgCrossSection.IsS11A ? _corrosionAdditionWebS11A : _corrosionAdditionWeb); }
			set
			{
				if (_hgCrossSection.IsS11A)
					_corrosionAdditionWebS11A = value;
				else
					_corrosionAdditionWeb = value;
			}
		}

		/// <summary>
		/// Corrosion addition of stiffener flange in mm
		/// </summary>
		public double CorrosionAdditionFlange
		{
			get { return (_hgCrossSection.IsS11A ? _corrosionAdditionFlangeS11A : _corrosionAdditionFlange); }
			set
			{
				if (_hgCrossSection.IsS11A)
					_corrosionAdditionFlangeS11A = value;
				else
					_corrosionAdditionFlange = value;
			}
		}

		/// <summary>
		/// General corrosion addition of stiffener
		/// </summary>
		public double CorrosionAdditionGeneral
		{
			get { return (_hgCrossSection.IsS11A ? _corrosionAdditionGeneralS11A : _corrosionAdditionGeneral); }
			set
			{
				if (_hgCrossSection.IsS11A)
					_corrosionAdditionGeneralS11A = value;
				else
					_corrosionAdditionGeneral = value;
			}
		}

		/// <summary>
		/// Unit warping, in m4
		/// </summary>
		public double UnitWarping
		{
			get
			{
				// A missing stiffener or panel returns zero and leaves the cache unfilled.
				if (_mStiffener == null)
					return 0.0;

				if (_hgPanel == null)
					return 0.0;

				var warping = 0.0;
				if (_hgCrossSection.IsS11A)
				{
					// A stored value at or below 1e-12 is treated as not yet computed, so a real
					// warping of zero is recomputed on every read. The S11A and normal caches fill
					// independently.
					if (Math.Abs(_unitWarpingS11A) <= 1E-12)
						_hgPanel.GetUnitWarping(_mStiffener.Position, _mStiffener.Position, _mStiffener.Position, out _unitWarpingS11A);
					warping = _unitWarpingS11A;
				}
				else
				{
					if (Math.Abs(_unitWarping) <= 1E-12)
						_hgPanel.GetUnitWarping(_mStiffener.Position, _mStiffener.Position, _mStiffener.Position, out _unitWarping);
					warping = _unitWarping;
				}

				return warping;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// The Constructor with a bridge object.
		/// </summary>
		/// <param name="mStiffener"></param>
		public HgStiffener(MStiffener mStiffener)
		{
			_mStiffener = mStiffener;
			// The cross-section and panel analysis objects must already exist when this is
			// constructed. If either is missing, the fields stay null and most members throw
			// later. Registering this object in AnalysisObjects is a side effect of construction.
			_hgCrossSection = _mStiffener.Panel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
			_hgPanel = _mStiffener.Panel.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPanel;
			AnalysisObjectType = MEnumAnalysisObjectType.HullGirderCalc;
			mStiffener.AnalysisObjects.Add(this);
			_centroid = new MPoint();
			_unitWarping = 0;
			_unitWarpingS11A = 0;
		}

		#endregion

		#region Public function


		/// <summary>
		/// Get the flange net thickness in mm
		/// </summary>
		/// <param name="corrosionFraction">The corrosion fraction</param>
		/// <returns>
		/// the flange net thickness.
		/// </returns>
		public double Get_t_flange_net(double corrosionFraction)
		{
			// corrosionFraction is a percentage: with tf 12, a flange addition of 2 and a fraction
			// of 50, this gives 12 - 2 * 50 / 100 = 11. The result is clamped at zero, so a larger
			// corrosion addition yields zero thickness and never a negative one.
			return Math.Max(_mStiffener.Properties.tf - CorrosionAdditionFlange * corrosionFraction / 100, 0);
		}

		/// <summary>
		/// Get the web net thickness in mm
		/// </summary>
		/// <param name="corrosionFraction">The corrosion fraction</param>
		/// <returns>
		/// the web net thickness.
		/// </returns>
		public double Get_t_web_net(double corrosionFraction)
		{
			// Same rule as the flange: the fraction is a percentage of the web corrosion addition,
			// and the result never goes below zero.
			return Math.Max(_mStiffener.Properties.tw - CorrosionAdditionWeb * corrosionFraction / 100, 0);
		}

		/// <summary>
		/// Get the moment of inertia for stiffeners excluding flanges.
		/// Plate = stiffener profile.
		/// </summary>
		/// <param name="corrosionFraction">The corrosion fraction</param>
		/// <param name="plateBreadth">Effective plate breath</param>
		/// <param name="momentOfInertia">The moment of inertia, in cm4</param>
		/// <param name="neutralAxis">The neutral axis</param>
		/// <returns>
		/// </returns>
		public void GetMomentOfInertia(double corrosionFraction, double plateBreadth, out double momentOfInertia, out double neutralAxis)
		{
			var bruttoPlateThickness = 0.0;
			var hgPlate = _mStiffener.GetPlate().GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPlate;
			// When the plate has no hull girder analysis object, the brutto thickness stays zero,
			// and so does the plate corrosion addition.
			if (hgPlate != null) bruttoPlateThickness = hgPlate.MPlate.Thickness;

			GetMomentOfInertiaWithPlateThickness(corrosionFraction, plateBreadth, bruttoPlateThickness, out momentOfInertia, out neutralAxis);
		}

		/// <summary>
		/// Get the moment of inertia for stiffeners excluding flanges.
		/// </summary>
		/// <param name="corrosionFraction">The corrosion fraction</param>
		/// <param name="plateBreadth">The plate breadth.</param>
		/// <param name="plateThickness">The brutto plate thickness.</param>
		/// <param name="momentOfInertia">The moment of inertia, in cm4</param>
		/// <param name="neutralAxis">The neutral axis</param>
		/// <returns>
		/// </returns>
		public void GetMomentOfInertiaWithPlateThickness(double corrosionFraction, double plateBreadth, double plateThickness, out double momentOfInertia, out double neutralAxis)
		{
			// The profile is looked up from the gross dimensions. The corrosion additions below
			// are then scaled by the percentage fraction, so the library computes net properties.
			var stiffenerProfile = Library.GetProfile(new IdentificationData((ProfileType) _mStiffener.Properties.StType, _mStiffener.Properties.RussianCode, _mStiffener.Properties.h, _mStiffener.Properties.bf, _mStiffener.Properties.tw, _mStiffener.Properties.tf));
			stiffenerProfile.CorrosionAdditionFlangeInMilliMeter = corrosionFraction / 100 * CorrosionAdditionFlange;
			stiffenerProfile.CorrosionAdditionWebInMilliMeter = corrosionFraction / 100 * CorrosionAdditionWeb;
			stiffenerProfile.WebSlopeAngleInDegrees = _mStiffener.webPlateAngle();
			var hgPlate = _mStiffener.GetPlate().GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPlate;
			if (hgPlate != null) stiffenerProfile.CorrosionAdditionPlateInMilliMeter = corrosionFraction / 100 * hgPlate.GetCorrosionAddition(_mStiffener.Position);
			stiffenerProfile.PlateBruttoThicknessInMilliMeter = plateThickness;
			stiffenerProfile.PlateTotalWidthInMillimeter = plateBreadth;
			// The total and effective plate widths are both set to the given breadth, so the whole
			// breadth counts as effective.
			stiffenerProfile.PlateEffectiveWidthInMilliMeter = plateBreadth;

			// The library returns m4. Multiplying by 1e8 converts to cm4, since 1 m4 = 1e8 cm4.
			momentOfInertia = stiffenerProfile.ResultsFromCalculation.IyyInMeter4 * 100000000;
			neutralAxis = stiffenerProfile.ResultsFromCalculation.GravityCentreZInMillimeter;
		}

		/// <summary>
		/// Get the weighted avearge plate thickness of the effective plating (without corrosion addition) based on the plate breadth
		/// </summary>
		/// <param name="plateBreadth">The plate breadth.</param>
		/// <param name="plateThickness">The avearge brutto plate thickness.</param>
		public void GetWeightedBruttoPlateThickness(double plateBreadth, out double plateThickness)
		{
			// The window is centred on the stiffener, half the breadth on each side. A breadth of
			// 800 at curve distance 5000 covers 4600 to 5400.
			var lowerBreadth = _mStiffener.CurveDistance - plateBreadth / 2;
			var upperBreadth = _mStiffener.CurveDistance + plateBreadth / 2;

			var sumThicknessUntilBorder = 0.0;
			var sumBreadth = 0.0;

			foreach (var plate in _mStiffener.Panel.Plates)
			{
				// Only plates that strictly overlap the window count. A plate that merely touches
				// an edge adds nothing.
				if ((plate.getEndCurveDistance() > lowerBreadth) && (plate.CurveDistance < upperBreadth))
				{
					var overlap = Math.Min(upperBreadth, plate.getEndCurveDistance()) - Math.Max(lowerBreadth, plate.CurveDistance);
					sumThicknessUntilBorder += plate.Thickness * Math.Max(0, overlap);
					sumBreadth += overlap;
				}
			}

			// If no plate overlaps the window, sumBreadth is zero and the result is NaN.
			plateThickness = sumThicknessUntilBorder / sumBreadth;
		}

		/// <summary>
		/// Gets the dimensions of the equivalent bulb.
		/// </summary>
		/// <param name="flangeBreadth">The flange breadth.</param>
		/// <param name="flangeThickness">The flange thickness.</param>
		public void GetEquivalentBulbDimensionsInmm(out double flangeBreadth, out double flangeThickness)
		{
			var stiffenerProfile = Library.GetProfile(new IdentificationData((ProfileType) _mStiffener.Properties.StType, _mStiffener.Properties.RussianCode, _mStiffener.Properties.h, _mStiffener.Properties.bf, _mStiffener.Properties.tw, _mStiffener.Properties.tf));

			// These equivalent flange values will be in the wrong order, with wider values for bulbs,
			// while other moduli expect a wider flange for non-bulb sections. The calling code will deal
			// with compensating for this mismatch.
			flangeBreadth = (double)stiffenerProfile.Property.EquivFlangeWidth;
			flangeThickness = (double)stiffenerProfile.Property.EquivFlangeThick;

			// The library gives metres, so multiplying by 1000 returns mm.
			flangeBreadth = flangeBreadth * 1000.0;
			flangeThickness = flangeThickness * 1000.0;
		}

		/// <summary>
		/// Get the current compartment type
		/// </summary>
		/// <returns>
		/// CSRCompartmentTypeEnum
		/// </returns>
		public CSRCompartmentTypeEnum GetCurrentCompartmentType()
		{
            // This list also decides which rule sets read the compartment from the CSIS data set.
            // IsOBBEBEX_RUNAV appears twice, which has no effect on the result. Any rule set not
            // listed here and not 1A1 falls back to OilWBTCombined.
            if (_hgCrossSection.HullModelShip.ApplicableRules.IsCSR
                || _hgCrossSection.HullModelShip.ApplicableRules.IsGALRETO
				|| _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_Offshore
				|| _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_RUNAV
				|| _hgCrossSection.HullModelShip.ApplicableRules.IsCSRTank
				|| _hgCrossSection.HullModelShip.ApplicableRules.IsCSRBulk
				|| _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_RUNAV
				)
			{
				var curCompId = _mStiffener.GetCurrentCsisCompartmentId();
				var lCompartment = CompartmentsDSF.GetCompartmentByCCompartment_Id(_hgCrossSection.HullModelShip.CsisShip.CompAndLoads.DataSet, curCompId);
				var lCompartmentData = _hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(lCompartment);
				return lCompartmentData.Type;
			}
			else if (_hgCrossSection.HullModelShip.ApplicableRules.Is1A1)//Rule 1A1
			{
				// 1A1 is rejected with an exception rather than falling back to a default.
				throw new NotImplementedException("MELVENIX 1A1 Rules are no longer supported");
			}
			else
			{
				return CSRCompartmentTypeEnum.OilWBTCombined;
			}
		}

		/// <summary>
		/// Get the adjacent compartment type
		/// </summary>
		/// <returns>
		/// CSRCompartmentTypeEnum
		/// </returns>
		public CSRCompartmentTypeEnum GetAdjacentCompartmentType()
		{
			// This must list the same rule sets as GetCurrentCompartmentType, so that current and
			// adjacent types come from the same source.
			if (_hgCrossSection.HullModelShip.ApplicableRules.IsCSR
				|| _hgCrossSection.HullModelShip.ApplicableRules.IsGALRETO
				|| _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_Offshore
				|| _hgCrossSection.HullModelShip.ApplicableRules.IsCSRTank
				|| _hgCrossSection.HullModelShip.ApplicableRules.IsCSRBulk
				|| _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_RUNAV
				)
			{
				var adjCompId = _mStiffener.GetAdjacentCsisCompartmentId();
				var lCompartment = CompartmentsDSF.GetCompartmentByCCompartment_Id(_hgCrossSection.HullModelShip.CsisShip.CompAndLoads.DataSet, adjCompId);
				var lCompartmentData = _hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(lCompartment);
				return lCompartmentData.Type;
			}
			else if (_hgCrossSection.HullModelShip.ApplicableRules.Is1A1)//Rule 1A1
			{
				throw new NotImplementedException("MELVENIX 1A1 Rules are no longer supported");
			}
			else
				return CSRCompartmentTypeEnum.OilWBTCombined;
		}

		/// <summary>
		/// Determines whether [is within corrosion zone below deck].
		/// </summary>
		/// <returns>
		///   <c>true</c> if [is within corrosion zone below deck]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsWithinCorrosionZoneBelowDeck()
		{
			// Attension: Outside this function, the index of 'MStiffener.CurveDistance' is used,
			//            so, the CurveDistance has to be used to judge weroter
			var ret = _hgPanel.IsWithinCorrosionZoneBelowWeatherDeck(_mStiffener.CurveDistance);
			return ret;
		}

		public bool IsWithin3mAboveBottomInChainLocker()
		{
			if (_mStiffener == null)
				return false;
			var ret = _hgPanel.IsWithin3mAboveBottomChainLocker(GetCurrentCsisCompartment(), _mStiffener.Position);
			return ret;
		}

		/// <summary>
		/// Determines whether is on the boundary of two heating tanks.
		/// </summary>
		/// <returns>
		///   <c>true</c> if is on the boundary of two heating tanks; otherwise, <c>false</c>.
		/// </returns>
		public bool IsOnBoundary2HeatedOilTank()
		{
			var aCCompartment = GetCurrentCsisCompartment();
			var aAdjCompartment = GetAdjacentCsisCompartment();
			return _hgPanel.IsBoundary2HeatedOilTank(aCCompartment, aAdjCompartment);
		}

		/// <summary>
		/// Determines whether [is on boundary2 ballast water tank].
		/// </summary>
		/// <returns>
		///   <c>true</c> if [is on boundary2 ballast water tank]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsOnBoundary2BallastWaterTank()
		{
			var aCCompartment = GetCurrentCsisCompartment();
			var aAdjCompartment = GetAdjacentCsisCompartment();
			return _hgPanel.IsBoundary2BallastWaterTank(aCCompartment, aAdjCompartment);
		}

		public bool IsCurrentTankHeated()
		{
			var compart = GetCurrentCsisCompartment();
			return _hgPanel.IsTankHeated(compart);
		}

		public bool IsBC_A_or_BC_B_and_Lge150()
		{
			return _hgPanel.IsBC_A_or_BC_B_and_Lge150();
		}

		public bool IsBC_A_or_BC_B_and_Lllge150()
		{
			return _hgPanel.IsBC_A_or_BC_B_and_Lllge150();
		}

		/// <summary>
		/// Determines whether [is at upper part of hold].
		/// </summary>
		/// <returns>
		///   <c>true</c> if [is at upper part of hold]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsAtUpperPartOfHold()
		{
			var ret = _hgPanel.IsInUpperPartOfCargoHold(GetCurrentCsisCompartment(), _mStiffener.Position);
			return ret;
		}

		/// <summary>
		/// Determines whether [is upper bracket on side frame].
		/// </summary>
		/// <returns>
		///   <c>true</c> if [is upper bracket on side frame]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsUpperBracketOnSideFrame()
		{
			return false;
		}

		/// <summary>
		/// Determines whether [is lower bracket on side frame].
		/// </summary>
		/// <returns>
		///   <c>true</c> if [is lower bracket on side frame]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsLowerBracketOnSideFrame()
		{
			return false;
		}

		/// <summary>
		/// Determines whether [is web horizontal].
		/// </summary>
		/// <returns>
		///   <c>true</c> if [is web horizontal]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsWebHorizontal()
		{
			var angWeb = _mStiffener.Ang_web;
			// The web counts as horizontal within 10 degrees of 0/360 or of 180. For example, 185
			// is horizontal and 100 is not.
			if (angWeb < 10 || angWeb > 350 || (angWeb > 170 && angWeb < 190))
				return true;
			return false;
		}

		/// <summary>
		/// Determines whether [is flange horizontal].
		/// </summary>
		/// <returns>
		///   <c>true</c> if [is flange horizontal]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsFlangeHorizontal()
		{
			// Both angles are folded into 0..180 first. The flange is horizontal when web plus
			// flange is within 10 degrees of 180 or of 0/360. For example, web 90 and flange 95
			// give |180-185| = 5, which is horizontal.
			var angWeb = _mStiffener.Ang_web;
			if (angWeb > 180)
				angWeb = 360 - angWeb;
			var angFlange = _mStiffener.Ang_flange;
			if (angFlange > 180)
				angFlange = 360 - angFlange;
			var effectiveAngle = Math.Abs(180 - angWeb - angFlange);
			if (effectiveAngle < 10 || effectiveAngle > 170)
				return true;
			return false;
		}

		/// <summary>
		/// Determines whether [is lower part of main frame].
		/// </summary>
		/// <returns>
		///   <c>true</c> if [is lower part of main frame]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsLowerPartOfMainFrame()
		{
			return false;
		}

		/// <summary>
		/// Is in the lower part (bottom and lower hopper).
		/// </summary>
		/// <returns></returns>
		public bool IsLowerPart()
		{
			// Only bottom double hull, lower hopper and double side compartments are tested.
			// Position is converted from mm to m for the panel check.
			switch (GetCurrentCompartmentType())
			{
				case CSRCompartmentTypeEnum.BottomDoubleHull:
				case CSRCompartmentTypeEnum.LowerHopper:
				case CSRCompartmentTypeEnum.DoubleSide:
					return _hgPanel.IsLowerPart(_mStiffener.Position.Y / 1000.0, _mStiffener.Position.Z / 1000.0);
				default:
					return false;
			}
		}

		private bool IsPlateHorizontal()
		{
			var mPlate = MStiffener.GetPlate();
			var mSegment = mPlate.getSegment();
			// A curved segment, with a positive radius, is never treated as horizontal.
			if (mSegment.Radius > 0)
				return false;
			// The orientation is converted from radians to degrees and folded into 0..180. Within
			// 10 degrees of level counts as horizontal.
			var angWeb = mSegment.OrientationAtStart() * 180 / Math.PI;
			if (angWeb > 180)
				angWeb = 360 - angWeb;
			return angWeb < 10 || angWeb > 170;
		}

		/// <summary>
		/// Determines whether [is top of current compartment].
		/// </summary>
		/// <returns>
		///   <c>true</c> if [is top of current compartment]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsTopOfCurrentCompartment()
		{
			var bIsTop = false;
			var mPlate = MStiffener.GetPlate();

			if (_hgCrossSection.HullModelShip.ApplicableRules.IsCSR
				|| _hgCrossSection.HullModelShip.ApplicableRules.IsGALRETO
				|| _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_Offshore
				|| _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_RUNAV
				|| _hgCrossSection.HullModelShip.ApplicableRules.IsCSRTank
				|| _hgCrossSection.HullModelShip.ApplicableRules.IsCSRBulk
				)
			{
				var curCompId = _mStiffener.GetCurrentCsisCompartmentId();
				var lCompartment = CompartmentsDSF.GetCompartmentByCCompartment_Id(_hgCrossSection.HullModelShip.CsisShip.CompAndLoads.DataSet, curCompId);
				var lCompartmentData = _hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(lCompartment);
				if (IsPlateHorizontal())
				{
					// The stiffener counts as at the top when either end of its plate lies from 0
					// up to, but not including, 400 below the compartment MaxZ. A plate end above
					// MaxZ does not count.
					if (lCompartmentData.MaxZ - mPlate.StartPoint.Z >= 0 && lCompartmentData.MaxZ - mPlate.StartPoint.Z < 400 ||
					    lCompartmentData.MaxZ - mPlate.EndPoint.Z >= 0 && lCompartmentData.MaxZ - mPlate.EndPoint.Z < 400)
						bIsTop = true;
				}
			}
			else if (_hgCrossSection.HullModelShip.ApplicableRules.Is1A1)//Rule 1A1
			{
				throw new NotImplementedException("MELVENIX 1A1 Rules are no longer supported");
			}

			return bIsTop;
		}

		/// <summary>
		/// Gets the bending efficiency of the attached plate.
		/// </summary>
		/// <returns>
		/// The bending efficiency.
		/// </returns>
		public double GetBendingEfficiency()
		{
			var attachedPlate = GetAttachedPlate();
			if (attachedPlate == null)
				return 0.0;
			return attachedPlate.BendingEfficiency;
		}

		/// <summary>
		/// Gets the shear efficiency of the attached plate
		/// </summary>
		/// <returns>
		/// The shear efficiency.
		/// </returns>
		public double GetShearEfficiency()
		{
			var attachedPlate = GetAttachedPlate();
			if (attachedPlate == null)
				return 0.0;
			return attachedPlate.ShearEfficiency;
		}

		/// <summary>
		/// Gets the efficiency of attached plate on section modulus or shear area
		/// </summary>
		/// <returns>
		/// The efficiency.
		/// </returns>
		public double GetEfficiency()
		{
			var attachedPlate = GetAttachedPlate();
			if (attachedPlate == null)
				return 0.0;
			// The cross-section's efficiency type decides whether bending or shear efficiency is
			// returned.
			return _hgCrossSection.EfficiencyType == MEnumEfficiencyType.Bending ? attachedPlate.BendingEfficiency : attachedPlate.ShearEfficiency;
		}

		#endregion

		#region Protected function

		/// <summary>
		/// Gets the plate which is attached with the stiffener.
		/// </summary>
		/// <returns></returns>
		protected MPlate GetAttachedPlate()
		{
			// No panel means no attached plate, and the callers then report zero efficiency.
			if (_hgPanel == null)
				return null;

			var platForStiffener = _hgPanel?.GetPlate(_mStiffener.Position);
			// A stiffener whose position lies on no plate of the panel is an error, unlike a
			// missing panel.
			if (platForStiffener == null)
				throw new NullReferenceException($"The stiffener {_mStiffener.Name} at panel {_mStiffener.Panel.Name} is disconnected from structure. Please check if any plate overlaps the stiffener attachment point.");

			return platForStiffener;
		}

		#endregion

		/// <summary>
		/// The value -2 marks an id not yet looked up. Any fetched id, including -1, is cached, so
		/// the lookup on the stiffener runs at most once per object.
		/// </summary>
		private int _currentCsisCompartmentId = -2;
		private int _adjacentCsisCompartmentId = -2;

		public CCompartment GetCurrentCsisCompartment()
		{
			// The id is cached, but the compartment is looked up again in the data set on each
			// call.
			if (_currentCsisCompartmentId < -1)
				_currentCsisCompartmentId = _mStiffener.GetCurrentCsisCompartmentId();
			return (CompartmentsDSF.GetCompartmentByCCompartment_Id(_hgCrossSection.HullModelShip.CsisShip.CompAndLoads.DataSet, _currentCsisCompartmentId));
		}

		public CCompartment GetAdjacentCsisCompartment()
		{
			if (_adjacentCsisCompartmentId < -1)
				_adjacentCsisCompartmentId = _mStiffener.GetAdjacentCsisCompartmentId();
			return CompartmentsDSF.GetCompartmentByCCompartment_Id(_hgCrossSection.HullModelShip.CsisShip.CompAndLoads.DataSet, _adjacentCsisCompartmentId);
		}
	}
}
