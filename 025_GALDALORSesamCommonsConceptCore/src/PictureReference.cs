/*
 * Places a reference to a Picture inside a section and forwards the Export Picture action to the
 * referenced picture. The action is offered only when the reference resolves and that picture
 * could export itself.
 */
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [RequiredParent(typeof(Section))]
    public class PictureReference : ReferentialConcept<Picture>
    {
        static PictureReference()
        {
            ConceptAction.Register<PictureReference>(
                LocalizationKeys.ExportPicture,
                (PictureReference x) => x.ExportPicture(),
                (PictureReference x) => x.CanExportPicture(),
                true
                );
        }

        public PictureReference()
        { }

        public PictureReference(CompositeConcept parent, string name)
            : base(parent, name)
        { }

        protected override System.Collections.Generic.IEnumerable<object> GetDependencies()
        {
            // The referenced picture is the only dependency.
            yield return Reference.Value;
        }

        private void ExportPicture()
        {
            Reference.Value.ExportPicture();
        }

        private bool CanExportPicture()
        {
            // ExportPicture does not check the reference itself, so this guard is what keeps an
            // unresolved reference from reaching it.
            if (!Reference.HasValue)
            {
                return false;
            }

            return Reference.Value.CanExportPicture();
        }

        private enum LocalizationKeys
        {
            ExportPicture
        }
    }
}
