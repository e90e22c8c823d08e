// Stand-in for the SIF tool handler (OBBEBEX.Sesam.Commons.SifTool.SIFToolHandler), the reader of finite element
// result files (.SIN) over the native SIF toolkit, which no part holds and which can't be had here. It is plain:
// it remembers the file it was given, finds no result cases and no element data in it, and reads no stresses.
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.SinglePanelFatigueModel;
using GALDALOR.Nauticus.Hull.SinglePanelFatigueModel.Enums;

namespace OBBEBEX.Sesam.Commons.SifTool
{
    public class SIFToolHandler
    {
        public string SinFile { get; private set; }

        public void ReadSIF(string sinFile)
        {
            SinFile = sinFile;
        }

        public void CloseSif()
        {
            SinFile = null;
        }

        public bool ReadResultCasesFromSin(out List<ResultCase> resultCases)
        {
            resultCases = new List<ResultCase>();
            return false;
        }

        public bool GetElInfo(LengthUnits lengthUnit, StressUnits stressUnit, int elementNumber, out int topologyNumber,
            out int surfaceDefinitionNumber, out double usageFactor, out double thickness, out double yieldStress, out double[] cornerCoordinates)
        {
            topologyNumber = 0;
            surfaceDefinitionNumber = 0;
            usageFactor = 0;
            thickness = 0;
            yieldStress = 0;
            cornerCoordinates = new double[0];
            return false;
        }

        public bool GetStresses4Load(bool isScreeningAnalysis, Surface surface, int resultCaseNumber, int elementNumber,
            StressUnits stressUnit, FEMFatigueStresses stresses, double[,] sigma)
        {
            return false;
        }

        public bool GetBeamElInfo(StressUnits stressUnit, int elementNumber, out int topologyNumber, out int surfaceDefinitionNumber,
            out double usageFactor, out double yieldStress)
        {
            topologyNumber = 0;
            surfaceDefinitionNumber = 0;
            usageFactor = 0;
            yieldStress = 0;
            return false;
        }

        public bool GetBeamStresses4Load(int resultCaseNumber, int elementNumber, StressUnits stressUnit, FEMFatigueStresses stresses)
        {
            return false;
        }
    }
}
