/*
 * Builds a named Genie hole-profile script line from a height/width/radius shape, computed once in
 * the constructor. Dimensions are rounded to two decimals and the radius is capped at half the
 * width. The opening type selects a rounded-rectangle or two-circle profile, and any other type
 * throws.
 */
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
    public class FeaOpeningTemplate : IFeaItem
    {
        public string JsCode { get; private set; }

        public string JsName { get; private set; }

        public string OpeningTypeString { get; private set; }

        public HeightWidthRadiusTemplateDefinition NhShape { get; private set; }

        public FeaOpeningTemplate(HeightWidthRadiusTemplateDefinition shape, string typeString, int id)
        {
            NhShape = shape;
            OpeningTypeString = typeString;
            JsName = GetCleanHoleProfileName(id);
            SetupJsCode();
        }

        private string GetCleanHoleProfileName(int id)
        {
            return "NhHoleProfile" + id.ToString() + "_" + OpeningTypeString;
        }

        private void SetupJsCode()
        {
            //Round to two decimals:
            var widthDoubleRounded = Math.Round(NhShape.Width.ValueInMillimeter, 2, MidpointRounding.AwayFromZero);
            var heightDoubleRounded = Math.Round(NhShape.Height.ValueInMillimeter, 2, MidpointRounding.AwayFromZero);
            // Radius is multiplied by 1000, while Width and Height are read in millimetres;
            // rounding is half away from zero, so 0.125 becomes 0.13.
            var radiusDoubleRounded = Math.Round(NhShape.Radius * 1000, 2, MidpointRounding.AwayFromZero);

            var heightString = heightDoubleRounded.ToString("0.##") + " mm";            
            //Replaces the half width
            var replacesHalfWidthWithHipString = (widthDoubleRounded / 2).ToString() + " mm";
            string halfRadiusString;
            // A radius over half the width is replaced by half the width; for example, width 600
            // and radius 350 give 300 mm.
            if (radiusDoubleRounded * 2 > widthDoubleRounded)
            {
                halfRadiusString = replacesHalfWidthWithHipString;
            }
            else
            {
                halfRadiusString = radiusDoubleRounded.ToString("0.##") + " mm";
            }
            
            var widthString = widthDoubleRounded.ToString("0.##") + " mm";
            var halfWidthString = replacesHalfWidthWithHipString;
            var radiusString = halfRadiusString;

            switch (NhShape.Type)
            {
                case OpeningTypes.Rectangular:
                    JsCode = JsName + " =  ProfileRR(" + heightString + ", " + widthString + ", " + halfRadiusString + ");";
                    break;
                case OpeningTypes.Circular:
                    // Circular profiles pass half the width and the capped radius in place of the
                    // full width.
                    JsCode = JsName + " =  ProfileFromTwoCircles(" + heightString + ", " + halfWidthString + ", " + radiusString + ");";
                    break;
                default:
                    // Any type other than Rectangular or Circular throws here, so no JsCode is set
                    // for it.
                    throw new Exception("//Unsupported opening type: " + NhShape.Type.ToString());
            }
        }
        
    }
}
