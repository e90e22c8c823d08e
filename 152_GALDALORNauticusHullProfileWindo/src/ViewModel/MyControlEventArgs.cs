/*
 * Carries a boolean result, a dimensions object and a stiffener profile from an event's raiser to
 * its handlers; the constructor sets all three, and each stays writable afterwards.
 */
using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;


namespace GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel
{    
    public class MyControlEventArgs : EventArgs
    {
        public MyControlEventArgs(bool result, IDimensionInterface dimensions, StiffenerProfile profile)
        {
            // The constructor's result argument becomes IsOkPressed, and null dimensions or
            // profile are stored without checks.
            this.IsOkPressed = result;
            this.Dimensions = dimensions;
            this.SelectedProfile = profile;
        }
        public IDimensionInterface Dimensions { get; set; }
        public StiffenerProfile SelectedProfile { get; set; }
        public bool IsOkPressed { get; set; }        
    }
}
