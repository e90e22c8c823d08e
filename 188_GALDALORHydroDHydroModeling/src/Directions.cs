using System.Collections.Generic;
using GALDALOR.HydroD.Environment;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
  /// <summary>
  /// Composite concept for storing <see cref="MainDirection"/> and
  /// <see cref="DirectionSet"/>.
  /// </summary>
  [ValidConceptChildTypes(typeof(DirectionSet), typeof(MainDirection))]
  [RequiredParent(typeof(EnvironmentFolder))]
  [ConceptMultiplicity(0, int.MaxValue)]
  [Feature("Wadam")]
  public class Directions : CompositeConcept, IDirectionSetProvider
  {
    /// <summary>
    /// Constructs an empty <see cref="Directions"/>.
    /// </summary>
    public Directions()
      { }

    /// <summary>
    /// Constructs a <see cref="Directions"/>.
    /// </summary>
    /// <param name="name">Name of the <see cref="Directions"/>.</param>
    public Directions(CompositeConcept parent, string name)
      : base(parent, name)
      { }

    /// <summary>
    /// Returns a list of all <see cref="DirectionSet"/>s.
    /// </summary>
    public IEnumerable<DirectionSet> GetDirectionSets()
    {
      // Collects every direction set below this folder, at any depth.
      return this.GetDescendants<DirectionSet>();
    }
  }
}
