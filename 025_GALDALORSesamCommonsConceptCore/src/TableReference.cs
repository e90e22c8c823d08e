/*
 * A concept under a Section that refers to a Table. It registers an open action and, when opened,
 * publishes an open-view message for the referenced table rather than for itself. It reports that
 * table as its only dependency.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore.ConceptModel;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Property editor table reference
    /// </summary>
    [RequiredParent(typeof(Section))]
    public class TableReference : ReferentialConcept<Table>, IOpenable {
        #region Constructors and text initialization

        /// <summary>
        /// Registers the open action and gates it with CanOpen, so it is available only while a
        /// table is referenced.
        /// </summary>
        static TableReference() {
            ConceptAction.Register<TableReference>(LocalizationKeys.OpenTableView,
                tr => tr.Open(),
                tr => tr.CanOpen(),
                true, null, true);
        }

        public TableReference() {
        }

        public TableReference(CompositeConcept parent, string name) :
            base(parent, name) {
        }

        #endregion Constructors and text initialization

        protected override IEnumerable<object> GetDependencies() {
            yield return this.Reference.Value;
        }

        #region IOpenable
        public void Open() {
            // ReSharper disable once SuspiciousTypeConversion.Global
            this.EventAggregator.Publish(new OpenDocumentViewMessage(this.Reference.Value));
        }

        public bool CanOpen() {
            return this.Reference.HasValue;
        }
        #endregion

        #region LocalizationKeys
        private enum LocalizationKeys {
            OpenTableView
        }
        #endregion
    }
}
