/*
 * Describes a beam cross-section by its flange widths and thicknesses, overall height and web
 * thickness, and derives its centre of gravity and a plain area from them. Dimensions come from an
 * XML section node in one of two forms: an older i_section form, or a p3db_section form with a
 * profile type code and a '/'-separated dimension string in millimetres. They can also come from a
 * name, type code and dimension string given directly. Both routes end in CalculateCog, which
 * turns the stored dimensions into LocalZBot and LocalZTop; any dimension the input does not
 * supply stays zero.
 */
using System;
using System.Xml;

namespace GALDALOR.Nauticus.Hull.R3DB
{
    public class R3DBSection
    {
        private readonly XmlNode _xmlNode;
        private string _name = "";
        private R3DBModel _model;

        #region Section Properties

        private double _upperFlangeWidth;
        private double _lowerFlangeWidth;
        private double _heightIncludingFlanges;
        private double _upperFlangeThickness;
        private double _lowerFlangeThickness;
        private double _webThickness;
        private double _localZBot;
        private double _localZTop;

        /// <summary>
        /// A name attribute is required whenever the node has attributes, since its Value is read
        /// without a null check; dimensions are reset to zero before parsing, so unsupported input
        /// leaves a zero-sized section.
        /// </summary>
        public R3DBSection(XmlNode xmlNode, R3DBModel model)
        {
            _xmlNode = xmlNode;
            _model = model;
            _upperFlangeWidth = 0;
            _lowerFlangeWidth = 0;
            _heightIncludingFlanges = 0;
            _upperFlangeThickness = 0;
            _lowerFlangeThickness = 0;
            _webThickness = 0;
            _localZBot = 0;
            _localZTop = 0;
            if (_xmlNode != null && _xmlNode.Attributes != null)
            {
                _name = _xmlNode.Attributes.GetNamedItem("name").Value;
            }
            GetDimensionsFromXml();
        }

        /// <summary>
        /// The integer profile type is turned into its decimal text so that it matches the string
        /// cases in GetDimensionsFromDimensionString.
        /// </summary>
        public R3DBSection(string name, int profileType, string dimensionsStr)
        {
            _name = name;
            GetDimensionsFromDimensionString(profileType.ToString(), dimensionsStr);
            CalculateCog();
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Top flange width (m)
        /// </summary>
        public double UpperFlangeWidth
        {
            get
            {
                return _upperFlangeWidth;
            }
        }

        /// <summary>
        /// Bottom flange width (m)
        /// </summary>
        public double LowerFlangeWidth
        {
            get
            {
                return _lowerFlangeWidth;
            }
        }

        /// <summary>
        /// Height inluding flange thickness (m)
        /// </summary>
        public double HeightIncludingFlanges
        {
            get
            {
                return _heightIncludingFlanges;
            }
        }

        /// <summary>
        /// Top flange thickness (m)
        /// </summary>
        public double UpperFlangeThickness
        {
            get
            {
                return _upperFlangeThickness;
            }
        }

        /// <summary>
        /// Bottom flange thickness (m)
        /// </summary>
        public double LowerFlangeThickness
        {
            get
            {
                return _lowerFlangeThickness;
            }
        }

        /// <summary>
        /// Web thickness (m)
        /// </summary>
        public double WebThickness
        {
            get
            {
                return _webThickness;
            }
        }

        /// <summary>
        /// Local z coordinate of section's CoG referring to bottom of section section as specified by HeightIncludingFlanges
        /// </summary>
        public double LocalZBot
        {
            get
            {
                return _localZBot;
            }
        }

        /// <summary>
        /// Local z coordinate of section's CoG referring to top of section section as specified by HeightIncludingFlanges
        /// </summary>
        public double LocalZTop
        {
            get
            {
                return _localZTop;
            }
        }

        /// <summary>
        /// Same sum as the total area in CalculateCog: two flange rectangles plus the web between
        /// them. For example, flanges 0.2 x 0.01 and a 0.3 m high section with a 0.01 web give
        /// 0.002 + 0.002 + 0.28 x 0.01 = 0.0068.
        /// </summary>
        public double Area
        {
            get
            {
                // NB! This does not include possible flange slopes
                return UpperFlangeWidth * UpperFlangeThickness + LowerFlangeWidth * LowerFlangeThickness +
                    (HeightIncludingFlanges - UpperFlangeThickness - LowerFlangeThickness) * WebThickness;
            }
        }

        /// <summary>
        /// i_section is preferred over p3db_section when both children exist; with neither, the
        /// dimensions stay zero.
        /// </summary>
        private void GetDimensionsFromXml()
        {
            // First try old style section XML declaration
            XmlNode iSectionNode = _xmlNode.SelectSingleNode("i_section");
            if (iSectionNode != null && iSectionNode.Attributes != null)
            {
                // The i_section form is symmetric: b and tf feed both flanges, and all four
                // attributes must be present. These values are used as written, without the
                // millimetre-to-metre division applied to dimension strings.
                _heightIncludingFlanges = R3DBUtils.StringToDouble(iSectionNode.Attributes.GetNamedItem("h").Value);
                _upperFlangeWidth = R3DBUtils.StringToDouble(iSectionNode.Attributes.GetNamedItem("b").Value);
                _lowerFlangeWidth = R3DBUtils.StringToDouble(iSectionNode.Attributes.GetNamedItem("b").Value);

                _webThickness = R3DBUtils.StringToDouble(iSectionNode.Attributes.GetNamedItem("tw").Value);
                _upperFlangeThickness = R3DBUtils.StringToDouble(iSectionNode.Attributes.GetNamedItem("tf").Value);
                _lowerFlangeThickness = R3DBUtils.StringToDouble(iSectionNode.Attributes.GetNamedItem("tf").Value);
            }
            else
            {
                // Try new style XML declaration
                iSectionNode = _xmlNode.SelectSingleNode("p3db_section");
                if (iSectionNode != null && iSectionNode.Attributes != null)
                {
                    // A p3db_section node must carry both the dimensions and the type attribute.
                    string dimensionWithUnits = iSectionNode.Attributes.GetNamedItem("dimensions").Value;
                    string profileType = iSectionNode.Attributes.GetNamedItem("type").Value;
                    GetDimensionsFromDimensionString(profileType, dimensionWithUnits);
                }
            }
            CalculateCog();
        }

        void GetDimensionsFromDimensionString(string profileType, string dimensionsStr)
        {
            // Empty or unparsable input returns without touching the dimensions, so the earlier
            // values (zero after construction) remain.
            if (string.IsNullOrEmpty(dimensionsStr))
                return;

            // Get dimensions array from string
            double[] di = R3DBUtils.DimensionsFromString(dimensionsStr);
            if (di == null)
                return;

            // Convert mm values to m values
            for (int i = 0; i < di.Length; i++)
            {
                // Every entry is divided by 1000, including the one used as an angle in the 94
                // case.
                di[i] = di[i] / 1000;
            }

            // Store values dependent on profile type
            switch (profileType)
            {
                // Types 92 and 93 list upper flange width and thickness, web height, web
                // thickness, and lower flange width and thickness; the height adds both flange
                // thicknesses to the web height. For 200/10/300/8/150/12 this gives 0.3 + 0.01 +
                // 0.012 = 0.322 m.
                case "92":
                case "93":
                    // Check for correct number of values
                    if (di.Length < 6)
                        break;
                    _upperFlangeWidth = di[0];
                    _upperFlangeThickness = di[1];
                    _heightIncludingFlanges = di[2] + di[1] + di[5];
                    _webThickness = di[3];
                    _lowerFlangeWidth = di[4];
                    _lowerFlangeThickness = di[5];
                    break;
                // Type 94 needs ten values. Only the upper flange thickness is added to the web
                // height, the lower flange width is the web thickness plus di[4], and the lower
                // flange thickness is twice di[5] plus half of di[4] times the tangent of an
                // angle.
                case "94":
                    if (di.Length < 10)
                        break;
                    _upperFlangeWidth = di[0];
                    _upperFlangeThickness = di[1];
                    _heightIncludingFlanges = di[2] + di[1];
                    _webThickness = di[3];
                    _lowerFlangeWidth = di[3] + di[4];
                    // di[9] was divided by 1000 above, so multiplying by 1000 restores the listed
                    // number, which is then converted from degrees to radians for Math.Tan.
                    _lowerFlangeThickness = 2 * di[5] + di[4] * Math.Tan(di[9] * 1000 * Math.PI / 180) / 2;
                    // NB! Do not include possible flange slopes
                    break;
                // Types 96 and 97 read the same six positions as 92, but the height includes only
                // the upper flange thickness.
                case "96":
                case "97":
                    if (di.Length < 6)
                        break;
                    _upperFlangeWidth = di[0];
                    _upperFlangeThickness = di[1];
                    _heightIncludingFlanges = di[2] + di[1];
                    _webThickness = di[3];
                    _lowerFlangeWidth = di[4];
                    _lowerFlangeThickness = di[5];
                    break;
                // Type 60 accepts six values, read as for 92. It also accepts five values: flanges
                // sharing width di[0], web height di[1], upper and lower flange thicknesses di[2]
                // and di[4], and web thickness di[3]. Fewer values change nothing.
                case "60":
                    if (di.Length >= 6)
                    {
                        _upperFlangeWidth = di[0];
                        _upperFlangeThickness = di[1];
                        _heightIncludingFlanges = di[2] + di[1] + di[5];
                        _webThickness = di[3];
                        _lowerFlangeWidth = di[4];
                        _lowerFlangeThickness = di[5];
                    }
                    else if (di.Length >= 5)
                    {
                        _upperFlangeWidth = di[0];
                        _lowerFlangeWidth = di[0];
                        _heightIncludingFlanges = di[1] + di[2] + di[4];
                        _upperFlangeThickness = di[2];
                        _webThickness = di[3];
                        _lowerFlangeThickness = di[4];
                    }
                    break;

                // Type 40 is read as for 92 when it has at least six values, and is otherwise left
                // unchanged.
                case "40":
                    if (di.Length >= 6)
                    {
                        _upperFlangeWidth = di[0];
                        _upperFlangeThickness = di[1];
                        _heightIncludingFlanges = di[2] + di[1] + di[5];
                        _webThickness = di[3];
                        _lowerFlangeWidth = di[4];
                        _lowerFlangeThickness = di[5];
                    }
                    break;

                default:
                    break;
            }
            CalculateCog();
        }

        /// <summary>
        /// Takes the centroid height above the section bottom as the area-weighted mean of the
        /// centroid heights of lower flange, web and upper flange, then stores it as offsets from
        /// the centroid. With flanges 0.2 x 0.01, height 0.3 and web 0.01, the area is 0.0068 and
        /// the first moment is 0.00001 + 0.00042 + 0.00059 = 0.00102. So dCog = 0.15, LocalZBot =
        /// -0.15 and LocalZTop = 0.15.
        /// </summary>
        private void CalculateCog()
        {
            // Adjust for wall thickness
            double webHeight = _heightIncludingFlanges - _lowerFlangeThickness - _upperFlangeThickness;
            double totalArea = _lowerFlangeWidth * _lowerFlangeThickness + webHeight * _webThickness + _upperFlangeWidth * _upperFlangeThickness;

            // Centre of gravity distance from bottom
            if (totalArea > 0)
            {
                double dCog = (_lowerFlangeWidth * _lowerFlangeThickness * _lowerFlangeThickness / 2 + webHeight * _webThickness * (_lowerFlangeThickness + webHeight / 2) + _upperFlangeWidth * _upperFlangeThickness * (_heightIncludingFlanges - _upperFlangeThickness / 2)) / totalArea;

                _localZBot = -dCog;
                _localZTop = _heightIncludingFlanges - dCog;
            }
        }

        #endregion Section Properties

        /// <summary>
        /// Detaches the section's node from its parent; nothing happens for sections built without
        /// a node or already detached.
        /// </summary>
        public void RemoveFromDOM()
        {
            if (_xmlNode == null || _xmlNode.ParentNode == null)
                return;

            _xmlNode.ParentNode.RemoveChild(_xmlNode);
        }
    }
}
