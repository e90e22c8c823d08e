/*
 * Holds a profile's basic dimensions: either empty with a blank RussianCode, or copied from
 * another dimension source.
 */
using GALDALOR.Brix.Units;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    public class BasicDimensions : DimensionBaseImplementation
    {
        public BasicDimensions() 
        {
            // Starts RussianCode as an empty string rather than null.
            RussianCode = string.Empty;
        }

        public BasicDimensions(IDimensionInterface otherDimensions) 
        {
            CopyFrom(otherDimensions);
        }

        /// <summary>
        /// Lengths are copied through their millimetre values, and the table section modulus is
        /// copied from Amount into cubic metres.
        /// </summary>
        private void CopyFrom(IDimensionInterface otherDims) 
        {
            ProfileHeightLengthValue.ValueInMillimeter = otherDims.ProfileHeightInMillimeter;
            FlangeWidthLengthValue.ValueInMillimeter = otherDims.FlangeWidthInMillimeter;
            WebThicknessLengthValue.ValueInMillimeter = otherDims.WebThicknessInMillimeter;
            FlangeThicknessLengthValue.ValueInMillimeter = otherDims.FlangeThicknessInMillimeter;
            RussianCode = otherDims.RussianCode;
            TableZmoduleWithStandardPlateValue.ValueInCubicMeter = otherDims.TableZmoduleWithStandardPlate.Amount;
        }
    }
}
