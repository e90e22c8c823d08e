/*
 * Exposes the eigenvalue options, result arrays, stiffness inputs and scalar stress results of a
 * PULS panel calculation as change-notifying properties of PULSData. Every setter compares the new
 * value with its backing field and returns early when they are equal; otherwise it passes the
 * field, the value and a lambda naming the property to SetValue. Two flag pairs keep each other
 * consistent: local/global eigenvalues and welded/extruded fabrication. Each setter first stores
 * its own value, then assigns the partner property, so one change can cascade into one more setter
 * call. Several getters are recomputed on every read from members such as PULSNumberOfStiffeners,
 * PULSTypeEnum, PULSSnipedStiffeners and the aluminium classification, and they raise nothing
 * themselves. Nearly every member is XmlIgnore, which leaves the two flag pairs for XmlSerializer;
 * a static aluminium material list and a user-defined material name are shared by all instances.
 */
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GALDALOR.Commons.ModelCore;
using System.Xml;
using static GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers.PULS;
using System.Xml.Serialization;

using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
    public partial class PULSData : GenericDataBaseModel
    {

        /// <summary>
        /// Kept as a plain int and marked XmlIgnore, so XmlSerializer neither writes nor restores
        /// it. Any int is accepted here, because the setter only compares it with the stored value
        /// and never checks it against a list of curve types.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int mPULS_CapacityCurveType
        {
            get { return _puls_CapacityCurveType; }
            set
            {
                // Skips SetValue, and thus change notification, when the curve type is unchanged.
                if (value.Equals(_puls_CapacityCurveType))
                {
                    return;
                }

                // Reached only when the curve type really changes. For example, changing 2 to 3
                // stores 3 and calls SetValue once, while assigning 3 again stops at the guard
                // above with no notification.
                SetValue(ref _puls_CapacityCurveType, value, () => mPULS_CapacityCurveType);
            }
        }

        /// <summary>
        /// Local and global eigenvalue options are mutually exclusive: setting one to true clears
        /// the other, while setting either to false leaves the other untouched, so both may be
        /// false.
        /// </summary>
        public bool PULSAddLocalEigenvalues
        {
            get
            {
                return this._addLocalEigenvalues;
            }
            // Having no XmlIgnore, this flag is written by XmlSerializer and restored through this
            // setter, so loading applies the same exclusion. If both flags were stored as true,
            // whichever is assigned last stays true and the other ends false.
            set
            {
                // An unchanged value returns before SetValue, so assigning true again while local
                // is already on never re-runs the clearing of the global flag below.
                if (value.Equals(_addLocalEigenvalues))
                {
                    return;
                }
                SetValue(ref _addLocalEigenvalues, value, () => PULSAddLocalEigenvalues);

                // Clearing the global flag after storing the new value means the nested global
                // setter sees local already true and does not switch local back off.
                if (value && this.PULSAddGlobalEigenvalues)
                {
                    // This assigns through the global property, not its field, so the global flag
                    // raises its own notification inside the same call that switched local on.
                    this.PULSAddGlobalEigenvalues = false;
                }
            }
        }

        /// <summary>
        /// Counterpart of the local eigenvalue flag, with the same rule and also serialized by
        /// XmlSerializer, since it carries no XmlIgnore.
        /// </summary>
        public bool PULSAddGlobalEigenvalues
        {
            get
            {
                return this._addGlobalEigenvalues;
            }
            set
            {
                if (value.Equals(_addGlobalEigenvalues))
                {
                    return;
                }
                SetValue(ref _addGlobalEigenvalues, value, () => PULSAddGlobalEigenvalues);

                // Same ordering as the local setter; the early return on equal values ends the
                // mutual recursion.
                if (value && this.PULSAddLocalEigenvalues)
                {
                    // Example: local is true and global is false. Setting global to true stores
                    // true, then this line sets local to false. The local setter stores false and,
                    // because its value is false, leaves global alone, ending with global true and
                    // local false.
                    this.PULSAddLocalEigenvalues = false;
                }
            }
        }

        /// <summary>
        /// Has no backing field or setter and is recomputed on every read from
        /// PULSNumberOfStiffeners: 0 stiffeners gives false and 3 gives true. It raises no change
        /// notification of its own.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsGlobalEigenvalues { get => this.PULSNumberOfStiffeners > 0; }


        /// <summary>
        /// The setter checks neither the shape nor the contents of the array, so any dimensions are
        /// accepted. Changing elements of the stored array in place alters what the getter returns
        /// without passing through SetValue, and so without a notification.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSEigenModes
        {
            get => _EigenModes;
            set
            {
                // Equals on an array compares references, so the early return only skips
                // reassigning the same instance; a new array with identical contents still goes
                // through SetValue and notifies, and null is always passed through.
                if (value != null && value.Equals(_EigenModes))
                {
                    return;
                }

                // All result arrays below follow this pattern and are excluded from XML
                // serialization, so they hold calculation output only for the current session.
                SetValue(ref _EigenModes, value, () => PULSEigenModes);
            }
        }

        /// <summary>
        /// Stored in its own field apart from PULSEigenModes, and assigning one never updates the
        /// other. A caller that refreshes both sets of modes must assign each property.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSWebEigenModes
        {
            get => _WebEigenModes;
            set
            {
                if (value != null && value.Equals(_WebEigenModes))
                {
                    return;
                }

                SetValue(ref _WebEigenModes, value, () => PULSWebEigenModes);
            }
        }

        /// <summary>
        /// The Global, Total and Web variants throughout are independent storage with their own
        /// notifications. Nothing in these setters copies or combines values between them.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSEigenModesGlobal
        {
            get => _EigenModesGlobal;
            set
            {
                if (value != null && value.Equals(_EigenModesGlobal))
                {
                    return;
                }

                SetValue(ref _EigenModesGlobal, value, () => PULSEigenModesGlobal);
            }
        }

        /// <summary>
        /// The three imperfection arrays pair with the three eigenmode arrays (plate, web, global)
        /// only by name. None of their setters reads or writes the eigenmode fields.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSModelImperfection
        {
            get => _ModelImperfection;
            set
            {
                if (value != null && value.Equals(_ModelImperfection))
                {
                    return;
                }

                SetValue(ref _ModelImperfection, value, () => PULSModelImperfection);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSWebImperfection
        {
            get => _WebImperfection;
            set
            {
                if (value != null && value.Equals(_WebImperfection))
                {
                    return;
                }

                SetValue(ref _WebImperfection, value, () => PULSWebImperfection);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSModelImperfectionGlobal
        {
            get => _ModelImperfectionGlobal;
            set
            {
                if (value != null && value.Equals(_ModelImperfectionGlobal))
                {
                    return;
                }

                SetValue(ref _ModelImperfectionGlobal, value, () => PULSModelImperfectionGlobal);
            }
        }

        /// <summary>
        /// Capacity modes come in four arrays, adding a Total one beside the plate, web and global
        /// ones. Nothing here derives Total from the others, so it holds exactly what the caller
        /// last assigned.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSUltimateCapacityMode
        {
            get => _UltimateCapacityMode;
            set
            {
                if (value != null && value.Equals(_UltimateCapacityMode))
                {
                    return;
                }

                SetValue(ref _UltimateCapacityMode, value, () => PULSUltimateCapacityMode);
            }
        }

        /// <summary>
        /// The property and its field have different names: PULSWebCapacityMode reads and writes
        /// _WebUltimateCapacityMode. Search by the field name as well when tracing where this
        /// result is stored.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSWebCapacityMode
        {
            get => _WebUltimateCapacityMode;
            set
            {
                if (value != null && value.Equals(_WebUltimateCapacityMode))
                {
                    return;
                }

                SetValue(ref _WebUltimateCapacityMode, value, () => PULSWebCapacityMode);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSUltimateCapacityModeGlobal
        {
            get => _UltimateCapacityModeGlobal;
            set
            {
                if (value != null && value.Equals(_UltimateCapacityModeGlobal))
                {
                    return;
                }

                SetValue(ref _UltimateCapacityModeGlobal, value, () => PULSUltimateCapacityModeGlobal);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSUltimateCapacityModeTotal
        {
            get => _UltimateCapacityModeTotal;
            set
            {
                if (value != null && value.Equals(_UltimateCapacityModeTotal))
                {
                    return;
                }

                SetValue(ref _UltimateCapacityModeTotal, value, () => PULSUltimateCapacityModeTotal);
            }
        }

        #region EVOPlateInput
        /// <summary>
        /// Grouped under EVOPlateInput, these stiffness arrays are XmlIgnore just like the results,
        /// so XmlSerializer does not save them with the serialized flags. They must be assigned
        /// again after a model is loaded.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSExternalStiffnessCL
        {
            get { return _ExternalStiffnessCL; }
            set
            {
                if (value != null && value.Equals(_ExternalStiffnessCL))
                {
                    return;
                }

                // Assigning null while the field is already null still reaches SetValue, because
                // the guard above fires only for a non-null value. Every such assignment therefore
                // raises a notification.
                SetValue(ref _ExternalStiffnessCL, value, () => PULSExternalStiffnessCL);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSExternalStiffnessCI_CL
        {
            get { return _ExternalStiffnessCI_CL; }
            set
            {
                if (value != null && value.Equals(_ExternalStiffnessCI_CL))
                {
                    return;
                }

                SetValue(ref _ExternalStiffnessCI_CL, value, () => PULSExternalStiffnessCI_CL);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSExternalStiffnessCU_CL
        {
            get { return _ExternalStiffnessCU_CL; }
            set
            {
                if (value != null && value.Equals(_ExternalStiffnessCU_CL))
                {
                    return;
                }

                SetValue(ref _ExternalStiffnessCU_CL, value, () => PULSExternalStiffnessCU_CL);
            }
        }

        /// <summary>
        /// The bending stiffness set repeats the external stiffness set: three arrays with the same
        /// setter pattern. Any new entry needs matching property, field and lambda names, or
        /// SetValue is handed a different property.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSBendingStiffnessDL
        {
            get { return _BendingStiffnessDL; }
            set
            {
                if (value != null && value.Equals(_BendingStiffnessDL))
                {
                    return;
                }

                SetValue(ref _BendingStiffnessDL, value, () => PULSBendingStiffnessDL);
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSBendingStiffnessDI_DL
        {
            get { return _BendingStiffnessDI_DL; }
            set
            {
                if (value != null && value.Equals(_BendingStiffnessDI_DL))
                {
                    return;
                }

                SetValue(ref _BendingStiffnessDI_DL, value, () => PULSBendingStiffnessDI_DL);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSBendingStiffnessDU_DL
        {
            get { return _BendingStiffnessDU_DL; }
            set
            {
                if (value != null && value.Equals(_BendingStiffnessDU_DL))
                {
                    return;
                }

                SetValue(ref _BendingStiffnessDU_DL, value, () => PULSBendingStiffnessDU_DL);
            }
        }


        /// <summary>
        /// The neutral bending stiffness set adds an N suffix to each property and field name. The
        /// lambda in each setter must name its own property, so copying a neighbouring setter
        /// without renaming all three points SetValue at the wrong one.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSNeutralBendingStiffnessDLN
        {
            get { return _NeutralBendingStiffnessDLN; }
            set
            {
                if (value != null && value.Equals(_NeutralBendingStiffnessDLN))
                {
                    return;
                }

                SetValue(ref _NeutralBendingStiffnessDLN, value, () => PULSNeutralBendingStiffnessDLN);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSNeutralBendingStiffnessDIN_DLN
        {
            get { return _NeutralBendingStiffnessDIN_DLN; }
            set
            {
                if (value != null && value.Equals(_NeutralBendingStiffnessDIN_DLN))
                {
                    return;
                }

                SetValue(ref _NeutralBendingStiffnessDIN_DLN, value, () => PULSNeutralBendingStiffnessDIN_DLN);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSNeutralBendingStiffnessDUN_DLN
        {
            get { return _NeutralBendingStiffnessDUN_DLN; }
            set
            {
                if (value != null && value.Equals(_NeutralBendingStiffnessDUN_DLN))
                {
                    return;
                }

                SetValue(ref _NeutralBendingStiffnessDUN_DLN, value, () => PULSNeutralBendingStiffnessDUN_DLN);
            }
        }

        /// <summary>
        /// Pressure input applies to any unstiffened panel, and to a stiffened panel only when the
        /// stiffeners are not sniped.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool PULSPressureIsEnabled { get => this.PULSTypeEnum == Helpers.PULS.EPULSType.Unstiffened || (!(this.PULSSnipedStiffeners));}

        /// <summary>
        /// PULSPressureIsEnabled reads true for an unstiffened panel even when sniped stiffeners
        /// are set, and false for a stiffened panel with sniped stiffeners. These pressure result
        /// setters never consult it, so arrays are stored either way.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSPressureResults
        {
            get { return _PressureResults; }
            set
            {
                if (value != null && value.Equals(_PressureResults))
                {
                    return;
                }

                SetValue(ref _PressureResults, value, () => PULSPressureResults);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSPressureWebLocal
        {
            get { return _PressureWebLocal; }
            set
            {
                if (value != null && value.Equals(_PressureWebLocal))
                {
                    return;
                }

                SetValue(ref _PressureWebLocal, value, () => PULSPressureWebLocal);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSPressureResultsGlobal
        {
            get { return _PressureResultsGlobal; }
            set
            {
                if (value != null && value.Equals(_PressureResultsGlobal))
                {
                    return;
                }

                SetValue(ref _PressureResultsGlobal, value, () => PULSPressureResultsGlobal);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSPressureResultsTotal
        {
            get { return _PressureResultsTotal; }
            set
            {
                if (value != null && value.Equals(_PressureResultsTotal))
                {
                    return;
                }

                SetValue(ref _PressureResultsTotal, value, () => PULSPressureResultsTotal);
            }
        }

        /// <summary>
        /// PULSDeformation is backed by _BucklingMode, another pair whose names differ. The lambda
        /// passed to SetValue still names PULSDeformation.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSDeformation
        {
            get { return _BucklingMode; }
            set
            {
                if (value != null && value.Equals(_BucklingMode))
                {
                    return;
                }

                SetValue(ref _BucklingMode, value, () => PULSDeformation);
            }
        }

        /// <summary>
        /// The X1 and X2 normal results are separate arrays, and nothing checks that they share
        /// dimensions or were assigned together.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSNormalX1Results
        {
            get { return _NormalX1Results; }
            set
            {
                if (value != null && value.Equals(_NormalX1Results))
                {
                    return;
                }

                SetValue(ref _NormalX1Results, value, () => PULSNormalX1Results);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSNormalX2Results
        {
            get { return _NormalX2Results; }
            set
            {
                if (value != null && value.Equals(_NormalX2Results))
                {
                    return;
                }

                SetValue(ref _NormalX2Results, value, () => PULSNormalX2Results);
            }
        }

        /// <summary>
        /// These stress arrays use expression-bodied getters, but they follow the same
        /// reference-only guard and SetValue path as the block-bodied properties above.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSShearStresses
        {
            get => _ShearStress;
            set
            {
                if (value != null && value.Equals(_ShearStress))
                {
                    return;
                }

                SetValue(ref _ShearStress, value, () => PULSShearStresses);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSVonMises
        {
            get => _VonMises;
            set
            {
                if (value != null && value.Equals(_VonMises))
                {
                    return;
                }

                SetValue(ref _VonMises, value, () => PULSVonMises);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double[,] PULSWebStress
        {
            get => _WebStress;
            set
            {
                if (value != null && value.Equals(_WebStress))
                {
                    return;
                }

                SetValue(ref _WebStress, value, () => PULSWebStress);
            }
        }        

        /// <summary>
        /// One-dimensional counterpart of the result arrays; the same reference-only equality check
        /// applies.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double[] PULSLoadFactors
        {
            get => _loadFactors;
            set
            {
                // Example: assigning the same double[] instance returns here. Assigning a copy
                // made with Clone reaches SetValue even though every element matches.
                if (value != null && value.Equals(_loadFactors))
                {
                    return;
                }

                SetValue(ref _loadFactors, value, () => PULSLoadFactors);
            }
        }

        /// <summary>
        /// Scalar results come in groups named BS, LEB, GEB, UC and UC2, made of sigma and tau
        /// components. Each component is its own property, so filling a five-value group can raise
        /// five separate notifications.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double PULSBSSigma11
        {
            get { return _BSSigma11; }
            set
            {
                // double.Equals treats NaN as equal to NaN, so repeatedly assigning NaN does not
                // raise a notification, unlike the == operator.
                if (value.Equals(_BSSigma11))
                {
                    return;
                }

                SetValue(ref _BSSigma11, value, () => PULSBSSigma11);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSBSSigma12
        {
            get { return _BSSigma12; }
            set
            {
                // Example: assigning -0.0 while 0.0 is stored returns here, because double.Equals
                // treats the two zeros as equal. The field keeps the sign it already had.
                if (value.Equals(_BSSigma12))
                {
                    return;
                }

                SetValue(ref _BSSigma12, value, () => PULSBSSigma12);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSBSSigma21
        {
            get { return _BSSigma21; }
            set
            {
                if (value.Equals(_BSSigma21))
                {
                    return;
                }

                SetValue(ref _BSSigma21, value, () => PULSBSSigma21);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSBSSigma22
        {
            get { return _BSSigma22; }
            set
            {
                if (value.Equals(_BSSigma22))
                {
                    return;
                }

                SetValue(ref _BSSigma22, value, () => PULSBSSigma22);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSBSTau12
        {
            get { return _BSTau12; }
            set
            {
                if (value.Equals(_BSTau12))
                {
                    return;
                }

                SetValue(ref _BSTau12, value, () => PULSBSTau12);
            }
        }

        /// <summary>
        /// The LEB group repeats the BS pattern exactly: independent doubles, with no relation
        /// between the components enforced by any setter.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double PULSLEBSigma11
        {
            get { return _LEBSigma11; }
            set
            {
                if (value.Equals(_LEBSigma11))
                {
                    return;
                }

                SetValue(ref _LEBSigma11, value, () => PULSLEBSigma11);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSLEBSigma12
        {
            get { return _LEBSigma12; }
            set
            {
                if (value.Equals(_LEBSigma12))
                {
                    return;
                }

                SetValue(ref _LEBSigma12, value, () => PULSLEBSigma12);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSLEBSigma21
        {
            get { return _LEBSigma21; }
            set
            {
                if (value.Equals(_LEBSigma21))
                {
                    return;
                }

                SetValue(ref _LEBSigma21, value, () => PULSLEBSigma21);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSLEBSigma22
        {
            get { return _LEBSigma22; }
            set
            {
                if (value.Equals(_LEBSigma22))
                {
                    return;
                }

                SetValue(ref _LEBSigma22, value, () => PULSLEBSigma22);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSLEBTau12
        {
            get { return _LEBTau12; }
            set
            {
                if (value.Equals(_LEBTau12))
                {
                    return;
                }

                SetValue(ref _LEBTau12, value, () => PULSLEBTau12);
            }
        }

        /// <summary>
        /// The GEB group has no Sigma12 member, so it holds four values where the BS, LEB and UC
        /// groups hold five.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double PULSGEBSigma11
        {
            get { return _GEBSigma11; }
            set
            {
                if (value.Equals(_GEBSigma11))
                {
                    return;
                }

                SetValue(ref _GEBSigma11, value, () => PULSGEBSigma11);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSGEBSigma21
        {
            get { return _GEBSigma21; }
            set
            {
                if (value.Equals(_GEBSigma21))
                {
                    return;
                }

                SetValue(ref _GEBSigma21, value, () => PULSGEBSigma21);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSGEBSigma22
        {
            get { return _GEBSigma22; }
            set
            {
                if (value.Equals(_GEBSigma22))
                {
                    return;
                }

                SetValue(ref _GEBSigma22, value, () => PULSGEBSigma22);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSGEBTau12
        {
            get { return _GEBTau12; }
            set
            {
                if (value.Equals(_GEBTau12))
                {
                    return;
                }

                SetValue(ref _GEBTau12, value, () => PULSGEBTau12);
            }
        }

        /// <summary>
        /// The UC group switches to expression-bodied getters; reading and assigning work exactly
        /// as in the BS and LEB groups.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double PULSUCSigma11
        {
            get => _UCSigma11;
            set
            {
                if (value.Equals(_UCSigma11))
                {
                    return;
                }

                SetValue(ref _UCSigma11, value, () => PULSUCSigma11);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSUCSigma12
        {
            get => _UCSigma12;
            set
            {
                if (value.Equals(_UCSigma12))
                {
                    return;
                }

                SetValue(ref _UCSigma12, value, () => PULSUCSigma12);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSUCSigma21
        {
            get => _UCSigma21;
            set
            {
                if (value.Equals(_UCSigma21))
                {
                    return;
                }

                SetValue(ref _UCSigma21, value, () => PULSUCSigma21);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSUCSigma22
        {
            get => _UCSigma22;
            set
            {
                if (value.Equals(_UCSigma22))
                {
                    return;
                }

                SetValue(ref _UCSigma22, value, () => PULSUCSigma22);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSUCTau12
        {
            get => _UCTau12;
            set
            {
                if (value.Equals(_UCTau12))
                {
                    return;
                }

                SetValue(ref _UCTau12, value, () => PULSUCTau12);
            }
        }

        /// <summary>
        /// Like GEB, the UC2 group has no Sigma12 member and holds four values.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double PULSUC2Sigma11
        {
            get => _UC2Sigma11;
            set
            {
                if (value.Equals(_UC2Sigma11))
                {
                    return;
                }

                SetValue(ref _UC2Sigma11, value, () => PULSUC2Sigma11);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSUC2Sigma21
        {
            get => _UC2Sigma21;
            set
            {
                if (value.Equals(_UC2Sigma21))
                {
                    return;
                }

                SetValue(ref _UC2Sigma21, value, () => PULSUC2Sigma21);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSUC2Sigma22
        {
            get => _UC2Sigma22;
            set
            {
                if (value.Equals(_UC2Sigma22))
                {
                    return;
                }

                SetValue(ref _UC2Sigma22, value, () => PULSUC2Sigma22);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double PULSUC2Tau12
        {
            get => _UC2Tau12;
            set
            {
                if (value.Equals(_UC2Tau12))
                {
                    return;
                }

                SetValue(ref _UC2Tau12, value, () => PULSUC2Tau12);
            }
        }
        #endregion

        /// <summary>
        /// Visibility is computed from material and panel type, so the getter ignores the backing
        /// field the setter writes; setting it only raises a notification and never changes what is
        /// read back.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool PULSCrossSectionFabricationWeldedIsVisible { get => PULSMaterialClassificationAluminium && PULSTypeEnum == Helpers.PULS.EPULSType.Stiffened;
            // The guard compares against the last value assigned, not against the computed getter.
            // Example: on an aluminium stiffened panel the getter reads true while the field may
            // be false; assigning true raises a notification, and assigning true again does not.
            set
            {
                if (value.Equals(_CrossSectionFabricationWeldedIsVisible))
                {
                    return;
                }

                SetValue(ref _CrossSectionFabricationWeldedIsVisible, value, () => PULSCrossSectionFabricationWeldedIsVisible);
            }
        }

        /// <summary>
        /// Welded and extruded behave like a radio pair: turning one on turns the other off, and
        /// turning one off is ignored unless the other is already on, so at least one stays set
        /// once either has been chosen.
        /// </summary>
        public bool PULSCrossSectionFabricationWelded
        {
            get => _CrossSectionFabricationWelded;
            // With no XmlIgnore, XmlSerializer restores this flag through the setter. A stored
            // false is dropped if extruded is still false at that moment.
            set
            {
                // An unchanged value returns at once, so assigning true to an already welded
                // section does not re-run the clearing of extruded below.
                if (value.Equals(_CrossSectionFabricationWelded))
                {
                    return;
                }

                // Clearing welded while extruded is also false would leave no fabrication
                // selected, so the request is dropped without raising a change notification.
                if (!value && (!PULSCrossSectionFabricationExtruded))
                {
                    return;
                }
                SetValue(ref _CrossSectionFabricationWelded, value, () => PULSCrossSectionFabricationWelded);

                // This runs after SetValue, so listeners see welded become true before extruded is
                // cleared; the nested setter on extruded then sees welded already true and its own
                // guard lets it through.
                if (value && this.PULSCrossSectionFabricationExtruded)
                {
                    // Example: welded is false and extruded is true. Setting welded to true stores
                    // true, then this line clears extruded. The extruded setter accepts false
                    // because welded already reads true, ending with welded true and extruded
                    // false.
                    this.PULSCrossSectionFabricationExtruded = false;
                }
            }
        }

        /// <summary>
        /// Same as the welded visibility: the value read back always comes from aluminium material
        /// on a stiffened panel, not from the stored field.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool PULSCrossSectionFabricationExtrudedIsVisible { get => PULSMaterialClassificationAluminium && PULSTypeEnum == Helpers.PULS.EPULSType.Stiffened;
            // As with the welded visibility, notification follows changes to the last assigned
            // field value, while the value read back changes only with material or panel type.
            set
            {
                if (value.Equals(_CrossSectionFabricationExtrudedIsVisible))
                {
                    return;
                }

                SetValue(ref _CrossSectionFabricationExtrudedIsVisible, value, () => PULSCrossSectionFabricationExtrudedIsVisible);
            }
        }

        /// <summary>
        /// Mirror of the welded property; keep the two setters symmetric or the pair can end up
        /// both false or both true.
        /// </summary>
        public bool PULSCrossSectionFabricationExtruded
        {
            get => _CrossSectionFabricationExtruded;
            set
            {
                if (value.Equals(_CrossSectionFabricationExtruded))
                {
                    return;
                }

                // Refusing to clear extruded while welded is false keeps one fabrication option
                // selected.
                if (!value && (!PULSCrossSectionFabricationWelded))
                {
                    // Example: with welded false and extruded true, assigning false here returns
                    // silently and extruded stays true. The pair can reach false only through
                    // selecting welded.
                    return;
                }

                SetValue(ref _CrossSectionFabricationExtruded, value, () => PULSCrossSectionFabricationExtruded);

                // Clearing welded here re-enters the welded setter, which accepts the false value
                // only because extruded has just been set to true above.
                if (value && this.PULSCrossSectionFabricationWelded)
                {
                    this.PULSCrossSectionFabricationWelded = false;
                }
            }
        }

        /// <summary>
        /// Built once per process by the static initializer and shared by all instances; any caller
        /// that alters the list changes it for every PULSData.
        /// </summary>
        private static List<PULSMaterial> _aluMatList = AluMaterialList();
        /// <summary>
        /// Shared by all instances; matched against material names to recognise a material entered
        /// by the user.
        /// </summary>
        private static string cUserDefinedMaterial = "user defined";

        private partial class CapacityCurve
        {
            /// <summary>
            /// Grouping of one capacity curve point: curve type, data type, the two normal stresses
            /// and shear stress, plus an integer limit.
            /// </summary>
            public PULSCapacityCurveTypeClass.EPULSCapacityCurveType CurveType;
            /// <summary>
            /// These are plain public fields with no SetValue, so assigning them raises no
            /// notification, unlike the PULSData properties. Because the class is private, only
            /// code inside PULSData can create or read it.
            /// </summary>
            public PULSData.EPULSDataTypeEnumType DataType;
            public double Sigma_1;
            public double Sigma_2;
            public double Tau_1_2;
            /// <summary>
            /// Limit is an int with no range enforced here; nothing in this class checks it against
            /// the stresses.
            /// </summary>
            public int Limit;
        }
    }
}
