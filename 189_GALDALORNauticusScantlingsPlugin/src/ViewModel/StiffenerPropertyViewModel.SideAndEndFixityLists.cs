/*
 * Static lookup lists pair panel sides and stiffener end fixity values with display text, shared
 * by every instance of the view model. The side lists decide which side gets which label, and the
 * fixity lists limit the choices offered.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public partial class StiffenerPropertyViewModel : Observable, IObservableGrid, IDisposable
    {
        /// <summary>
        /// Fore reads as Forward and Aft as Aftward.
        /// </summary>
        static List<KeyValuePair<PanelSides, string>> normFwd =
            new List<KeyValuePair<PanelSides, string>>()
            {
                new KeyValuePair<PanelSides, string>(PanelSides.Fore, "Forward"),
                new KeyValuePair<PanelSides, string>(PanelSides.Aft, "Aftward"),
            };

        /// <summary>
        /// Mirrors normFwd: the labels keep their order but the sides swap, so Aft shows as
        /// Forward.
        /// </summary>
        static List<KeyValuePair<PanelSides, string>> normAft =
            new List<KeyValuePair<PanelSides, string>>()
            {
                new KeyValuePair<PanelSides, string>(PanelSides.Aft, "Forward"),
                new KeyValuePair<PanelSides, string>(PanelSides.Fore, "Aftward"),
            };

        /// <summary>
        /// Three choices, each labelled by its ToName text.
        /// </summary>
        private static List<KeyValuePair<StiffenerEndFixity, string>> EndFixityListOBBEBEX = new List<KeyValuePair<StiffenerEndFixity, string>>()
        {
            new KeyValuePair<StiffenerEndFixity, string>(StiffenerEndFixity.EndFixed, StiffenerEndFixity.EndFixed.ToName()),
            new KeyValuePair<StiffenerEndFixity, string>(StiffenerEndFixity.Free, StiffenerEndFixity.Free.ToName()),
            new KeyValuePair<StiffenerEndFixity, string>(StiffenerEndFixity.Sniped, StiffenerEndFixity.Sniped.ToName()),
        };

        /// <summary>
        /// Two choices: Continuous replaces Free and Sniped.
        /// </summary>
        private static List<KeyValuePair<StiffenerEndFixity, string>> EndFixityListCSR = new List<KeyValuePair<StiffenerEndFixity, string>>()
        {
            new KeyValuePair<StiffenerEndFixity, string>(StiffenerEndFixity.EndFixed, StiffenerEndFixity.EndFixed.ToName()),
            new KeyValuePair<StiffenerEndFixity, string>(StiffenerEndFixity.Continuous, StiffenerEndFixity.Continuous.ToName()),
        };
    }
}
