/*
 * Puts the load combination dialogs' buttons and check boxes behind small interfaces for the
 * presenters. LoadCaseControl holds a pattern's chosen design loads and its rule defaults, opens
 * the load case dialog on click and maps the dialog's string back into design loads, reusing
 * existing objects so factors survive. TargetPositionsControl keeps the ';'-joined target
 * positions and edits them in MomentTargetsDlg, but only after Activate has enabled its button.
 * CheckBoxControl passes Checked straight through to the check box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	public interface ILoadCaseControl
	{
		List<DesignLoad> Combinations { get; set; }
		void InitializeLoadCaseManager(IEnumerable<DesignLoad> defaultCombinations);
	}

	public interface ITargetPositionsControl
	{
		string Value { get; set; }
		void Activate(EditCompartmentController ctrl);
	}

	public interface ICheckBoxControl
	{
		bool Checked { get; set; }
	}

	/// <summary>
	/// A loading pattern's button: it opens the load case dialog over the pattern's design loads (a case ticked for hog and/or sag) and
	/// shows the selected cases as its tooltip; Default in the dialog gives back the rule defaults. Factors of cases kept stay as they were.
	/// </summary>
	public class LoadCaseControl : ILoadCaseControl
	{
		private readonly string _name;
		private readonly bool _isHarbour;
		private readonly Button _button;
		private readonly LoadCaseManager _manager;
		private List<DesignLoad> _combinations = new List<DesignLoad>();
		private List<DesignLoad> _defaults = new List<DesignLoad>();

		public LoadCaseControl(string name, bool isHarbour, Button button, ToolTip toolTip)
		{
			_name = name;
			_isHarbour = isHarbour;
			_button = button;
			// The manager here only renders the selected cases as the button's tooltip.
			_manager = new LoadCaseManager { ToolTip = toolTip };
			_button.Click += (sender, e) => ShowDialog();
		}

		public List<DesignLoad> Combinations
		{
			get { return _combinations; }
			set
			{
				// Null becomes an empty list, and every assignment refreshes the tooltip, so the
				// tooltip always matches the list.
				_combinations = value ?? new List<DesignLoad>();
				_manager.ShowLoadCases(_button, ToLoadCaseString(_combinations));
			}
		}

		public void InitializeLoadCaseManager(IEnumerable<DesignLoad> defaultCombinations)
		{
			// ToList takes a snapshot, so later changes to the source collection do not change
			// what the dialog's Default offers.
			_defaults = defaultCombinations.ToList();
		}

		/// <summary>
		/// Collects the load cases ticked for hog and for sag, each in list order, and lets
		/// LoadCaseManager build the dialog's string from the two lists.
		/// </summary>
		private static string ToLoadCaseString(List<DesignLoad> loads) =>
			LoadCaseManager.CreateLoadCaseString(loads.Where(d => d.BendingMomentShape == HSRHogSagEnum.Hog).Select(d => d.LoadCase).ToList(),
				loads.Where(d => d.BendingMomentShape == HSRHogSagEnum.Sag).Select(d => d.LoadCase).ToList(), false);

		private void ShowDialog()
		{
			var dlg = new HSR_LoadCasesDlg(_isHarbour, false, true, ToLoadCaseString(_combinations), "", "", "", "", _name);
			dlg.SetDefaultValues(ToLoadCaseString(_defaults), "", "", "", "");
			// Anything but OK leaves the combinations and the tooltip unchanged.
			if (dlg.ShowDialog(_button.FindForm()) != DialogResult.OK)
				return;
			// FromLoadCaseString runs before the setter replaces _combinations, so it can still
			// find the old design loads and their factors.
			Combinations = FromLoadCaseString(dlg.GetLoadCases());
		}

		/// <summary>"name,hog,sag;..." back to design loads; a case and shape already chosen keeps its factors.</summary>
		private List<DesignLoad> FromLoadCaseString(string loadCases)
		{
			var result = new List<DesignLoad>();
			foreach (var entry in loadCases.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				var fields = entry.Split(',');
				// Entries without exactly three fields are skipped.
				if (fields.Length != 3)
					continue;
				// A name that matches no case gives default(HSRLoadCaseEnum).
				var loadCase = Enum.GetValues(typeof(HSRLoadCaseEnum)).Cast<HSRLoadCaseEnum>().FirstOrDefault(e => LoadCaseManager.Name(e) == fields[0]);
				foreach (var shape in new[] { HSRHogSagEnum.Hog, HSRHogSagEnum.Sag })
				{
					// Field 1 is the hog flag and field 2 the sag flag, and only the exact text
					// "True" ticks a shape. "X,True,False" adds only a hog load for X.
					if (fields[shape == HSRHogSagEnum.Hog ? 1 : 2] != bool.TrueString)
						continue;
					// Current loads are searched before defaults, so a kept load keeps its own
					// factors and a case found only in the defaults takes the default's. Otherwise
					// a new DesignLoad is made. The result shares DesignLoad objects with both
					// lists.
					result.Add(_combinations.Concat(_defaults).FirstOrDefault(d => d.LoadCase == loadCase && d.BendingMomentShape == shape)
						?? new DesignLoad { LoadCase = loadCase, BendingMomentShape = shape });
				}
			}
			return result;
		}
	}

	/// <summary>The button of the target bulkhead positions (m, ';'-separated): disabled until activated with the compartment controller.</summary>
	public class TargetPositionsControl : ITargetPositionsControl
	{
		private readonly Button _button;
		private readonly ToolTip _toolTip;
		private EditCompartmentController _ctrl;
		private string _value = "";

		public TargetPositionsControl(Button button, ToolTip toolTip)
		{
			_button = button;
			_toolTip = toolTip;
			// The button stays disabled until Activate supplies the controller.
			_button.Enabled = false;
			_button.Click += (sender, e) => ShowDialog();
		}

		public string Value
		{
			get { return _value; }
			set
			{
				_value = value ?? "";
				// The tooltip shows one position per line, so "12.5;30" shows as two lines. Null
				// is stored as "".
				_toolTip?.SetToolTip(_button, _value.Replace(";", "\n"));
			}
		}

		public void Activate(EditCompartmentController ctrl)
		{
			_ctrl = ctrl;
			_button.Enabled = true;
		}

		private void ShowDialog()
		{
			var dlg = new MomentTargetsDlg(_ctrl, TargetConfigurationEnum.Positions, "Target positions", "", true);
			dlg.setValue(Value);
			// Only an OK close with a string that passes CheckFormat replaces Value, and an empty
			// list is accepted.
			if (dlg.ShowDialog() == DialogResult.OK && dlg.CheckFormat(dlg.getValue()))
				Value = dlg.getValue();
		}
	}

	public class CheckBoxControl : ICheckBoxControl
	{
		private readonly CheckBox _checkBox;

		public CheckBoxControl(CheckBox checkBox)
		{
			_checkBox = checkBox;
		}

		public bool Checked
		{
			get { return _checkBox.Checked; }
			set { _checkBox.Checked = value; }
		}
	}
}
