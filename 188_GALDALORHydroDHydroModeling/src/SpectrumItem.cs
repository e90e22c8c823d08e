/*
 * Pairs a start heading with a referenced spectrum. SeaState.GetDirectionalSpectrum selects the
 * item whose start heading is the last one at or just below a requested heading. The item
 * re-validates itself when updated and reports its resolved spectrum as its dependency.
 */
using QuantityTypes;
using System.Collections.Generic;
using System.ComponentModel;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Commons.ModelCore;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Threading;

namespace GALDALOR.HydroD.HydroModeling
{
    public class SpectrumItem : WorkspaceObject, IUpdatable
    {
        private Angle startHeading;
        private Reference<Spectrum> spectrum;

        /// <summary>
        /// Choices for the Spectrum property, built anew from the workspace's spectra on each read.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<Reference<Spectrum>> Spectrums => GetWorkspace().CreateReferenceList<Spectrum>();

        protected override IEnumerable<object> GetDependencies()
        {
            yield return Spectrum.Value;
        }

        void IUpdatable.Invalidate()
        {
            // Nothing to do here.
        }

        /// <summary>
        /// Updating only re-runs validation; Invalidate has no cached state to clear.
        /// </summary>
        void IUpdatable.Update(IEnumerable<IChangeable> sources, CancellationToken cancellationToken)
        {
            Validate();
        }

        [DataMember]
        [ValidNumber]
        [Scriptable]
        public Angle StartHeading
        {
            get
            {
                return startHeading;
            }
            set
            {
                SetValue(ref startHeading, value, PropertyChangedFlags.AffectsResults, nameof(this.StartHeading));
            }
        }

        [DataMember]
        [RequiredReference]
        [ItemsSourceProperty(nameof(Spectrums))]
        [Scriptable]
        public Reference<Spectrum> Spectrum
        {
            get
            {
                this.ResolveReference(ref spectrum);
                return spectrum;
            }
            set
            {
                SetReference(ref spectrum, value, PropertyChangedFlags.AffectsResults, nameof(this.Spectrum));
            }
        }
    }
}
