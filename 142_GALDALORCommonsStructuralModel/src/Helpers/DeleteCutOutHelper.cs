using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static class DeleteCutOutHelper
    {
        /// <summary>
        /// Deletes a CutOut object from a caller model. The input is a CutOut
        /// object. The result is a string message that contains all relevant info
        /// if the process has failed. If there was no error, the message is empty.
        /// </summary>
        /// <returns>ResultItem! Where the result items message will be "" if everything is OK or otherwise
        /// it will give an object type and the reason for failing.</returns>

        public static ResultItem DeleteCutout(CutOut cutout)
        {
            return DeleteCutouts(new List<CutOut>() { cutout });
        }

        /// <summary>
        /// Errors from a single removal are turned into an error result, so one failure does not
        /// stop the other cutouts from being deleted.
        /// </summary>
        private static ResultItem DeleteOneCutout(CutOut cutOut)
        {
            try
            { 
                cutOut.Parent.CutOuts.Remove(cutOut);
            }
            catch (System.Exception e)
            {
                return new ResultItem()
                {
                    Status = ResultStatus.Error,
                    Message = $"{e.Message}",
                };
            }

            return new ResultItem() { Status = ResultStatus.Completed };
        }



        /// <summary>
        /// Removes the cutouts, then records a single undo action that rebuilds their original
        /// order from the index map. Only the first cutout's parent and panel are used, so all
        /// cutouts are assumed to share them.
        /// </summary>
        public static ResultItem DeleteCutouts(List<CutOut> cutouts)
        {
            try
            {
                // Dictionary.Add throws on a duplicate key; keys here are running indices, so a
                // cutout listed twice is still stored under two keys.
                var initialItemsDict = new Dictionary<int, CutOut>();
                int i = 0;
                foreach (var item in cutouts)
                {
                    initialItemsDict.Add(i, item);
                    i++;
                }

                var firstCutOut = cutouts.FirstOrDefault();

                if (firstCutOut?.Panel != null)
                {
                    // Connection 3D graphics are switched off only on the first cutout's panel,
                    // and this code never switches them back on.
                    firstCutOut.Panel.ShouldCreateConnections3DGraphics = false;
                }

                var results = new List<ResultItem>();
                // The removals run inside an initialization scope, and the results are collected
                // before the scope closes.
                using (new InitializationScope(false, false))
                {
                    results.AddRange(cutouts.Select(DeleteOneCutout));
                }

                var historyString = DeleteOpeningCommandString(cutouts);
                // Skips recording an undo action for an empty list, which would otherwise fail at
                // cutouts[0].
                if (initialItemsDict.Count > 0)
                {
                    cutouts[0].Parent.CreateCompositeCutOutsCollectionChangedUndoRedoAction(historyString, null, initialItemsDict);
                }

                return ResultItem.MergeResults(results);
            }
            catch (Exception ex)
            {
                return new ResultItem()
                {
                    Status = ResultStatus.Error,
                    Message = $"{ex.Message}",
                };
            }
        }

        internal static string DeleteOpeningCommandString(CutOut cutout)
        {
            if (cutout == null)
                return "";

            return $"Delete({cutout.ScriptableName});";
        }

        /// <summary>
        /// Produces one "Delete(name);" line per cutout, for example two cutouts give two lines. A
        /// null or empty list gives "".
        /// </summary>
        public static string DeleteOpeningCommandString(List<CutOut> cutouts)
        {
            if (cutouts == null || !cutouts.Any())
                return "";

            var sb = new StringBuilder();
            foreach (var cutout in cutouts)
            {
                sb.Append("Delete(");
                sb.Append(cutout.ScriptableName);
                sb.Append(");");
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }
}
