/*
 * Holds the mesh settings for one patch of an ancestor SectionModel and mirrors each edit onto
 * that patch. Index and PatchName are computed on every read by finding the patch that
 * PatchReference points to among the SectionModel's Patches. They fall back to 0 and an empty
 * string when there is no ancestor or no match. Each settings setter, once SetValue returns true,
 * finds the referenced patch and writes the same value to it. Assigning PatchReference instead
 * hands this whole object to the patch through SetMeshInfoDirect. Both paths need this object to
 * sit under a SectionModel; otherwise edits stay only in the local fields.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using System;
using System.Linq;

namespace GALDALOR.HydroD.HydroModeling;

public class PatchMeshInfo : GALDALOR.Sesam.Commons.ConceptCore.WorkspaceObject
    {
        [System.Xml.Serialization.XmlIgnore]
        public int Index
        {
            get
            {
                var section = this.GetAncestor<SectionModel>();
                // Builds a Reference around each patch and compares it with Equals.
                // SingleOrDefault throws if more than one patch matches, and the ?? fallback
                // covers both a missing ancestor and no match.
                return section?.Patches.SingleOrDefault(pth => this.PatchReference.Equals(new GALDALOR.Commons.ModelCore.Reference<SectionModelPatch>(pth)))?.Index ?? 0;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string PatchName
        {
            get
            {
                var section = this.GetAncestor<SectionModel>();
                return section?.Patches.SingleOrDefault(pth => this.PatchReference.Equals(new GALDALOR.Commons.ModelCore.Reference<SectionModelPatch>(pth)))?.Name ?? string.Empty;
            }
        }

        private int elementsAcross;
        [GreaterThan(0)]
        public int ElementsAcross
        {
            get { return elementsAcross; }
            set
            {
                // The patch is only updated when SetValue returns true, so assigning an unchanged
                // value does not touch the patch.
                if (SetValue(ref elementsAcross, value))
                {
                    // With an empty reference nothing is pushed, but the local field still keeps
                    // the new value.
                    if (PatchReference.Value != null)
                    {
                        var section = this.GetAncestor<SectionModel>();
                        // Matches by identity with the resolved patch, unlike Index and PatchName,
                        // which compare Reference objects with Equals.
                        var patch = section?.Patches.SingleOrDefault(p => PatchReference.Value == p);
                        if (patch != null)
                            patch.ElementsAcross = value;
                    }
                }
            }
        }

        private int elementsAlong;
        [GreaterThan(0)]
        public int ElementsAlong
        {
            get { return elementsAlong; }
            set
            {
                if (SetValue(ref elementsAlong, value))
                {
                    if (PatchReference.Value != null)
                    {
                        var section = this.GetAncestor<SectionModel>();
                        var patch = section?.Patches.SingleOrDefault(p => PatchReference.Value == p);
                        if (patch != null)
                            patch.ElementsAlong = value;
                    }
                }
            }
        }


        private double growthAcross;
        public double GrowthAcross
        {
            get { return growthAcross; }
            set
            {
                if (SetValue(ref growthAcross, value))
                {
                    if (PatchReference.Value != null)
                    {
                        // Same push pattern as the element counts: the growth factor is copied to
                        // the matching patch only after a successful SetValue.
                        var section = this.GetAncestor<SectionModel>();
                        var patch = section?.Patches.SingleOrDefault(p => PatchReference.Value == p);
                        if (patch != null)
                            patch.GrowthAcross = value;
                    }
                }
            }
        }

        private double growthAlong;
        public double GrowthAlong
        {
            get { return growthAlong; }
            set
            {
                if (SetValue(ref growthAlong, value))
                {
                    if (PatchReference.Value != null)
                    {
                        var section = this.GetAncestor<SectionModel>();
                        var patch = section?.Patches.SingleOrDefault(p => PatchReference.Value == p);
                        if (patch != null)
                            patch.GrowthAlong = value;
                    }
                }
            }
        }

        private bool curveIntersection;
        public bool CurveIntersection
        {
            get { return curveIntersection; }
            set
            {
                if (SetValue(ref curveIntersection, value))
                {
                    if (PatchReference.Value != null)
                    {
                        // The ancestor lookup is repeated on every change, so a PatchMeshInfo
                        // moved under another SectionModel writes to that model's patches.
                        var section = this.GetAncestor<SectionModel>();
                        var patch = section?.Patches.SingleOrDefault(p => PatchReference.Value == p);
                        if (patch != null)
                            patch.CurveIntersection = value;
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
                // Every read passes the backing field to ResolveReference first. All the setters
                // above read PatchReference.Value, so they trigger this step too.
                ResolveReference(ref patchReference);
                return patchReference;
            }
            set
            {
                if (SetReference(ref patchReference, value, nameof(PatchReference), PropertyChangedFlags.None))
                {
                    // Clearing the reference stops here, so no patch is called for a null target.
                    if (this.patchReference.Value == null)
                        return;

                    // Only the newly referenced patch receives this object; the patch referenced
                    // before is not called.
                    var section = this.GetAncestor<SectionModel>();
                    var patch = section?.Patches.SingleOrDefault(p => this.patchReference.Value == p);
                    if (patch != null)
                        patch.SetMeshInfoDirect(this);
                }
            }
        }

        public PatchMeshInfo()
        {
            // The growth factors start at 1 and curve intersection starts off, while both element
            // counts stay at 0 until they are assigned.
            this.growthAcross = 1;
            this.growthAlong = 1;
            this.curveIntersection = false;
        }

    }
