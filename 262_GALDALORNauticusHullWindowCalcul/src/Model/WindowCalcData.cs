/*
 * Holds the inputs and computed values for one window calculation as a workspace object whose
 * property changes are reported through SetValue and RaisePropertyChanged. Positions, breadths and
 * existing thickness are LengthParameter values created on first access through
 * RelationalProperty, each with a string Expression proxy. Tier, position and window type are
 * stored as int codes, and XmlIgnore wrappers map those codes through the helper lookup lists.
 * Doubles such as TMinIso21005, PA and PIso5779 are marked XmlIgnore, so XML serialization skips
 * them, while PManual and Remarks carry no such mark. The parameterless constructor subscribes one
 * handler to ten of the length parameters, so a change inside one of them raises a change for the
 * whole object.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model
{
    public class WindowCalcData : WorkspaceObject
    {

        /// <summary>
        /// Each RelationalProperty field stays null until its property getter first runs. That
        /// getter creates it with the property's own name and CreateParameterWithoutDataFlow as the
        /// factory, so code that needs a parameter must read the property, not the field.
        /// </summary>
        private RelationalProperty<LengthParameter> _bb; // Panel breadth
        private RelationalProperty<LengthParameter> _bB_; // Girded plate breadth or plate field aspect ratio
        private double _pA; // Area coefficient for coaming, bulwark, windshield, trunk, etc.
        private double _pAMin; // Minimum required area coefficient for coaming, bulwark, windshield, trunk, etc.
        private double _pIso5779;
        private double _pManual;
        /// <summary>
        /// _iPosition, _iTier and _iWindowType hold enum values as plain ints. They are exposed by
        /// IPosition, ITier and IWindowType, and the enum-based Position, Tier and WindowType are
        /// computed from them on every read.
        /// </summary>
        private int _iPosition;
        private RelationalProperty<LengthParameter> _tExist; // Exist thickness
        private int _iTier;
        private int _iWindowType;
        private double _tManuelIso21005;
        private double _tMinIso21005;
        private double _tOptionsIso21005;
        private int _windowId;
        private RelationalProperty<LengthParameter> _x; // X position
        private RelationalProperty<LengthParameter> _x1; // X1 point
        private RelationalProperty<LengthParameter> _x2; // X2 point
        private RelationalProperty<LengthParameter> _y; // Y position
        private RelationalProperty<LengthParameter> _y1; // Y1 point
        private RelationalProperty<LengthParameter> _y2; // Y2 point
        private RelationalProperty<LengthParameter> _z;
        private RelationalProperty<LengthParameter> _xLC;
        private RelationalProperty<LengthParameter> _xL;
        /// <summary>
        /// _x0 and _y0 are plain doubles, not relational parameters, so they have no Expression and
        /// the change handler does not watch them.
        /// </summary>
        private double _x0;
        private double _y0;
        private string _remarks;

        public int WindowId
        {
            get => _windowId; set
            {
                // Returning on an equal value means that assigning the same id again raises no
                // change notification.
                if (value == _windowId)
                {
                    return;
                }

                SetValue(ref _windowId, value, () => WindowId, PropertyChangedFlags.None);
            }
        }

        public int ITier
        {
            get => _iTier;
            set
            {
                if (value == _iTier)
                {
                    return;
                }

                SetValue(ref _iTier, value, () => ITier, PropertyChangedFlags.None);
                // Tier is computed from _iTier, so bindings are told to refresh it after the int
                // changes; setting ITier from 0 to 2 raises ITier and then Tier.
                RaisePropertyChanged(() => Tier);
            }
        }

        [XmlIgnore]
        public Tier Tier
        {
            get
            {
                // The temporary Tier only turns the stored int into the value that GetTierFromList
                // is searched with, and the getter returns what that lookup returns, not the
                // temporary object.
                var tempTier = new Tier((Tier.ETier)_iTier);
                return Tier.GetTierFromList(tempTier.Value);
            }
            set
            {
                // value must not be null, because value.Value is read before any other check; an
                // equal code returns without notifying.
                if ((int)value.Value == _iTier)
                {
                    return;
                }

                ITier = (int)value.Value;
                // Assigning ITier already raises ITier and Tier, so a change made through this
                // setter notifies Tier twice.
                RaisePropertyChanged(() => Tier);
            }
        }
        /// <summary>
        /// Static pass-through to Tier.TierList, so every instance binds to the same collection of
        /// tiers.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<Tier> TierList
        {
            get => GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers.Tier.TierList;
            private set
            {
            }
        }

        public int IPosition
        {
            get => _iPosition;
            set
            {
                if (value == _iPosition)
                {
                    return;
                }

                SetValue(ref _iPosition, value, () => IPosition, PropertyChangedFlags.None);
                // Position is derived from _iPosition, so it is refreshed after every real change
                // to the int.
                RaisePropertyChanged(() => Position);
            }
        }

        [XmlIgnore]
        public Position Position
        {
            get
            {
                // This uses the same lookup as Tier: the cast int gives the value passed to
                // GetPositionFromList, and that call's result is returned.
                var tempPosition = new Position((Position.EPosition)_iPosition);
                return Position.GetPositionFromList(tempPosition.Value);
            }
            set
            {
                if ((int)value.Value == _iPosition)
                {
                    return;
                }

                // IPosition raises both IPosition and Position, so one change made here notifies
                // Position twice.
                IPosition = (int)value.Value;
                RaisePropertyChanged(() => Position);
            }
        }

        public int IWindowType
        {
            get => _iWindowType;
            set
            {
                if (value == _iWindowType)
                {
                    return;
                }

                SetValue(ref _iWindowType, value, () => IWindowType, PropertyChangedFlags.None);
                // WindowType is computed from _iWindowType, so it is refreshed whenever the stored
                // code changes.
                RaisePropertyChanged(() => WindowType);
            }
        }

        [XmlIgnore]
        public WindowType WindowType
        {
            get
            {
                var tempWindowType = new WindowType((WindowType.EWindowType)_iWindowType);
                return WindowType.GetWindowTypeFromList(tempWindowType.Value);
            }
            set
            {
                // Unlike Tier and Position, this compares against the IWindowType property, which
                // reads the same field, so the outcome is the same.
                if ((int)value.Value == IWindowType)
                {
                    return;
                }

                IWindowType = (int)value.Value;
                RaisePropertyChanged(() => WindowType);
            }
        }

        public LengthParameter X
        {
            get
            {
                // The first read creates the RelationalProperty, so even reading XExpression
                // creates the parameter; later reads reuse the same one.
                if (_x == null)
                {
                    _x = new RelationalProperty<LengthParameter>(this, "X", CreateParameterWithoutDataFlow<LengthParameter>);
                }

                return _x.Value;
            }
        }

        /// <summary>
        /// X has no setter, so XmlSerializer skips it and saves and restores this expression string
        /// instead; assigning the string sets the expression on the parameter.
        /// </summary>
        public string XExpression
        {
            get => X.Expression;
            set => X.Expression = value;
        }

        /// <summary>
        /// XLC and XL are not subscribed by the constructor, so changes inside them do not raise a
        /// change for the whole object.
        /// </summary>
        public LengthParameter XLC
        {
            get
            {
                if (_xLC == null)
                {
                    _xLC = new RelationalProperty<LengthParameter>(this, "XLC", CreateParameterWithoutDataFlow<LengthParameter>);
                }

                return _xLC.Value;
            }
        }

        public string XLCExpression
        {
            get => XLC.Expression;
            set => XLC.Expression = value;
        }

        public LengthParameter XL
        {
            get
            {
                if (_xL == null)
                {
                    _xL = new RelationalProperty<LengthParameter>(this, "XL", CreateParameterWithoutDataFlow<LengthParameter>);
                }

                return _xL.Value;
            }
        }

        public string XLExpression
        {
            get => XL.Expression;
            set => XL.Expression = value;
        }

        public LengthParameter Y
        {
            get
            {
                if (_y == null)
                {
                    _y = new RelationalProperty<LengthParameter>(this, "Y", CreateParameterWithoutDataFlow<LengthParameter>);
                }

                return _y.Value;
            }
        }

        public string YExpression
        {
            get => Y.Expression;
            set => Y.Expression = value;
        }

        public LengthParameter Z
        {
            get
            {
                if (_z == null)
                {
                    _z = new RelationalProperty<LengthParameter>(this, "Z", CreateParameterWithoutDataFlow<LengthParameter>);
                }
                // Z is one of the ten parameters that the parameterless constructor watches for
                // changes.
                return _z.Value;
            }
        }

        public string ZExpression
        {
            get => Z.Expression;
            set => Z.Expression = value;
        }

        public LengthParameter Bb
        {
            get
            {
                if (_bb == null)
                {
                    _bb = new RelationalProperty<LengthParameter>(this, "Bb", CreateParameterWithoutDataFlow<LengthParameter>);
                }
                return _bb.Value;
            }
        }

        public string BbExpression
        {
            get => Bb.Expression;
            set => Bb.Expression = value;
        }

        public LengthParameter BB_
        {
            get
            {
                if (_bB_ == null)
                {
                    _bB_ = new RelationalProperty<LengthParameter>(this, "BB_", CreateParameterWithoutDataFlow<LengthParameter>);
                }

                return _bB_.Value;
            }
        }

        /// <summary>
        /// Like the other expression proxies, this string is what XML persistence reads and writes
        /// for BB_.
        /// </summary>
        public string BB_Expression
        {
            get => BB_.Expression;
            set => BB_.Expression = value;
        }

        public LengthParameter X1
        {
            get
            {
                if (_x1 == null)
                {
                    _x1 = new RelationalProperty<LengthParameter>(this, "X1", CreateParameterWithoutDataFlow<LengthParameter>);
                }

                return _x1.Value;
            }
        }

        public string X1Expression
        {
            get => X1.Expression;
            set => X1.Expression = value;
        }
        public LengthParameter X2
        {
            get
            {
                if (_x2 == null)
                {
                    _x2 = new RelationalProperty<LengthParameter>(this, "X2", CreateParameterWithoutDataFlow<LengthParameter>);
                }

                return _x2.Value;
            }
        }

        public string X2Expression
        {
            get => X2.Expression;
            set => X2.Expression = value;
        }
        public LengthParameter Y1
        {
            get
            {
                if (_y1 == null)
                {
                    _y1 = new RelationalProperty<LengthParameter>(this, "Y1", CreateParameterWithoutDataFlow<LengthParameter>);
                }

                return _y1.Value;
            }
        }

        public string Y1Expression
        {
            get => Y1.Expression;
            set => Y1.Expression = value;
        }

        public LengthParameter Y2
        {
            get
            {
                if (_y2 == null)
                {
                    _y2 = new RelationalProperty<LengthParameter>(this, "Y2", CreateParameterWithoutDataFlow<LengthParameter>);
                }

                return _y2.Value;
            }
        }

        public string Y2Expression
        {
            get => Y2.Expression;
            set => Y2.Expression = value;
        }
        [XmlIgnore]
        public double X0
        {
            get => _x0;
            set
            {
                // double.Equals treats NaN as equal to NaN, so assigning NaN twice is a no-op,
                // whereas == would report a change each time.
                if (value.Equals(_x0))
                {
                    return;
                }

                // X0 assigns the field and raises the change itself rather than calling SetValue
                // as Y0 does; the check above still keeps an unchanged value silent.
                _x0 = value;
                RaisePropertyChanged(() => X0);
            }
        }
        [XmlIgnore]
        public double Y0
        {
            get => _y0;
            set
            {
                if (value.Equals(_y0))
                {
                    return;
                }

                SetValue(ref _y0, value, () => Y0, PropertyChangedFlags.None);
            }
        }

        /// <summary>
        /// TExist follows the same lazy pattern and is among the parameters watched by the
        /// parameterless constructor.
        /// </summary>
        public LengthParameter TExist
        {
            get
            {
                if (_tExist == null)
                {
                    _tExist = new RelationalProperty<LengthParameter>(this, "TExist", CreateParameterWithoutDataFlow<LengthParameter>);
                }

                return _tExist.Value;
            }
        }

        public string TExistExpression
        {
            get => TExist.Expression;
            set => TExist.Expression = value;
        }

        /// <summary>
        /// The XmlIgnore doubles from here to PIso5779 are not written by XmlSerializer, so after
        /// loading they remain 0 until something assigns them.
        /// </summary>
        [XmlIgnore]
        public double TMinIso21005
        {
            get => _tMinIso21005;
            set
            {
                if (value.Equals(_tMinIso21005))
                {
                    return;
                }

                SetValue(ref _tMinIso21005, value, () => TMinIso21005, PropertyChangedFlags.None);
            }
        }
        [XmlIgnore]
        public double TManuelIso21005
        {
            get => _tManuelIso21005;
            set
            {
                if (value.Equals(_tManuelIso21005))
                {
                    return;
                }

                SetValue(ref _tManuelIso21005, value, () => TManuelIso21005, PropertyChangedFlags.None);
            }
        }
        [XmlIgnore]
        public double TOptionsIso21005
        {
            get => _tOptionsIso21005;
            set
            {
                if (value.Equals(_tOptionsIso21005))
                {
                    return;
                }

                SetValue(ref _tOptionsIso21005, value, () => TOptionsIso21005, PropertyChangedFlags.None);
            }
        }
        [XmlIgnore]
        public double PA
        {
            get => _pA;
            set
            {
                if (value.Equals(_pA))
                {
                    return;
                }

                SetValue(ref _pA, value, () => PA, PropertyChangedFlags.None);
            }
        }
        [XmlIgnore]
        public double PAMin
        {
            get => _pAMin;
            set
            {
                if (value.Equals(_pAMin))
                {
                    return;
                }

                SetValue(ref _pAMin, value, () => PAMin, PropertyChangedFlags.None);
            }
        }
        [XmlIgnore]
        public double PIso5779
        {
            get => _pIso5779;
            set
            {
                if (value.Equals(_pIso5779))
                {
                    return;
                }

                SetValue(ref _pIso5779, value, () => PIso5779, PropertyChangedFlags.None);
            }
        }
        /// <summary>
        /// PManual has no XmlIgnore, so unlike the doubles above it is saved with the object; it
        /// uses the same NaN-aware Equals check.
        /// </summary>
        public double PManual
        {
            get => _pManual;
            set
            {
                if (value.Equals(_pManual))
                {
                    return;
                }

                SetValue(ref _pManual, value, () => PManual, PropertyChangedFlags.None);
            }
        }
        public string Remarks
        {
            get => _remarks;
            set
            {
                // String == compares content, so assigning an equal string or null over null is
                // ignored, while changing null to an empty string counts as a change.
                if (value == _remarks)
                {
                    return;
                }

                SetValue(ref _remarks, value, () => Remarks, PropertyChangedFlags.None);
            }
        }

        /// <summary>
        /// Only PropertyChangedEventArgsEx carries old and new values, so any other event args are
        /// ignored.
        /// </summary>
        private void PropertyChangedEventHandler(object sender, System.EventArgs e)
        {
            if (!(e is PropertyChangedEventArgsEx eventArgs))
            {
                return;
            }

            // The comparison is by reference, not by Equals, so two distinct objects with equal
            // content still count as a change, while the same object reported as both old and new
            // does not.
            if (!ReferenceEquals(eventArgs.OldValue, eventArgs.NewValue))
            {
                RaisePropertyChanged(() => this);
            }
        }

        /// <summary>
        /// Reading each property here creates its parameter. Removing the handler before adding it
        /// keeps at most one subscription per parameter, because delegates to the same method on
        /// the same target compare equal. XL and XLC are left out.
        /// </summary>
        public WindowCalcData()
        {
            this.X.PropertyChanged -= new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.Y.PropertyChanged -= new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.Z.PropertyChanged -= new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.Bb.PropertyChanged -= new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.BB_.PropertyChanged -= new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.X1.PropertyChanged -= new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.X2.PropertyChanged -= new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.Y1.PropertyChanged -= new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.Y2.PropertyChanged -= new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.TExist.PropertyChanged -= new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.X.PropertyChanged += new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.Y.PropertyChanged += new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.Z.PropertyChanged += new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.Bb.PropertyChanged += new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.BB_.PropertyChanged += new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.X1.PropertyChanged += new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.X2.PropertyChanged += new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.Y1.PropertyChanged += new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.Y2.PropertyChanged += new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
            this.TExist.PropertyChanged += new PropertyChangedEventHandler(this.PropertyChangedEventHandler);
        }

        /// <summary>
        /// This constructor only passes parent and name to the base and attaches no handler, so
        /// parameter changes are not forwarded for objects built this way.
        /// </summary>
        public WindowCalcData(CompositeConcept parent, string name) : base(parent, name)
        {
        }
    }
}
