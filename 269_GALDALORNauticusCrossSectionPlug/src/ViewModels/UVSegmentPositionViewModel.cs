/*
 * Holds a view model that copies the editable settings of one UVSegment into local fields, lets a
 * bound view change them, and writes them back in a single call. The constructor loads the
 * segment's values only when the segment is non-null and its AncestorPart is the workspace's
 * current item. Otherwise it uses empty strings and false, and leaves both option lists null. Each
 * setter ignores an unchanged value, marks the model as changed and raises notifications,
 * including one for CanCommit. CommitChangesToUVSegment converts the two selected descriptions to
 * enum values and passes every field to UVSegmentInputData.Update, but only while there are
 * changes and no radius error.
 */
#pragma warning disable CS0436 // Type conflicts with imported type

using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceGeometry;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class UVSegmentPositionViewModel : Observable
    {

        #region Fields

        /// <summary>
        /// The segment being edited. It may be null, so every member that reads it checks for null
        /// first.
        /// </summary>
        private readonly UVSegment _currentUVSegment;
        /// <summary>
        /// Set to true by any setter that actually changes a value. CommitChangesToUVSegment does
        /// not clear it.
        /// </summary>
        private bool _hasChanges;
        /// <summary>
        /// Only the RadiusGUIExpression setter writes this flag, so it reflects only the most
        /// recent radius entry.
        /// </summary>
        private bool _hasError;

        private string _selectedFunctionTypeDescription;
        private string _selectedFunctionTypeDescriptionLevel2;
        private bool _isWaterTightGUIExpression;
        private bool _isStraightGUIExpression;
        private string _radiusGUIExpression;
        private bool _isCircleArcDirectionClockwiseGUIExpression;

        #endregion

        #region Constructors

        public UVSegmentPositionViewModel(UVSegment uVSegment)
        {
            _currentUVSegment = uVSegment;
            // When the segment belongs to another part than the current workspace item, its values
            // are not loaded, and FunctionTypeDescriptionList and
            // FunctionTypeDescriptionListLevel2 stay null.
            if (_currentUVSegment != null && _currentUVSegment.AncestorPart == PluginWorkspace.CurrentInstance().CurrentItem)
            {
                this.FunctionTypeDescriptionList = _currentUVSegment.FunctionTypeDescriptionList;
                this.FunctionTypeDescriptionListLevel2 = _currentUVSegment.FunctionTypeDescriptionListLevel2;

                _selectedFunctionTypeDescription = _currentUVSegment.SelectedFunctionTypeDescription;
                _selectedFunctionTypeDescriptionLevel2 = _currentUVSegment.SelectedFunctionTypeDescriptionLevel2;
                _isWaterTightGUIExpression = _currentUVSegment.IsWaterTightGUIExpression;
                _isStraightGUIExpression = _currentUVSegment.IsStraightGUIExpression;
                _radiusGUIExpression = _currentUVSegment.RadiusGUIExpression;
                _isCircleArcDirectionClockwiseGUIExpression = _currentUVSegment.IsCircleArcDirectionClockwiseGUIExpression;
            }
            else
            {
                _selectedFunctionTypeDescription = "";
                _selectedFunctionTypeDescriptionLevel2 = "";
                _isWaterTightGUIExpression = false;
                _isStraightGUIExpression = false;
                _radiusGUIExpression = "";
                _isCircleArcDirectionClockwiseGUIExpression = false;
            }

            // The model starts clean, so CanCommit is false until a setter records a real change.
            _hasChanges = false;
            _hasError = false;
        }

        #endregion

        #region Public Properties

        public List<string> FunctionTypeDescriptionList { get; }
        public List<string> FunctionTypeDescriptionListLevel2 { get; }

        public string SelectedFunctionTypeDescription
        {
            get
            {
                return _selectedFunctionTypeDescription;
            }
            set
            {
                // The equality guard stops a binding that writes back the same value from marking
                // changes or raising notifications.
                if (_selectedFunctionTypeDescription == value)
                {
                    return;
                }
                _selectedFunctionTypeDescription = value;
                _hasChanges = true;
                RaisePropertyChanged("SelectedFunctionTypeDescription");
                RaisePropertyChanged(nameof(CanCommit));
            }
        }

        public string SelectedFunctionTypeDescriptionLevel2
        {
            get { return _selectedFunctionTypeDescriptionLevel2; }
            set
            {
                if (_selectedFunctionTypeDescriptionLevel2 == value)
                {
                    return;
                }
                _selectedFunctionTypeDescriptionLevel2 = value;
                _hasChanges = true;
                RaisePropertyChanged("SelectedFunctionTypeDescriptionLevel2");
                RaisePropertyChanged(nameof(CanCommit));
            }
        }

        public bool IsWaterTightGUIExpression
        {
            get { return _isWaterTightGUIExpression; }
            set
            {
                if (_isWaterTightGUIExpression == value)
                {
                    return;
                }
                _isWaterTightGUIExpression = value;
                _hasChanges = true;
                RaisePropertyChanged("IsWaterTightGUIExpression");
                RaisePropertyChanged(nameof(CanCommit));
            }
        }

        public bool IsStraightGUIExpression
        {
            get { return _isStraightGUIExpression; }
            set
            {
                if (_isStraightGUIExpression == value)
                {
                    return;
                }
                _isStraightGUIExpression = value;
                _hasChanges = true;
                if (_isStraightGUIExpression)
                {
                    // This assigns through the property rather than the field. That runs radius
                    // validation, sets _hasChanges and raises the radius notifications. The
                    // assignment is skipped when the radius already reads "0 m", and "0 m" can
                    // itself set _hasError if IsRadiusValidForAll rejects it.
                    RadiusGUIExpression = "0 m";
                }
                RaisePropertyChanged("IsStraightGUIExpression");
                RaisePropertyChanged(nameof(CanCommit)); //When isStraight = true, radius is set to 0, and must be committed even if the local radiusGUIExpression is not changed
                RaisePropertyChanged(nameof(IsNotStraightGUIExpression)); //To change CanFocus for RadiusTextBox           
            }
        }

        public string RadiusGUIExpression
        {
            get { return _radiusGUIExpression; }
            set
            {
                if (_radiusGUIExpression == value)
                {
                    return;
                }
                _radiusGUIExpression = value;
                _hasChanges = true;
                // The error flag is cleared before it is recomputed, so a valid entry removes an
                // earlier error. Without a segment, any text is accepted.
                _hasError = false;
                if (_currentUVSegment != null)
                {
                    // The whole text expression is handed to the segment for validation, so units
                    // such as " m" are interpreted there and not in this class.
                    if (!_currentUVSegment.IsRadiusValidForAll(value))
                    {
                        _hasError = true;
                    }
                }
                RaisePropertyChanged(nameof(CanCommit));
                RaisePropertyChanged("RadiusGUIExpression");
            }
        }

        public string RadiusTooltip
        {
            get
            {
                // Without a segment the tooltip is empty rather than null.
                if (_currentUVSegment == null)
                {
                    return "";
                }
                return _currentUVSegment.GetRadiusToolTip();
            }
        }

        /// <summary>
        /// The minRadius is linked to the stepproperty of valuetextbox, so the value of MinRadius cant be a whole number
        /// </summary>
        public double MinRadius
        {
            get
            {
                if (_currentUVSegment != null)
                {
                    // The metre value is scaled by 1000 and reduced by Tolerance.Default. For
                    // example, a minimum of 0.5 m gives 500 minus the tolerance, which is just
                    // below 500.
                    return _currentUVSegment.GetMinRadiusInMeter() * 1000 - Tolerance.Default;
                }
                return 0;
            }
        }

        /// <summary>
        /// No practical upper bound is placed on the radius entry.
        /// </summary>
        public double MaxRadius { get; } = double.MaxValue;

        public bool IsCircleArcDirectionClockwiseGUIExpression
        {
            get { return _isCircleArcDirectionClockwiseGUIExpression; }
            set
            {
                if (_isCircleArcDirectionClockwiseGUIExpression == value)
                {
                    return;
                }
                _isCircleArcDirectionClockwiseGUIExpression = value;
                _hasChanges = true;
                RaisePropertyChanged("IsCircleArcDirectionClockwiseGUIExpression");
                RaisePropertyChanged(nameof(CanCommit));
            }
        }

        #endregion

        #region Public Methods & Related Properties

        public void CommitChangesToUVSegment()
        {
            // Commit does nothing without a segment, without changes, or while the last radius
            // entry is invalid. This mirrors CanCommit plus the null check.
            if (_currentUVSegment != null && _hasChanges && !_hasError)
            {
                // Both descriptions are mapped back to enum values by their description attribute,
                // so the selected text must match an enum description exactly.
                EnumSurfaceFunctionType enumSurfaceFunctionType = (EnumSurfaceFunctionType)EnumAttributeHelper<EnumSurfaceFunctionType>.GetTypeFromDescription(SelectedFunctionTypeDescription);
                EnumSurfaceFunctionTypeLevel2 enumSurfaceFunctionTypeLevel2 = (EnumSurfaceFunctionTypeLevel2)EnumAttributeHelper<EnumSurfaceFunctionTypeLevel2>.GetTypeFromDescription(SelectedFunctionTypeDescriptionLevel2);

                // Every field is passed, including unchanged ones, so the update receives the
                // complete edited state in one call.
                UVSegmentInputData.Update(
                    _currentUVSegment,
                    enumSurfaceFunctionType,
                    enumSurfaceFunctionTypeLevel2,
                    IsWaterTightGUIExpression,
                    IsStraightGUIExpression,
                    RadiusGUIExpression,
                    IsCircleArcDirectionClockwiseGUIExpression
                    );
            }
        }

        #endregion

        #region Observables


        public bool CanCommit
        {
            get
            {
                // Recomputed on every read. Each setter raises this name so that a bound commit
                // button re-evaluates.
                return _hasChanges && !_hasError;
            }
        }

        public bool IsNotStraightGUIExpression
        {
            get
            {
                // This property has no setter of its own; its notification is raised from the
                // IsStraightGUIExpression setter.
                return !IsStraightGUIExpression;
            }
        }


        #endregion

    }
}
#pragma warning restore CS0436 // Type conflicts with imported type
