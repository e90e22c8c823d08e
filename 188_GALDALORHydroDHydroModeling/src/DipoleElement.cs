/*
 * Models a dipole element tied to a named element set inside a panel or compartment model. Its
 * real and imaginary parts come from the referenced porous-effect property while that reference
 * has a value, and from its own stored values otherwise. Writing either part directly clears the
 * reference, and changing the reference raises change notifications for both parts. Choosing a set
 * recalculates Thickness as the average first plate thickness across that set's elements.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Environment;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using QuantityTypes;
using GreaterThanOrEqualToAttribute = GALDALOR.Sesam.Commons.ConceptCore.GreaterThanOrEqualToAttribute;

namespace GALDALOR.HydroD.HydroModeling;

public class DipoleElement : WorkspaceObject, ILocalizable
{
    public enum LocalizationKeys { SetIsInvalid }

    /// <summary>
    /// Backing values for RealPart and ImaginaryPart, read only while PorousEffectProperty has no
    /// value.
    /// </summary>
    private double uh;
    private double ui;
    private SetInfo? set;
    private bool visible;
    private Length thickness;
    private Reference<PorousEffectProperty> porousEffectProperty;

    [DataMember]
    [Scriptable]
    public double RealPart
    {
        get
        {
            if (PorousEffectProperty.HasValue)
                return PorousEffectProperty.Value!.RealPartA;
            return uh;
        }
        set
        {
            // Along with storing the value, the dependency callback clears the porous reference,
            // so the getter falls back to uh. For example, writing 0.5 while a property supplies
            // 0.2 makes RealPart read 0.5.
            SetValueWithDependencies(ref uh, value, nameof(RealPart), PropertyChangedFlags.AffectsResults,
                (_, _) =>
                {
                    PorousEffectProperty = null;
                });
        }
    }

    [DataMember]
    [Scriptable]
    [GreaterThanOrEqualTo(0)]
    [ValidNumber]
    public double ImaginaryPart
    {
        get
        {
            if (PorousEffectProperty.HasValue)
                return PorousEffectProperty.Value!.ImaginaryPartB;
            return ui;
        }
        set
        {
            SetValueWithDependencies(ref ui, value, nameof(ImaginaryPart), PropertyChangedFlags.AffectsResults,
                (_, _) =>
                {
                    PorousEffectProperty = null;
                });
        }
    }
    /// <summary>
    /// Both parts are re-announced because their values may now come from a referenced property
    /// that has changed.
    /// </summary>
    protected override void Update(CancellationToken cancellationToken)
    {

        RaisePropertyChanged(nameof(RealPart));
        RaisePropertyChanged(nameof(ImaginaryPart));
    }
    [Browsable(false)]
    public IEnumerable<Reference<PorousEffectProperty>> PorousEffectProperties
    {
        get
        {
            // Without a workspace the list is empty; otherwise it holds references to the
            // workspace's porous effect properties.
            if (GetWorkspace() == null)
                return [];
            return GetWorkspace().CreateReferenceList<PorousEffectProperty>(true);
        }
    }

    [Browsable(false)]
    [XmlIgnore]
    public IEnumerable<SetInfo> SetList
    {
        get
        {
            // Only PanelModel and CompartmentModel parents supply sets; any other parent gives an
            // empty list.
            var parent = this.GetParent();
            if (parent is PanelModel panelModel)
            {
                return panelModel.GetSetInfoList().ToList();
            }
            if (parent is CompartmentModel compartmentModel)
            {
                return compartmentModel.GetSetInfoList().ToList();
            }
            return new List<SetInfo>();
        }
    }
    ValidationResult? ValidateSet(string propertyName, object? value)
    {
        // A missing set, or a set whose name is null, fails validation with the localized
        // SetIsInvalid message.
        if (Set?.Name == null)
        {
            return this.CreateLocalizedValidationResult(LocalizationKeys.SetIsInvalid);
        }
        return ValidationResult.Success;
    }

    [XmlIgnore]
    [Browsable(false)]
    public List<int> ElementNumbers
    {
        get
        {
            var result = new List<int>();
            var parent = this.GetParent();
            if (parent is PanelModel panel)
            {
                // Flattens the members of every element set group in each available set whose name
                // matches. Matching is by name only, while the thickness lookup also compares the
                // set number. A null Set matches sets whose name is null.
                result = (from s in panel.GetAvailableSetsInElementModel()
                          where s.Name == Set?.Name
                          from sg in s.ElementSetGroups
                          from member in sg.Members
                          select member).ToList();
            }
            if (parent is CompartmentModel compartment)
            {
                result = (from s in compartment.GetAvailableSetsInElementModel()
                          where s.Name == Set?.Name
                          from sg in s.ElementSetGroups
                          from member in sg.Members
                          select member).ToList();
            }
            return result;
        }
    }
    protected override IEnumerable<object> GetDependencies()
    {
        // The element model and the model that owns it are both yielded for whichever of the panel
        // or compartment ancestors exists, followed by the porous property value.
        var pm = this.GetAncestor<PanelModel>();
        if (pm is not null)
        {
            yield return pm.GetElementModel();
            yield return pm;
        }
        var cm = this.GetAncestor<CompartmentModel>();
        if (cm is not null)
        {
            yield return cm.GetElementModel();
            yield return cm;
        }

        yield return PorousEffectProperty.Value!;
    }

    /// <summary>
    /// Compares the imaginary part, the real part and the thickness value, each within an absolute
    /// tolerance of 1e-8. Set, visibility and the porous reference are not compared. For example,
    /// real parts of 1.0 and 1.000000005 count as equal.
    /// </summary>
    public bool HasSameProperties(DipoleElement other)
    {
        if (Math.Abs(ImaginaryPart - other.ImaginaryPart) > 1e-8)
        {
            return false;
        }

        if (Math.Abs(RealPart - other.RealPart) > 1e-8)
        {
            return false;
        }

        if (Math.Abs(Thickness.Value - other.Thickness.Value) > 1e-8)
        {
            return false;
        }

        return true;
    }

    private void OnSetChanged(SetInfo? oldValue, SetInfo? newValue)
    {
        // The recalculated thickness is assigned while undo is suspended, as a side effect of the
        // set change.
        using (SuspendUndo())
        {
            Thickness = CalculateAverageThickness(newValue);
        }
    }

    private Length CalculateAverageThickness(SetInfo? setInfo)
    {
        // Zero metres is the result for a null set, a set with no match, and a non-panel parent (a
        // compartment parent leaves sets empty). It is also the result when no plate in the set
        // has a thickness.
        Length averageThickness = 0 * Length.Metre;

        if (setInfo == null)
            return averageThickness;

        var parent = this.GetParent();
        ElementModel? elementModel = null;
        var sets = new List<Set>();
        
        if (parent is PanelModel panel)
        {
            sets = panel.GetAvailableSetsInElementModel().ToList();
            elementModel = panel.GetElementModel() as ElementModel;
        }

        // The set must match on both name and number. SingleOrDefault throws if more than one set
        // matches.
        var matchingSet = sets.SingleOrDefault(s => s.Name == setInfo.Name && s.SetNumber == setInfo.Number);

        if (matchingSet != null && elementModel != null)
        {
            var thicknesses = new List<Thickness>();
            
            foreach (var setGroup in matchingSet.ElementSetGroups)
            {
                var elementNumbers = setGroup.Members;
                // Each element number is looked up in the first super element; elements that are
                // not plates become null and are filtered out later.
                var superElement = elementModel.GetModel().SuperElements.First();
                
                var plates = elementNumbers
                    .Select(number => superElement.Value.GetElement(number) as Plate);
                
                // Only the first thickness of each plate is counted.
                thicknesses.AddRange(plates.Select(e => e?.Thicknesses?.FirstOrDefault()));
            }

            var nonNullThicknesses = thicknesses.Where(t => t != null).ToList();
            
            if (nonNullThicknesses.Count > 0)
            {
                // Thickness values are averaged and taken as metres. For example, plates of 0.01
                // and 0.03 give 0.02 m.
                averageThickness = nonNullThicknesses.Average(t => t.Value) * Length.Metre;
            }
            else
            {
                averageThickness = 0 * Length.Metre;
            }
        }

        return averageThickness;
    }


    public ILocalizationService? LocalizationService { get; }


    /// <summary>
    /// Set
    /// </summary>
    [DataMember]
    [ItemsSourceProperty("SetList")]
    [Scriptable]
    [ValidationMethod(nameof(ValidateSet))]
    public SetInfo? Set
    {
        get => set;
        set
        {
            var oldValue = set;
            // OnSetChanged runs only when SetValue reports a change, so assigning the same set
            // again leaves Thickness as it is.
            if (SetValue(ref set, value, PropertyChangedFlags.None | PropertyChangedFlags.AffectsResults))
            {
                OnSetChanged(oldValue, value);
            }
        }
    }

    /// <summary>
    /// Visible
    /// </summary>
    [DataMember]
    [Scriptable]
    public bool Visible
    {
        get => visible;
        set => SetValue(ref visible, value, PropertyChangedFlags.None);
    }

    /// <summary>
    /// Thickness
    /// </summary>
    [DataMember]
    [GreaterThanOrEqualTo(0)]
    [ValidNumber]
    [Scriptable]
    public Length Thickness
    {
        get => thickness;
        set => SetValue(ref thickness, value, PropertyChangedFlags.AffectsResults);
    }

    /// <summary>
    /// Porous effect properties
    /// </summary>
    [DataMember]
    [Scriptable]
    [ItemsSourceProperty("PorousEffectProperties")]
    public Reference<PorousEffectProperty> PorousEffectProperty
    {
        get
        {
            // The stored reference is resolved before it is returned, so reading this property can
            // update the backing field.
            ResolveReference(ref porousEffectProperty);
            return porousEffectProperty;
        }
        set
        {
            // On a real change both parts are re-announced, because their getters read from this
            // reference.
            if (SetReference(ref porousEffectProperty, value, PropertyChangedFlags.AffectsResults))
            {
                RaisePropertyChanged(nameof(RealPart));
                RaisePropertyChanged(nameof(ImaginaryPart));
            }
        }
    }

}
