/*
 * Holds a stiffener orientation choice as three integer codes: side of panel (1 or -1), flange
 * direction (1 or -1) and web angle (0, 45 or 90). Each integer has boolean views bound by the UI.
 * Each view's setter writes its integer, and each integer setter raises change notifications for
 * every view derived from it and for the summary text. The commands set combinations of these
 * views. The constructor applies the defaults of normal web, right side and aft flange.
 */
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class StiffenerOrientationVM: Observable
    {
        /// <summary>
        /// Commands are created without a CanExecute predicate, and each only assigns properties.
        /// </summary>
        public DelegateCommand FlangeForwardCommand { get; private set; }
        public DelegateCommand FlangeBackwardCommand { get; private set; }

        public DelegateCommand WebLeftVerticalCommand { get; private set; }
        public DelegateCommand WebRightVerticalCommand { get; private set; }

        public DelegateCommand WebLeftNormalCommand { get; private set; }
        public DelegateCommand WebRightNormalCommand { get; private set; }

        public DelegateCommand WebLeftHorizontalCommand { get; private set; }
        public DelegateCommand WebRightHorizontalCommand { get; private set; }

        public StiffenerOrientationVM()
        {

            FlangeForwardCommand = new DelegateCommand(() =>
            {
                IsFlangeForward = true;
            });

            FlangeBackwardCommand = new DelegateCommand(() =>
            {
                IsFlangeAftward = true;
            });

            // Each web command sets the angle and the side in two independent steps, so each step
            // raises its own notifications.
            WebLeftVerticalCommand = new DelegateCommand(() =>
            {
                OrientationVertical = true;
                IsWebLeft = true;
            });

            WebRightVerticalCommand = new DelegateCommand(() =>
            {
                OrientationVertical = true;
                IsWebRight = true;
            });

            WebLeftNormalCommand = new DelegateCommand(() =>
            {
                OrientationNormal = true;
                IsWebLeft = true;
            });

            WebRightNormalCommand = new DelegateCommand(() =>
            {
                OrientationNormal = true;
                IsWebRight = true;
            });

            WebLeftHorizontalCommand = new DelegateCommand(() =>
            {
                OrientationHorizontal = true;
                IsWebLeft = true;
            });

            WebRightHorizontalCommand = new DelegateCommand(() =>
            {
                OrientationHorizontal = true;
                IsWebRight = true;
            });

            // Until these defaults run, all three integers are 0, so every boolean view reads
            // false and the text parts read Undefined.
            OrientationNormal = true;
            IsWebRight = true;
            IsFlangeAftward = true;
        }

        /// <summary>
        /// Builds a three-line summary from the current values; with the constructor defaults it
        /// reads "Flange: BackInside", "Panel side: Back/Inside" and "Web orientation: Normal".
        /// </summary>
        public string OrentationText
        {
            get
            {
                var text = $"Flange: {FlangeOrientation.ToString()}";
                // Stays Undefined when SideOfPanel is neither 1 nor -1, such as 0 before the
                // defaults are set.
                var panelSideText = "Panel side: Undefined";

                if (IsWebLeft)
                {
                    panelSideText = "Panel side: Front/Outside";
                }

                if (IsWebRight)
                {
                    panelSideText = "Panel side: Back/Inside";
                }

                var orientationText = "WebOrientation: Undefined";

                if (OrientationNormal)
                {
                    orientationText = "Web orientation: Normal";
                }

                if (OrientationVertical)
                {
                    orientationText = "Web orientation: Vertical";
                }

                if (OrientationHorizontal)
                {
                    orientationText = "Web orientation: Horizontal";
                }

                return $"{text}\n{panelSideText}\n{orientationText}";
            }

        }

        public bool IsWebRight
        {
            // -1 means right, which the text shows as Back/Inside.
            get { return SideOfPanel == -1; }
            set
            {
                if (IsWebRight == value)
                    return;
                // Setting false picks the opposite side rather than 0, so IsWebRight and IsWebLeft
                // stay complementary once a side is set.
                SideOfPanel = value ? -1 : 1;
            }
        }

        public bool IsWebLeft
        {
            get { return SideOfPanel == 1; }
            set
            {
                if (IsWebLeft == value)
                    return;
                SideOfPanel = value ? 1 : -1;
            }
        }


        int _propertySideOfPanel;
        public int SideOfPanel
        {
            get { return _propertySideOfPanel; }
            set
            {
                // The equality guard stops repeated notifications. The list covers both boolean
                // views and the text, since all three are computed from this value.
                if (_propertySideOfPanel == value)
                    return;
                _propertySideOfPanel = value;
                RaisePropertyChanged("SideOfPanel");
                RaisePropertyChanged("OrentationText");
                RaisePropertyChanged("IsWebLeft");
                RaisePropertyChanged("IsWebRight");
            }
        }

        /// <summary>
        /// Computed, not stored. With the web on the right, aft gives BackInside and forward gives
        /// BackOutside. With any other side value, including 0, aft gives BackOutside and forward
        /// gives BackInside.
        /// </summary>
        public FlangeOrientations FlangeOrientation
        {
            get
            {
                if (IsWebRight)
                {
                    if (IsFlangeAftward)
                    {
                        return FlangeOrientations.BackInside;
                    }

                    return FlangeOrientations.BackOutside;
                }

                if (IsFlangeAftward)
                {
                    return FlangeOrientations.BackOutside;
                }

                return FlangeOrientations.BackInside;
            }
        }

        public bool IsFlangeAftward
        {
            // -1 means aft, and 1 means forward.
            get { return FlangeDirection == -1; }
            set
            {
                if (IsFlangeAftward == value)
                    return;
                // As with the side, false selects the opposite direction instead of clearing it.
                FlangeDirection = value ? -1 : 1;
            }
        }

        public bool IsFlangeForward
        {
            get { return FlangeDirection == 1; }
            set
            {
                if (IsFlangeForward == value)
                    return;
                FlangeDirection = value ? 1 : -1;
            }
        }

        int PropertyFlangeDirection;
        public int FlangeDirection
        {
            get { return PropertyFlangeDirection; }
            set
            {
                // Notifies both boolean views, the raw value and the text, which all depend on
                // this field.
                if (PropertyFlangeDirection == value)
                    return;
                PropertyFlangeDirection = value;
                RaisePropertyChanged("IsFlangeAftward");
                RaisePropertyChanged("IsFlangeForward");
                RaisePropertyChanged("FlangeDirection");
                RaisePropertyChanged("OrentationText");
            }
        }

        public bool OrientationHorizontal
        {
            get
            {
                // Horizontal corresponds to an angle of 90.
                return OrientationAngle == 90;
            }
            set
            {
                if (OrientationHorizontal == value)
                    return;

                // Only true assigns an angle. Setting false leaves OrientationAngle unchanged, so
                // the property still reads true afterwards.
                if (value)
                {
                    OrientationAngle = 90;
                }
            }
        }
        public bool OrientationVertical
        {
            get
            {
                // Vertical corresponds to an angle of 0, which is also the value before the
                // constructor sets the default.
                return OrientationAngle == 0;
            }
            set
            {
                if (OrientationVertical == value)
                    return;

                if (value)
                {
                    OrientationAngle = 0;
                }
            }
        }
        public bool OrientationNormal
        {
            get
            {
                // Normal corresponds to an angle of 45.
                return OrientationAngle == 45;
            }
            set
            {
                if (OrientationNormal == value)
                    return;

                // As with the other angle views, false changes nothing.
                if (value)
                {
                    OrientationAngle = 45;
                }
            }
        }
        /// <summary>
        /// Writing this public field directly skips all change notifications; only the
        /// OrientationAngle setter raises them.
        /// </summary>
        public int _propertyOrientationAngle;
        public int OrientationAngle
        {
            get { return _propertyOrientationAngle; }
            set
            {
                // One angle change can flip two of the boolean views, so all three are notified
                // along with the text.
                if (_propertyOrientationAngle == value)
                    return;
                _propertyOrientationAngle = value;
                RaisePropertyChanged("OrientationAngle");
                RaisePropertyChanged("OrentationText");
                RaisePropertyChanged("OrientationVertical");
                RaisePropertyChanged("OrientationNormal");
                RaisePropertyChanged("OrientationHorizontal");
            }
        }
    }
}
