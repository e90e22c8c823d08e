/*
 * Lets either a live calculation or its XML element sit as a combo box item, giving it an
 * identity, display text and a hosted control that can save itself to a file.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using GALDALOR.NMCP.WorkflowManager.BL.Interface;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    internal class ComboBoxToolTag : ICalculationToolTag
    {
        public ComboBoxToolTag(ICalculation calc)
        {
            _calc = calc;
        }

        /// <summary>
        /// Only the XML is kept here, so Calculation returns null for such tags.
        /// </summary>
        public ComboBoxToolTag(XmlElement xmlcalc)
        {
            _xmlcalc = xmlcalc;
        }

        private readonly ICalculation _calc;
        private readonly XmlElement _xmlcalc;

        public ICalculation Calculation
        {
            get { return _calc; }
            // Assignments are ignored; the calculation is fixed by the constructor.
            set { }
        }

        public XmlElement XmlCalculation
        {
            get
            {
                return _xmlcalc;
            }
        }

        public Guid OID
        {
            // A FormatException results if the XML "OID" attribute is not valid Guid text.
            get { return _calc != null ? _calc.OID : (_xmlcalc != null ? new Guid(_xmlcalc.GetAttribute("OID")) : Guid.Empty); }
        }

        public UserControl UserControl { get; set; }

        public void Save(string filePath)
        {
            // A control of another type throws InvalidCastException; a null one casts fine and
            // saving is skipped.
            Common.Win.NMCPCalculationToolBase userControl = (Common.Win.NMCPCalculationToolBase)UserControl;
            if (userControl != null)
            {
                userControl.Save(filePath);
            }
        }

        public string DisplayName { get; set; }

        /// <summary>
        /// The combo box shows this text for the item.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
