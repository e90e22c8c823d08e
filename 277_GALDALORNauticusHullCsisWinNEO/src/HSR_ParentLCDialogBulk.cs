using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Base of the HSR bulk carrier design and fatigue load-condition dialogs: the class notation, the ship's draughts, the three
	/// holds of the FE model (aft, mid, fore: type, empty, full/homogeneous/heavy cargo masses) and per pattern the hold and
	/// ballast tank contents ("holds aft mid fore;ballast aft mid fore": B bulk, H heavy bulk, L liquid, E empty; ballast B or E).
	/// </summary>
	public class HSR_ParentLCDialogBulk : HSR_ParentLCDialog
	{
		public const string ContentsHint = "Holds aft, mid, fore; ballast tanks at the holds: B bulk, H heavy bulk, L liquid, E empty; ballast B or E, e.g. BHB;EBE";

		protected int _classNotation;
		protected bool _noMP;
		protected bool _midHoldEmpty;
		protected readonly CompartmentTypeEnum[] _holdType = new CompartmentTypeEnum[3];
		protected readonly bool[] _holdEmpty = new bool[3];
		protected readonly double[] _mFull = new double[3], _mh = new double[3], _mhd = new double[3];

		/// <summary>Set by the FE editor: the topside and double bottom ballast tanks are connected.</summary>
		public bool HasConnectedTopsideAndDblBottomTanks { get; set; }

		/// <summary>The tank filling the pattern is being run with (from 1); the plain dialogs give each pattern one filling.</summary>
		public int CurrentTankFillingIndex { get; set; } = 1;
		public int GetMaxTankFillingIndex(int lp) { return 1; }

		public void SetClassNotation(int classNotation) { _classNotation = classNotation; }
		public void SetnoMP(bool noMP) { _noMP = noMP; }
		public void SetB(double b) { SetMouldedBreadth(b); }
		public void SetCargoHoldType(CompartmentTypeEnum aft, CompartmentTypeEnum mid, CompartmentTypeEnum fore) { _holdType[0] = aft; _holdType[1] = mid; _holdType[2] = fore; }
		public void SetCargoHoldEmpty(bool aft, bool mid, bool fore) { _holdEmpty[0] = aft; _holdEmpty[1] = mid; _holdEmpty[2] = fore; }
		public void SetMFull(double aft, double mid, double fore) { _mFull[0] = aft; _mFull[1] = mid; _mFull[2] = fore; }
		public void SetMH(double aft, double mid, double fore) { _mh[0] = aft; _mh[1] = mid; _mh[2] = fore; }
		public void SetMHD(double aft, double mid, double fore) { _mhd[0] = aft; _mhd[1] = mid; _mhd[2] = fore; }
		public void SetMidHoldEmpty(bool empty) { _midHoldEmpty = empty; }

		public new bool isHarbourCondition(int loadingPattern) { return base.isHarbourCondition(loadingPattern); }
		public bool isLoadCaseSelected(int lp, int loadCase, HSRHogSagEnum hogSag) { return IsLoadCombinationSelected(lp, loadCase, hogSag); }
		public HSRMomentCorrectionEnum GetVBMCorrection(int lp, int loadCase) { return GetBendingMomentCorrectionType(lp); }
		public HSRShearForceCorrectionEnum GetVSFCorrection(int lp, int loadCase, HSRHogSagEnum hogSag) { return GetShearForceCorrectionType(lp, loadCase, hogSag); }
		public HSRMomentCorrectionEnum GetHBMCorrection(int lp, int loadCase) { return GetHorizontalBendingMomentCorrectionType(lp, loadCase); }
		public HSRMomentCorrectionEnum GetTMCorrection(int lp, int loadCase) { return GetTorsionalMomentCorrectionType(lp, loadCase); }
		public string GetLoadConditionName(int lp, int loadCase, HSRHogSagEnum hogSag, int prefixNumber, int count, TargetSFBulkheadEnum targetSFBhd)
		{
			return GetLoadCombinationName(lp, loadCase, hogSag, prefixNumber, count, targetSFBhd);
		}

		/// <summary>The content of hold 1..3 (aft, mid, fore) as a compartment load type code; an empty hold stays empty.</summary>
		public int GetCargoHoldContent(int lp, int hold)
		{
			if (_holdEmpty[hold - 1])
				return (int)CompLoadTypeEnum.EmptyHold;
			switch (Code(lp, 0, hold))
			{
				case 'B': return (int)CompLoadTypeEnum.Bulk;
				case 'H': return (int)CompLoadTypeEnum.HeavyBulk;
				case 'L': return (int)CompLoadTypeEnum.Liquid;
				default: return (int)CompLoadTypeEnum.EmptyHold;
			}
		}

		/// <summary>The cargo mass of the hold: the homogeneous mass MH for bulk, the heavy cargo mass MHD for heavy bulk.</summary>
		public double GetCargoHoldMass(int lp, int hold)
		{
			switch (GetCargoHoldContent(lp, hold))
			{
				case (int)CompLoadTypeEnum.Bulk: return _mh[hold - 1];
				case (int)CompLoadTypeEnum.HeavyBulk: return _mhd[hold - 1];
				default: return 0.0;
			}
		}

		/// <summary>The ballast tanks at hold 1..3: water ballast in the fore side, centre and aft side tanks, or none (0).</summary>
		public void GetTankContent(int lp, int hold, ref int fore, ref int center, ref int aft)
		{
			fore = center = aft = Code(lp, 1, hold) == 'B' ? (int)CompLoadTypeEnum.WB : 0;
		}

		/// <summary>No hold whose ballast tanks are left out.</summary>
		public int GetMasterHoldForTankContent(int lp, int hold) { return 0; }

		/// <summary>The ship parameters (kr, GM) the design dialogs keep in the setup directory.</summary>
		protected System.Data.DataSet _ParametersDataSet;
		protected const string _parametersXML = "JBP_Parameters.xml";

		/// <summary>The number of loading patterns (rows) the dialog has.</summary>
		protected int _LP_COUNT { get { return _lpCount; } set { _lpCount = value; } }

		/// <summary>The type of hold 0..2 (aft, mid, fore).</summary>
		protected CompartmentTypeEnum GetCargoHoldType(int hold) { return _holdType[hold]; }

		protected void ReadXML(string file) { SetXMLString(File.ReadAllText(file)); }
		protected void WriteXML(string file) { File.WriteAllText(file, GetXMLString()); }

		protected static Control GetControl(Control.ControlCollection controls, string name)
		{
			Control[] found = controls.Find(name, true);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>The number the dialog shows for the pattern (the aft and fore regions renumber their rows).</summary>
		protected string GetLoadConditionNumberString(int lp) { return ControlText("labelLC" + GetLoadingPatternID(lp)); }

		/// <summary>
		/// Fills the area of the pattern sketch around (x, y) that has the colour of that point (a hold of the sketch) with the
		/// colour given; a dialog without its sketches (no image) keeps the pattern and shows none.
		/// </summary>
		protected static void FillImageRectangle(Image image, int x, int y, Color color)
		{
			Bitmap bitmap = image as Bitmap;
			if (bitmap == null || x < 0 || y < 0 || x >= bitmap.Width || y >= bitmap.Height)
				return;
			int old = bitmap.GetPixel(x, y).ToArgb();
			if (old == color.ToArgb())
				return;
			Stack<Point> points = new Stack<Point>();
			points.Push(new Point(x, y));
			while (points.Count > 0)
			{
				Point p = points.Pop();
				if (p.X < 0 || p.Y < 0 || p.X >= bitmap.Width || p.Y >= bitmap.Height || bitmap.GetPixel(p.X, p.Y).ToArgb() != old)
					continue;
				bitmap.SetPixel(p.X, p.Y, color);
				points.Push(new Point(p.X + 1, p.Y));
				points.Push(new Point(p.X - 1, p.Y));
				points.Push(new Point(p.X, p.Y + 1));
				points.Push(new Point(p.X, p.Y - 1));
			}
		}

		/// <summary>The dialog's settings (draughts, load cases, still-water factors, BM target positions) as XML under root.</summary>
		protected string GetPatternSettingsXML(string root)
		{
			XElement settings = new XElement(root, new XElement("Draught", Enumerable.Range(1, _lpCount)
				.Where(lp => GetControl(Controls, "textDraught" + GetLoadingPatternID(lp)) != null)
				.Select(lp => new XAttribute("LP" + GetLoadingPatternID(lp), ControlText("textDraught" + GetLoadingPatternID(lp))))));
			for (int lp = 1; lp <= _lpCount; lp++)
				settings.Add(new XElement("LoadingPattern", new XAttribute("LoadingPattern", lp), new XAttribute("LoadCases", GetSelectedLoadCases(lp)),
					new XAttribute("FactorsBMHog", GetBendingMomentFactors(lp, HSRHogSagEnum.Hog)), new XAttribute("FactorsBMSag", GetBendingMomentFactors(lp, HSRHogSagEnum.Sag)),
					new XAttribute("FactorsSFHog", GetShearForceFactors(lp, HSRHogSagEnum.Hog)), new XAttribute("FactorsSFSag", GetShearForceFactors(lp, HSRHogSagEnum.Sag))));
			settings.Add(new XElement("TargetPositions", new XAttribute("Positions", _targetPositions)));
			return settings.ToString();
		}

		/// <summary>Reads back what GetPatternSettingsXML wrote; what the XML does not hold stays as it is.</summary>
		protected void SetPatternSettingsXML(string xml, string root)
		{
			XElement settings = XElement.Parse(xml);
			if (settings.Name != root)
				return;
			foreach (XAttribute draught in settings.Elements("Draught").Attributes())
			{
				Control text = GetControl(Controls, "textDraught" + draught.Name.LocalName.Substring(2));
				if (text != null)
					text.Text = draught.Value;
			}
			foreach (XElement pattern in settings.Elements("LoadingPattern"))
			{
				int lp = (int)pattern.Attribute("LoadingPattern");
				SetSelectedLoadCases(lp, (string)pattern.Attribute("LoadCases") ?? "");
				SetBendingMomentFactors(lp, (string)pattern.Attribute("FactorsBMHog") ?? "", HSRHogSagEnum.Hog);
				SetBendingMomentFactors(lp, (string)pattern.Attribute("FactorsBMSag") ?? "", HSRHogSagEnum.Sag);
				SetShearForceFactors(lp, (string)pattern.Attribute("FactorsSFHog") ?? "", HSRHogSagEnum.Hog);
				SetShearForceFactors(lp, (string)pattern.Attribute("FactorsSFSag") ?? "", HSRHogSagEnum.Sag);
			}
			foreach (XElement targets in settings.Elements("TargetPositions"))
				_targetPositions = (string)targets.Attribute("Positions") ?? _targetPositions;
		}

		/// <summary>Saves the parameters and the dialog's settings in the setup directory (nothing where it does not exist).</summary>
		protected void SaveSettings(string xmlFileTemplate)
		{
			if (!Directory.Exists(_setupDirectory))
				return;
			_ParametersDataSet.WriteXml(Path.Combine(_setupDirectory, _parametersXML));
			WriteXML(Path.Combine(_setupDirectory, GetSettingsFileName(xmlFileTemplate)));
		}

		/// <summary>OK: every check runs; any failure keeps the dialog open, else the settings are saved.</summary>
		protected void CheckAndSave(string xmlFileTemplate)
		{
			bool ok = CheckDraught() & Checkkr() & CheckGM() & CheckTargetPositions();
			if (!ok)
				DialogResult = DialogResult.None;
			else if (DialogResult == DialogResult.OK)
				SaveSettings(xmlFileTemplate);
		}

		/// <summary>Edits kr and GM; OK keeps the edits and reads them, Cancel rolls them back.</summary>
		protected void EditParameters()
		{
			using (JBP_Parameters parameters = new JBP_Parameters())
			{
				parameters.SetDataSet(_ParametersDataSet);
				parameters.SetCSISShip(_csisShip);
				if (parameters.ShowDialog(this) == DialogResult.OK)
				{
					_ParametersDataSet.AcceptChanges();
					JBP_Parameters.GetParametersFromDataSet(_ParametersDataSet, ref _kr, ref _GM);
				}
				else
					_ParametersDataSet.RejectChanges();
			}
		}

		/// <summary>Edits the BM target positions and shows them on the button.</summary>
		protected void EditBMTargets(Button button, ToolTip toolTip)
		{
			MomentTargetsDlg dlg = new MomentTargetsDlg(_ctrl, TargetConfigurationEnum.Positions, "BM target positions", "", true);
			dlg.setValue(_targetPositions);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				_targetPositions = dlg.getValue();
				UpdateBMTargetPositionsToolTipText(button, toolTip);
			}
		}

		/// <summary>Edits the maximum light (slots 0..2) and heavy (3..5) cargo masses of the aft, mid and fore hold.</summary>
		protected void EditMaxCargoMass(double[] masses)
		{
			using (JBP_MaxCargoMass dlg = new JBP_MaxCargoMass())
			{
				for (int i = 0; i < 6; i++)
					dlg.SetMass(i / 3 + 1, i % 3 + 1, masses[i]);
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					for (int i = 0; i < 6; i++)
						masses[i] = dlg.GetMass(i / 3 + 1, i % 3 + 1);
				}
			}
		}

		private char Code(int lp, int part, int position)
		{
			string[] parts = ControlText("textContents" + GetLoadingPatternID(lp)).Split(';');
			string codes = part < parts.Length ? parts[part].Trim() : "";
			return position >= 1 && position <= codes.Length ? char.ToUpperInvariant(codes[position - 1]) : 'E';
		}
	}
}
