/*
 * Describes one plate strip of a panel by breadth, thickness and end position along the panel's
 * curve, from which StartCurveDistance is derived.
 */
namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfPlate
    {
        public bool IsCutOutPart;
        public int  ParentPlateNumber;
        public SfFractionValue ShearEfficiency = (SfFractionValue)1.0;
        public SfLengthValue Breadth = (SfLengthValue)(0.0);
        public SfLengthValue AverageThickness = (SfLengthValue)(0.0);
        public SfLengthValue EndCurveDistance = (SfLengthValue)(0.0);

        public SfLengthValue PlatePartThickness = (SfLengthValue)(0.0);

        public SfLengthValue PlateThicknessForReport = (SfLengthValue)(0.0);

        public string ScriptId = "";

        private SfLengthValue _mouldedBreadth = (SfLengthValue)(-1.0);

        public SfPlate() { }
        
        public SfPlate(SfLengthValue plateBreadth, SfLengthValue plateThickness,
            SfLengthValue plateEndCurveDist, string scriptId)
        {
            Breadth = plateBreadth;
            AverageThickness = plateThickness;
            EndCurveDistance = plateEndCurveDist;
            ScriptId = scriptId;
        }

        /// <summary>
        /// The stored value is used only while it is above zero, so the initial -1, or any value of
        /// zero or below, falls back to Breadth.
        /// </summary>
        public SfLengthValue MouldedBreadth { get { return _mouldedBreadth > 0.0 ? _mouldedBreadth : Breadth; } set { _mouldedBreadth = value; } }

        /// <summary>
        /// The start is the end minus the moulded breadth: an end of 12.0 m and a breadth of 2.5 m
        /// give 9.5 m.
        /// </summary>
        public SfLengthValue StartCurveDistance { get { return (SfLengthValue)(EndCurveDistance - MouldedBreadth); } }

        public override string ToString()
        {
            return "SfPlate, end curve dist = " + (string)EndCurveDistance + ", B = " + (string)Breadth + ", T = " + (string)AverageThickness;
        }
    }
}
