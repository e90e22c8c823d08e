using System;
using System.Collections;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	public class DeleteObject : GeometryBase
	{
		public EnumSelectType SelectType;

		public string ScriptID = "Undefined";

		/// <summary>
		/// Undo data written by the last plate or stiffener delete. For a plate it holds the panel
		/// id, the plate and its former index; for a stiffener it holds the stiffener and its panel id.
		/// </summary>
		private ArrayList unExecuteParametresList = new System.Collections.ArrayList();
		public override bool Execute()
		{
			switch (SelectType)
			{
				case EnumSelectType.CutOut:
					{
						return DeleteCutOut(ScriptID);
					}
				case EnumSelectType.Stiffener:
					{
						return DeleteStiffener(ScriptID);
					}
				case EnumSelectType.Plate:
					{
						return DeletePlate(ScriptID);
					}
				case EnumSelectType.Segment:
					{
						return DeleteSegment(ScriptID);
					}
				case EnumSelectType.Node:
					{
						return DeleteNode(ScriptID);
					}
			}

			return false;
		}
		public override bool CanExecute()
		{
			if (SelectType == EnumSelectType.Undefined)    // Undefined means no returnvalue from command
				return false;
			if (ScriptID == "Undefined")                   // Undefined means no returnvalue from command
				return false;

			return true;
		}
		/// <summary>
		/// Plates and stiffeners are restored from the saved list. Most other types fall back to a
		/// script-based undo. Extent and cross-section deletes cannot be undone.
		/// </summary>
		public bool UnExecute()
		{
			switch (SelectType)
			{
				case EnumSelectType.Undefined:
				{
					return CsComponent.Commands.CreateSimpleScriptUndo();
				}
				case EnumSelectType.Extent:
				{
					return false;
				}
				case EnumSelectType.CrossSection:
				{
					return false;
				}
				case EnumSelectType.Panel:
				{
					return CsComponent.Commands.CreateSimpleScriptUndo();
				}
				case EnumSelectType.Segment:
				{
					return CsComponent.Commands.CreateSimpleScriptUndo();
				}
				case EnumSelectType.Plate:
				{
					try
					{
						string currentPanelID = (string)unExecuteParametresList[0];
						foreach (MPanel p in CrossSection.Panels)
						{
							if (p.ScriptId.ToLower() == currentPanelID.ToLower())
							{
								CsComponent.Commands.CurrentPanel = p;
							}
						}
						// The plate is inserted at its old index, then the layout is
						// rebuilt because plate layout depends on plate order.
						CsComponent.Commands.CurrentPanel.Plates.Insert((int)unExecuteParametresList[2], (MPlate)unExecuteParametresList[1]);
						CsComponent.Commands.CurrentPanel.updatePlateLayout();
					}
					catch (Exception)
					{
						return false;
					}
					return true;
				}
				case EnumSelectType.Stiffener:
				{
					try
					{
						// The id matched against the panels is the id of the panel the
						// stiffener was deleted from.
						string currentPanelID = (string)unExecuteParametresList[1];
						foreach (MPanel p in CrossSection.Panels)
						{
							if (p.ScriptId.ToLower() == currentPanelID.ToLower())
							{
								CsComponent.Commands.CurrentPanel = p;
							}
						}
						CsComponent.Commands.CurrentPanel.Stiffeners.Add((MStiffener)unExecuteParametresList[0]);
					}
					catch (Exception)
					{
						return false;
					}
					return true;
				}
				case EnumSelectType.Node:
				{
					return CsComponent.Commands.CreateSimpleScriptUndo();
				}
				case EnumSelectType.Lcp:
				{
					return CsComponent.Commands.CreateSimpleScriptUndo();
				}
				case EnumSelectType.Epp:
				{
					return CsComponent.Commands.CreateSimpleScriptUndo();
				}
				case EnumSelectType.Compartment:
				{
					return CsComponent.Commands.CreateSimpleScriptUndo();
				}
				case EnumSelectType.Cell:
				{
					return CsComponent.Commands.CreateSimpleScriptUndo();
				}
				case EnumSelectType.FEAResult:
				{
					return CsComponent.Commands.CreateSimpleScriptUndo();
				}
				case EnumSelectType.Status:
				{
					return CsComponent.Commands.CreateSimpleScriptUndo();
				}
				case EnumSelectType.CutOut:
				{
					return CsComponent.Commands.CreateSimpleScriptUndo();
				}
				case EnumSelectType.TransStiffener:
				{
					return CsComponent.Commands.CreateSimpleScriptUndo();
				}
				case EnumSelectType.HotSpot:
				{
					return CsComponent.Commands.CreateSimpleScriptUndo();
				}
			}

			return false;
		}

		public override void Journalize(string journalFile)
		{
			string _tmpID = ScriptID;

			switch (SelectType)
			{
				case EnumSelectType.Segment:
				{
					// A segment delete is resolved against the current panel, so the journal
					// selects that panel first.
					JournalFileWrite(journalFile, "CrossSection.Commands.SelectPanel(\"" + CsComponent.Commands.CurrentPanel.ScriptId + "\");");
					JournalFileWrite(journalFile, "CrossSection.Commands.DeleteSegment(\"" + _tmpID + "\");");
					break;
				}
				case EnumSelectType.Node:
				{
					JournalFileWrite(journalFile, "CrossSection.Commands.DeleteNode(\"" + _tmpID + "\");");
					break;
				}
				
				case EnumSelectType.Plate:
				{
					JournalFileWrite(journalFile, "CrossSection.Commands.DeletePlate(\"" + _tmpID + "\",\"" + CsComponent.Commands.CurrentPanel.ScriptId + "\");");
					break;
				}
				case EnumSelectType.Stiffener:
				{
					JournalFileWrite(journalFile, "CrossSection.Commands.DeleteStiffener(\"" + _tmpID + "\",\"" + CsComponent.Commands.CurrentPanel.ScriptId + "\");");
					break;
				}
				case EnumSelectType.CutOut:
				{
					JournalFileWrite(journalFile, "CrossSection.Commands.DeleteCutOut(\"" + _tmpID + "\",\"" + CsComponent.Commands.CurrentPanel.ScriptId + "\");");
					break;
				}
			}
		}

		private bool DeleteSegment(string scriptIDP)
		{
			// Check that a cross section is set current
			if (CsComponent.Commands.CurrentCrossSection == null)
			{
				return false;
			}

			// Find segment and delete it!
			// Check that a panel is set current
			if (CsComponent.Commands.CurrentPanel == null)
			{
				return false;
			}
			foreach (MSegment seg in CsComponent.Commands.CurrentPanel.Segments)
			{
				if (seg.ScriptId.ToLower() == scriptIDP.ToLower())
				{
					MPanel _tmpPanel = null;
					CsComponent.Commands.CurrentCrossSection.DeleteObject(seg, ref _tmpPanel, true);
					return true;
				}
			}

			return false;
		}

		private bool DeletePlate(string scriptID)
		{
			// Check that a cross section is set current
			if (CsComponent.Commands.CurrentCrossSection == null)
			{
				return false;
			}

			// Check that a panel is set current
			if (CsComponent.Commands.CurrentPanel == null)
			{
				return false;
			}
			foreach (MPlate _tmpPlate in CsComponent.Commands.CurrentPanel.Plates)
			{
				if (_tmpPlate.ScriptId.ToLower() == scriptID.ToLower())
				{
					unExecuteParametresList.Clear();
					unExecuteParametresList.Add(_tmpPlate.Panel.ScriptId);
					unExecuteParametresList.Add(_tmpPlate);
					// The index is taken before removal so undo can put the plate back at its
					// old place.
					unExecuteParametresList.Add(_tmpPlate.Panel.Plates.IndexOf(_tmpPlate));
					// Returning straight after Remove keeps the foreach from running on over the
					// changed collection.
					_tmpPlate.Panel.Plates.Remove(_tmpPlate);
					_tmpPlate.Panel.updatePlateLayout();
					return true;
				}
			}
			return false;
		}

		private bool DeleteStiffener(string scriptID)
		{
			// Check that a cross section is set current
			if (CsComponent.Commands.CurrentCrossSection == null)
			{
				return false;
			}

			if (CsComponent.Commands.CurrentPanel != null)
			{
				foreach (MStiffener _tmpStiffener in CsComponent.Commands.CurrentPanel.Stiffeners)
				{
					if (_tmpStiffener.ScriptId.ToLower() == scriptID.ToLower())
					{
						unExecuteParametresList.Clear();
						unExecuteParametresList.Add(_tmpStiffener);
						unExecuteParametresList.Add(CsComponent.Commands.CurrentPanel.ScriptId);
						CsComponent.Commands.CurrentPanel.Stiffeners.Remove(_tmpStiffener);
						return true;
					}
				}
			}

			return false;
		}

		private bool DeleteCutOut(string scriptID)
		{
			// Check that a cross section is set current
			if (CsComponent.Commands.CurrentCrossSection == null)
			{
				return false;
			}

			if (CsComponent.Commands.CurrentPanel == null)
			{
				return false;
			}
			foreach (MCutOut co in CsComponent.Commands.CurrentPanel.Cutouts)
			{
				if (co.ScriptId.ToLower() == scriptID.ToLower())
				{
					CsComponent.Commands.CurrentPanel.Cutouts.Remove(co);
					return true;
				}
			}

			return false;
		}

		private bool DeleteNode(string scriptIDP)
		{
			// Check that a cross section is set current
			if (CsComponent.Commands.CurrentCrossSection == null)
			{
				return false;
			}

			// Find node and delete it.
			foreach (MNode node in CsComponent.Commands.CurrentCrossSection.Nodes)
			{
				if (node.ScriptId.ToLower() == scriptIDP.ToLower())
				{
					MPanel _tmpPanel = null;
					CsComponent.Commands.CurrentCrossSection.DeleteObject(node, ref _tmpPanel, true);
					return true;
				}
			}
			return false;
		}
	}
}
