using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    public class BracketDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate brNoneSH
        {
            get;
            set;
        }
        public DataTemplate brNoneKH
        {
            get;
            set;
        }
        public DataTemplate brStraightSH
        {
            get;
            set;
        }
        public DataTemplate brStraightKH
        {
            get;
            set;
        }
        public DataTemplate brCurvedSH
        {
            get;
            set;
        }
        public DataTemplate brCurvedKH
        {
            get;
            set;
        }
        public DataTemplate brKeyToeSH
        {
            get;
            set;
        }
        public DataTemplate brKeyToeKH
        {
            get;
            set;
        }
        public DataTemplate bbrStraightSH
        {
            get;
            set;
        }
        public DataTemplate bbrCurvedSH
        {
            get;
            set;
        }
        public DataTemplate br7TrBr
        {
            get;
            set;
        }

        /// <summary>
        /// Picks the preview drawing from attachment type and bracket type together, since one
        /// bracket type draws differently per attachment.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var bracketTemplate = item as BracketTemplate;
            if (bracketTemplate != null)
            {
                if (bracketTemplate.mAttachmentType == StiffenerAttachmentTypes.Tripping_Bracket)
                {
                    switch (bracketTemplate.mBracketType)
                    {
                        case BracketTypes.NoBracket: return brNoneSH;
                        case BracketTypes.NoBracketKeyhole: return brNoneKH;
                        case BracketTypes.SimpleAsymmetrical: return brCurvedSH;
                        case BracketTypes.CurvedAsymmetrical: return brCurvedKH;
                        case BracketTypes.StraightSymmetrical: return brStraightSH;
                        case BracketTypes.StraightKeyhole: return brStraightKH;
                    }
                }
                else if (bracketTemplate.mAttachmentType == StiffenerAttachmentTypes.IDEHS_Property_Bracket)
                {
                    switch (bracketTemplate.mBracketType)
                    {
                        // StraightAsymmetrical has a template only for property brackets; under
                        // tripping brackets it falls through to the empty template.
                        case BracketTypes.StraightAsymmetrical: return br7TrBr;
                        case BracketTypes.NoBracket: return brNoneSH;
                        case BracketTypes.NoBracketKeyhole: return brNoneKH;
                        case BracketTypes.SimpleAsymmetrical: return brCurvedSH;
                        case BracketTypes.CurvedAsymmetrical: return brCurvedKH;
                        // For property brackets the straight types use the key-toe drawings rather
                        // than the straight ones.
                        case BracketTypes.StraightSymmetrical: return brKeyToeSH;
                        case BracketTypes.StraightKeyhole: return brKeyToeKH;
                    }
                }
                else if ( bracketTemplate.mAttachmentType == StiffenerAttachmentTypes.Backing_Bracket)
                {
                    // Backing brackets support only straight and simple asymmetrical shapes.
                    if (bracketTemplate.mBracketType == BracketTypes.StraightSymmetrical)
                    {
                        return bbrStraightSH;
                    }

                    if (bracketTemplate.mBracketType == BracketTypes.SimpleAsymmetrical)
                    {
                        return bbrCurvedSH;
                    }
                }
            }

            // Null items, other objects and unmapped combinations get an empty template, so the
            // preview shows nothing instead of the default rendering.
            return new DataTemplate();
        }
    }
}
