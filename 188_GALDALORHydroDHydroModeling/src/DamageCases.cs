/*
 * Keeps the damage cases of a hydro model and registers two actions that create new damage cases
 * from whatever compartments the user has selected. The selection is fetched by publishing a
 * GetSelectedItemsMessage. Each selected item is turned into compartments, as long as it belongs
 * to the same HydroModel: directly from compartment parts, from damages through their case's
 * compartment model, or from compartment contents. The compartments found are then de-duplicated.
 * One damage case then marks all of them damaged, or one damage case is made per compartment. A
 * damage and a compartment are matched only by equal LoadCaseNumber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.HydroD.Core;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.HydroD.HydroModeling
{
    [ValidConceptChildTypes(typeof(DamageCase))]
    [RequiredParent(typeof(HydroModel))]
    [ConceptIndex(3)]
    public class DamageCases : CompositeConcept, IDamageCaseProvider
    {
        public DamageCases()
        {
        }
        public DamageCases(CompositeConcept parent, string name) : base(parent, name)
        {
        }
        public IEnumerable<DamageCase> GetDamageCases()
        {
            return this.GetDescendants<DamageCase>(false);
        }
        /// <summary>
        /// False when there are no damage cases; true as soon as any damage in any case has
        /// IsDamaged set.
        /// </summary>
        public bool IsAnyDamageCaseDamaged => GetDamageCases().Any(dc => dc.Damages.Any(d => d.IsDamaged));
        /// <summary>
        /// Registers both actions once per type; both use
        /// CanDefineDamageCaseFromSelectedCompartments as their availability check, so they are
        /// offered only while the selection yields at least one compartment.
        /// </summary>
        static DamageCases()
        {
            ConceptAction.Register<DamageCases>(LocalizationKeys.DefineOneDamageCaseForEachCompartment, x => x.DefineDamageCaseForEachCompartment(), x => x.CanDefineDamageCaseFromSelectedCompartments(), true,
                LocalizationKeys.DefineDamageCaseFromSelection, false);
            ConceptAction.Register<DamageCases>(LocalizationKeys.DefineOneDamageCaseForAllCompartments, x => x.DefineDamageCaseForAllCompartments(), x => x.CanDefineDamageCaseFromSelectedCompartments(), true,
                LocalizationKeys.DefineDamageCaseFromSelection, false);
        }
        protected override IEnumerable<object> GetDependencies()
        {
            foreach (DamageCase damageCase in GetDamageCases())
                yield return damageCase;
        }

        internal bool CanDefineDamageCaseFromSelectedCompartments()
        {
            // The workspace check comes first, so without a workspace no selection message is
            // published.
            return this.GetWorkspace() != null && TryGetSelectedCompartments(out _);
        }

        internal void DefineDamageCaseForAllCompartments(IEnumerable<Compartment> compartments)
        {
            // Materialised so that Any and the later Select both walk the same array instead of
            // re-running the caller's query.
            compartments = compartments.ToArray();
            if (!compartments.Any())
                return;

            DamageCase dc = (DamageCase)GetWorkspaceService().CreateConcept(typeof(DamageCase), this, null);
            // UpdateDamages runs before Damages is searched, so the matching below sees the
            // damages as that call leaves them.
            dc.UpdateDamages();

            // Example: selected compartments with load case numbers 3 and 5 give one new case
            // where damages 3 and 5 are marked and all others stay unmarked.
            var loadCases = compartments.Select(c => c.LoadCaseNumber);

            foreach (Damage damage in dc.Damages.Where(d => loadCases.Contains(d.LoadCaseNumber)))
            {
                damage.IsDamaged = true;
            }
        }

        /// <summary>
        /// Example: three selected compartments give three new cases, each with only its own
        /// compartment's damage marked; a case whose damage is not found is still created, with
        /// nothing marked.
        /// </summary>
        internal void DefineDamageCaseForEachCompartment(IEnumerable<Compartment> compartments)
        {
            compartments = compartments.ToArray();
            if (!compartments.Any())
                return;

            foreach (Compartment compartment in compartments)
            {
                DamageCase dc = (DamageCase)GetWorkspaceService().CreateConcept(typeof(DamageCase), this, null);
                dc.UpdateDamages();

                Damage damage = dc.Damages.FirstOrDefault(d => d.LoadCaseNumber == compartment.LoadCaseNumber);
                if (damage != null)
                    damage.IsDamaged = true;
            }
        }

        /// <summary>
        /// Returns false when there is no selection, when any single item cannot be converted, or
        /// when no compartment results; on the first two, the out value stays null.
        /// </summary>
        internal bool TryGetSelectedCompartments(out IEnumerable<Compartment> compartments)
        {
            compartments = null;

            var getSelectedItemsMessage = new GetSelectedItemsMessage(this);
            GetEventAggregator().Publish(getSelectedItemsMessage);
            if (getSelectedItemsMessage.SelectedItems == null)
                return false;

            List<Compartment> listCompartments = new List<Compartment>();
            foreach (SelectedItem selectedItem in getSelectedItemsMessage.SelectedItems)
            {
                // One unconvertible item rejects the whole selection, even if other items were
                // valid.
                if (!TryGetCompartmentsFromSelectedItem(selectedItem, out IEnumerable<Compartment> itemCompartments))
                    return false;
                
                // Null means the item was accepted but was of a kind that contributes no
                // compartments.
                if (itemCompartments != null)
                {
                    // Example: two items that both contain compartment A add A only once.
                    foreach (Compartment c in itemCompartments.Where(c => !listCompartments.Contains(c)))
                        listCompartments.Add(c);
                }
            }

            compartments = listCompartments;
            return listCompartments.Count > 0;
        }

        /// <summary>
        /// Parameterless targets of the registered actions; they read the selection again at the
        /// moment the action runs.
        /// </summary>
        private void DefineDamageCaseForAllCompartments()
        {
            if (!TryGetSelectedCompartments(out var compartments))
                return;
            
            DefineDamageCaseForAllCompartments(compartments);
        }

        private void DefineDamageCaseForEachCompartment()
        {
            if (!TryGetSelectedCompartments(out var compartments))
                return;

            DefineDamageCaseForEachCompartment(compartments);
        }
        
        /// <summary>
        /// Accepts only SelectedWorkspaceObjects whose Concept sits under the same HydroModel as
        /// this container; any other concept kind returns true with null compartments, and parts of
        /// mixed types return false.
        /// </summary>
        private bool TryGetCompartmentsFromSelectedItem(SelectedItem selectedItem, out IEnumerable<Compartment> compartments)
        {
            compartments = null;
            if (!(selectedItem is SelectedWorkspaceObjects selectedWorkspaceObjects))
                return false;

            // check selected item is from same model
            HydroModel model = this.GetAncestor<HydroModel>();
            if (selectedWorkspaceObjects.Concept == null)
                return false;

            HydroModel otherModel = selectedWorkspaceObjects.Concept.GetAncestor<HydroModel>();
            if (model == null || otherModel == null || model != otherModel)
                return false;
            
            if (selectedWorkspaceObjects.Concept is CompartmentModel)
            {
                if (!selectedWorkspaceObjects.Parts.All(p => p is Compartment))
                    return false;

                compartments = selectedWorkspaceObjects.Parts.Cast<Compartment>();
            }
            else if (selectedWorkspaceObjects.Concept is DamageCase)
            {
                if (!selectedWorkspaceObjects.Parts.All(p => p is Damage))
                    return false;

                IEnumerable<Damage> damages = selectedWorkspaceObjects.Parts.Cast<Damage>();
                List<Compartment> cs = new List<Compartment>();
                // Each damage is mapped to the compartment with the same load case number in its
                // own case's compartment model; a damage whose case, model or compartment cannot
                // be found is dropped without failing.
                foreach (var damage in damages)
                {
                    DamageCase damageCase = damage.GetDamageCase();
                    if (damageCase != null)
                    {
                        CompartmentModel compartmentModel = damageCase.GetCompartmentModel();
                        if (compartmentModel != null)
                        {
                            Compartment compartment = compartmentModel.GetCompartment(damage.LoadCaseNumber);
                            if (compartment != null)
                                cs.Add(compartment);
                        }
                    }
                }
                compartments = cs;
            }
            else if (selectedWorkspaceObjects.Concept is CompartmentContents)
            {
                if (!selectedWorkspaceObjects.Parts.All(p => p is CompartmentContent))
                    return false;

                IEnumerable<CompartmentContent> compartmentContents = selectedWorkspaceObjects.Parts.Cast<CompartmentContent>();
                // Duplicates that can arise here are removed by the caller.
                compartments = compartmentContents.Select(cc => cc.GetCompartment()).ToList();
            }

            return true;
        }

        private enum LocalizationKeys
        {
            DefineDamageCaseFromSelection,
            DefineOneDamageCaseForEachCompartment,
            DefineOneDamageCaseForAllCompartments,
        }
    }
}
