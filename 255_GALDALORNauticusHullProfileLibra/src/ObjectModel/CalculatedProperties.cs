/*
 * Presents calculated section properties for display; the internal property set is passed to the
 * base class.
 */
using GALDALOR.Brix.Units;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    public class CalculatedProperties : PropertiesForDisplayInControls
    {

        internal CalculatedProperties(PropertiesForInternalUse internalProp)
            : base(internalProp)
        {

        }



    }
}
