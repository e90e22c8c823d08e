/*
 * Shows one or more manhole cutouts in a property grid as one set of editable values: name,
 * radius, width, height, and two boundary distances with their references. Refresh swaps the
 * selection and raises a notification for each bound property. Each value getter then
 * re-initializes its helper from the first manhole and the full list of that value across the
 * selection. Setters pass edits to those helpers, which exist only after a first read, so a write
 * that arrives before the grid has read the property is dropped. Name is the only property written
 * straight to the model.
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
    public class ManholeCutoutPropertyView : ObservableGrid
    {
        public PropertyGrid ManholeGrid { get; set; }

        /// <summary>
        /// The manholes currently shown. The field is readonly and never null, and only the Refresh
        /// overloads change its contents. Index 0 supplies the reference value passed to every
        /// helper.
        /// </summary>
        private readonly List<ManholeCutOut> _selectedManhole = new List<ManholeCutOut>();

        /// <summary>
        /// Length helpers for radius, width, height and the two boundary distances. Each stays null
        /// until its getter first runs with a non-empty selection, and is reused after that.
        /// </summary>
        LengthParameterMultiProperty _manholeRadiusParameter;
        LengthParameterMultiProperty _manholeWidthParameter;
        LengthParameterMultiProperty _manholeHeightParameter;
        LengthParameterMultiProperty _manholeBoundaryOneDistValueParameter;
        LengthParameterMultiProperty _manholeBoundaryTwoDistValueParameter;

        /// <summary>
        /// Helpers for the two boundary distance references, created lazily in the same way as the
        /// length helpers.
        /// </summary>
        EnumParameterMultiProperty<EnumDistRef> _manholeBoundaryOneParameter;
        EnumParameterMultiProperty<EnumDistRef> _manholeBoundaryTwoParameter;


        /// <summary>
        /// Shows the single manhole's name, or all names joined when several manholes are selected.
        /// Only a single selection can be renamed.
        /// </summary>
        public string Name
        {
            get
            {
                if (_selectedManhole == null)
                {
                    return string.Empty;
                }

                if (_selectedManhole.Count == 0)
                {
                    return string.Empty;
                }

                if (_selectedManhole.Count > 1)
                {
                    // Each name gets a trailing space, so manholes M1 and M2 are shown as "M1 M2
                    // ".
                    var name = new StringBuilder();
                    foreach (var manhole in _selectedManhole)
                    {
                        name.Append(manhole.Name + " ");
                    }
                    return name.ToString();
                }

                if (_selectedManhole.Count != 1)
                {
                    return string.Empty;
                }

                return _selectedManhole[0].Name;
            }
            // Writes only when exactly one manhole is selected. An empty or multiple selection
            // returns before the model is touched.
            set
            {
                if (_selectedManhole == null)
                {
                    return;
                }

                if (_selectedManhole.Count == 0)
                {
                    return;
                }

                if (_selectedManhole.Count > 1)
                {
                    return;  //   Not allow to have Name change...
                }

                if (_selectedManhole[0].Name == null && _selectedManhole[0].Name == value)
                {
                    return;
                }

                _selectedManhole[0].Name = value;
                // This setter bypasses the helpers and writes the model itself, so it raises its
                // own notification.
                RaisePropertyChanged(() => Name);
            }
        }


        /// <summary>
        /// Radius as an expression string, or empty text with no selection.
        /// </summary>
        public string ManholeRadiusString
        {
            get
            {
                if (_selectedManhole == null || _selectedManhole.Count == 0)
                {
                    return string.Empty;
                }

                if (_manholeRadiusParameter == null)
                {
                    _manholeRadiusParameter = new LengthParameterMultiProperty();
                }

                // Re-initialized on each read, so after a Refresh the helper takes the new first
                // manhole's radius and the list of all selected radii.
                _manholeRadiusParameter.Initialize(this,
                    _selectedManhole[0].Radius,
                    _selectedManhole.Select(s => s.Radius).ToList());
               return _manholeRadiusParameter.GetExpression();
            }
            // A write before the first read finds no helper and is lost. Later writes go to the
            // helper as it was set up by the most recent read.
            set
            {
                if (_manholeRadiusParameter == null)
                {
                    return;
                }
                _manholeRadiusParameter.SetExpression(value);
            }
        }

        /// <summary>
        /// Width, following the same lazy helper and re-initialize-on-read pattern as the radius.
        /// </summary>
        public string ManholeWidthString
        {
            get
            {
                if (_selectedManhole == null || _selectedManhole.Count == 0)
                {
                    return string.Empty;
                }

                if (_manholeWidthParameter == null)
                {
                    _manholeWidthParameter = new LengthParameterMultiProperty();
                }

                _manholeWidthParameter.Initialize(this,
                    _selectedManhole[0].Width,
                    _selectedManhole.Select(s => s.Width).ToList());
                return _manholeWidthParameter.GetExpression();
            }
            set
            {
                if (_manholeWidthParameter == null)
                {
                    return;
                }
                _manholeWidthParameter.SetExpression(value);
            }
        }

        /// <summary>
        /// Height, same pattern. It is initialized from the first manhole's height and the heights
        /// of all selected manholes.
        /// </summary>
        public string ManholeHeightString
        {
            get
            {
                if (_selectedManhole == null || _selectedManhole.Count == 0)
                {
                    return string.Empty;
                }

                if (_manholeHeightParameter == null)
                {
                    _manholeHeightParameter = new LengthParameterMultiProperty();
                }

                _manholeHeightParameter.Initialize(this,
                    _selectedManhole[0].Height,
                    _selectedManhole.Select(s => s.Height).ToList());
                return _manholeHeightParameter.GetExpression();
            }
            set
            {
                if (_manholeHeightParameter == null)
                {
                    return;
                }
                _manholeHeightParameter.SetExpression(value);
            }
        }

        /// <summary>
        /// Distance value of the first boundary. It uses the same pattern and pairs with
        /// ManholeBoundaryOneDistRef.
        /// </summary>
        public string ManholeBoundaryOneDistValueString
        {
            get
            {
                if (_selectedManhole == null || _selectedManhole.Count == 0)
                {
                    return string.Empty;
                }

                if (_manholeBoundaryOneDistValueParameter == null)
                {
                    _manholeBoundaryOneDistValueParameter = new LengthParameterMultiProperty();
                }

                _manholeBoundaryOneDistValueParameter.Initialize(this,
                    _selectedManhole[0].BoundaryOneDistValue,
                    _selectedManhole.Select(s => s.BoundaryOneDistValue).ToList());
                return _manholeBoundaryOneDistValueParameter.GetExpression();
            }
            set
            {
                if (_manholeBoundaryOneDistValueParameter == null)
                {
                    return;
                }
                _manholeBoundaryOneDistValueParameter.SetExpression(value);
            }
        }


        /// <summary>
        /// Distance value of the second boundary. It uses the same pattern and pairs with
        /// ManholeBoundaryTwoDistRef.
        /// </summary>
        public string ManholeBoundaryTwoDistValueString
        {
            get
            {
                if (_selectedManhole == null || _selectedManhole.Count == 0)
                {
                    return string.Empty;
                }

                if (_manholeBoundaryTwoDistValueParameter == null)
                {
                    _manholeBoundaryTwoDistValueParameter = new LengthParameterMultiProperty();
                }

                _manholeBoundaryTwoDistValueParameter.Initialize(this,
                    _selectedManhole[0].BoundaryTwoDistValue,
                    _selectedManhole.Select(s => s.BoundaryTwoDistValue).ToList());
                return _manholeBoundaryTwoDistValueParameter.GetExpression();
            }
            set
            {
                if (_manholeBoundaryTwoDistValueParameter == null)
                {
                    return;
                }
                _manholeBoundaryTwoDistValueParameter.SetExpression(value);
            }
        }

        /// <summary>
        /// Reference of the first boundary, exchanged as an enum value through GetEnum and SetEnum
        /// instead of as an expression string.
        /// </summary>
        public EnumDistRef ManholeBoundaryOneDistRef
        {
            get
            {
                if (_selectedManhole == null || _selectedManhole.Count == 0)
                {
                    // An empty selection reports UNDEFINED without creating the helper.
                    return EnumDistRef.UNDEFINED;
                }

                if (_manholeBoundaryOneParameter == null)
                {
                    _manholeBoundaryOneParameter = new EnumParameterMultiProperty<EnumDistRef>();
                }

                _manholeBoundaryOneParameter.Initialize(this,
                    _selectedManhole[0].BoundaryOneDistRef,
                    _selectedManhole.Select(s => s.BoundaryOneDistRef).ToList());
                return _manholeBoundaryOneParameter.GetEnum();
            }
            set
            {
                if (_manholeBoundaryOneParameter == null)
                {
                    return;
                }
                _manholeBoundaryOneParameter.SetEnum(value);
            }
        }

        /// <summary>
        /// Reference of the second boundary, same pattern. Its setter also depends on a prior read
        /// to have created the helper.
        /// </summary>
        public EnumDistRef ManholeBoundaryTwoDistRef
        {
            get
            {
                if (_selectedManhole == null || _selectedManhole.Count == 0)
                {
                    return EnumDistRef.UNDEFINED;
                }

                if (_manholeBoundaryTwoParameter == null)
                {
                    _manholeBoundaryTwoParameter = new EnumParameterMultiProperty<EnumDistRef>();
                }

                _manholeBoundaryTwoParameter.Initialize(this,
                    _selectedManhole[0].BoundaryTwoDistRef,
                    _selectedManhole.Select(s => s.BoundaryTwoDistRef).ToList());
                return _manholeBoundaryTwoParameter.GetEnum();
            }
            set
            {
                if (_manholeBoundaryTwoParameter == null)
                {
                    return;
                }
                _manholeBoundaryTwoParameter.SetEnum(value);
            }
        }


        /// <summary>
        /// Replaces the selection with one manhole and notifies every bound property.
        /// </summary>
        public void Refresh(ManholeCutOut cutout)
        {
            _selectedManhole.Clear();
            _selectedManhole.Add(cutout);
            RaisePropertyChange();
        }

        /// <summary>
        /// Copies the list's elements into the selection, so the caller's list can change later
        /// without affecting the grid.
        /// </summary>
        public void Refresh(List<ManholeCutOut> cutouts)
        {
            _selectedManhole.Clear();
            _selectedManhole.AddRange(cutouts);
            RaisePropertyChange();
        }


        /// <summary>
        /// Notifies the name first and then each value property. Reading the values again is what
        /// re-initializes every helper for the new selection.
        /// </summary>
        public override void RaisePropertyChange()
        {
            // Held false only for the length of this notification batch, then set back to true.
            PropagateChange = false;
            RaisePropertyChanged(() => Name);
            RaisePropertyChanged(() => ManholeRadiusString);
            RaisePropertyChanged(() => ManholeWidthString);
            RaisePropertyChanged(() => ManholeHeightString);
            RaisePropertyChanged(() => ManholeBoundaryOneDistRef);
            RaisePropertyChanged(() => ManholeBoundaryOneDistValueString);
            RaisePropertyChanged(() => ManholeBoundaryTwoDistRef);
            RaisePropertyChanged(() => ManholeBoundaryTwoDistValueString);
            PropagateChange = true;
        }

        /// <summary>
        /// A public field that is false by default until the first notification batch completes.
        /// After that it is true except during a batch.
        /// </summary>
        public bool PropagateChange;

    }
}
