/*
 * Shows one or more circular cutouts in a property grid as a single set of editable values.
 * Refresh replaces the selection and raises a notification for every bound property, so the grid
 * reads each getter again. Each value getter creates its multi-value helper when first needed and
 * re-initializes it from the current selection on every read. The matching setter passes edits to
 * that helper. A setter does nothing while its helper is still null, so a value can only be
 * written after the grid has read it at least once.
 */
using ActiproSoftware.Windows.Controls.PropertyGrid;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Linq.Expressions;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// For do nothing on internal changes
    /// </summary>
    public class CircularCutoutPropertyView : ObservableGrid
    {
        public PropertyGrid CircularGrid { get; set; }

        /// <summary>
        /// The cutouts currently shown. The field is readonly and never null, and only the Refresh
        /// overloads clear and refill it. Its first element supplies the reference value handed to
        /// every helper.
        /// </summary>
        private readonly List<CircularCutOut> _selectedCircular = new List<CircularCutOut>();

        /// <summary>
        /// Helpers for the three length values. Each getter creates its helper on the first read
        /// with a non-empty selection and reuses it afterwards.
        /// </summary>
        LengthParameterMultiProperty _diameterParameter;
        LengthParameterMultiProperty _circularBoundaryOneDistValueParameter;
        LengthParameterMultiProperty _circularBoundaryTwoDistValueParameter;

        /// <summary>
        /// Helpers for the two distance references, created and reused in the same way as the
        /// length helpers.
        /// </summary>
        EnumParameterMultiProperty<EnumDistRef> _circularBoundaryOneParameter;
        EnumParameterMultiProperty<EnumDistRef> _circularBoundaryTwoParameter;


        /// <summary>
        /// Shows the single cutout's name, or every name when several cutouts are selected.
        /// Renaming works only with exactly one cutout selected.
        /// </summary>
        public string Name
        {
            get
            {
                if (_selectedCircular == null)
                {
                    return string.Empty;
                }

                if (_selectedCircular.Count == 0)
                {
                    return string.Empty;
                }

                if (_selectedCircular.Count > 1)
                {
                    // With several cutouts, each name is followed by a space, so names A and B
                    // give "A B " with a trailing space.
                    var name = new StringBuilder();
                    foreach (var manhole in _selectedCircular)
                    {
                        name.Append(manhole.Name + " ");
                    }
                    return name.ToString();
                }

                if (_selectedCircular.Count != 1)
                {
                    return string.Empty;
                }

                return _selectedCircular[0].Name;
            }
            set
            {
                if (_selectedCircular == null)
                {
                    return;
                }

                if (_selectedCircular.Count == 0)
                {
                    return;
                }

                // With several cutouts selected, the edit is dropped and no notification is
                // raised.
                if (_selectedCircular.Count > 1)
                {
                    return;  //   Not allow to have Name change...
                }

                if (_selectedCircular[0].Name == null && _selectedCircular[0].Name == value)
                {
                    return;
                }

                _selectedCircular[0].Name = value;
                // Raised here because this setter writes the model directly instead of going
                // through a helper.
                RaisePropertyChanged(() => Name);
            }
        }


        /// <summary>
        /// Diameter as an expression string, or empty text when nothing is selected.
        /// </summary>
        public string DiameterString
        {
            get
            {
                if (_selectedCircular == null || _selectedCircular.Count == 0)
                {
                    return string.Empty;
                }

                if (_diameterParameter == null)
                {
                    _diameterParameter = new LengthParameterMultiProperty();
                }

                // Re-initialized on every read, not only on creation, so the helper always
                // reflects the current selection: the first cutout's diameter plus the list of all
                // diameters.
                _diameterParameter.Initialize(this,
                    _selectedCircular[0].Diameter,
                    _selectedCircular.Select(s => s.Diameter).ToList());
               return _diameterParameter.GetExpression();
            }
            // Ignored until the getter has created the helper. After that, the text goes to the
            // helper as it was set up by the last read.
            set
            {
                if (_diameterParameter == null)
                {
                    return;
                }
                _diameterParameter.SetExpression(value);
            }
        }

        /// <summary>
        /// Same read-and-write pattern as DiameterString, applied to the distance value of the
        /// first boundary.
        /// </summary>
        public string CircularBoundaryOneDistValueString
        {
            get
            {
                if (_selectedCircular == null || _selectedCircular.Count == 0)
                {
                    return string.Empty;
                }

                if (_circularBoundaryOneDistValueParameter == null)
                {
                    _circularBoundaryOneDistValueParameter = new LengthParameterMultiProperty();
                }

                _circularBoundaryOneDistValueParameter.Initialize(this,
                    _selectedCircular[0].BoundaryOneDistValue,
                    _selectedCircular.Select(s => s.BoundaryOneDistValue).ToList());
                return _circularBoundaryOneDistValueParameter.GetExpression();
            }
            set
            {
                if (_circularBoundaryOneDistValueParameter == null)
                {
                    return;
                }
                _circularBoundaryOneDistValueParameter.SetExpression(value);
            }
        }


        /// <summary>
        /// Same pattern for the distance value of the second boundary.
        /// </summary>
        public string CircularBoundaryTwoDistValueString
        {
            get
            {
                if (_selectedCircular == null || _selectedCircular.Count == 0)
                {
                    return string.Empty;
                }

                if (_circularBoundaryTwoDistValueParameter == null)
                {
                    _circularBoundaryTwoDistValueParameter = new LengthParameterMultiProperty();
                }

                _circularBoundaryTwoDistValueParameter.Initialize(this,
                    _selectedCircular[0].BoundaryTwoDistValue,
                    _selectedCircular.Select(s => s.BoundaryTwoDistValue).ToList());
                return _circularBoundaryTwoDistValueParameter.GetExpression();
            }
            set
            {
                if (_circularBoundaryTwoDistValueParameter == null)
                {
                    return;
                }
                _circularBoundaryTwoDistValueParameter.SetExpression(value);
            }
        }

        /// <summary>
        /// Distance reference of the first boundary. It uses the same lazy helper pattern, but
        /// exchanges enum values instead of expression strings.
        /// </summary>
        public EnumDistRef CircularBoundaryOneDistRef
        {
            get
            {
                if (_selectedCircular == null || _selectedCircular.Count == 0)
                {
                    // An empty selection reports UNDEFINED without creating the helper.
                    return EnumDistRef.UNDEFINED;
                }

                if (_circularBoundaryOneParameter == null)
                {
                    _circularBoundaryOneParameter = new EnumParameterMultiProperty<EnumDistRef>();
                }

                _circularBoundaryOneParameter.Initialize(this,
                    _selectedCircular[0].BoundaryOneDistRef,
                    _selectedCircular.Select(s => s.BoundaryOneDistRef).ToList());
                return _circularBoundaryOneParameter.GetEnum();
            }
            set
            {
                if (_circularBoundaryOneParameter == null)
                {
                    return;
                }
                _circularBoundaryOneParameter.SetEnum(value);
            }
        }

        /// <summary>
        /// Same pattern for the second boundary's reference. The getter must run once before
        /// SetEnum can be reached.
        /// </summary>
        public EnumDistRef CircularBoundaryTwoDistRef
        {
            get
            {
                if (_selectedCircular == null || _selectedCircular.Count == 0)
                {
                    return EnumDistRef.UNDEFINED;
                }

                if (_circularBoundaryTwoParameter == null)
                {
                    _circularBoundaryTwoParameter = new EnumParameterMultiProperty<EnumDistRef>();
                }

                _circularBoundaryTwoParameter.Initialize(this,
                    _selectedCircular[0].BoundaryTwoDistRef,
                    _selectedCircular.Select(s => s.BoundaryTwoDistRef).ToList());
                return _circularBoundaryTwoParameter.GetEnum();
            }
            set
            {
                if (_circularBoundaryTwoParameter == null)
                {
                    return;
                }
                _circularBoundaryTwoParameter.SetEnum(value);
            }
        }


        /// <summary>
        /// Replaces the selection with one cutout and notifies the grid so that every getter is
        /// read again.
        /// </summary>
        public void Refresh(CircularCutOut cutout)
        {
            _selectedCircular.Clear();
            _selectedCircular.Add(cutout);
            RaisePropertyChange();
        }

        /// <summary>
        /// Copies the given cutouts into the selection, so later changes to the caller's list do
        /// not alter it. An empty list leads to empty text and UNDEFINED in every getter.
        /// </summary>
        public void Refresh(List<CircularCutOut> cutouts)
        {
            _selectedCircular.Clear();
            _selectedCircular.AddRange(cutouts);
            RaisePropertyChange();
        }


        /// <summary>
        /// Notifies each bound property in turn. Each value getter re-initializes its helper when
        /// read, so these notifications are what rebind the helpers to a new selection.
        /// </summary>
        public override void RaisePropertyChange()
        {
            // Kept false only while the notifications below run, so anything that checks the flag
            // during this batch sees it off.
            PropagateChange = false;
            RaisePropertyChanged(() => Name);
            RaisePropertyChanged(() => DiameterString);
            RaisePropertyChanged(() => CircularBoundaryOneDistRef);
            RaisePropertyChanged(() => CircularBoundaryOneDistValueString);
            RaisePropertyChanged(() => CircularBoundaryTwoDistRef);
            RaisePropertyChanged(() => CircularBoundaryTwoDistValueString);
            PropagateChange = true;
        }
        
        /// <summary>
        /// A public field that starts false and stays false until the first notification batch
        /// finishes. After that it is true except while a batch is running.
        /// </summary>
        public bool PropagateChange;
    }
}
