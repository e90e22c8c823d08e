/*
 * Copies the frame table into the analysis. It writes the frame-0 offset, signed by the numbering
 * direction, and the reference end, AP or FP. It also writes one spacing entry per frame section
 * row, in row order, replacing any earlier spacing list.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.SpreadsheetLauncher
{
    class FrameTableInfo
    {
        public static void FillIn(SpreadsheetLauncher.Data_v1.XLAnalysis calculation, CsisFrameTable frameTable)
        {
            if (calculation == null || calculation.FrameTable == null)
            {
                return;
            }

            // The offset is kept when frames are numbered forward and negated otherwise; an offset
            // of 3.2 becomes -3.2.
            if (frameTable.IsFrameNosFwd())
            {
                calculation.FrameTable.FrameOffset = frameTable.GetFrame0Offset();
            }
            else
            {
                calculation.FrameTable.FrameOffset = -frameTable.GetFrame0Offset();
            }

            if (frameTable.IsFrame0RelativToAP())
            {
                calculation.FrameTable.FrameRef = SpreadsheetLauncher.Data_v1.XLAnalysisFrameTableFrameRef.AP;
            } 
            else
            {
                calculation.FrameTable.FrameRef = SpreadsheetLauncher.Data_v1.XLAnalysisFrameTableFrameRef.FP;
            }

            var rows = frameTable.CFrametable.GetCFrameSectionRows();
            var spacings = new List<SpreadsheetLauncher.Data_v1.XLAnalysisFrameTableSpacing>(rows.Length);
            foreach (var row in rows) 
            {
                // Each section row gives its frame number and spacing unchanged.
                spacings.Add(new SpreadsheetLauncher.Data_v1.XLAnalysisFrameTableSpacing { FrameNo = row.mFrameNo, Spacing = row.mFrameSpacing });
            }

            calculation.FrameTable.Spacing = spacings.ToArray();
        }
    }
}
