using System;
using GALDALOR.ZALRELIO.GearFaceloadDistribution.Win;

namespace GALDALOR.NMCP.GearFaceloadDistribution.Win
{
	public class Result
	{
		/// <summary>
		/// Number of least-squares coefficients, so the fitted curves are polynomials of degree 4.
		/// </summary>
		private static int _polynomes = 5;

		/// <summary>
		/// Every curve has one sample per resolution step, with sample i standing for position
		/// i/(resolution-1) along the face. Curves that are never set stay zero, so they add
		/// nothing to the sums in CalculateKHb.
		/// </summary>
		double[] _PBendingShear = new double[Data._resolution];
		double[] _PTorsion = new double[Data._resolution];
		double[] _PTorsion2 = new double[Data._resolution];
		double[] _WBendingShear = new double[Data._resolution];
		double[] _WTorsion = new double[Data._resolution];
		double[] _WTorsion2 = new double[Data._resolution];
		double[] _PMeshBendingShear = new double[Data._resolution];
		double[] _PMeshDeflection = new double[Data._resolution];
		double[] _WMeshBendingShear = new double[Data._resolution];
		double[] _WMeshDeflection = new double[Data._resolution];
		double[] _CombinedDeflection = new double[Data._resolution];
		double[] _MeshLoad = new double[Data._resolution];
		double[] _BearingDeflections = new double[Data._resolution];
		double[] _HelixModification = new double[Data._resolution];
		double[] _MeshMisalignment = new double[Data._resolution];
		double[] _ElasticDeflection = new double[Data._resolution];
		Data _data;
		/// <summary>
		/// Peak-to-mean ratio of the worst misalignment combination, set only by CalculateKHb.
		/// </summary>
		double _KHb;
		double _MeanMeshDeflection;

		/// <summary>
		/// Each CalculateRIA call overwrites this; CalculateKHb restores the value of the chosen
		/// combination afterwards.
		/// </summary>
		double _RIA;  
		MisalignmentDirection _LoadSide;
		double _Ksii;

		MisalignmentDirection _MWC;
		MisalignmentDirection _CWC;

		public double RunningInAmount { get { return _RIA; } }
		public double Ksii { get { return _Ksii; } }
		public MisalignmentDirection MWC { get { return _MWC; } }
		public MisalignmentDirection CWC { get { return _CWC; } }

		/// <summary>
		/// Used as the divisor in CalculateKHb, which replaces zero with 1 before dividing.
		/// </summary>
		public double MeanMeshDeflection { get { return _MeanMeshDeflection; } set { _MeanMeshDeflection = value; } }

		#region read data into result

		public void SetPBendingShear(double[] bs)
		{
			for (int i = 0; i < Data._resolution; i++)
				_PBendingShear[i] = bs[i];
			// Bending/shear curves are stored with both end points pulled to zero; torsion curves
			// are stored as given.
			RealignElasticCurve(_PBendingShear);
		}
		public void SetPTorsion(double[] t1, double[] t2)
		{
			for (int i = 0; i < Data._resolution; i++)
			{
				_PTorsion[i] = t1[i];
				_PTorsion2[i] = t2[i];
			}
		}
		public void SetWBendingShear(double[] bs)
		{
			for (int i = 0; i < Data._resolution; i++)
				_WBendingShear[i] = bs[i];
			RealignElasticCurve(_WBendingShear);
		}
		public void SetWTorsion(double[] t1, double[] t2)
		{
			for (int i = 0; i < Data._resolution; i++)
			{
				_WTorsion[i] = t1[i];
				_WTorsion2[i] = t2[i];
			}
		}
		/// <summary>
		/// Subtracts the straight chord between the first and last samples, so only the bending of
		/// the curve is left. Example with 3 samples {1, 2, 5}: start 1, end 5, giving {0,
		/// 2-1-4*1/2 = -1, 0}.
		/// </summary>
		private void RealignElasticCurve(double[] Curve)
		{
			double start = Curve[0];
			double end = Curve[Data._resolution - 1];
			for (int i = 0; i < Data._resolution; i++)
				Curve[i] = Curve[i] - start - (end - start) * i / (Data._resolution - 1);
		}
		#endregion
		
		#region post process

		/// <summary>
		/// Only the element at index (int)FirstMesh - 1 counts as the meshing section, and elements
		/// before it count as lead face. Lengths after it still enter the complete face. Example:
		/// lengths 20, 30, 50 with the mesh element at index 1 and 100 samples give lead index 20
		/// and 30 mesh samples.
		/// </summary>
		public void FixMeshDeflections()
		{
			double pCompleteFace = 0.0;
			double wCompleteFace = 0.0;
			double pLeadFace = 0.0;
			double wLeadFace = 0.0;
			double pMeshLength = 0.0;
			double wMeshLength = 0.0;
			int i;
			for (i = 0; i < _data.PinionGeometry.NumberOfElements; i++)
			{
				pCompleteFace += _data.PinionGeometry.Geometry[i].Length;
				if (i == (int)_data.PinionGeometry.FirstMesh - 1)
					pMeshLength = _data.PinionGeometry.Geometry[i].Length;
				else
					if (i < (int)_data.PinionGeometry.FirstMesh - 1)
					pLeadFace += _data.PinionGeometry.Geometry[i].Length;
			}

			for (i = 0; i < _data.WheelGeometry.NumberOfElements; i++)
			{
				wCompleteFace += _data.WheelGeometry.Geometry[i].Length;
				if (i == (int)_data.WheelGeometry.FirstMesh - 1)
					wMeshLength = _data.WheelGeometry.Geometry[i].Length;
				else
					if (i < (int)_data.WheelGeometry.FirstMesh - 1)
					wLeadFace += _data.WheelGeometry.Geometry[i].Length;
			}

			// Lengths are scaled by the complete face length, so indices line up with the sampled
			// curves, which span the whole face.
			int pLeadIndex = (int)(pLeadFace * Data._resolution / pCompleteFace);	// use complete length
			int pMeshIndex = (int)(pMeshLength * Data._resolution / pCompleteFace);	// use complete length
			int wLeadIndex = (int)(wLeadFace * Data._resolution / wCompleteFace);	// use complete length
			int wMeshIndex = (int)(wMeshLength * Data._resolution / wCompleteFace);	// use complete length

			double[] pMS = new double[_polynomes];
			double[] wMS = new double[_polynomes];

			// If the mesh section maps to fewer than 2 samples, SolveMLS zeroes the coefficients
			// and the bending/shear part becomes flat.
			SolveMLS(_PBendingShear, pLeadIndex, pMeshIndex, pMS, _polynomes);
			SolveMLS(_WBendingShear, wLeadIndex, wMeshIndex, wMS, _polynomes);

			double bs, x;
			double pm = pMS[0];
			double wm = wMS[0];
			if (_data.PinionGeometry.TIE == Direction.Right)
			{
				pm = 0.0;
				for (i = 0; i < _polynomes; i++)
					pm += pMS[i];
			}
			if (_data.WheelGeometry.TIE == Direction.Right)
			{
				wm = 0.0;
				for (i = 0; i < _polynomes; i++)
					wm += wMS[i];
			}

			// p0 is the fitted value at x = 0, and pE, the sum of all coefficients, is the value
			// at x = 1. The smaller of the two becomes the reference level.
			double p0 = pMS[0];
			double w0 = wMS[0];
			double pE = 0;
			double wE = 0;
			for (i = 0; i < _polynomes; i++)
			{
				pE += pMS[i];
				wE += wMS[i];
			}
			// take less deflection!
			pm = p0 > pE ? pE : p0;
			wm = w0 > wE ? wE : w0;

			for (i = 0; i < Data._resolution; i++)
			{
				// The polynomial was fitted on the mesh section's own 0..1 range, but here it is
				// evaluated across the whole face using the same 0..1 range.
				x = ((double)i) / (Data._resolution - 1);
				_PMeshBendingShear[i] = pm;
				_WMeshBendingShear[i] = wm;
				for (int j = 0; j < _polynomes; j++)
				{
					_PMeshBendingShear[i] -= pMS[j] * Math.Pow(x, j);
					_WMeshBendingShear[i] -= wMS[j] * Math.Pow(x, j);
				}
				// Subtracting the fit from its smaller end value leaves mostly non-positive
				// values, and any positive remainder is cut to zero.
				if (_PMeshBendingShear[i] > 0)
					_PMeshBendingShear[i] = 0.0;
				if (_WMeshBendingShear[i] > 0)
					_WMeshBendingShear[i] = 0.0;

				// when mesh length = 0 forget shear and bending, only use torque			
				if (pMeshLength > 0)
					_PMeshDeflection[i] = _PMeshBendingShear[i] + _PTorsion[i];
				else
					_PMeshDeflection[i] = _PTorsion[i];
				if (wMeshLength > 0)
					_WMeshDeflection[i] = _WMeshBendingShear[i] + _WTorsion[i];
				else
					_WMeshDeflection[i] = _WTorsion[i];

				bs = _PMeshDeflection[i] + _WMeshDeflection[i];
				_CombinedDeflection[i] = bs;
				_ElasticDeflection[i] = bs;
			}
			// Only the elastic copy is shifted to zero mean; _CombinedDeflection keeps the
			// unshifted sum.
			Balance(_ElasticDeflection, 0.0, false);
		}

		/// <summary>
		/// Sets up least-squares normal equations for a polynomial in x = i/(iPoints-1): matrix
		/// entry (i,j) is the sum of x^(i+j), and right-hand entry i is the sum of Source*x^i.
		/// Source is read from iStart to iStart+iPoints-1. The caller reads the coefficients back
		/// from Polynomes, lowest power first, after InvertMatrix.
		/// </summary>
		bool SolveMLS(double[] Source, int iStart, int iPoints, double[] Polynomes, int iPolynomes)
		{
			if (Source == null || iPoints < 2 || Polynomes == null || iPolynomes < 1)
			{
				if (Polynomes != null)
					for (int k = 0; k < iPolynomes; k++)
						Polynomes[k] = 0;
				return false;
			}

			double[] xValue = new double[iPoints];
			double[,] MLS = new double[iPolynomes, iPolynomes];
			int i;
			for (i = 0; i < iPoints; i++)
				xValue[i] = ((double)i) / (iPoints - 1);
			for (i = 0; i < iPolynomes; i++)
			{
				for (int j = 0; j < iPolynomes; j++)
				{
					MLS[i, j] = 0.0;
					for (int iVar = 0; iVar < iPoints; iVar++)
						MLS[i, j] += Math.Pow(xValue[iVar], i + j);
				}
				Polynomes[i] = 0.0;
				for (int iVar = 0; iVar < iPoints; iVar++)
					Polynomes[i] += Source[iStart + iVar] * Math.Pow(xValue[iVar], i);
			}

			Utilities.InvertMatrix(MLS, Polynomes);

			return true;
		}

		public void Balance(double[] Curve, double Line, bool AboveZero)
		{
			if (Curve == null || Curve.Length == 0)
				return;
			double Max = -1e100;
			double Min = 1e100;
			double S;
			double Level;
			double Cut = 0;
			double CutBefore;
			int n = Curve.Length;
			for (int i = 0; i < n; i++)
			{
				// NaN samples are written back as 0 before the range is taken.
				if (Double.IsNaN(Curve[i]))
					Curve[i] = 0;
				if (Curve[i] > Max)
					Max = Curve[i];
				if (Curve[i] < Min)
					Min = Curve[i];
			}
			Level = (Max + Min) / 2;
			S = Math.Abs(Max - Min) / 10000;

			int count = 0;
			do
			{
				CutBefore = Cut;
				Level += Cut / (2 * n);
				Cut = 0.0;
				for (int i = 0; i < n; i++)
				{
					if (AboveZero)
					{
						if (Curve[i] + Line - Level >= 0)
							Cut += Curve[i] - Level;
						else 
							Cut += Curve[i] - Level + Math.Abs((Curve[i] - Level + Line));
					}
					else 
					Cut += Curve[i] - Level;
				}
			} while ((count++ < 1000) && (Math.Abs(Cut - CutBefore) > S || Math.Abs(Cut) > S));
			for (int i = 0; i < n; i++)
			{
				Curve[i] += Line - Level;
				if (AboveZero && Curve[i] < 0)
					Curve[i] = 0.0;
			}
		}

		/// <summary>
		/// Needs the bearing, helix and elastic curves to be filled first. The two if-pairs below
		/// cover the signs of manufacturing and clearance misalignment. A sign whose direction is
		/// fixed to the other value is skipped, so its m stays 0.
		/// </summary>
		public void CalculateKHb()
		{
			double Diff = 0;
			_MWC = MisalignmentDirection.Unknown;
			_CWC = MisalignmentDirection.Unknown;
			_MeanMeshDeflection = this.Data.MMDeflection;
			if (_MeanMeshDeflection == 0)
				_MeanMeshDeflection = 1;
			int i;
			double m1 = 0;
			double m2 = 0;
			double m3 = 0;
			double m4 = 0;
			MisalignmentDirection side1 = MisalignmentDirection.Unknown;
			MisalignmentDirection side2 = MisalignmentDirection.Unknown;
			MisalignmentDirection side3 = MisalignmentDirection.Unknown;
			MisalignmentDirection side4 = MisalignmentDirection.Unknown;

			double ria1 = 0;
			double ria2 = 0;
			double ria3 = 0;
			double ria4 = 0;

			#region Combinations
			// positive / negative
			if (_data.MisManufactDir != MisalignmentDirection.Positive)
			{
				if (_data.MisClearancesDir != MisalignmentDirection.Positive)
				{
					for (i = 0; i < Data._resolution; i++)
					{
						// Each combination builds a linear ramp from 0 to its signed misalignment
						// sum. The ramp is balanced after the mesh load is built, which only
						// changes the stored curve, because the mesh-load balance removes any
						// constant offset.
						_MeshMisalignment[i] = i * (-_data.MisManufact - _data.MisClearances) / (Data._resolution - 1);
						_MeshLoad[i] = _BearingDeflections[i] + _MeshMisalignment[i] + _HelixModification[i] + _ElasticDeflection[i];
					}
					Balance(_MeshMisalignment, 0.0, false);
					Balance(_MeshLoad, _MeanMeshDeflection, true);
					Diff = -1e100;
					for (i = 0; i < Data._resolution; i++)
					{
						// Strict > keeps the first peak. A peak in the first quarter counts as
						// Negative, one in the last quarter as Positive, and anything else as
						// Unknown.
						if (_MeshLoad[i] > Diff)
						{
							Diff = _MeshLoad[i];
							if (i < Data._resolution / 4)
								side1 = MisalignmentDirection.Negative;
							else if (i >= 3 * Data._resolution / 4)
								side1 = MisalignmentDirection.Positive;
							else
								side1 = MisalignmentDirection.Unknown;
						}
					}
					// The factor is the peak less half the running-in allowance, divided by the
					// mean. CalculateRIA also sets _RIA, which is saved per combination.
					m1 = (Diff - CalculateRIA(Diff) / 2) / _MeanMeshDeflection;
					ria1 = _RIA;
				}
				if (_data.MisClearancesDir != MisalignmentDirection.Negative)
				{
					for (i = 0; i < Data._resolution; i++)
					{
						_MeshMisalignment[i] = i * (-_data.MisManufact + _data.MisClearances) / (Data._resolution - 1);
						_MeshLoad[i] = _BearingDeflections[i] + _MeshMisalignment[i] + _HelixModification[i] + _ElasticDeflection[i];
					}
					Balance(_MeshMisalignment, 0.0, false);
					Balance(_MeshLoad, _MeanMeshDeflection, true);
					Diff = -1e100;
					for (i = 0; i < Data._resolution; i++)
					{
						if (_MeshLoad[i] > Diff)
						{
							Diff = _MeshLoad[i];
							if (i < Data._resolution / 4)
								side2 = MisalignmentDirection.Negative;
							else if (i >= 3 * Data._resolution / 4)
								side2 = MisalignmentDirection.Positive;
							else
								side2 = MisalignmentDirection.Unknown;
						}
					}
					m2 = (Diff - CalculateRIA(Diff) / 2) / _MeanMeshDeflection;
					ria2 = _RIA;
				}
			}
			// negative / positive
			if (_data.MisManufactDir != MisalignmentDirection.Negative)
			{
				if (_data.MisClearancesDir != MisalignmentDirection.Positive)
				{
					for (i = 0; i < Data._resolution; i++)
					{
						_MeshMisalignment[i] = i * (_data.MisManufact - _data.MisClearances) / (Data._resolution - 1);
						_MeshLoad[i] = _BearingDeflections[i] + _MeshMisalignment[i] + _HelixModification[i] + _ElasticDeflection[i];
					}
					Balance(_MeshMisalignment, 0.0, false);
					Balance(_MeshLoad, _MeanMeshDeflection, true);
					Diff = -1e100;
					for (i = 0; i < Data._resolution; i++)
					{
						if (_MeshLoad[i] > Diff)
						{
							Diff = _MeshLoad[i];
							if (i < Data._resolution / 4)
								side3 = MisalignmentDirection.Negative;
							else if (i >= 3 * Data._resolution / 4)
								side3 = MisalignmentDirection.Positive;
							else
								side3 = MisalignmentDirection.Unknown;
						}
					}
					m3 = (Diff - CalculateRIA(Diff) / 2) / _MeanMeshDeflection;
					ria3 = _RIA;
				}
				if (_data.MisClearancesDir != MisalignmentDirection.Negative)
				{
					for (i = 0; i < Data._resolution; i++)
					{
						_MeshMisalignment[i] = i * (_data.MisManufact + _data.MisClearances) / (Data._resolution - 1);
						_MeshLoad[i] = _BearingDeflections[i] + _MeshMisalignment[i] + _HelixModification[i] + _ElasticDeflection[i];
					}
					Balance(_MeshMisalignment, 0.0, false);
					Balance(_MeshLoad, _MeanMeshDeflection, true);
					Diff = -1e100;
					for (i = 0; i < Data._resolution; i++)
					{
						if (_MeshLoad[i] > Diff)
						{
							Diff = _MeshLoad[i];
							if (i < Data._resolution / 4)
								side4 = MisalignmentDirection.Negative;
							else if (i >= 3 * Data._resolution / 4)
								side4 = MisalignmentDirection.Positive;
							else
								side4 = MisalignmentDirection.Unknown;
						}
					}
					m4 = (Diff - CalculateRIA(Diff) / 2) / _MeanMeshDeflection;
					ria4 = _RIA;
				}
			}
			#endregion	Combinations

			// Ties go to the lower index, for example m values 1.2, 1.5, 1.5, 0.9 select index 1.
			int MaxIndex = GetMaxIndex(m1, m2, m3, m4);
			MisalignmentDirection MSide = MisalignmentDirection.Unknown;
			// set final result
			if (MaxIndex == 0)	// (m1 > Max(m2, Max(m3, m4)))
			{
				_MWC = MisalignmentDirection.Negative;
				_CWC = MisalignmentDirection.Negative;
				_KHb = m1;
				MSide = side1;
				_RIA = ria1;
			}
			else if (MaxIndex == 1)	// (m2 > Max(m1, Max(m3, m4)))
			{
				_MWC = MisalignmentDirection.Negative;
				_CWC = MisalignmentDirection.Positive;
				_KHb = m2;
				MSide = side2;
				_RIA = ria2;
			}
			else if (MaxIndex == 2)	// (m3 > Max(m1, Max(m2, m4)))
			{
				_MWC = MisalignmentDirection.Positive;
				_CWC = MisalignmentDirection.Negative;
				_KHb = m3;
				MSide = side3;
				_RIA = ria3;
			}
			else if (MaxIndex == 3)	// (m4 > Max(m1, Max(m2, m3)))
			{
				_MWC = MisalignmentDirection.Positive;
				_CWC = MisalignmentDirection.Positive;
				_KHb = m4;
				MSide = side4;
				_RIA = ria4;
			}
			_LoadSide = MSide;

			// save converged values of mf, cl
			_data.MisManufactWC = _data.MisManufact != 0 && _data.MisManufactDir == MisalignmentDirection.Unknown ? _MWC : MisalignmentDirection.Unknown;
			_data.MisClearancesWC = _data.MisClearances != 0 && _data.MisClearancesDir == MisalignmentDirection.Unknown ? _CWC : MisalignmentDirection.Unknown;

			// The mesh arrays still hold whichever combination ran last, so the chosen one is
			// rebuilt here to leave the published curves matching KHb.
			int iM = MWC == MisalignmentDirection.Negative ? -1 : (MWC == MisalignmentDirection.Positive ? +1 : 0);
			int iC = CWC == MisalignmentDirection.Negative ? -1 : (CWC == MisalignmentDirection.Positive ? +1 : 0);
			double Summa = iM * _data.MisManufact + iC * _data.MisClearances;
			for (i = 0; i < Data._resolution; i++)
			{
				_MeshMisalignment[i] = i * Summa / (Data._resolution - 1);
				_MeshLoad[i] = _BearingDeflections[i] + _MeshMisalignment[i] + _HelixModification[i] + _ElasticDeflection[i];
			}
			Balance(_MeshMisalignment, 0.0, false);
			Balance(_MeshLoad, _MeanMeshDeflection, true);

			// ksii
			if (_MeanMeshDeflection > 0.0)
				_Ksii = -(_MeshLoad[Data._resolution - 1] - _MeshLoad[0]) / (2 * _MeanMeshDeflection);
			else
				_Ksii = 0.0;
		}

		/// <summary>
		/// Returns the first index whose value is at least all the others. If every comparison
		/// fails, for example with NaN, it falls back to 0.
		/// </summary>
		private int GetMaxIndex(double d1, double d2, double d3, double d4)
		{
			int iMax = 0;
			if (d1 >= d2 && d1 >= d3 && d1 >= d4)
				iMax = 0;
			else if (d2 >= d1 && d2 >= d3 && d2 >= d4)
				iMax = 1;
			else if (d3 >= d1 && d3 >= d2 && d3 >= d4)
				iMax = 2;
			else if (d4 >= d1 && d4 >= d2 && d4 >= d3)
				iMax = 3;
			return iMax;
		}

		/// <summary>
		/// Running-in allowance from the excess peak, MaxLoad = 2 * (peak - mean). Example: peak 30
		/// and mean 10 give MaxLoad 40. A surface-hardened gear then gets 0.15 * 40 = 6, which is the cap. The
		/// pinion and wheel allowances are averaged.
		/// </summary>
		private double CalculateRIA(double max)
		{
			double MaxLoad = 2 * (max - _MeanMeshDeflection);

			double pRIA;
			double pLimit = _data.PELimit;
			if (_data.PType == SteelType.SurfaceHardened)
			{
				pRIA = 0.15 * MaxLoad;
				if (pRIA > 6)
					pRIA = 6;
			}
			else if (pLimit != 0)
			{
				// For other steel types the allowance is 320 * MaxLoad / limit, capped at
				// 12800/limit above speed 10 and at 25600/limit above speed 5. A zero limit gives
				// 0. Example: limit 1000, MaxLoad 50, speed 12 give 16, which is capped to 12.8.
				pRIA = 320 * MaxLoad / pLimit;
				if (_data.PLSpeed > 10 && pRIA > 12800 / pLimit)
					pRIA = 12800 / pLimit;
				else if (_data.PLSpeed > 5 && pRIA > 25600 / pLimit)
					pRIA = 25600 / pLimit;
			}
			else
				pRIA = 0.0;

			double wRIA;
			double wLimit = _data.WELimit;
			if (_data.WType == SteelType.SurfaceHardened)
			{
				wRIA = 0.15 * MaxLoad;
				if (wRIA > 6)
					wRIA = 6;
			}
			else if (wLimit != 0)
			{
				wRIA = 320 * MaxLoad / wLimit;
				if (_data.WLSpeed > 10 && wRIA > 12800 / wLimit)
					wRIA = 12800 / wLimit;
				else if (_data.WLSpeed > 5 && wRIA > 25600 / wLimit)
					wRIA = 25600 / wLimit;
			}
			else
				wRIA = 0.0;

			_RIA = (pRIA + wRIA) / 2;
			return _RIA;
		}
		#endregion

		#region Read property

		public double KHb
		{
			get
			{
				return _KHb;
			}
		}

		public MisalignmentDirection LoadSide
		{
			get
			{
				return _LoadSide;
			}
		}

		public double[] PinionBendingShear
		{
			get
			{
				return _PBendingShear;
			}
		}

		public double[] PinionTorsion
		{
			get
			{
				return _PTorsion;
			}
		}

		public double[] PinionTorsion2
		{
			get
			{
				return _PTorsion2;
			}
		}

		public double[] WheelBendingShear
		{
			get
			{
				return _WBendingShear;
			}
		}

		public double[] WheelTorsion
		{
			get
			{
				return _WTorsion;
			}
		}

		public double[] WheelTorsion2
		{
			get
			{
				return _WTorsion2;
			}
		}

		public double[] MeshLoad
		{
			get
			{
				return _MeshLoad;
			}
		}

		public double[] PinionMeshBendingShear
		{
			get
			{
				return _PMeshBendingShear;
			}
		}

		public double[] PinionMeshDeflection
		{
			get
			{
				return _PMeshDeflection;
			}
		}

		public double[] WheelMeshBendingShear
		{
			get
			{
				return _WMeshBendingShear;
			}
		}

		public double[] WheelMeshDeflection
		{
			get
			{
				return _WMeshDeflection;
			}
		}

		#endregion

		/// <summary>
		/// Writes MMDeflection into the caller's data before cloning, so the caller's object
		/// changes too. The divisor uses the element at index 2 when FirstMesh is Third, otherwise
		/// index 4. Example: force 2000, length 100, stiffness 20 give 1.
		/// </summary>
		public Result(Data data)
		{
			double smallLength = data.PinionGeometry.Geometry[data.PinionGeometry.FirstMesh == Mesh.Third ? 3 - 1 : 5 - 1].Length;
			// Zero or negative length and stiffness are replaced by 1 to avoid dividing by zero.
			if (smallLength <= 0)
				smallLength = 1;
			double CStiffness = data.CStiffness;
			if (CStiffness <= 0)
				CStiffness = 1;
			data.MMDeflection = data.CForce / (smallLength * CStiffness);

			_data = (Data)data.Clone();
			// set helix data
			for (int i = 0; i < Data._resolution; i++)
				_HelixModification[i] = data.HelixResult[i];
			// only balance helix once and store result
			Balance(_HelixModification, 0.0, false);
		}

		public Data Data
		{
			get
			{
				return _data;
			}
		}
		
		/// <summary>
		/// Overwrites the misalignment inputs on the cloned data that CalculateKHb reads, so this
		/// must run before it.
		/// </summary>
		public void SetMisalignments(double dDeflect, double dManufact, MisalignmentDirection MSide, double dBearing, MisalignmentDirection BSide)
		{
			_data.MisDeflect = dDeflect;
			_data.MisManufact = dManufact;
			_data.MisManufactDir = MSide;
			_data.MisClearances = dBearing;
			_data.MisClearancesDir = BSide;

			for (int i = 0; i < Data._resolution; i++)
				_BearingDeflections[i] = i * _data.MisDeflect / (Data._resolution - 1);
			Balance(_BearingDeflections, 0.0, false);
		}

		public double[] CombinedDeflections
		{
			get
			{ return _CombinedDeflection; }
		}

		public double[] BearingDeflections
		{
			get
			{ return _BearingDeflections; }
		}

		public double[] HelixModification
		{
			get
			{ return _HelixModification; }
		}

		public double[] MeshMisalignment
		{
			get
			{ return _MeshMisalignment; }
		}

		public double[] ElasticDeflection
		{
			get
			{ return _ElasticDeflection; }
		}
	}
}
