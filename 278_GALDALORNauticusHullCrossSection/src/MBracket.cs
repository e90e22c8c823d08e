/*
 * Holds a bracket's type, length and radius as plain settable properties. The Guid and AutoDual
 * attributes expose the class to COM under a fixed identifier with a dual interface.
 */
using EBracketType = GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.EBracketType;
namespace GALDALOR.Nauticus.Hull.CrossSection
{
	using System;
    using System.Runtime.InteropServices;

	[Guid("B672DC1A-FD9B-45e9-913E-3B023199BFB5"),
	 ClassInterface(ClassInterfaceType.AutoDual)]
    public class MBracket
	{
        /// <summary>
        /// Leaves length and radius at 0 and the type at its default until they are set.
        /// </summary>
        public MBracket()
        {
        }

        private EBracketType _bracketType;
        public EBracketType BracketType
        {
            get { return _bracketType; }
            set { _bracketType = value; }
        }

        private double _bracketLength;
        public double BracketLength
        {
            get { return _bracketLength; }
            set { _bracketLength = value; }
        }

        private double _bracketRadius;
        public double BracketRadius
        {
            get { return _bracketRadius; }
            set { _bracketRadius = value; }
        }
    }
}
