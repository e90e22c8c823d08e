/*
 * Presents one or more selected large cutouts as bindable properties for a property grid. Refresh
 * replaces the selection, and RaisePropertyChange then notifies every property so the grid
 * re-reads them. Each radius, boundary distance and boundary reference getter lazily creates its
 * own multi-property parameter object. On every read it re-initializes that object with the first
 * cutout's value and the list of all selected values, then returns its expression or enum. Setters
 * forward edits to that same object, so a getter must have run before its setter has any effect,
 * while Name reads and writes the cutout objects directly.
 */
using ActiproSoftware.Windows.Controls.PropertyGrid;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Model;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using LargeCutOut = GALDALOR.Commons.StructuralModel.Model.LargeCutOut;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// Overrides the empty RaisePropertyChange hook of ObservableGrid with one that notifies every
    /// property below in a single burst.
    /// </summary>
    public class LargeCutoutPropertyView : ObservableGrid
    {
        /// <summary>
        /// Current selection, replaced wholesale by either Refresh overload. Index 0 supplies the
        /// single reference value passed to each parameter's Initialize, and the full list supplies
        /// the per-cutout values.
        /// </summary>
        private readonly List<LargeCutOut> _selectedLarge = new List<LargeCutOut>();
        /// <summary>
        /// Created by the matching getter on first read and kept for the life of this view. The
        /// eight length parameters and four enum parameters below all follow this pattern.
        /// </summary>
        private LengthParameterMultiProperty _largeRadius1Parameter;
        private LengthParameterMultiProperty _largeRadius2Parameter;
        private LengthParameterMultiProperty _largeRadius3Parameter;
        private LengthParameterMultiProperty _largeRadius4Parameter;
        private LengthParameterMultiProperty _largeBoundaryOneDistValueParameter;
        private LengthParameterMultiProperty _largeBoundaryTwoDistValueParameter;
        private LengthParameterMultiProperty _largeBoundaryThreeDistValueParameter;
        private LengthParameterMultiProperty _largeBoundaryFourDistValueParameter;
        private EnumParameterMultiProperty<EnumDistRef> _largeBoundaryOneParameter;
        private EnumParameterMultiProperty<EnumDistRef> _largeBoundaryTwoParameter;
        private EnumParameterMultiProperty<EnumDistRef> _largeBoundaryThreeParameter;
        private EnumParameterMultiProperty<EnumDistRef> _largeBoundaryFourParameter;
        public PropertyGrid LargeGrid { get; set; }
        /// <summary>
        /// Lowered at the start of RaisePropertyChange and raised again at its end. As a bool field
        /// it starts false, so it stays false until the first refresh has completed.
        /// </summary>
        public bool PropagateChange;

        /// <summary>
        /// Reading gives empty text for no selection and the cutout's own name for one. For several
        /// cutouts it concatenates every name with a trailing space, so cutouts named A and B read
        /// as "A B ".
        /// </summary>
        public string Name
        {
            get
            {
                if (_selectedLarge == null)
                {
                    return string.Empty;
                }

                if (_selectedLarge.Count == 0)
                {
                    return string.Empty;
                }

                if (_selectedLarge.Count > 1)
                {
                    var name = new System.Text.StringBuilder();
                    foreach (var k in _selectedLarge)
                    {
                        name.Append(k.Name + " ");
                    }

                    return name.ToString();
                }
                if (_selectedLarge.Count == 1)
                { return _selectedLarge[0].Name; }
                return string.Empty;

            }
            set
            {
                if (_selectedLarge == null)
                {
                    return;
                }

                if (_selectedLarge.Count == 0)
                {
                    return;
                }

                // Renaming applies to a single cutout only; with none or several selected the
                // value is dropped and no change is raised.
                if (_selectedLarge.Count > 1)
                {
                    return;
                }

                if (_selectedLarge[0].Name == null && _selectedLarge[0].Name == value)
                {
                    return;
                }

                // Writes straight into the model object, then raises the change so the grid reads
                // the new name back.
                _selectedLarge[0].Name = value;
                RaisePropertyChanged(() => Name);
            }
        }
        public string LargeRadius1String
        {
            get
            {
                // An empty selection returns empty text without creating or re-initializing the
                // parameter object.
                if (_selectedLarge == null || _selectedLarge.Count == 0)
                {
                    return string.Empty;
                }

                if (_largeRadius1Parameter == null) { _largeRadius1Parameter = new LengthParameterMultiProperty(); }
                // Re-initializing on each read keeps the parameter in step with the selection.
                // After Refresh swaps cutouts, the next read feeds the new first radius and the
                // new list rather than the previous ones.
                _largeRadius1Parameter.Initialize(this, _selectedLarge[0].Radius1, _selectedLarge.Select(s => s.Radius1).ToList());
                return _largeRadius1Parameter.GetExpression();
            }
            set
            {
                // Null-conditional call: until the getter has created the parameter object, an
                // incoming expression is discarded.
                _largeRadius1Parameter?.SetExpression(value);
            }
        }


        /// <summary>
        /// Same create, re-initialize and read pattern as LargeRadius1String, fed by Radius2; the
        /// setter likewise needs a prior read.
        /// </summary>
        public string LargeRadius2String
        {
            get
            {
                if (_selectedLarge == null || _selectedLarge.Count == 0)
                {
                    return string.Empty;
                }

                if (_largeRadius2Parameter == null) { _largeRadius2Parameter = new LengthParameterMultiProperty(); }
                _largeRadius2Parameter.Initialize(this, _selectedLarge[0].Radius2, _selectedLarge.Select(s => s.Radius2).ToList());
                return _largeRadius2Parameter.GetExpression();
            }
            set
            {
                _largeRadius2Parameter?.SetExpression(value);
            }
        }
        /// <summary>
        /// Same pattern, fed by Radius3.
        /// </summary>
        public string LargeRadius3String
        {
            get
            {
                if (_selectedLarge == null || _selectedLarge.Count == 0)
                {
                    return string.Empty;
                }

                if (_largeRadius3Parameter == null) { _largeRadius3Parameter = new LengthParameterMultiProperty(); }
                _largeRadius3Parameter.Initialize(this, _selectedLarge[0].Radius3, _selectedLarge.Select(s => s.Radius3).ToList());
                return _largeRadius3Parameter.GetExpression();
            }
            set
            {
                _largeRadius3Parameter?.SetExpression(value);
            }
        }
        /// <summary>
        /// Same pattern, fed by Radius4.
        /// </summary>
        public string LargeRadius4String
        {
            get
            {
                if (_selectedLarge == null || _selectedLarge.Count == 0)
                {
                    return string.Empty;
                }

                if (_largeRadius4Parameter == null) { _largeRadius4Parameter = new LengthParameterMultiProperty(); }
                _largeRadius4Parameter.Initialize(this, _selectedLarge[0].Radius4, _selectedLarge.Select(s => s.Radius4).ToList());
                return _largeRadius4Parameter.GetExpression();
            }
            set
            {
                _largeRadius4Parameter?.SetExpression(value);
            }
        }
        /// <summary>
        /// Boundary distance values follow the radius pattern. Each is paired with the EnumDistRef
        /// reference of the same boundary further down, and RaisePropertyChange notifies each
        /// reference just before its distance.
        /// </summary>
        public string LargeBoundaryOneDistValueString
        {
            get
            {
                if (_selectedLarge == null || _selectedLarge.Count == 0)
                {
                    return string.Empty;
                }

                if (_largeBoundaryOneDistValueParameter == null) { _largeBoundaryOneDistValueParameter = new LengthParameterMultiProperty(); }
                _largeBoundaryOneDistValueParameter.Initialize(this, _selectedLarge[0].BoundaryOneDistValue, _selectedLarge.Select(s => s.BoundaryOneDistValue).ToList());
                return _largeBoundaryOneDistValueParameter.GetExpression();
            }
            set
            {
                _largeBoundaryOneDistValueParameter?.SetExpression(value);
            }
        }
        /// <summary>
        /// Same pattern for the second boundary's distance value.
        /// </summary>
        public string LargeBoundaryTwoDistValueString
        {
            get
            {
                if (_selectedLarge == null || _selectedLarge.Count == 0)
                {
                    return string.Empty;
                }

                if (_largeBoundaryTwoDistValueParameter == null) { _largeBoundaryTwoDistValueParameter = new LengthParameterMultiProperty(); }
                _largeBoundaryTwoDistValueParameter.Initialize(this, _selectedLarge[0].BoundaryTwoDistValue, _selectedLarge.Select(s => s.BoundaryTwoDistValue).ToList());
                return _largeBoundaryTwoDistValueParameter.GetExpression();
            }
            set
            {
                _largeBoundaryTwoDistValueParameter?.SetExpression(value);
            }
        }
        /// <summary>
        /// Same pattern for the third boundary's distance value.
        /// </summary>
        public string LargeBoundaryThreeDistValueString
        {
            get
            {
                if (_selectedLarge == null || _selectedLarge.Count == 0)
                {
                    return string.Empty;
                }

                if (_largeBoundaryThreeDistValueParameter == null) { _largeBoundaryThreeDistValueParameter = new LengthParameterMultiProperty(); }
                _largeBoundaryThreeDistValueParameter.Initialize(this, _selectedLarge[0].BoundaryThreeDistValue, _selectedLarge.Select(s => s.BoundaryThreeDistValue).ToList());
                return _largeBoundaryThreeDistValueParameter.GetExpression();
            }
            set
            {
                _largeBoundaryThreeDistValueParameter?.SetExpression(value);
            }
        }
        /// <summary>
        /// Same pattern for the fourth boundary's distance value.
        /// </summary>
        public string LargeBoundaryFourDistValueString
        {
            get
            {
                if (_selectedLarge == null || _selectedLarge.Count == 0)
                {
                    return string.Empty;
                }

                if (_largeBoundaryFourDistValueParameter == null) { _largeBoundaryFourDistValueParameter = new LengthParameterMultiProperty(); }
                _largeBoundaryFourDistValueParameter.Initialize(this, _selectedLarge[0].BoundaryFourDistValue, _selectedLarge.Select(s => s.BoundaryFourDistValue).ToList());
                return _largeBoundaryFourDistValueParameter.GetExpression();
            }
            set
            {
                _largeBoundaryFourDistValueParameter?.SetExpression(value);
            }
        }
        /// <summary>
        /// An enum property cannot return empty text, so an empty selection yields the explicit
        /// cast of -1 instead.
        /// </summary>
        public EnumDistRef LargeBoundaryOneDistRef
        {
            get
            {
                if (_selectedLarge == null || _selectedLarge.Count == 0)
                {
                    return (EnumDistRef)(-1);
                }

                if (_largeBoundaryOneParameter == null) { _largeBoundaryOneParameter = new EnumParameterMultiProperty<EnumDistRef>(); }
                // Same re-initialize-on-read rule as the length strings, using BoundaryOneDistRef
                // of the first cutout and of every selected cutout.
                _largeBoundaryOneParameter.Initialize(this, _selectedLarge[0].BoundaryOneDistRef, _selectedLarge.Select(s => s.BoundaryOneDistRef).ToList());
                return _largeBoundaryOneParameter.GetEnum();
            }
            set
            {
                // As with the string setters, the value is dropped until the getter has created
                // the enum parameter.
                _largeBoundaryOneParameter?.SetEnum(value);
            }
        }
        /// <summary>
        /// Same enum pattern, fed by BoundaryTwoDistRef.
        /// </summary>
        public EnumDistRef LargeBoundaryTwoDistRef
        {
            get
            {
                if (_selectedLarge == null || _selectedLarge.Count == 0)
                {
                    return (EnumDistRef)(-1);
                }

                if (_largeBoundaryTwoParameter == null) { _largeBoundaryTwoParameter = new EnumParameterMultiProperty<EnumDistRef>(); }
                _largeBoundaryTwoParameter.Initialize(this, _selectedLarge[0].BoundaryTwoDistRef, _selectedLarge.Select(s => s.BoundaryTwoDistRef).ToList());
                return _largeBoundaryTwoParameter.GetEnum();
            }
            set
            {
                _largeBoundaryTwoParameter?.SetEnum(value);
            }
        }
        /// <summary>
        /// Same enum pattern, fed by BoundaryThreeDistRef.
        /// </summary>
        public EnumDistRef LargeBoundaryThreeDistRef
        {
            get
            {
                if (_selectedLarge == null || _selectedLarge.Count == 0)
                {
                    return (EnumDistRef)(-1);
                }

                if (_largeBoundaryThreeParameter == null) { _largeBoundaryThreeParameter = new EnumParameterMultiProperty<EnumDistRef>(); }
                _largeBoundaryThreeParameter.Initialize(this, _selectedLarge[0].BoundaryThreeDistRef, _selectedLarge.Select(s => s.BoundaryThreeDistRef).ToList());
                return _largeBoundaryThreeParameter.GetEnum();
            }
            set
            {
                _largeBoundaryThreeParameter?.SetEnum(value);
            }
        }
        /// <summary>
        /// Same enum pattern, fed by BoundaryFourDistRef.
        /// </summary>
        public EnumDistRef LargeBoundaryFourDistRef
        {
            get
            {
                if (_selectedLarge == null || _selectedLarge.Count == 0)
                {
                    return (EnumDistRef)(-1);
                }

                if (_largeBoundaryFourParameter == null) { _largeBoundaryFourParameter = new EnumParameterMultiProperty<EnumDistRef>(); }
                _largeBoundaryFourParameter.Initialize(this, _selectedLarge[0].BoundaryFourDistRef, _selectedLarge.Select(s => s.BoundaryFourDistRef).ToList());
                return _largeBoundaryFourParameter.GetEnum();
            }
            set
            {
                _largeBoundaryFourParameter?.SetEnum(value);
            }
        }
        /// <summary>
        /// Makes a single cutout the whole selection.
        /// </summary>
        public void Refresh(LargeCutOut cutout)
        {
            _selectedLarge.Clear();
            _selectedLarge.Add(cutout);

            // Notification must follow the replace, because the grid re-reads the getters, and
            // they read _selectedLarge, when it receives the changes.
            RaisePropertyChange();
        }

        /// <summary>
        /// Copies the list's entries into the view's own list, so later changes to the caller's
        /// list do not alter the selection. A null list throws after the clear, leaving the
        /// selection empty.
        /// </summary>
        public void Refresh(List<LargeCutOut> cutouts)
        {
            _selectedLarge.Clear();
            _selectedLarge.AddRange(cutouts);

            RaisePropertyChange();
        }

        /// <summary>
        /// Each notification makes the bound grid call the matching getter, which re-initializes
        /// that property's parameter object from the current selection.
        /// </summary>
        public override void RaisePropertyChange()
        {
            PropagateChange = false;
            RaisePropertyChanged(() => Name);
            RaisePropertyChanged(() => LargeRadius1String);
            RaisePropertyChanged(() => LargeRadius2String);
            RaisePropertyChanged(() => LargeRadius3String);
            RaisePropertyChanged(() => LargeRadius4String);
            RaisePropertyChanged(() => LargeBoundaryOneDistRef);
            RaisePropertyChanged(() => LargeBoundaryOneDistValueString);
            RaisePropertyChanged(() => LargeBoundaryTwoDistRef);
            RaisePropertyChanged(() => LargeBoundaryTwoDistValueString);
            RaisePropertyChanged(() => LargeBoundaryThreeDistRef);
            RaisePropertyChanged(() => LargeBoundaryThreeDistValueString);
            RaisePropertyChanged(() => LargeBoundaryFourDistRef);
            RaisePropertyChanged(() => LargeBoundaryFourDistValueString);
            // Raised only after all thirteen notifications have been sent.
            PropagateChange = true;
        }
    }
}
