/*
 * Chooses the WPF data template that draws a BracketTemplate by combining its attachment type (web
 * stiffener, tripping bracket or backing bracket) with its bracket type. The template properties
 * only hold drawings that are assigned to them from outside, and SelectTemplate returns one of
 * them. Any item that is not a BracketTemplate, and any combination without a case, gets a fresh
 * empty template.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    public class BracketDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// The SH/KH pairs follow the SH/KH suffix of the bracket type. The None and Curved pairs
        /// serve both web stiffeners and tripping brackets.
        /// </summary>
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
        /// <summary>
        /// The bbr templates are returned only when the attachment type is BackingBracket.
        /// </summary>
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

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The as-cast gives null for a null item or for any other item type, which leads
            // straight to the empty template at the end.
            var bracketTemplate = item as BracketTemplate;
            if (bracketTemplate != null)
            {
                // web stiffeners carry straight brackets (the straight drawings), tripping brackets a key toe
                if (bracketTemplate.mAttachmentType == StiffenerAttachmentTypes.WebStiff)
                {
                    switch (bracketTemplate.mBracketType)
                    {
                        // Soft bracket types map to the Curved templates in this branch and in the
                        // tripping-bracket branch below.
                        case BracketTypes.NoneSH: return brNoneSH;
                        case BracketTypes.NoneKH: return brNoneKH;
                        case BracketTypes.SoftSH: return brCurvedSH;
                        case BracketTypes.SoftKH: return brCurvedKH;
                        case BracketTypes.StraightSH: return brStraightSH;
                        case BracketTypes.StraightKH: return brStraightKH;
                    }
                }
                else if (bracketTemplate.mAttachmentType == StiffenerAttachmentTypes.TripBracket)
                {
                    switch (bracketTemplate.mBracketType)
                    {
                        // The alternative design has a template only for tripping brackets; under
                        // web stiffeners it falls through to the empty template.
                        case BracketTypes.StraightBracketAlternativeDesign: return br7TrBr;
                        case BracketTypes.NoneSH: return brNoneSH;
                        case BracketTypes.NoneKH: return brNoneKH;
                        case BracketTypes.SoftSH: return brCurvedSH;
                        case BracketTypes.SoftKH: return brCurvedKH;
                        // For tripping brackets the straight types use the key-toe drawings rather
                        // than the straight ones.
                        case BracketTypes.StraightSH: return brKeyToeSH;
                        case BracketTypes.StraightKH: return brKeyToeKH;
                    }
                }
                else if ( bracketTemplate.mAttachmentType == StiffenerAttachmentTypes.BackingBracket)
                {
                    // Backing brackets support only straight and soft (curved) shapes.
                    if (bracketTemplate.mBracketType == BracketTypes.StraightSH)
                    {
                        return bbrStraightSH;
                    }

                    if (bracketTemplate.mBracketType == BracketTypes.SoftSH)
                    {
                        return bbrCurvedSH;
                    }
                }
            }

            // Reached for unmatched items, for unhandled attachment types and for bracket types
            // without a case. For example, StraightKH on a backing bracket or NoneSH on a backing
            // bracket both arrive here and get an empty template with no visual tree.
            return new DataTemplate();
        }
    }
}
