/*
 * Collects the chosen summary plot files for one position from an array of report leaves and sorts
 * them into five lists by structural kind. RunLinkCompiled walks the array in index order and
 * passes each index to SetPlotFile, which tests that one leaf and appends at most one PlotFile, so
 * each list keeps the leaves' order. Both methods always return true; the filled lists are the
 * real result.
 */
using System;
using GALDALOR.Nauticus.Hull.Report.ObjectModel;
using GALDALOR.Nauticus.Hull.Report.CommonInterfaces;

namespace GALDALOR.Nauticus.Hull.Report.CommonTasks
{
	public class GetPlotFiles : GALDALOR.ShipRules.Common.TaskDiagramBase
	{
		static private bool SetPlotFile(ref Nauticus.Hull.Report.ObjectModel.WordReportContentLeaf[] ResultStatusPlotElementList,
			ref String Position,
			ref ListPlotFile plateSummaryPlots,
			ref ListPlotFile stiffenerSummaryPlots,
			ref ListPlotFile connection2PSMSummaryPlots,
			ref ListPlotFile trvStiffenerSummaryPlots,
			ref ListPlotFile mainFrameSummaryPlots,
			ref int iLeaf)
		{
			Nauticus.Hull.Report.ObjectModel.WordReportContentLeaf lLeaf = ResultStatusPlotElementList[iLeaf];
			// A leaf qualifies only when its plot is selected, it is a summary, and its
			// ResultTable contains the position in parentheses; for example, Position "Aft" needs
			// the text "(Aft)".
			if (lLeaf.PlotSelected &&
				lLeaf.ResultTable.Contains("(" + Position + ")") &&
				lLeaf.IsSummary
				)
			{
				PlotFile lFile = new PlotFile();
				lFile.Position = Position;
				lFile.FileName = lLeaf.PlotFile;
				// The kind flags are tested in this order and the first true one wins, so a leaf
				// goes into one list at most; a qualifying leaf with no kind flag set is dropped.
				if (lLeaf.IsPlate)
				{
					plateSummaryPlots.Add(lFile);
				}
				else if (lLeaf.IsStiffener)
				{
					stiffenerSummaryPlots.Add(lFile);
				}
				else if (lLeaf.IsConnection2PSM)
				{
					connection2PSMSummaryPlots.Add(lFile);
				}
				else if (lLeaf.IsTrvStiffener)
				{
					trvStiffenerSummaryPlots.Add(lFile);
				}
				else if (lLeaf.IsMainFrame)
				{
					mainFrameSummaryPlots.Add(lFile);
				}
			}

			return true;
		}


		static public bool RunLinkCompiled(ref Nauticus.Hull.Report.ObjectModel.WordReportContentLeaf[] ResultStatusPlotElementList,
			ref String Position,
			ref ListPlotFile plateSummaryPlot,
			ref ListPlotFile stiffenerSummaryPlot,
			ref ListPlotFile connection2PSMSummaryPlot,
			ref ListPlotFile trvStiffenerSummaryPlot,
			ref ListPlotFile mainFrameSummaryPlot
			)
		{
			// A null array throws here when Length is read; an empty array leaves all five lists
			// unchanged.
			int numLeaves = ResultStatusPlotElementList.Length;

			// iLeaf is passed by ref, but SetPlotFile only reads it, so the loop counter advances
			// normally.
			for (int iLeaf = 0; iLeaf < numLeaves; iLeaf++)
			{
				SetPlotFile(ref ResultStatusPlotElementList, ref Position,
					ref plateSummaryPlot,
					ref stiffenerSummaryPlot,
					ref connection2PSMSummaryPlot,
					ref trvStiffenerSummaryPlot,
					ref mainFrameSummaryPlot,
					ref iLeaf);
			}
			return true;
		}

	} // End of class GetPlotFiles
} // End of namespace GALDALOR.Nauticus.Hull.Report.CommonTasks
