/*
 * Holds four bindable control states for dry-cargo inputs (ballast holds, holds, maximum cargo
 * density and the NoMp flag) and rebuilds them from a ship type and a dry-cargo strength notation.
 * ApplySelection replaces each state with a new ControlState instance through the property
 * setters, and each setter raises PropertyChanged under its own name, so a bound view is told of
 * every replaced state. The backing fields are null until ApplySelection has run for a notation it
 * handles. A notation it does not test leaves all four states unchanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GALDALOR.Nauticus.ShipData.Plugin.Annotations;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;


namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules
{
    public class RV5DryCargoControlStateProvider : INotifyPropertyChanged
    {
        private ControlState<string> _ballastHolds;
        private ControlState<string> _holds;
        private ControlState<double> _maximumCargoDensity;
        private ControlState<bool> _noMp;

        /// <summary>
        /// This is 0.7. It is used for Xcarrier, DryCargoShip, BulkCarrier, MPVShip and
        /// GreatLakesBulk when there is no strength notation, and for HC-M.
        /// </summary>
        private const double DefaultMaximumCargoDensity = 0.7;
        /// <summary>
        /// This is 3.0. It is used for OreCarrier and any unlisted ship type when there is no
        /// strength notation, and for HC-A, HC-B, HC-BE, OC-H and OC-M.
        /// </summary>
        private const double MinimumDefaultCargoDensity = 3.0;

        /// <summary>
        /// Every setter raises PropertyChanged on each assignment, with no equality check, so
        /// assigning the same instance again still notifies.
        /// </summary>
        public ControlState<string> BallastHolds
        {
            get { return _ballastHolds; }
            set
            {
                _ballastHolds = value;
                OnPropertyChanged();
            }
        }

        public ControlState<string> Holds
        {
            get { return _holds; }
            set
            {
                _holds = value;
                OnPropertyChanged();
            }
        }

        public ControlState<double> MaximumCargoDensity
        {
            get { return _maximumCargoDensity; }
            set
            {
                _maximumCargoDensity = value;
                OnPropertyChanged();
            }
        }

        public ControlState<bool> NoMp
        {
            get { return _noMp; }
            set
            {
                _noMp = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each handled notation branch assigns all four properties, which raises four
        /// PropertyChanged events per call. The order differs: the None branch sets Holds last, and
        /// the others set BallastHolds last.
        /// </summary>
        public void ApplySelection(ShipTypeRv5 shipNotation, AdditionalNotation dryCargoStrengthNotation)
        {
            try
            {
                // None
                if (dryCargoStrengthNotation == AdditionalNotation.None)
                {
                    // Without a strength notation the ship type picks the density. OreCarrier gets
                    // 3.0 and is the only ship type whose BallastHolds third flag is false. The
                    // five types named in between get 0.7. Any other type falls to the else branch
                    // and gets 3.0 with the third flag true.
                    if (shipNotation == ShipTypeRv5.OreCarrier)
                    {
                        MaximumCargoDensity = new ControlState<double>(MinimumDefaultCargoDensity, true,
                            true);
                        BallastHolds = new ControlState<string>(string.Empty,
                            false, false);
                    }
                    else if (shipNotation == ShipTypeRv5.Xcarrier)
                    {
                        MaximumCargoDensity = new ControlState<double>(DefaultMaximumCargoDensity, true,
                            true);
                        BallastHolds = new ControlState<string>(string.Empty,
                            false, true);
                    }
                    else if (shipNotation == ShipTypeRv5.DryCargoShip)
                    {
                        MaximumCargoDensity = new ControlState<double>(DefaultMaximumCargoDensity, true,
                            true);
                        BallastHolds = new ControlState<string>(string.Empty,
                            false, true);
                    }
                    else if (shipNotation == ShipTypeRv5.BulkCarrier)
                    {
                        MaximumCargoDensity = new ControlState<double>(DefaultMaximumCargoDensity, true,
                            true);
                        BallastHolds = new ControlState<string>(string.Empty,
                            false, true);
                    }
                    else if(shipNotation == ShipTypeRv5.MPVShip)
                    {
                        MaximumCargoDensity = new ControlState<double>(DefaultMaximumCargoDensity, true,
                            true);
                        BallastHolds = new ControlState<string>(string.Empty,
                            false, true);
                    }
                    else if(shipNotation == ShipTypeRv5.GreatLakesBulk)
                    {
                        MaximumCargoDensity = new ControlState<double>(DefaultMaximumCargoDensity, true,
                            true);
                        BallastHolds = new ControlState<string>(string.Empty,
                            false, true);
                    }
                    else
                    {
                        MaximumCargoDensity = new ControlState<double>(MinimumDefaultCargoDensity, true,
                            true);
                        BallastHolds = new ControlState<string>(string.Empty,
                            false, true);
                    }

                    // NoMp and Holds are set after the ship-type chain and are the same for every
                    // ship type: NoMp comes from Disable() on a default state, and Holds comes
                    // from SetValue with an empty string.
                    NoMp = new ControlState<bool>().Disable();
                    Holds = new ControlState<string>().SetValue(string.Empty);
                }

                // HC-A
                else if (dryCargoStrengthNotation == AdditionalNotation.HC_A)
                {
                    // Every strength-notation branch starts the fields from an empty string or
                    // false, and the branches differ only in density and in the two flags. HC-A
                    // and OC-M are the only branches whose Holds state has both flags true.
                    MaximumCargoDensity = new ControlState<double>(MinimumDefaultCargoDensity,
                        true, true);

                    NoMp = new ControlState<bool>(false, false, true);
                    Holds = new ControlState<string>(string.Empty, true,
                        true);
                    BallastHolds = new ControlState<string>(string.Empty,
                        false, true);
                }

                // HC-B
                else if (dryCargoStrengthNotation == AdditionalNotation.HC_B)
                {
                    MaximumCargoDensity = new ControlState<double>(MinimumDefaultCargoDensity,
                        true, true);

                    // HC-B matches HC-A except for Holds, whose two flags are both false.
                    NoMp = new ControlState<bool>(false, false, true);
                    Holds = new ControlState<string>(string.Empty, false,
                        false);
                    BallastHolds = new ControlState<string>(string.Empty,
                        false, true);
                }

                // HC-BE
                else if (dryCargoStrengthNotation == AdditionalNotation.HC_BE)
                {
                    MaximumCargoDensity = new ControlState<double>(MinimumDefaultCargoDensity,
                        true, true);

                    // HC-BE differs from HC-B only in the NoMp third flag, which is false here.
                    NoMp = new ControlState<bool>(false, false, false);
                    Holds = new ControlState<string>(string.Empty, false,
                        false);
                    BallastHolds = new ControlState<string>(string.Empty,
                        false, true);
                }

                // HC-C
                else if (dryCargoStrengthNotation == AdditionalNotation.HC_C)
                {
                    // HC-C uses a literal 1.0 rather than either constant; all other values match
                    // HC-B.
                    MaximumCargoDensity = new ControlState<double>(1.0, true,
                        true);

                    NoMp = new ControlState<bool>(false, false, true);
                    Holds = new ControlState<string>(string.Empty, false,
                        false);
                    BallastHolds = new ControlState<string>(string.Empty,
                        false, true);
                }

                // HC-M
                else if (dryCargoStrengthNotation == AdditionalNotation.HC_M)
                {
                    // HC-M is the only strength notation given 0.7. Its Holds state has the second
                    // flag false and the third flag true.
                    MaximumCargoDensity = new ControlState<double>(DefaultMaximumCargoDensity,
                        true, true);

                    NoMp = new ControlState<bool>(false, false, false);
                    Holds = new ControlState<string>(string.Empty, false,
                        true);
                    BallastHolds = new ControlState<string>(string.Empty,
                        false, true);
                }

                // OC-H
                else if (dryCargoStrengthNotation == AdditionalNotation.OC_H)
                {
                    // OC-H and OC-M are the only strength notations whose BallastHolds third flag
                    // is false. They differ only in Holds: both flags are false here and both are
                    // true for OC-M.
                    MaximumCargoDensity = new ControlState<double>(MinimumDefaultCargoDensity,
                        true, true);

                    NoMp = new ControlState<bool>(false, false, false);
                    Holds = new ControlState<string>(string.Empty, false,
                        false);
                    BallastHolds = new ControlState<string>(string.Empty,
                        false, false);
                }
                else if (dryCargoStrengthNotation == AdditionalNotation.OC_M)
                {
                    MaximumCargoDensity = new ControlState<double>(MinimumDefaultCargoDensity,
                        true, true);

                    NoMp = new ControlState<bool>(false, false, false);
                    Holds = new ControlState<string>(string.Empty, true,
                        true);
                    BallastHolds = new ControlState<string>(string.Empty,
                        false, false);
                }
            }
            catch (Exception ex)
            {
                // If a ControlState constructor or a PropertyChanged subscriber throws, the
                // properties already assigned keep their new states and the rest keep their old
                // ones. The error is only printed.
                Console.WriteLine(ex.Message);
            }
        }

        #region INotifyPropertyChanged

        /// <summary>
        ///     Event to notify that a property on this viewmodel has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Method to raise the PropertyChanged event
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The delegate is read once, so the null check and the invocation use the same list of
            // subscribers.
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
