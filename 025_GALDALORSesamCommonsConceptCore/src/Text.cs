/*
 * A Section child holding one string of content, which both constructors set to empty rather than
 * leaving null; changes go through SetValue.
 */
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [RequiredParent(typeof(Section))]
    public class Text : Concept
    {
        public Text() : base()
        {
            Content = string.Empty;
        }

        public Text(CompositeConcept parent, string name) : base(parent, name)
        {
            Content = string.Empty;
        }

        [DataMember][Scriptable(true, true)] public string Content { get { return content; } set { SetValue(ref content, value); } }

        private string content;
    }
}
