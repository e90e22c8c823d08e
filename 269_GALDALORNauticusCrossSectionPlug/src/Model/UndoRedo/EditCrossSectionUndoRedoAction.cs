/*
 * Undo/redo step for an edit of a cross-section part. It stores ten old and ten new field values,
 * and gives its base a script line built only from the new values. Do writes the old values back
 * through CrossSectionPart.Edit. It then returns a fresh action with old and new swapped, so
 * performing the returned action reapplies the new values. Each further Do flips between the two
 * states.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.UndoRedo;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model.UndoRedo
{
    public class EditCrossSectionUndoRedoAction : UndoRedoActionBase
    {
        private readonly CrossSectionPart crossSectionPart;

        /// <summary>
        /// Values that Do writes back into the part.
        /// </summary>
        private readonly string nameOld;
        private readonly string positionOld;
        private readonly string secondXStartOld;
        private readonly string xStartOld;
        private readonly string xEndOld;
        private readonly string secondXEndOld;
        private readonly string standardSpanOld;
        private readonly string standardSpacingOld;
        private readonly bool isWithinCylindricalExtentOfShipOld;
        private readonly bool icreasedPermHGStressOutsideMidshipRegionOld;

        /// <summary>
        /// Values that Do does not apply itself; they become the restore target of the inverse
        /// action it returns.
        /// </summary>
        private readonly string nameNew;
        private readonly string positionNew;
        private readonly string secondXStartNew;
        private readonly string xStartNew;
        private readonly string xEndNew;
        private readonly string secondXEndNew;
        private readonly string standardSpanNew;
        private readonly string standardSpacingNew;
        private readonly bool isWithinCylindricalExtentOfShipNew;

        private readonly bool icreasedPermHGStressOutsideMidshipRegionNew;

        /// <summary>
        /// part must not be null, because its ScriptableName is read while the base script text is
        /// built. That text lists the new values in order, each in quotes. For example, a part
        /// named CS1 with new name A and position B begins EditCrossSectionPart(CS1, "A",  "B", and
        /// the booleans appear as "True" or "False".
        /// </summary>
        public EditCrossSectionUndoRedoAction
        (CrossSectionPart part,
        string nOld,
        string posOld,
        string sXsOld,
        string xsOld,
        string xeOld,
        string sXeOld,
        string stdSpanOld,
        string stdSpacingOld,
        bool isWithinCylindricalExtentOfShipOld,
        bool icreasedPermHGStressOutsideMidshipRegionOld,
        string nNew,
        string posNew,
        string sXsNew,
        string xsNew,
        string xeNew,
        string sXeNew,
        string stdSpanNew,
        string stdSpacingNew,
        bool isWithinCylindricalExtentOfShipNew,
        bool icreasedPermHGStressOutsideMidshipRegionNew)
            : base("EditCrossSectionPart(" + part.ScriptableName +
                    ", \"" + nNew +
                    "\",  \"" + posNew +
                    "\", \"" + sXsNew +
                    "\", \"" + xsNew +
                    "\", \"" + xeNew +
                    "\", \"" + sXeNew +
                    "\", \"" + stdSpanNew +
                    "\", \"" + stdSpacingNew +
                    "\", \"" + isWithinCylindricalExtentOfShipNew.ToString() +
                    "\", \"" + icreasedPermHGStressOutsideMidshipRegionNew.ToString() +
            "\",);", (string)null)
        {
            crossSectionPart = part;

            nameOld = nOld;
            positionOld = posOld;
            secondXStartOld = sXsOld;
            xStartOld = xsOld;
            xEndOld = xeOld;
            secondXEndOld = sXeOld;
            standardSpanOld = stdSpanOld;
            standardSpacingOld = stdSpacingOld;
            this.isWithinCylindricalExtentOfShipOld = isWithinCylindricalExtentOfShipOld;
            this.icreasedPermHGStressOutsideMidshipRegionOld = icreasedPermHGStressOutsideMidshipRegionOld;

            nameNew = nNew;
            positionNew = posNew;
            secondXStartNew = sXsNew;
            xStartNew = xsNew;
            xEndNew = xeNew;
            secondXEndNew = sXeNew;
            standardSpanNew = stdSpanNew;
            standardSpacingNew = stdSpacingNew;
            this.isWithinCylindricalExtentOfShipNew = isWithinCylindricalExtentOfShipNew;
            this.icreasedPermHGStressOutsideMidshipRegionNew = icreasedPermHGStressOutsideMidshipRegionNew;
        }

        public override UndoRedoActionBase Do(IScriptingService scriptingService)
        {
            // Applies the old values, in the same parameter order that Edit expects.
            crossSectionPart.Edit(nameOld, positionOld, secondXStartOld, xStartOld, xEndOld, secondXEndOld, standardSpanOld, standardSpacingOld, isWithinCylindricalExtentOfShipOld, icreasedPermHGStressOutsideMidshipRegionOld);

            // New values fill the old slots and old values fill the new slots. The returned action
            // therefore restores the current new values, and its script text describes the old
            // values.
            return new EditCrossSectionUndoRedoAction(crossSectionPart, nameNew, positionNew, secondXStartNew, xStartNew, xEndNew, secondXEndNew, standardSpanNew, standardSpacingNew, isWithinCylindricalExtentOfShipNew, icreasedPermHGStressOutsideMidshipRegionNew, nameOld, positionOld, secondXStartOld, xStartOld, xEndOld, secondXEndOld, standardSpanOld, standardSpacingOld, isWithinCylindricalExtentOfShipOld, icreasedPermHGStressOutsideMidshipRegionOld);
        }
    }
}
