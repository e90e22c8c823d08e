/*
 * Holds the patch type chosen for one patch of an ancestor SectionModel and keeps that patch's
 * PatchType in step with it. Index and PatchName are looked up through PatchReference on every
 * read, falling back to 0 and an empty string. Changing PatchType writes the value to the
 * referenced patch. Assigning a new reference pushes the stored type onto the newly referenced
 * patch, so the stored type overrides the patch's own.
 */
using GALDALOR.Commons.ModelCore;
using System;
using System.Linq;

namespace GALDALOR.HydroD.HydroModeling;

public class PatchTypeInfo : GALDALOR.Sesam.Commons.ConceptCore.WorkspaceObject
    {


        public int Index
        {
            get
            {
                var section = this.GetAncestor<SectionModel>();
                return section?.Patches.SingleOrDefault(pth => this.PatchReference.Equals(new GALDALOR.Commons.ModelCore.Reference<SectionModelPatch>(pth)))?.Index ?? 0;
            }
        }

        public string PatchName
        {
            get
            {
                var section = this.GetAncestor<SectionModel>();
                return section?.Patches.SingleOrDefault(pth => this.PatchReference.Equals(new GALDALOR.Commons.ModelCore.Reference<SectionModelPatch>(pth)))?.Name ?? string.Empty;
            }
        }

        private PatchType patchType;
        public PatchType PatchType
        {
            get { return patchType; }
            set
            {
                if (SetValue(ref patchType, value))
                {
                    // Nothing is written to a patch while the reference is empty, but the local
                    // value still changes.
                    if(PatchReference.Value != null)
                    {
                        var section = this.GetAncestor<SectionModel>();
                        var patch = section?.Patches.SingleOrDefault(p => this.PatchReference.Value == p);
                        if(patch != null)
                            patch.PatchType = value;
                    }
                }
            }
        }

        private GALDALOR.Commons.ModelCore.Reference<SectionModelPatch> patchReference;

        /// <summary>
        ///  The corresponding Patch
        /// </summary>
        public GALDALOR.Commons.ModelCore.Reference<SectionModelPatch> PatchReference
        {
            get
            {
                ResolveReference(ref patchReference);
                return patchReference;
            }
            set
            {
                if (SetReference(ref patchReference, value, nameof(PatchReference), PropertyChangedFlags.None))
                {
                    // A cleared reference returns early, so the stored type is not pushed
                    // anywhere.
                    if(patchReference.Value == null)
                        return;
                
                    var section = this.GetAncestor<SectionModel>();
                    var patch = section?.Patches.SingleOrDefault(p => this.patchReference.Value == p);
                    // Compares first, so a patch that already has the same type is not reassigned.
                    if(patch != null && patch.PatchType != patchType)
                        patch.PatchType = patchType;
                }
            }
        }




        public PatchTypeInfo()
        {
            // The parameterless constructor defaults to Submerged, and both constructors set the
            // field directly without calling SetValue.
            patchType = PatchType.Submerged;
        }

        public PatchTypeInfo(PatchType patchType)
        {
            this.patchType = patchType;
        }
    }
