using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Keeps the load cases ("name,hog,sag" joined by ';', as the load case dialog reads and writes them) and the
	/// still-water bending-moment and shear-force factors selected for each loading pattern.
	/// </summary>
	public class LoadCaseManager
	{
		private readonly Dictionary<int, string> _loadCases = new Dictionary<int, string>();
		private readonly Dictionary<string, string> _factors = new Dictionary<string, string>();

		/// <summary>Shows a pattern's selected load cases on its button.</summary>
		public ToolTip ToolTip { get; set; }

		/// <summary>
		/// Each case of either list once, in the order met (hog list first), ticked for hog where the hog list holds
		/// it and for sag where the sag list does. A harbour pattern's string is the same: its dialog matches
		/// harbour cases by position.
		/// </summary>
		public static string CreateLoadCaseString(List<HSRLoadCaseEnum> hogCases, List<HSRLoadCaseEnum> sagCases, bool isHarbour)
		{
			List<HSRLoadCaseEnum> cases = new List<HSRLoadCaseEnum>();
			foreach (HSRLoadCaseEnum e in hogCases.Concat(sagCases))
			{
				if (!cases.Contains(e))
					cases.Add(e);
			}
			return string.Join(";", cases.Select(e => Name(e) + "," + hogCases.Contains(e) + "," + sagCases.Contains(e)).ToArray());
		}

		/// <summary>The case's short text, or its member name where the short texts hold none.</summary>
		public static string Name(HSRLoadCaseEnum e)
		{
			return e == HSRLoadCaseEnum.Undefined || HSRLoadCase.ShortText(e) != HSRLoadCase.ShortText(HSRLoadCaseEnum.Undefined) ? HSRLoadCase.ShortText(e) : e.ToString();
		}

		public static List<string> GetNames(string loadCases)
		{
			List<string> names = new List<string>();
			foreach (string entry in loadCases.Split(';'))
			{
				string[] fields = entry.Split(',');
				if (fields.Length == 3)
					names.Add(fields[0]);
			}
			return names;
		}

		public string GetLoadCases(int lp)
		{
			string s;
			return _loadCases.TryGetValue(lp, out s) ? s : "";
		}

		public void SetLoadCases(int lp, string loadCases)
		{
			_loadCases[lp] = loadCases;
		}

		public void ShowLoadCases(Control button, string loadCases)
		{
			if (ToolTip != null)
				ToolTip.SetToolTip(button, string.Join("\n", GetNames(loadCases).ToArray()));
		}

		public string GetFactors(int lp, HSRHogSagEnum hogSag, bool bendingMoment)
		{
			string s;
			return _factors.TryGetValue(lp + "/" + hogSag + "/" + bendingMoment, out s) ? s : "";
		}

		public void SetFactors(int lp, HSRHogSagEnum hogSag, bool bendingMoment, string factors)
		{
			_factors[lp + "/" + hogSag + "/" + bendingMoment] = factors;
		}
	}
}
