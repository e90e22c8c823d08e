using System;
using System.Linq;
using System.Runtime.Serialization;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ElementModel.Graphics;
using GALDALOR.Sesam.Commons.Quantities;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Implements a Section referential concept.
    /// </summary>
    [ReferentialConcept]
    [RequiredParent(typeof(Report))]
    [ValidConceptChildTypes(typeof(Text), typeof(Table), typeof(Plot), typeof(Picture), typeof(Section), typeof(TableReference),
        typeof(PlotReference), typeof(PictureReference))]
    [ConceptHierarchyLevel(3)]
    public class Section : CompositeConcept
    {
        private string title;

        /// <summary>
        /// Initializes a new instance of the <see cref="Section"/> class.
        /// </summary>
        public Section()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Section" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">Name of the section.</param>
        public Section(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        [Scriptable(true, true)]
        [DataMember]
        public string Title
        {
            get { return title; }
            // The "Title" name passed here must match the property name for change notification.
            set { SetValue(ref title, value, "Title", PropertyChangedFlags.None); }
        }
        #endregion

        #region Methods


        /// <summary>
        /// Returns the heading style name based on the nesting depth of this section.
        /// </summary>
        /// <returns>Component specific Heading Style</returns>
        public string GetHeadingStyle()
        {
            // The level is the number of Section ancestors, so two enclosing sections give
            // "heading 2".
            int currentLevel = this.CountAncestorsOfType(typeof(Section));
            return string.Format("heading {0}", currentLevel);
        }

        /// <summary>
        /// Returns the text that should be used as a header when rendering this element.
        /// </summary>
        /// <returns>The element header.</returns>
        public string GetHeader()
        {
            // Only a null Title falls back to Name; an empty Title is returned as it is.
            return Title ?? Name;
        }

        /// <summary>
        /// Determines whether this instance can be added to the specified target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>
        ///   <c>true</c> if this instance can be added to the specified target; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanBeAddedTo(CompositeConcept target)
        {
            // Any target that is not a Section accepts this section. Otherwise the
            // Section-ancestor count of the target plus this subtree's height must stay within 3.
            // For example, with 1 ancestor and height 2 the total is 3 and the add is allowed;
            // with height 3 the total is 4 and it is refused.
            if (!(target is Section)) return true;
            int targetDepth = target.CountAncestorsOfType(typeof(Section));
            int sourceHeight = GetHeight();
            return (targetDepth + sourceHeight <= 3);
        }

        /// <summary>
        /// Counts the height of all the nested child sections (by recursive descent)
        /// </summary>
        /// <returns>The height of the section tree rooted at this section.</returns>
        public int GetHeight()
        {
            // A section with no child sections has height 1. Each level of nested sections adds 1,
            // so a section whose deepest chain is child and grandchild has height 3.
            if (!(GetChildren().Any(c => c is Section))) return 1;
            return GetChildren().Where(c => c is Section).Select(c => { if (!(c is Section)) return 0; return (c as Section).GetHeight(); }).Max() + 1; 
        }

        public override bool CanAdd(Type childType, bool throwException = false, bool includeMultiplicityCheck = true)
        {
            // Folder types are refused before the base check runs, so this returns false without
            // throwing even when throwException is true.
            if (FolderType.IsAssignableFrom(childType)) { return false; }
            return base.CanAdd(childType, throwException, includeMultiplicityCheck);
        }

        #endregion

    }
}
