/*
 * Defines a text concept that may only be placed under a Section and holds multiline Content,
 * which both constructors initialise to an empty string.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using PropertyTools.DataAnnotations;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [RequiredParent(typeof(Section))]
    public class Text : Concept
    {
        #region fields
        private string content;
        #endregion

        #region constructors
        public Text()
        {
            // Content starts empty rather than null, and is set through the property so the value
            // goes through SetValue.
            Content = string.Empty;
        }

        public Text(CompositeConcept parent, string name)
            : base(parent,name)
        {
            Content = string.Empty;
        }

        #endregion

        [DataMember]
        [Scriptable(true, true)]
        [DataType(DataType.MultilineText)]
        [Height(100)]
        [HeaderPlacement(HeaderPlacement.Collapsed)]
        public string Content
        {
            get { return content; }
            set
            {
                // Uses PropertyChangedFlags.None, unlike the Recursive flag used by TableColumn's
                // properties.
                SetValue(ref content, value, "Content", PropertyChangedFlags.None);
            }
        }
    }
}
