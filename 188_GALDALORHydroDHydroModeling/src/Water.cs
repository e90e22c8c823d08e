using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.Environment;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
  /// <summary>
  /// Composite concept for storing <see cref="CosineSpreadingFunction"/>,
  /// <see cref="Spectrum"/> and <see cref="PhaseSet"/>.
  /// </summary>
  [RequiredParent(typeof(EnvironmentFolder))]
  [ConceptMultiplicity(0, int.MaxValue)]
  [Feature("Wadam")]
  public class Water : CompositeConcept, IPhaseSetProvider, ICosineSpreadingFunctionProvider, ISpectrumProvider, IFrequencySetProvider
  {
    /// <summary>
    /// Constructs an empty <see cref="Water"/>.
    /// </summary>
    public Water()
      { }

    /// <summary>
    /// Constructs a <see cref="Water"/>.
    /// </summary>
    /// <param name="name">Name of the <see cref="Water"/>.</param>
    public Water(CompositeConcept parent, string name)
      : base(parent, name)
      { }

    /// <summary>
    /// Returns a list of all <see cref="PhaseSet"/>s.
    /// </summary>
    public IEnumerable<PhaseSet> GetPhaseSets()
    {
      // Each of these lookups returns matching descendants at any depth below this water concept.
      return this.GetDescendants<PhaseSet>();
    }

    /// <summary>
    /// Returns a list of all <see cref="CosineSpreadingFunction"/>s.
    /// </summary>
    public IEnumerable<CosineSpreadingFunction> GetCosineSpreadingFunctions()
    {
      return this.GetDescendants<CosineSpreadingFunction>();
    }

    /// <summary>
    /// Returns a list of all <see cref="Spectrum"/>s.
    /// </summary>
    public IEnumerable<Spectrum> GetSpectrums()
    {
      return this.GetDescendants<Spectrum>();
    }
    /// <summary>
    /// Returns a list of all <see cref="FrequencySet"/>s.
    /// </summary>
    public IEnumerable<FrequencySet> GetFrequencySets()
    {
      return this.GetDescendants<FrequencySet>();
    }
  }
}
