/*
 * Exposes values used by the rule calculations of the partial RulesData model as bindable
 * properties, in three kinds. Most are double properties over a private field. Their setters
 * return early on an equal value and otherwise pass the field, the new value and a lambda naming
 * the property to the inherited SetValue. The string ...Expression properties hold no state of
 * their own; they read and write the Expression of a companion member such as mRplate, mSpacing or
 * mXPos. mXdL is the one computed property: its getter converts mXPos.ValueInMeter into a fraction
 * through a rule base chosen from the ship's applicable-rules flags, and its setter converts a
 * fraction back into mXPos. XmlIgnore marks which doubles XmlSerializer skips; the unmarked
 * doubles and the expression strings are left to its default handling of public read/write
 * properties.
 */
namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    public partial class RulesData : global::GALDALOR.Commons.GenericDataControl.GenericDataBaseModel.GenericDataBaseModel
    {
        #region QTf

        /// <summary>
        /// Gets or sets QTf value.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mQTf
        {
            // Returns the stored field directly; nothing is derived on read, so the value is
            // whatever the last accepted assignment left.
            get => _qtf;

            // Writes go through SetValue rather than assigning _qtf directly, so the base class's
            // SetValue takes part in every real change.
            set
            {
                // double.Equals treats NaN as equal to NaN, unlike ==, so assigning NaN over NaN
                // is skipped too; 0.0 and -0.0 also compare equal, so flipping the sign of a zero
                // is ignored.
                if (value.Equals(_qtf))
                {
                    // An equal assignment never reaches SetValue, so re-setting the same number
                    // triggers nothing that SetValue would do.
                    return;
                }
                // The result of SetValue is discarded with `_ =`. The property is named by a
                // lambda rather than a string, so a rename keeps the two in step at compile time.
                _ = SetValue(ref _qtf, value, () => mQTf);
            }
        }
        #endregion

        #region QWH

        /// <summary>
        /// Gets or sets q wh.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mQWH
        {
            // XmlIgnore keeps this value out of XmlSerializer reads and writes, so loading from
            // XML never calls this setter and saving never writes it.
            get => _qwh;

            set
            {
                // Same guard as mQTf: an equal value, NaN over NaN included, returns before
                // SetValue.
                if (value.Equals(_qwh))
                {
                    return;
                }
                // Each property passes its own backing field by ref; pairing the wrong field with
                // a property's lambda would store into one value and name the other.
                _ = SetValue(ref _qwh, value, () => mQWH);
            }
        }
        #endregion

        #region QWVfpos

        /// <summary>
        /// Gets or sets q wvfpos.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mQWVfpos
        {
            // mQWVfpos and mQWVfneg use separate fields; this code neither derives one from the
            // other nor checks the sign, so a negative number is stored here as given.
            get => _qwvfpos;

            set
            {
                if (value.Equals(_qwvfpos))
                {
                    return;
                }
                _ = SetValue(ref _qwvfpos, value, () => mQWVfpos);
            }
        }
        #endregion

        #region QWVfneg

        /// <summary>
        /// Gets or sets q wvfneg.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mQWVfneg
        {
            get => _qwvfneg;

            set
            {
                // The comparison is against _qwvfneg only; each setter in this model checks its
                // own field and no other.
                if (value.Equals(_qwvfneg))
                {
                    return;
                }
                _ = SetValue(ref _qwvfneg, value, () => mQWVfneg);
            }
        }
        #endregion

        #region QWVpos

        /// <summary>
        /// Gets or sets q wvpos.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mQWVpos
        {
            // No range or sign check applies to any of the Q values; zero, negatives and
            // infinities are stored exactly as passed.
            get => _qwvpos;

            set
            {
                if (value.Equals(_qwvpos))
                {
                    return;
                }
                _ = SetValue(ref _qwvpos, value, () => mQWVpos);
            }
        }
        #endregion

        #region QWVneg

        /// <summary>
        /// Gets or sets q wvneg.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mQWVneg
        {
            get => _qwvneg;

            set
            {
                if (value.Equals(_qwvneg))
                {
                    return;
                }
                // The SetValue result is dropped here as well; a caller that needs to know whether
                // a change happened must compare with the getter before assigning.
                _ = SetValue(ref _qwvneg, value, () => mQWVneg);
            }
        }
        #endregion

        #region RhoTank
        /// <summary>
        /// Gets or sets the value for RhoTank.
        /// </summary>
        public double mRhoTank
        {
            // Unlike the Q values above, this property has no XmlIgnore, so XmlSerializer writes
            // it and calls this setter when loading.
            get => _rhotank;

            set
            {
                // The guard also applies during XML loading: a stored value equal to the current
                // field skips SetValue.
                if (value.Equals(_rhotank))
                {
                    return;
                }

                _ = SetValue(ref _rhotank, value, () => mRhoTank);
            }
        }
        #endregion

        #region Rm
        /// <summary>
        /// Gets or sets the value for Rm.
        /// </summary>
        public double mRm
        {
            // Also left to XmlSerializer; there is no validation, so a zero density-like input
            // such as 0.0 is accepted like any other number.
            get => _rm;

            set
            {
                if (value.Equals(_rm))
                {
                    return;
                }

                _ = SetValue(ref _rm, value, () => mRm);
            }
        }
        #endregion

        #region RplateExpression

        /// <summary>
        /// Gets or sets the expression property for mRplateExpression.
        /// </summary>
        public string mRplateExpression
        {
            // Passes straight through to mRplate's Expression with no guard or notification of its
            // own. mRplate must be non-null before either accessor runs, or a
            // NullReferenceException is thrown.
            get => mRplate.Expression;

            // Setting the expression text does not touch mRplateRelative or mRplateRc below; in
            // this code those change only through their own setters.
            set => mRplate.Expression = value;
        }
        #endregion

        #region RplateRelative
        /// <summary>
        /// Gets or sets the value for mRplateRelative.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mRplateRelative
        {
            // This double carries XmlIgnore while mRplateExpression does not, so of the plate
            // values only mRplate's expression text goes through XmlSerializer.
            get => _rPlateRelative;

            set
            {
                if (value.Equals(_rPlateRelative))
                {
                    return;
                }

                _ = SetValue(ref _rPlateRelative, value, () => mRplateRelative);
            }
        }
        #endregion

        #region RplateRc
        /// <summary>
        /// Gets or sets the value for mRplateRc.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mRplateRc
        {
            // Independent of mRplateRelative; neither setter updates the other.
            get => _rPlateRc;

            set
            {
                if (value.Equals(_rPlateRc))
                {
                    return;
                }

                _ = SetValue(ref _rPlateRc, value, () => mRplateRc);
            }
        }
        #endregion

        #region Ry
        /// <summary>
        /// Gets or sets ry.
        /// </summary>
        public double mRy
        {
            // No XmlIgnore, so this value is part of the XmlSerializer form like mRm.
            get => _ry;

            set
            {
                if (value.Equals(_ry))
                {
                    return;
                }
                _ = SetValue(ref _ry, value, () => mRy);
            }
        }
        #endregion

        #region SigmaKi

        /// <summary>
        /// Gets or sets sigma ki.
        /// </summary>
        public double mSigmaKi
        {
            // Serialized as well; the setter is the plain guarded pattern with no derived values.
            get => _sigmaki;

            set
            {
                if (value.Equals(_sigmaki))
                {
                    return;
                }
                _ = SetValue(ref _sigmaki, value, () => mSigmaKi);
            }
        }
        #endregion

        #region SigmaL

        /// <summary>
        /// Gets or sets sigma l.
        /// </summary>
        public double mSigmaL
        {
            // mSigmaL is left to XmlSerializer, while the mSigmaLa, mSigmaLb and other suffixed
            // variants below carry XmlIgnore.
            get => _sigmaL;

            set
            {
                if (value.Equals(_sigmaL))
                {
                    return;
                }
                _ = SetValue(ref _sigmaL, value, () => mSigmaL);
            }
        }
        #endregion

        #region SigmaLa

        /// <summary>
        /// Gets or sets sigma la.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaLa
        {
            // Excluded from XML, so after a load this holds whatever the object held before, not a
            // saved value.
            get => _sigmaLa;

            set
            {
                if (value.Equals(_sigmaLa))
                {
                    return;
                }
                _ = SetValue(ref _sigmaLa, value, () => mSigmaLa);
            }
        }
        #endregion

        #region SigmaLaf

        /// <summary>
        /// Gets or sets sigma laf.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaLaf
        {
            // A separate field from mSigmaLa; setting one never changes the other.
            get => _sigmaLaf;

            set
            {
                if (value.Equals(_sigmaLaf))
                {
                    return;
                }
                _ = SetValue(ref _sigmaLaf, value, () => mSigmaLaf);
            }
        }
        #endregion

        #region SigmaLb

        /// <summary>
        /// Gets or sets sigma lb.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaLb
        {
            // Plain guarded store; no sign or magnitude limit is applied to the stress value.
            get => _sigmaLb;

            set
            {
                if (value.Equals(_sigmaLb))
                {
                    return;
                }
                _ = SetValue(ref _sigmaLb, value, () => mSigmaLb);
            }
        }
        #endregion

        #region SigmaLbf

        /// <summary>
        /// Gets or sets sigma lbf.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaLbf
        {
            // Kept out of XML like the other suffixed sigma values.
            get => _sigmaLbf;

            set
            {
                if (value.Equals(_sigmaLbf))
                {
                    return;
                }
                _ = SetValue(ref _sigmaLbf, value, () => mSigmaLbf);
            }
        }
        #endregion

        #region SigmaLim

        /// <summary>
        /// Gets or sets sigma lim.
        /// </summary>
        public double mSigmaLim
        {
            // Left to XmlSerializer, as are mSigmaKi and mSigmaL, unlike most sigma values here.
            get => _sigmaLim;

            set
            {
                if (value.Equals(_sigmaLim))
                {
                    return;
                }
                _ = SetValue(ref _sigmaLim, value, () => mSigmaLim);
            }
        }
        #endregion

        #region SigmaLf

        /// <summary>
        /// Gets or sets sigma lf.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaLf
        {
            // Excluded from XML; the guard and SetValue call match the other doubles.
            get => _sigmaLf;

            set
            {
                if (value.Equals(_sigmaLf))
                {
                    return;
                }
                _ = SetValue(ref _sigmaLf, value, () => mSigmaLf);
            }
        }
        #endregion

        #region SigmaLmax

        /// <summary>
        /// Gets or sets sigma lmax.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaLmax
        {
            // No ordering between mSigmaLmin and mSigmaLmax is enforced; either can be set above
            // the other.
            get => _sigmaLmax;

            set
            {
                if (value.Equals(_sigmaLmax))
                {
                    return;
                }
                _ = SetValue(ref _sigmaLmax, value, () => mSigmaLmax);
            }
        }
        #endregion

        #region SigmaLmin

        /// <summary>
        /// Gets or sets sigma lmin.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaLmin
        {
            // A min value below mSigmaLmax is not required; both store what they are given.
            get => _sigmaLmin;

            set
            {
                if (value.Equals(_sigmaLmin))
                {
                    return;
                }
                _ = SetValue(ref _sigmaLmin, value, () => mSigmaLmin);
            }
        }
        #endregion

        #region SigmaLout

        /// <summary>
        /// Gets or sets sigma lout.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaLout
        {
            // XmlIgnore applies; no relation to mSigmaL or mSigmaLim is kept by this setter.
            get => _sigmaLout;

            set
            {
                if (value.Equals(_sigmaLout))
                {
                    return;
                }
                _ = SetValue(ref _sigmaLout, value, () => mSigmaLout);
            }
        }
        #endregion

        #region SigmaSWfmax

        /// <summary>
        /// Gets or sets sigma s wfmax.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaSWfmax
        {
            // mSigmaSWfmax and mSigmaSWfmin are stored independently, with no check that max is
            // not below min.
            get => _sigmaSWfmax;

            set
            {
                if (value.Equals(_sigmaSWfmax))
                {
                    return;
                }
                _ = SetValue(ref _sigmaSWfmax, value, () => mSigmaSWfmax);
            }
        }
        #endregion

        #region SigmaSWfmin
        /// <summary>
        /// Gets or sets mSigmaSWfmin property.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaSWfmin
        {
            // Same independence from its max counterpart; the guard compares only against
            // _sigmaSWfmin.
            get => _sigmaSWfmin;

            set
            {
                if (value.Equals(_sigmaSWfmin))
                {
                    return;
                }

                _ = SetValue(ref _sigmaSWfmin, value, () => mSigmaSWfmin);
            }
        }
        #endregion

        #region SigmaSWmax
        /// <summary>
        /// Gets or sets mSigmaSWmax property.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaSWmax
        {
            // Not linked to mSigmaSWfmax; each of the four SW sigma values has its own field.
            get => _sigmaSWmax;

            set
            {
                if (value.Equals(_sigmaSWmax))
                {
                    return;
                }

                _ = SetValue(ref _sigmaSWmax, value, () => mSigmaSWmax);
            }
        }
        #endregion

        #region SigmaSWmin

        /// <summary>
        /// Gets or sets sigma s wmin.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaSWmin
        {
            // Excluded from XML; an equal value, including NaN over NaN, returns before SetValue.
            get => _sigmaSWmin;

            set
            {
                if (value.Equals(_sigmaSWmin))
                {
                    return;
                }
                _ = SetValue(ref _sigmaSWmin, value, () => mSigmaSWmin);
            }
        }
        #endregion

        #region SigmafVm

        /// <summary>
        /// Gets or sets sigmaf vm.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmafVm
        {
            // mSigmafVm and mSigmaVm are separate fields; neither is computed from the other in
            // this code.
            get => _sigmafVm;

            set
            {
                if (value.Equals(_sigmafVm))
                {
                    return;
                }
                _ = SetValue(ref _sigmafVm, value, () => mSigmafVm);
            }
        }
        #endregion

        #region SigmaVm

        /// <summary>
        /// Gets or sets sigma vm.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaVm
        {
            // Plain guarded store, excluded from XML.
            get => _sigmaVm;

            set
            {
                if (value.Equals(_sigmaVm))
                {
                    return;
                }
                _ = SetValue(ref _sigmaVm, value, () => mSigmaVm);
            }
        }
        #endregion

        #region SigmaWHfmin

        /// <summary>
        /// Gets or sets w h fmin.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaWHfmin
        {
            // The four SigmaWH values each guard their own field; no min/max order is enforced
            // between them.
            get => _sigmaWHfmin;

            set
            {
                if (value.Equals(_sigmaWHfmin))
                {
                    return;
                }
                _ = SetValue(ref _sigmaWHfmin, value, () => mSigmaWHfmin);
            }
        }
        #endregion

        #region SigmaWHfmax
        /// <summary>
        /// Gets or sets w h fmax.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaWHfmax
        {
            // Stored as given; a value below mSigmaWHfmin is accepted.
            get => _sigmaWHfmax;

            set
            {
                if (value.Equals(_sigmaWHfmax))
                {
                    return;
                }
                _ = SetValue(ref _sigmaWHfmax, value, () => mSigmaWHfmax);
            }
        }
        #endregion

        #region SigmaWHmin

        /// <summary>
        /// Gets or sets w h min.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaWHmin
        {
            // Independent of the f-suffixed WH values above.
            get => _sigmaWHmin;

            set
            {
                if (value.Equals(_sigmaWHmin))
                {
                    return;
                }
                _ = SetValue(ref _sigmaWHmin, value, () => mSigmaWHmin);
            }
        }
        #endregion

        #region SigmaWHmax

        /// <summary>
        /// Gets or sets w h max.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaWHmax
        {
            // Excluded from XML; the getter returns the field with no computation.
            get => _sigmaWHmax;

            set
            {
                if (value.Equals(_sigmaWHmax))
                {
                    return;
                }
                _ = SetValue(ref _sigmaWHmax, value, () => mSigmaWHmax);
            }
        }
        #endregion

        #region SigmaWVfhog

        /// <summary>
        /// Gets or sets w vfhog.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaWVfhog
        {
            // The hog and sag values are separate fields with no sign convention enforced, so
            // either may hold a positive or negative number.
            get => _sigmaWVfhog;

            set
            {
                if (value.Equals(_sigmaWVfhog))
                {
                    return;
                }
                _ = SetValue(ref _sigmaWVfhog, value, () => mSigmaWVfhog);
            }
        }
        #endregion

        #region SigmaWVfsag

        /// <summary>
        /// Gets or sets w vfsag.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaWVfsag
        {
            // No relation to mSigmaWVfhog is kept when this is set.
            get => _sigmaWVfsag;

            set
            {
                if (value.Equals(_sigmaWVfsag))
                {
                    return;
                }
                _ = SetValue(ref _sigmaWVfsag, value, () => mSigmaWVfsag);
            }
        }
        #endregion

        #region SigmaWVhog

        /// <summary>
        /// Gets or sets w vhog.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaWVhog
        {
            // Stored without checks, like its f-suffixed counterpart.
            get => _sigmaWVhog;

            set
            {
                if (value.Equals(_sigmaWVhog))
                {
                    return;
                }
                _ = SetValue(ref _sigmaWVhog, value, () => mSigmaWVhog);
            }
        }

        #endregion

        #region SigmaWVsag

        /// <summary>
        /// Gets or sets w vsag.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaWVsag
        {
            // Last of the WV sigma group; the guarded pattern is unchanged.
            get => _sigmaWVsag;

            set
            {
                if (value.Equals(_sigmaWVsag))
                {
                    return;
                }
                _ = SetValue(ref _sigmaWVsag, value, () => mSigmaWVsag);
            }
        }
        #endregion

        #region SigmaX

        /// <summary>
        /// Gets or sets sigma x.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaX
        {
            // No clamp keeps mSigmaX at or below mSigmaXmax; both are set independently.
            get => _sigmaX;

            set
            {
                if (value.Equals(_sigmaX))
                {
                    return;
                }
                _ = SetValue(ref _sigmaX, value, () => mSigmaX);
            }
        }
        #endregion

        #region SigmaXmax

        /// <summary>
        /// Gets or sets sigma xmax.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mSigmaXmax
        {
            // Excluded from XML like mSigmaX; the setter does not compare against mSigmaX.
            get => _sigmaXmax;

            set
            {
                if (value.Equals(_sigmaXmax))
                {
                    return;
                }
                _ = SetValue(ref _sigmaXmax, value, () => mSigmaXmax);
            }
        }
        #endregion

        #region SpacingExpression

        /// <summary>
        /// Gets or sets the expression property for mSpacingExpression.
        /// </summary>
        public string mSpacingExpression
        {
            // Forwards to mSpacing.Expression, so mSpacing must be non-null; the string is
            // serialized while no spacing double appears in this code.
            get => mSpacing.Expression;

            set => mSpacing.Expression = value;
        }
        #endregion

        #region SpacingAExpression

        /// <summary>
        /// Gets or sets the expression property for mSpacingAExpression.
        /// </summary>
        public string mSpacingAExpression
        {
            // A separate companion member from mSpacing; editing one expression leaves the other
            // unchanged.
            get => mSpacingA.Expression;

            set => mSpacingA.Expression = value;
        }
        #endregion

        #region Sy_z

        /// <summary>
        /// Gets or sets sy z.
        /// </summary>
        public double mSy_z
        {
            // mSy_z and mSz_y are not marked XmlIgnore, so both go through XmlSerializer.
            get => _sy_z;

            set
            {
                if (value.Equals(_sy_z))
                {
                    return;
                }
                _ = SetValue(ref _sy_z, value, () => mSy_z);
            }
        }
        #endregion

        #region Sz_y

        /// <summary>
        /// Gets or sets sz y.
        /// </summary>
        public double mSz_y
        {
            // Stored independently of mSy_z; no symmetry between the two is enforced.
            get => _sz_y;

            set
            {
                if (value.Equals(_sz_y))
                {
                    return;
                }
                _ = SetValue(ref _sz_y, value, () => mSz_y);
            }
        }
        #endregion

        #region TauL

        /// <summary>
        /// Gets or sets tau l.
        /// </summary>
        public double mTauL
        {
            // mTauL is left to XmlSerializer, while most suffixed tau values below carry
            // XmlIgnore.
            get => _tauL;

            set
            {
                if (value.Equals(_tauL))
                {
                    return;
                }
                _ = SetValue(ref _tauL, value, () => mTauL);
            }
        }
        #endregion

        #region TauLa

        /// <summary>
        /// Gets or sets tau la.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mTauLa
        {
            // Excluded from XML; the guard compares only against _tauLa.
            get => _tauLa;

            set
            {
                if (value.Equals(_tauLa))
                {
                    return;
                }
                _ = SetValue(ref _tauLa, value, () => mTauLa);
            }
        }
        #endregion

        #region TauLaf

        /// <summary>
        /// Gets or sets tau laf.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mTauLaf
        {
            // Separate from mTauLa; neither setter updates the other.
            get => _tauLaf;

            set
            {
                if (value.Equals(_tauLaf))
                {
                    return;
                }
                _ = SetValue(ref _tauLaf, value, () => mTauLaf);
            }
        }
        #endregion

        #region TauLb

        /// <summary>
        /// Gets or sets tau lb.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mTauLb
        {
            // Plain guarded store, no limit applied.
            get => _tauLb;

            set
            {
                if (value.Equals(_tauLb))
                {
                    return;
                }
                _ = SetValue(ref _tauLb, value, () => mTauLb);
            }
        }
        #endregion

        #region TauLf

        /// <summary>
        /// Gets or sets tau lf.
        /// </summary>
        public double mTauLf
        {
            // Unlike its neighbours, mTauLf has no XmlIgnore, so it is part of the serialized
            // form.
            get => _tauLf;

            set
            {
                if (value.Equals(_tauLf))
                {
                    return;
                }
                _ = SetValue(ref _tauLf, value, () => mTauLf);
            }
        }
        #endregion

        #region TauLim

        /// <summary>
        /// Gets or sets tau lim.
        /// </summary>
        public double mTauLim
        {
            // Also serialized; nothing here compares shear values against this limit.
            get => _tauLim;

            set
            {
                if (value.Equals(_tauLim))
                {
                    return;
                }
                _ = SetValue(ref _tauLim, value, () => mTauLim);
            }
        }
        #endregion

        #region TauLout

        /// <summary>
        /// Gets or sets tau lout.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mTauLout
        {
            // Excluded from XML; stored as given.
            get => _tauLout;

            set
            {
                if (value.Equals(_tauLout))
                {
                    return;
                }
                _ = SetValue(ref _tauLout, value, () => mTauLout);
            }
        }
        #endregion

        #region TauSW

        /// <summary>
        /// Gets or sets tau s w.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mTauSW
        {
            // The SW tau values each guard their own field.
            get => _tauSW;

            set
            {
                if (value.Equals(_tauSW))
                {
                    return;
                }
                _ = SetValue(ref _tauSW, value, () => mTauSW);
            }
        }
        #endregion

        #region TauSWf

        /// <summary>
        /// Gets or sets tau s wf.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mTauSWf
        {
            // Independent of mTauSW.
            get => _tauSWf;

            set
            {
                if (value.Equals(_tauSWf))
                {
                    return;
                }
                _ = SetValue(ref _tauSWf, value, () => mTauSWf);
            }
        }
        #endregion

        #region TauWH

        /// <summary>
        /// Gets or sets tauwh.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mTauWH
        {
            // Excluded from XML; the getter returns the field with no computation.
            get => _tauWH;

            set
            {
                if (value.Equals(_tauWH))
                {
                    return;
                }
                _ = SetValue(ref _tauWH, value, () => mTauWH);
            }
        }
        #endregion

        #region TauWHf

        /// <summary>
        /// Gets or sets tau wh f.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mTauWHf
        {
            // A separate field from mTauWH, with no derivation between them.
            get => _tauWHf;

            set
            {
                if (value.Equals(_tauWHf))
                {
                    return;
                }
                _ = SetValue(ref _tauWHf, value, () => mTauWHf);
            }
        }
        #endregion

        #region TauWV

        /// <summary>
        /// Gets or sets tau wv.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mTauWV
        {
            // Plain guarded store.
            get => _tauWV;

            set
            {
                if (value.Equals(_tauWV))
                {
                    return;
                }
                _ = SetValue(ref _tauWV, value, () => mTauWV);
            }
        }
        #endregion

        #region TauWVf

        /// <summary>
        /// Gets or sets tau w vf.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mTauWVf
        {
            // Last of the tau group; excluded from XML like mTauWV.
            get => _tauWVf;

            set
            {
                if (value.Equals(_tauWVf))
                {
                    return;
                }
                _ = SetValue(ref _tauWVf, value, () => mTauWVf);
            }
        }
        #endregion

        #region TminExpression

        /// <summary>
        /// Gets or sets the expression property for mTminExpression.
        /// </summary>
        public string mTminExpression
        {
            // Forwards to mTmin; like every ...Expression property here it keeps no copy, so reads
            // always reflect the companion's current Expression.
            get => mTmin.Expression;

            set => mTmin.Expression = value;
        }
        #endregion

        #region TnetExpression

        /// <summary>
        /// Gets or sets the expression property for mTnetExpression.
        /// </summary>
        public string mTnetExpression
        {
            // mTnet and mTnetWheel are different members; this accessor touches only mTnet.
            get => mTnet.Expression;

            set => mTnet.Expression = value;
        }
        #endregion

        #region TnetWheelExpression

        /// <summary>
        /// Gets or sets the expression property for mTnetWheelExpression.
        /// </summary>
        public string mTnetWheelExpression
        {
            // Forwards to mTnetWheel.Expression; the numeric mWheel_C below is not updated by
            // changing this text.
            get => mTnetWheel.Expression;

            set => mTnetWheel.Expression = value;
        }
        #endregion

        #region TSidePlatingExpression

        /// <summary>
        /// Gets or sets the expression property for mTSidePlatingExpression.
        /// </summary>
        public string mTSidePlatingExpression
        {
            // Pass-through to mTSidePlating; no guard, so assigning the same string still reaches
            // the companion's setter.
            get => mTSidePlating.Expression;

            set => mTSidePlating.Expression = value;
        }
        #endregion

        #region UnsupportedSpanExpression

        /// <summary>
        /// Gets or sets the expression property for mUnsupportedSpanExpression.
        /// </summary>
        public string mUnsupportedSpanExpression
        {
            get => mUnsupportedSpan.Expression;

            // The assignment goes straight to mUnsupportedSpan with no equality check.
            set => mUnsupportedSpan.Expression = value;
        }
        #endregion

        #region wdeck

        /// <summary>
        /// Gets or sets the value of the backing field for mWDeck.
        /// </summary>
        public double mWDeck
        {
            // Serialized double; the guarded store applies as elsewhere.
            get => _wdeck;

            set
            {
                if (value.Equals(_wdeck))
                {
                    return;
                }

                _ = SetValue(ref _wdeck, value, () => mWDeck);
            }
        }
        #endregion

        #region WelA

        /// <summary>
        /// Gets or sets wela.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mWelA
        {
            // mWelA, mWelB and mWel are three independent fields; none is computed from the others
            // in this code.
            get => _wela;

            set
            {
                if (value.Equals(_wela))
                {
                    return;
                }
                _ = SetValue(ref _wela, value, () => mWelA);
            }
        }
        #endregion

        #region WelB

        /// <summary>
        /// Gets or sets welb.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mWelB
        {
            // Excluded from XML like mWelA.
            get => _welb;

            set
            {
                if (value.Equals(_welb))
                {
                    return;
                }
                _ = SetValue(ref _welb, value, () => mWelB);
            }
        }
        #endregion

        #region Wel

        /// <summary>
        /// Gets or sets wel.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public double mWel
        {
            // Setting mWelA or mWelB never updates this value; it changes only through its own
            // setter.
            get => _wel;

            set
            {
                if (value.Equals(_wel))
                {
                    return;
                }
                _ = SetValue(ref _wel, value, () => mWel);
            }
        }
        #endregion

        #region Wheel_C

        /// <summary>
        /// Gets or sets wheel_C.
        /// </summary>
        public double mWheel_C
        {
            // No XmlIgnore, so the value is serialized; no range check is applied.
            get => _wheel_C;

            set
            {
                if (value.Equals(_wheel_C))
                {
                    return;
                }
                _ = SetValue(ref _wheel_C, value, () => mWheel_C);
            }
        }
        #endregion

        #region Wspillar

        /// <summary>
        /// Gets or sets the value of the backing field for mWsPillar.
        /// </summary>
        public double mWsPillar
        {
            // Serialized double with the standard guard.
            get => _wspillar;

            set
            {
                if (value.Equals(_wspillar))
                {
                    return;
                }

                _ = SetValue(ref _wspillar, value, () => mWsPillar);
            }
        }
        #endregion

        #region XdL
        /// <summary>
        /// Gets or sets xdl.
        /// </summary>
        public double mXdL
        {
            // Unlike the other doubles, the getter recomputes the fraction on every read and then
            // updates the cached _xdl.
            get
            {
                // Starting at 0.0 means a null ShipHM and a ship with no matching rule flag both
                // yield 0.0, which then replaces the cached value.
                double dXdL = 0.0;
                // dXpMt only receives the out argument; the getter never reads it.
                double dXpMt = 0.0;
                if (ShipHM != null)
                {
                    // Flags are tested in a fixed order and the first that is true picks the rule
                    // base. GetShipData() is called again for each test, and a null ship data or
                    // ApplicableRules makes each ?. chain fail the == true test.
                    if (GetShipData()?.ApplicableRules?.IsGalreTo == true)
                    {
                        // Converts mXPos in metres into the fraction dXdL; the following branches
                        // call a method of the same name on other rule bases.
                        global::GALDALOR.Nauticus.RuleInprocService.RuleBase.OBBEBEXPrescriptiveRuleBase.XptoXdL(ShipHM, mXPos.ValueInMeter, out dXpMt, out dXdL);
                    }
                    else if (GetShipData()?.ApplicableRules?.IsCsrH == true)
                    {
                        global::GALDALOR.Nauticus.RuleInprocService.RuleBase.CSRHPrescriptiveRuleBase.XptoXdL(ShipHM, mXPos.ValueInMeter, out dXpMt, out dXdL);
                    }
                    else if (GetShipData()?.ApplicableRules?.IsObbeBexRUNAV == true)
                    {
                        // Reached only when neither GalreTo nor CsrH is set.
                        global::GALDALOR.Nauticus.RuleInprocService.RuleBase.OBBEBEXRuNavalRuleBase.XptoXdL(ShipHM, mXPos.ValueInMeter, out dXpMt, out dXdL);
                    }
                    else if (GetShipData()?.ApplicableRules?.IsObbeBexRUYACHT == true)
                    {
                        // Checked last, so a ship with several flags set uses the earliest
                        // matching branch, never this one.
                        global::GALDALOR.Nauticus.RuleInprocService.RuleBase.OBBEBEXRuYachtRuleBase.XptoXdL(ShipHM, mXPos.ValueInMeter, out dXpMt, out dXdL);
                    }
                    else
                    {
                        // With ShipHM present but no flag set, the fraction falls back to 0.0,
                        // even if a value was assigned through the setter before.
                        dXdL = 0.0;
                    }
                }
                // Reading mXdL can itself raise PropertyChanged for mXdL whenever the recomputed
                // fraction differs from the cached one.
                if (dXdL != _xdl)
                {
                    _xdl = dXdL;
                    RaisePropertyChanged(nameof(mXdL));
                }
                // The freshly stored cache is returned, so the result equals dXdL from this read.
                return _xdl;
            }

            // The setter writes back to mXPos, so a later read recomputes from that position.
            set
            {
                // An assignment is dropped with no notification when ShipHM is null or the value
                // equals the cache. Plain != is used, so NaN always counts as different.
                if ((_xdl != value) && (ShipHM != null))
                {
                    // The cache is written before branching so the conversions below use the new
                    // fraction.
                    _xdl = value;
                    // Each rule set converts the fraction back into a longitudinal position, the
                    // inverse of the conversion the getter uses, so the next read of mXdL keeps
                    // the value just assigned.
                    if (GetShipData()?.ApplicableRules?.IsGalreTo == true)
                    {
                        // The prescriptive rule base's XdLToXp supplies the position in metres.
                        mXPos.ValueInMeter = global::GALDALOR.Nauticus.RuleInprocService.RuleBase.OBBEBEXPrescriptiveRuleBase.XdLToXp(ShipHM, _xdl);
                    }
                    else if (GetShipData()?.ApplicableRules?.IsCsrH == true)
                    {
                        // Same conversion call as above, taken from the CSRH rule base.
                        mXPos.ValueInMeter = global::GALDALOR.Nauticus.RuleInprocService.RuleBase.CSRHPrescriptiveRuleBase.XdLToXp(ShipHM, _xdl);
                    }
                    else if (GetShipData()?.ApplicableRules?.IsObbeBexRUNAV == true)
                    {
                        // The fraction scales L and the result is shifted by Lbp minus L; with L =
                        // 100, Lbp = 102 and a fraction of 0.5, mXPos becomes 50 + 2 = 52 m.
                        mXPos.ValueInMeter = _xdl * ShipHM.MainDimensions.L + (ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L);
                    }
                    else if (GetShipData()?.ApplicableRules?.IsObbeBexRUYACHT == true)
                    {
                        // No offset here: with L = 100 and a fraction of 0.25, mXPos becomes 25 m.
                        mXPos.ValueInMeter = _xdl * ShipHM.MainDimensions.L;
                    }
                    // Raised after every accepted assignment, even when no rule flag matched and
                    // mXPos was left unchanged. In that case the next read of mXdL recomputes 0.0
                    // and overwrites the assigned fraction.
                    RaisePropertyChanged(nameof(mXPos));
                    // Notifies for mXdL after mXPos, so listeners that re-read mXdL see a fraction
                    // recomputed from the updated position.
                    RaisePropertyChanged(nameof(mXdL));
                }
            }
        }

        #endregion

        #region XPosExpression

        /// <summary>
        /// Gets or sets the expression property for mXPosExpression.
        /// </summary>
        public string mXPosExpression
        {
            // Forwards to mXPos, the member whose ValueInMeter mXdL converts; this accessor raises
            // no notification for mXdL itself.
            get => mXPos.Expression;

            set => mXPos.Expression = value;
        }
        #endregion

        #region XPosFullSLStartExpression
        /// <summary>
        /// Gets or sets the expression property for mXPosFullSLStartExpression.
        /// </summary>
        public string mXPosFullSLStartExpression
        {
            // Pass-through to mXPosFullSLStart; mXdL does not read this member.
            get => mXPosFullSLStart.Expression;

            set => mXPosFullSLStart.Expression = value;
        }
        #endregion

        #region XposSlStart
        /// <summary>
        /// Gets or sets the expression property for mXPosSLStartExpression.
        /// </summary>
        public string mXPosSLStartExpression
        {
            // Backed by mXPosSLStart, separate from mXPosFullSLStart; editing one leaves the other
            // untouched.
            get => mXPosSLStart.Expression;

            set => mXPosSLStart.Expression = value;
        }
        #endregion

        #region YTankExpression
        /// <summary>
        /// Gets or sets the expression property for mYTankExpression.
        /// </summary>
        public string mYTankExpression
        {
            // Forwards to mYTank.Expression; mYTank must be non-null before either accessor runs.
            get => mYTank.Expression;

            set => mYTank.Expression = value;
        }
        #endregion

        #region ZTExpression

        /// <summary>
        /// Gets or sets the expression property for mZTExpression.
        /// </summary>
        public string mZTExpression
        {
            // Pass-through to mZT with no equality guard or notification here.
            get => mZT.Expression;

            set => mZT.Expression = value;
        }
        #endregion

        #region ZNeutralExpression

        /// <summary>
        /// Gets or sets the expression property for mZNeutralExpression.
        /// </summary>
        public string mZNeutralExpression
        {
            // Forwards to mZNeutral; like the other expression strings it has no XmlIgnore, so
            // XmlSerializer handles it by default.
            get => mZNeutral.Expression;

            set => mZNeutral.Expression = value;
        }
        #endregion
    }
}
