/*
 * Defines the nested types PULSData uses to hold capacity-curve points, calculation result rows,
 * prestress inputs and rule references. Most of them are WorkspaceObject subclasses whose setters
 * raise PropertyChanged with the property's own name. CapacityCurveGraphEntry keeps a list of
 * CapacityCurve points keyed by curve type and data type. Add inserts or overwrites one point, and
 * the GetXValue, GetYValue and GetAdditionalEigenValues readers project a point onto the two axes
 * named by the curve type while widening min/max bounds held by the caller. Each class that has a
 * Reset method calls it from its (parent, name) constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
	public partial class PULSData : GALDALOR.Commons.GenericDataControl.GenericDataBaseModel.GenericDataBaseModel
	{
		private partial class CapacityCurve
		{
			/// <summary>
			/// Creates a point for the given curve and data type with all three stresses at 0 and
			/// Limit 0.
			/// </summary>
			public CapacityCurve(PULSCapacityCurveTypeClass.EPULSCapacityCurveType curveType, EPULSDataTypeEnumType dataType)
			{
				CurveType = curveType;
				DataType = dataType;
				Sigma_1 = 0d;
				Sigma_2 = 0d;
				Tau_1_2 = 0d;
				Limit = 0;
			}

			/// <summary>
			/// Full constructor; limit is 0 when omitted.
			/// </summary>
			public CapacityCurve(PULSCapacityCurveTypeClass.EPULSCapacityCurveType curveType, EPULSDataTypeEnumType dataType, double sigma1, double sigma2, double tau12, int limit = 0)
			{
				CurveType = curveType;
				DataType = dataType;
				Sigma_1 = sigma1;
				Sigma_2 = sigma2;
				Tau_1_2 = tau12;
				Limit = limit;
			}
		}

		/// <summary>
		/// Groups the curve points shown under one graph title; filled through the constructor and
		/// Add, it holds at most one point per (curve type, data type) pair.
		/// </summary>
		public class CapacityCurveGraphEntry : WorkspaceObject
		{
			public string Title;
			/// <summary>
			/// Searched linearly by curve type and data type in every getter.
			/// </summary>
			private List<CapacityCurve> dataList = new List<CapacityCurve>();

			public CapacityCurveGraphEntry(string Title, PULSCapacityCurveTypeClass.EPULSCapacityCurveType curveType, EPULSDataTypeEnumType dataType, double sigma1, double sigma2, double tau12, int limit = 0)
			{
				// Seeds the list with the first point; later points go through Add, which replaces
				// a point with the same key instead of duplicating it.
				dataList.Add(new CapacityCurve(curveType, dataType, sigma1, sigma2, tau12, limit));
				this.Title = Title;
			}

			public void Add(string Title, PULSCapacityCurveTypeClass.EPULSCapacityCurveType curveType, EPULSDataTypeEnumType dataType, double sigma1, double sigma2, double tau12, int limit = 0)
			{
				// Looks up an existing point for this pair so that repeated calls update it
				// instead of adding a second one.
				CapacityCurve curve = dataList.Find(p => p.CurveType == curveType && p.DataType == dataType);
				if (curve == null)
				{
					curve = new CapacityCurve(curveType, dataType, sigma1, sigma2, tau12, limit);
					dataList.Add(curve);
				}
				else
				{
					// Only the three stresses are overwritten; an existing point keeps the Limit
					// it was created with.
					curve.Sigma_1 = sigma1;
					curve.Sigma_2 = sigma2;
					curve.Tau_1_2 = tau12;
				}
				// Title is replaced on every call, so the last Add decides which title
				// GetAdditionalEigenValues matches against.
				this.Title = Title;
			}

			/// <summary>
			/// Builds a title from the curve type's display string, the pressure and the value of
			/// the stress component that lies on neither axis. Example: Sigma1Sigma2, prepressure
			/// 0.2, prestress 50 gives "&lt;type string&gt;, P=0.2, τ12=50".
			/// </summary>
			public static string GetTitle(PULSCapacityCurveTypeClass.EPULSCapacityCurveType type, double prepressure, double prestress)
			{
				// Stays empty for a curve type not handled by the switch, so the title then reads
				// ", =" followed by the prestress.
				string stressSymbol = string.Empty;
				switch (type)
				{
					case PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma1Sigma2:
						stressSymbol = "τ12";
						break;
					case PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma1Tau12:
						stressSymbol = "σ2";
						break;
					case PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma2Tau12:
						stressSymbol = "σ1";
						break;
				}
				// The numbers use ToString with the current culture, so a title matches only one
				// built under the same culture. GetAdditionalEigenValues relies on an exact string
				// match.
				return PULSCapacityCurveTypeClass.EPULSCapacityCurveTypeString(type) + ", P=" + prepressure.ToString() + ", " + stressSymbol + "=" + prestress.ToString();
			}

			/// <summary>
			/// Reads the limit from the UC point of the given curve type only; LEB and GEB points
			/// are never consulted.
			/// </summary>
			public int GetLimit(PULSCapacityCurveTypeClass.EPULSCapacityCurveType curveType)
			{
				CapacityCurve curve = dataList.Find(p => p.CurveType == curveType && p.DataType == EPULSDataTypeEnumType.UC);
				if (curve == null)
				{
					// -1 marks a missing UC point, which is distinct from the default limit 0.
					return -1;
				}
				return curve.Limit;
			}

			/// <summary>
			/// Returns the horizontal coordinate: Sigma_1 for Sigma1Sigma2 and Sigma1Tau12, and
			/// Sigma_2 for Sigma2Tau12. minx and maxx are widened to include it, so calling this
			/// over many entries accumulates the axis range.
			/// </summary>
			public double GetXValue(PULSCapacityCurveTypeClass.EPULSCapacityCurveType curveType, EPULSDataTypeEnumType dataType, ref double minx, ref double maxx)
			{
				// When no point matches, 0 is returned and the bounds are left untouched.
				double value = 0d;
				CapacityCurve curve = dataList.Find(p => p.CurveType == curveType && p.DataType == dataType);
				if (curve != null)
				{
					switch (curveType)
					{
						case PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma1Sigma2:
							value = curve.Sigma_1;
							break;
						case PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma1Tau12:
							value = curve.Sigma_1;
							break;
						case PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma2Tau12:
							value = curve.Sigma_2;
							break;
					}
					// Example: with minx=5 and maxx=20, a value of -3 sets minx to -3 and leaves
					// maxx at 20.
					if (value < minx)
					{
						minx = value;
					}
					if (value > maxx)
					{
						maxx = value;
					}
				}
				return value;
			}

			/// <summary>
			/// Vertical counterpart of GetXValue: Sigma_2 for Sigma1Sigma2 and Tau_1_2 for both
			/// shear curve types, with the same widening of the bounds.
			/// </summary>
			public double GetYValue(PULSCapacityCurveTypeClass.EPULSCapacityCurveType curveType, EPULSDataTypeEnumType dataType, ref double miny, ref double maxy)
			{
				double value = 0d;
				CapacityCurve curve = dataList.Find(p => p.CurveType == curveType && p.DataType == dataType);
				if (curve != null)
				{
					switch (curveType)
					{
						case PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma1Sigma2:
							value = curve.Sigma_2;
							break;
						case PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma1Tau12:
							value = curve.Tau_1_2;
							break;
						case PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma2Tau12:
							value = curve.Tau_1_2;
							break;
					}
					if (value < miny)
					{
						miny = value;
					}
					if (value > maxy)
					{
						maxy = value;
					}
				}
				return value;
			}

			/// <summary>
			/// Returns the (x, y) pair of the matching point only when this entry's Title equals
			/// the title rebuilt by GetTitle. The pressure and stress must therefore format exactly
			/// as they did when the title was set.
			/// </summary>
			public double[] GetAdditionalEigenValues(PULSCapacityCurveTypeClass.EPULSCapacityCurveType curvetype, EPULSDataTypeEnumType dataType, double pressure, double stress, ref double minx, ref double maxx, ref double miny, ref double maxy)
			{
				// Starts as (0, 0), which is what remains when either the title or the point does
				// not match.
				double[] values = new double[2];
				string title = GetTitle(curvetype, pressure, stress);
				if (Title == title)
				{
					CapacityCurve curve = dataList.Find(p => p.CurveType == curvetype && p.DataType == dataType);
					if (curve != null)
					{
						switch (curvetype)
						{
							case PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma1Sigma2:
								values[0] = curve.Sigma_1;
								values[1] = curve.Sigma_2;
								break;
							case PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma1Tau12:
								values[0] = curve.Sigma_1;
								values[1] = curve.Tau_1_2;
								break;
							case PULSCapacityCurveTypeClass.EPULSCapacityCurveType.Sigma2Tau12:
								values[0] = curve.Sigma_2;
								values[1] = curve.Tau_1_2;
								break;
						}
					}
				}
				// The bounds are widened even when nothing matched, so 0 is then folded into both
				// ranges.
				if (values[0] < minx)
				{
					minx = values[0];
				}
				if (values[0] > maxx)
				{
					maxx = values[0];
				}
				if (values[1] < miny)
				{
					miny = values[1];
				}
				if (values[1] > maxy)
				{
					maxy = values[1];
				}
				// An all-zero pair is reported as null, whether it comes from a missing match or
				// from a point at the origin, so callers must handle a null array.
				if (values[0] == 0d && values[1] == 0d)
				{
					values = null;
				}
				return values;
			}
		}

		/// <summary>
		/// Curve entry carrying a title and a marker flag; a PropertyChanged named "Height"
		/// triggers CalcCapacityCurveLine.
		/// </summary>
		public class CapacityCurveEntry : WorkspaceObject
		{
			private string _title;

			public CapacityCurveEntry()
			{
				// Removing the handler before adding it keeps a single subscription.
				PropertyChanged -= PropertyChangedEventHandler;
				PropertyChanged += PropertyChangedEventHandler;
				Reset(true);
			}

			private void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
			{
				if (e.PropertyName == "Height")
				{
					CalcCapacityCurveLine();
				}
			}

			/// <summary>
			/// With iAll true the title is cleared as well; Marker is set to true in both cases.
			/// </summary>
			public void Reset(bool iAll = true)
			{
				if (iAll)
				{
					_title = "";
				}
				Marker = true;
			}

			public bool CalcCapacityCurveLine()
			{
				return true;
			}

			public CapacityCurveEntry(CompositeConcept parent, string name)
				: base(parent, name)
			{
				PropertyChanged -= PropertyChangedEventHandler;
				PropertyChanged += PropertyChangedEventHandler;
				Reset(true);
			}

			public string Title
			{
				get { return _title; }
				set
				{
					_title = value;
					RaisePropertyChanged("Title");
				}
			}

			/// <summary>
			/// XmlIgnore keeps the marker out of XML serialization.
			/// </summary>
			[XmlIgnore]
			public bool Marker { get; set; }
		}

		/// <summary>
		/// Holds one manufacturer string exposed as PULSManufacturer_ME; Reset clears it to empty
		/// whatever iAll is.
		/// </summary>
		public class SingleMainEngineData : WorkspaceObject
		{
			private string _Manufacturer;

			public SingleMainEngineData()
			{
				Reset(true);
			}

			public void Reset(bool iAll = true)
			{
				_Manufacturer = "";
			}

			public SingleMainEngineData(CompositeConcept parent, string name)
				: base(parent, name)
			{
				Reset(true);
			}

			public string PULSManufacturer_ME
			{
				get { return _Manufacturer; }
				set
				{
					_Manufacturer = value;
					RaisePropertyChanged("PULSManufacturer_ME");
				}
			}
		}

		/// <summary>
		/// Five string slots, each raising PropertyChanged with its own name and each excluded from
		/// XML serialization.
		/// </summary>
		public class PULS_DataStrings : WorkspaceObject
		{
			private string _dataString1;
			private string _dataString2;
			private string _dataString3;
			private string _dataString4;
			private string _dataString5;

			public PULS_DataStrings()
			{
				Reset(true);
			}

			public void Reset(bool iAll = true)
			{
				// Only the first slot is set, to a single space; the other four keep their current
				// values, which are null on a new object.
				_dataString1 = " ";
			}

			public PULS_DataStrings(CompositeConcept parent, string name)
				: base(parent, name)
			{
				Reset(true);
			}

			[XmlIgnore]
			public string DataString1
			{
				get { return _dataString1; }
				set
				{
					_dataString1 = value;
					RaisePropertyChanged("DataString1");
				}
			}

			[XmlIgnore]
			public string DataString2
			{
				get { return _dataString2; }
				set
				{
					_dataString2 = value;
					RaisePropertyChanged("DataString2");
				}
			}

			[XmlIgnore]
			public string DataString3
			{
				get { return _dataString3; }
				set
				{
					_dataString3 = value;
					RaisePropertyChanged("DataString3");
				}
			}

			[XmlIgnore]
			public string DataString4
			{
				get { return _dataString4; }
				set
				{
					_dataString4 = value;
					RaisePropertyChanged("DataString4");
				}
			}

			[XmlIgnore]
			public string DataString5
			{
				get { return _dataString5; }
				set
				{
					_dataString5 = value;
					RaisePropertyChanged("DataString5");
				}
			}
		}

		/// <summary>
		/// One row of detailed results: a name plus six numeric values, none of them serialized to
		/// XML.
		/// </summary>
		public class PULS_DetailedResults : WorkspaceObject
		{
			private string _name;
			private double _appliedLoads;
			private double _ultimateLoads;
			private double _bucklingLoads;
			private double _eigenValue;
			private double _eigenValueGlobal;
			private double _ultimateLoads_2;

			public PULS_DetailedResults()
			{
				Reset(true);
			}

			/// <summary>
			/// iAll is not consulted; every field is reset, the name to a single space and the
			/// numbers to 0.
			/// </summary>
			public void Reset(bool iAll = true)
			{
				_name = " ";
				_appliedLoads = 0d;
				_ultimateLoads = 0d;
				_bucklingLoads = 0d;
				_eigenValue = 0d;
				_ultimateLoads_2 = 0d;
				_eigenValueGlobal = 0d;
			}

			public PULS_DetailedResults(CompositeConcept parent, string name)
				: base(parent, name)
			{
				Reset(true);
			}

			[XmlIgnore]
			public string Name
			{
				get { return _name; }
				set
				{
					_name = value;
					RaisePropertyChanged("Name");
				}
			}

			[XmlIgnore]
			public double AppliedLoads
			{
				get { return _appliedLoads; }
				set
				{
					_appliedLoads = value;
					RaisePropertyChanged("AppliedLoads");
				}
			}

			[XmlIgnore]
			public double UltimateLoads
			{
				get { return _ultimateLoads; }
				set
				{
					_ultimateLoads = value;
					RaisePropertyChanged("UltimateLoads");
				}
			}

			[XmlIgnore]
			public double BucklingLoads
			{
				get { return _bucklingLoads; }
				set
				{
					_bucklingLoads = value;
					RaisePropertyChanged("BucklingLoads");
				}
			}

			[XmlIgnore]
			public double EigenValues
			{
				get { return _eigenValue; }
				set
				{
					_eigenValue = value;
					RaisePropertyChanged("EigenValues");
				}
			}

			[XmlIgnore]
			public double EigenValuesGlobal
			{
				get { return _eigenValueGlobal; }
				set
				{
					_eigenValueGlobal = value;
					RaisePropertyChanged("EigenValuesGlobal");
				}
			}

			[XmlIgnore]
			public double UltimateLoads_2
			{
				get { return _ultimateLoads_2; }
				set
				{
					_ultimateLoads_2 = value;
					RaisePropertyChanged("UltimateLoads_2");
				}
			}
		}

		/// <summary>
		/// One row of stress-control limit-state results, following the PULS_DetailedResults
		/// pattern with a name and seven numbers.
		/// </summary>
		public class PULS_StressControlLimitStates : WorkspaceObject
		{
			private string _name;
			private double _lambda;
			private double _pressure;
			private double _sigma1;
			private double _sigma2_1;
			private double _sigma2_2;
			private double _tau1_2;
			private double _usageFactor;

			public PULS_StressControlLimitStates()
			{
				Reset(true);
			}

			public void Reset(bool iAll = true)
			{
				_name = " ";
				_lambda = 0d;
				_pressure = 0d;
				_sigma1 = 0d;
				_sigma2_1 = 0d;
				_sigma2_2 = 0d;
				_usageFactor = 0d;
				_tau1_2 = 0d;
			}

			public PULS_StressControlLimitStates(CompositeConcept parent, string name)
				: base(parent, name)
			{
				Reset(true);
			}

			[XmlIgnore]
			public string Name
			{
				get { return _name; }
				set
				{
					_name = value;
					RaisePropertyChanged("Name");
				}
			}

			[XmlIgnore]
			public double Lambda
			{
				get { return _lambda; }
				set
				{
					_lambda = value;
					RaisePropertyChanged("Lambda");
				}
			}

			[XmlIgnore]
			public double Pressure
			{
				get { return _pressure; }
				set
				{
					_pressure = value;
					RaisePropertyChanged("Pressure");
				}
			}

			[XmlIgnore]
			public double Sigma1
			{
				get { return _sigma1; }
				set
				{
					_sigma1 = value;
					RaisePropertyChanged("Sigma1");
				}
			}

			[XmlIgnore]
			public double Sigma2_1
			{
				get { return _sigma2_1; }
				set
				{
					_sigma2_1 = value;
					RaisePropertyChanged("Sigma2_1");
				}
			}

			[XmlIgnore]
			public double Sigma2_2
			{
				get { return _sigma2_2; }
				set
				{
					_sigma2_2 = value;
					RaisePropertyChanged("Sigma2_2");
				}
			}

			[XmlIgnore]
			public double Tau1_2
			{
				get { return _tau1_2; }
				set
				{
					_tau1_2 = value;
					RaisePropertyChanged("Tau1_2");
				}
			}

			[XmlIgnore]
			public double UsageFactor
			{
				get { return _usageFactor; }
				set
				{
					_usageFactor = value;
					RaisePropertyChanged("UsageFactor");
				}
			}
		}

		/// <summary>
		/// One displacement row: a name, a double exposed as Absolute_mm and an integer Relative
		/// value.
		/// </summary>
		public class PULS_WeakestLinkDisplacements : WorkspaceObject
		{
			private string _name;
			private double _absolute;
			private int _relative;

			public PULS_WeakestLinkDisplacements()
			{
				Reset(true);
			}

			public void Reset(bool iAll = true)
			{
				_name = " ";
				_absolute = 0d;
				_relative = 0;
			}

			public PULS_WeakestLinkDisplacements(CompositeConcept parent, string name)
				: base(parent, name)
			{
				Reset(true);
			}

			[XmlIgnore]
			public string Name
			{
				get { return _name; }
				set
				{
					_name = value;
					RaisePropertyChanged("Name");
				}
			}

			[XmlIgnore]
			public double Absolute_mm
			{
				get { return _absolute; }
				set
				{
					_absolute = value;
					RaisePropertyChanged("Absolute_mm");
				}
			}

			[XmlIgnore]
			public int Relative
			{
				get { return _relative; }
				set
				{
					_relative = value;
					RaisePropertyChanged("Relative");
				}
			}
		}

		/// <summary>
		/// Pressure and stress pair; unlike the result rows, these properties carry no XmlIgnore,
		/// so XmlSerializer includes them.
		/// </summary>
		public class SinglePrestress : WorkspaceObject
		{
			private double _pressure;
			private double _stress;

			public SinglePrestress()
			{
				Reset(true);
			}

			public void Reset(bool iAll = true)
			{
				_pressure = 0d;
				_stress = 0d;
			}

			public SinglePrestress(CompositeConcept parent, string name)
				: base(parent, name)
			{
				Reset(true);
			}

			public double Pressure
			{
				get { return _pressure; }
				set
				{
					_pressure = value;
					RaisePropertyChanged("Pressure");
				}
			}

			public double Stress
			{
				get { return _stress; }
				set
				{
					_stress = value;
					RaisePropertyChanged("Stress");
				}
			}
		}

		/// <summary>
		/// Exposes the first three columns of one row of a 2-D double array as read-only
		/// properties.
		/// </summary>
		public class PULS_Matrix2DRow : WorkspaceObject
		{
			private double[] _matrix2DRow;

			public PULS_Matrix2DRow(double[,] matrix, int row)
			{
				// GetLength(1) is the column count and the values are copied. Example: for a 4×3
				// matrix and row 2, matrix[2,0], matrix[2,1] and matrix[2,2] are copied.
				_matrix2DRow = new double[matrix.GetLength(1)];
				for (int col = 0; col < _matrix2DRow.GetLength(0); col++)
				{
					_matrix2DRow[col] = matrix[row, col];
				}
			}

			public void Reset()
			{
				// The (parent, name) constructor never allocates the array, so Reset returns at
				// this point when called from it.
				if (_matrix2DRow == null)
				{
					return;
				}
				for (int col = 0; col < _matrix2DRow.GetLength(0); col++)
				{
					_matrix2DRow[col] = 0d;
				}
			}

			public PULS_Matrix2DRow(CompositeConcept parent, string name)
				: base(parent, name)
			{
				Reset();
			}

			/// <summary>
			/// The column getters index the array directly and need a copied row with at least
			/// three columns.
			/// </summary>
			[XmlIgnore]
			public double Matrix2D_Col0
			{
				get { return _matrix2DRow[0]; }
			}

			[XmlIgnore]
			public double Matrix2D_Col1
			{
				get { return _matrix2DRow[1]; }
			}

			[XmlIgnore]
			public double Matrix2D_Col2
			{
				get { return _matrix2DRow[2]; }
			}
		}

		/// <summary>
		/// Rule reference with display text, link text and link; two entries are equal when all
		/// three strings match.
		/// </summary>
		public class RulesEntry : WorkspaceObject, IEquatable<RulesEntry>
		{
			private string _text;
			private string _linkText;
			private string _link;

			public RulesEntry(string text, string linkText, string link)
			{
				// An empty text is replaced by a text derived from linkText through
				// GetRuleLinkText.
				if (text.Length == 0)
				{
					Text = GetRuleLinkText(linkText);
				}
				else
				{
					Text = text;
				}
				Link = link;
				LinkText = linkText;
			}

			public string Text
			{
				get { return _text; }
				set
				{
					_text = value;
					RaisePropertyChanged(() => Text);
				}
			}

			public string LinkText
			{
				get { return _linkText; }
				set
				{
					_linkText = value;
					RaisePropertyChanged(() => LinkText);
				}
			}

			public string Link
			{
				get { return _link; }
				set
				{
					_link = value;
					RaisePropertyChanged(() => Link);
				}
			}

			/// <summary>
			/// A null other gives false; the == comparisons are ordinal and case-sensitive.
			/// </summary>
			public bool Equals(RulesEntry other)
			{
				if (other != null)
				{
					if (Text == other.Text && LinkText == other.LinkText && Link == other.Link)
					{
						return true;
					}
					return false;
				}
				return false;
			}

			public override string ToString()
			{
				// Example: Text "A", LinkText "B" and Link "C" give "A;B;C".
				return Text + ";" + LinkText + ";" + Link;
			}
		}

		/// <summary>
		/// Data type of a curve point; GetLimit reads only points of type UC.
		/// </summary>
		public enum EPULSDataTypeEnumType
		{
			UC = 0,
			LEB = 1,
			GEB = 2,
		}
	}
}
