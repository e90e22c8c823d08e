using System.Collections.Generic;
using System.Runtime.Serialization;
using QuantityTypes;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Environment;
using GALDALOR.Sesam.Commons.ConceptCore;
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.HydroD.HydroModeling
{
  /// <summary>
  /// A condition for the environment. Also called <b>sea state</b>.
  /// </summary>
  /// <remarks>
  /// <span class="wd">Wadam specific:</span><br/>
  /// A <see cref="FrequencyDomainCondition"/> defines <see cref="WaveAmplitude"/>
  /// for which a set of response values are to be computed for a wave
  /// propagation direction and wave frequencies defined 
  /// by a <see cref="DirectionSet"/> and a <see cref="FrequencySet"/> respectively.
  /// <para>
  /// They are stored under <see cref="Location"/>s.
  /// </para>
  /// </remarks>
  [RequiredParent(typeof(Location))]
  [Feature("Wadam")]
  public class FrequencyDomainCondition : Concept, IEnvironmentCondition
  {
    private Reference<DirectionSet> directionSet;
    private Reference<FrequencySet> frequencySet;
    private bool defineWaveAmplitude;
    private Length waveAmplitude;

    /// <summary>
    /// Constructs an empty <see cref="FrequencyDomainCondition"/>.
    /// </summary>
    public FrequencyDomainCondition()
      { }

    /// <summary>
    /// Constructs a <see cref="FrequencyDomainCondition"/>.
    /// </summary>
    /// <param name="name">Name of the <see cref="FrequencyDomainCondition"/>.</param>
    public FrequencyDomainCondition(CompositeConcept parent, string name) : base(parent, name)
    {
      // Only this constructor sets the 0.1 m default amplitude. The parameterless one leaves the
      // amplitude at its type default.
      waveAmplitude = 0.1 * Length.Metre;
    }

    /// <summary>
    /// When a referenced set changes state, the reference is rebuilt from its id so that it points
    /// at the current object.
    /// </summary>
    public override void OnReferenceStateChanged(WorkspaceObject source)
    {
      base.OnReferenceStateChanged(source);

      if (source is DirectionSet)
        DirectionSet = Reference<DirectionSet>.Parse((source as DirectionSet).Id);

      if (source is FrequencySet)
        FrequencySet = Reference<FrequencySet>.Parse((source as FrequencySet).Id);
    }

    /// <summary>
    /// The amplitude is checked only while it is enabled. It must then be present and strictly
    /// positive, so 0 m is rejected.
    /// </summary>
    private ValidationResult ValidateWaveAmplitude(string propertyName, Length? value)
    {
      if (DefineWaveAmplitude)
      {
        if (!value.HasValue)
        {
          return this.CreateLocalizedValidationResult(
            LocalizationKeys.ValueNotSpecified);
        }
        if (value.Value.Value <= 0)
        {
          return this.CreateLocalizedValidationResult(
            LocalizationKeys.ValueInvalid);
        }
      }
      return ValidationResult.Success;
    }

    /// <summary>
    /// Both referenced sets are reported as dependencies, in this order.
    /// </summary>
    protected override IEnumerable<object> GetDependencies()
    {
      yield return DirectionSet.Value;
      yield return FrequencySet.Value;
    }

    /// <summary>
    /// Reference to the <see cref="DirectionSet"/> that this <see cref="FrequencyDomainCondition"/>
    /// can use for environment definition in computation models.
    /// The referenced <see cref="DirectionSet"/> might not be valid.
    /// </summary>
    [DataMember]
    [RequiredReference]
    [Scriptable(true)]
    public Reference<DirectionSet> DirectionSet
    {
      get
      {
        ResolveReference(ref directionSet);
        return directionSet;
      }
      set
      {
        SetReference(ref directionSet, value, PropertyChangedFlags.Refresh);
      }
    }

    /// <summary>
    /// Reference to the <see cref="FrequencySet"/> that this <see cref="FrequencyDomainCondition"/>
    /// can use for environment definition in computation models.
    /// The referenced <see cref="FrequencySet"/> might not be valid.
    /// </summary>
    [DataMember]
    [RequiredReference]
    [Scriptable(true)]
    public Reference<FrequencySet> FrequencySet
    {
      get
      {
        ResolveReference(ref frequencySet);
        return frequencySet;
      }
      set
      {
        SetReference(ref frequencySet, value, PropertyChangedFlags.Refresh);
      }
    }

    /// <summary>
    /// Activates the Wave Amplitude
    /// </summary>
    [DataMember]
    [Scriptable(true)]
    public bool DefineWaveAmplitude
    {
      get
      {
        return defineWaveAmplitude;
      }
      set
      {
        // The amplitude's enabled state depends on this flag, so a change notification is raised
        // for it as well, but only when the flag actually changes.
        if (SetValue(ref defineWaveAmplitude, value))
          RaisePropertyChanged("WaveAmplitude");
      }
    }

    /// <summary>
    /// Amplitude of the wave for which computations are
    /// to be made.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The outputted responses from <b>wave loads</b>
    /// and other load assessment procedures are
    /// already scaled for the given <see cref="WaveAmplitude"/>.
    /// </para>
    /// <para>
    /// For some post-processing procedures the <see cref="WaveAmplitude"/>
    /// can be redefined, thus no need to rerun the loads.
    /// </para>
    /// <para>Default value: 0.1 m</para>
    /// </remarks>
    [DataMember]
    [EnableBy("DefineWaveAmplitude")]
    [Scriptable(true)]
    [ValidationMethod("ValidateWaveAmplitude")]
    [ValidNumber]
    public Length WaveAmplitude
    {
      get
      {
        return waveAmplitude;
      }
      set
      {
        SetValue(ref waveAmplitude, value);
      }
    }

    private enum LocalizationKeys
    {
      /// <summary>
      /// Wave amplitude is not specified.
      /// </summary>
      ValueNotSpecified,

      /// <summary>
      /// Wave amplitude is out of range.
      /// </summary>
      ValueInvalid,
    }
  }
}
