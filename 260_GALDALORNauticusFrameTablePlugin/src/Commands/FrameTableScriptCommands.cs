/*
 * Script helpers that turn frame numbers into positions using the frame table from
 * FrameTableProvider, fetched again on every call. Frd returns the raw position. Frl and Frsl wrap
 * it as a Length in millimetres. Frs formats it as text such as "6500mm", using the invariant
 * culture so the decimal separator is a point. The Fr overloads evaluate nothing; they build a
 * LengthParameter holding the expression text.
 */
using System.Globalization;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using QuantityTypes;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Commands
{
    public class FrameTableScriptCommands
    {
        private IFrameTableModel frameTable;

        public double Frd(int frameNo)
        {
            frameTable = FrameTableProvider.GetFrameTable();
            return frameTable.GetPosOfFrameNo(frameNo.ToString());
        }

        public Length Frl(int frameNo)
        {
            frameTable = FrameTableProvider.GetFrameTable();
            return frameTable.GetPosOfFrameNo(frameNo.ToString()) * Length.Millimetre;
        }

        public string Frs(int frameNo)
        {
            frameTable = FrameTableProvider.GetFrameTable();
            return $"{frameTable.GetPosOfFrameNo(frameNo.ToString()).ToString(CultureInfo.InvariantCulture)}mm";
        }

        [ScriptingVisible]
        public LengthParameter Fr(int frameNo)
        {
            return new LengthParameter($"Fr({frameNo})");
        }

        /// <summary>
        /// An int lengthening gives "Fr(12,2)" and a string gives "Fr(12,\"A\")". Null or any other
        /// type falls back to plain "Fr(12)".
        /// </summary>
        public LengthParameter Fr(int frameNo, object lengthening)
        {
            if (lengthening != null)
            {
                if (lengthening is int intLengthening)
                {
                    return new LengthParameter($"Fr({frameNo},{intLengthening.ToString()})");
                }

                if (lengthening is string stringLengthening)
                {
                    return new LengthParameter($"Fr({frameNo},\"{stringLengthening}\")");
                }
            }

            return Fr(frameNo);
        }

        public Length Frsl(string frameNo)
        {
            frameTable = FrameTableProvider.GetFrameTable();
            return frameTable.GetPosOfFrameNo(frameNo) * Length.Millimetre;
        }

        public void ParseFrames(string frames)
        {
            frameTable = FrameTableProvider.GetFrameTable();
            // The success flag returned by the model is discarded.
            frameTable.ParseFrames(frames);
        }
    }
}
