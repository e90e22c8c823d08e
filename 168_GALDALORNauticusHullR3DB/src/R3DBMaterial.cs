/*
 * Reads a material's name and yield stress, either from an XML element through its attributes and
 * an "isotropic_linear_material" child, or from values given to a detached constructor. Yield is
 * held in pascals and returned in megapascals.
 */
using System.Xml;

namespace GALDALOR.Nauticus.Hull.R3DB
{
    public class R3DBMaterial
    {
        private readonly XmlNode _xmlNode;
        private R3DBModel _model;
        private string _name;
        private double _yield;

        public R3DBMaterial(XmlNode xmlNode, R3DBModel model)
        {
            _xmlNode = xmlNode;
            _model = model;
        }

        /// <summary>
        /// The yield passed here is in pascals, since the getter always divides by 1,000,000: new
        /// R3DBMaterial("M", 235000000).YieldStress gives 235.
        /// </summary>
        public R3DBMaterial(string name, double yield)
        {
            _xmlNode = null;
            _model = null;
            _name = name;
            _yield = yield;
        }

        public string Name
        {
            get
            {
                if (_xmlNode != null)
                {
                    // The name is re-read from the "name" attribute on every call.
                    if (_xmlNode.Attributes != null) _name = _xmlNode.Attributes.GetNamedItem("name").Value;
                }

                return _name;
            }
        }

        public double YieldStress
        {
            get
            {
                if (_xmlNode != null)
                {
                    if (_xmlNode.Attributes != null)
                    {
                        // Reset so that a missing material element or an empty yield_stress value
                        // reads as 0 MPa.
                        _yield = 0;
                        var material = _xmlNode.SelectSingleNode("isotropic_linear_material");
                        if (material != null)
                        {
                            if (material.Attributes != null)
                            {
                                // The "yield_stress" attribute must exist on
                                // isotropic_linear_material. It is parsed by
                                // R3DBUtils.StringToDouble, like the part's other numbers.
                                var yieldStr = material.Attributes.GetNamedItem("yield_stress").Value;
                                if (!yieldStr.Equals(""))
                                {
                                    _yield = R3DBUtils.StringToDouble(yieldStr);
                                }
                            }
                        }
                    }
                }

                // For example, yield_stress "355000000" gives 355 MPa.
                return _yield / 1000000; // Convert from Pa to MPa
            }
        }

        /// <summary>
        /// Detaches the element from its parent; a detached material is left unchanged.
        /// </summary>
        public void RemoveFromDOM()
        {
            if (_xmlNode != null)
            {
                if (_xmlNode.ParentNode != null)
                {
                    _xmlNode.ParentNode.RemoveChild(_xmlNode);
                }
            }
        }
    }
}
