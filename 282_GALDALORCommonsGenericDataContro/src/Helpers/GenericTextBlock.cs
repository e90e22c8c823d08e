using System;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Controls;
using GALDALOR.Nauticus.Commons.PresentationCore;
using System.Windows;

namespace GALDALOR.Commons.GenericDataControl.Helpers
{
    /// <summary>
    /// Needed to pass the text and its syle to the multiple definition 
    /// </summary>
    public class GenericTextBlock : TextBlock
    {
        #region Constructors

        public GenericTextBlock()
        {
            // With no style name the block uses the SubTitle style.
            Style = ResourceDictionary["SubTitle"] as Style;
        }

        public GenericTextBlock(string style)
        {
            // An unknown key gives a null Style, leaving the default look.
            Style = ResourceDictionary[style] as Style;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Create the multiple definition out of text blocks list and its styles
        /// </summary>
        /// <param name="runList">List of text runs to compose the multiple definition</param>
        /// <param name="style">Style to be used for core of the multiple definition</param>
        /// <param name="addBrackets">If adding bracket in case of syymbol and unit</param>
        public static GenericTextBlock Create(List<StyledText> runList, string style, bool addBrackets)
        {
            GenericTextBlock tb = new GenericTextBlock(style);
            // Both brackets take the style of the first run; with brackets requested an empty
            // runList throws at runList[0].
            if (addBrackets)
            {
                Run openingBracketRun = new Run() { Text = "[" };
                openingBracketRun.Style = ResourceDictionary[runList[0].Style] as Style;
                tb.Inlines.Add(openingBracketRun);
            }
            foreach (var runText in runList)
            {
                Run tempRun = new Run() { Text = runText.Text };
                tempRun.Style = ResourceDictionary[runText.Style] as Style;
                tb.Inlines.Add(tempRun);
            }
            if (addBrackets)
            {
                Run closingBracketRun = new Run() { Text = "]" };
                closingBracketRun.Style = ResourceDictionary[runList[0].Style] as Style;
                tb.Inlines.Add(closingBracketRun);
            }
            return tb;
        }

        /// <summary>
        /// Create the multiple definition out of text blocks list and its styles
        /// </summary>
        /// <param name="dataEntry">Data entry containing defined symbol</param>
        public static GenericTextBlock CreateSymbol(DataEntry dataEntry)
        {
            if (dataEntry.Symbol == null)
            {
                return null;
            }
            return Create(dataEntry.Symbol.List, "FieldSymbol", false);
        }

        /// <summary>
        /// Create the multiple definition out of text blocks list and its styles
        /// </summary>
        /// <param name="dataEntry">Data entry containing defined symbol</param>
        public static GenericTextBlock CreateDataColumnHeader(DataEntry dataEntry)
        {
            if (dataEntry.Caption == null)
            {
                return null;
            }
            return Create(dataEntry.Caption.List, "FieldDataColumnHeader", false);
        }

        /// <summary>
        /// Create the multiple definition out of text blocks list and its styles
        /// </summary>
        /// <param name="dataEntry">Data entry containing defined caption</param>
        public static GenericTextBlock CreateCaption(DataEntry dataEntry)
        {
            if (dataEntry.Caption == null)
            {
                return null;
            }
            return Create(dataEntry.Caption.List, "FieldCaption", false);
        }

        /// <summary>
        /// Create the multiple definition out of text blocks list and its styles
        /// </summary>
        /// <param name="dataEntry">Data entry containing defined caption</param>
        public static GenericTextBlock CreateToolbarText(DataEntry dataEntry)
        {
            if (dataEntry.Caption == null)
            {
                return null;
            }
            return Create(dataEntry.Caption.List, "ToolbarText", false);
        }



        /// <summary>
        /// Create the multiple definition out of text blocks list and its styles
        /// </summary>
        /// <param name="dataEntry">Data entry containing defined caption</param>
        public static GenericTextBlock CreateCaptionWithTooltip(DataEntry dataEntry)
        {
            // CreateCaption may return null, in which case no tooltip is attached.
            GenericTextBlock textBlock = CreateCaption(dataEntry);
            if (textBlock != null && dataEntry.TooltipCaption != null)
            {
                textBlock.ToolTip = Create(dataEntry.TooltipCaption.List, "FieldTooltip", false);
            }
            return textBlock;
        }

        /// <summary>
        /// Create the multiple definition out of text blocks list and its styles
        /// </summary>
        /// <param name="dataEntry">Data entry containing defined comment</param>
        public static GenericTextBlock CreateComment(DataEntry dataEntry)
        {
            if (dataEntry.Caption == null)
            {
                return null;
            }
            return Create(dataEntry.Caption.List, "FieldComment", false);
        }

        /// <summary>
        /// Create the multiple definition out of text blocks list and its styles
        /// </summary>
        /// <param name="dataEntry">Data entry containing defined unit</param>
        public static GenericTextBlock CreateUnit(DataEntry dataEntry)
        {
            if (dataEntry.PropertyUnit == null)
            {
                return null;
            }
            // Brackets are added only for a non-empty unit whose text does not already start with
            // "[".
            var addBracket = !(string.IsNullOrEmpty(dataEntry.PropertyUnit.ToString())) && !(dataEntry.PropertyUnit.ToString().StartsWith("["));
            return Create(dataEntry.PropertyUnit.List, "FieldUnit", addBracket);
        }

        /// <summary>
        /// One dictionary is shared by every instance and loaded from the assembly's pack URI when
        /// the type is first used.
        /// </summary>
        static readonly ResourceDictionary ResourceDictionary = new ResourceDictionary { Source = new Uri("pack://application:,,,/GALDALOR.Commons.GenericDataControl;component/Resources/GenericDictionary.xaml") };

        /// <summary>
        /// Fill up a framework element factory with a text block for templating purposes
        /// </summary>
        public static FrameworkElementFactory TextBlockFactory(TextBlock textBlock)
        {
            var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            textBlockFactory.SetValue(FrameworkElement.StyleProperty, textBlock.Style);
            textBlockFactory.SetValue(FrameworkElement.ToolTipProperty, textBlock.ToolTip);
            // Only plain Run inlines are copied into the factory; other inline kinds are dropped
            // from the template.
            foreach (var i in textBlock.Inlines)
            {
                if (i.GetType() == typeof(Run))
                {
                    var runI = i as Run;
                    var runFactory = new FrameworkElementFactory(typeof(Run));
                    runFactory.SetValue(Run.TextProperty, runI.Text);
                    runFactory.SetValue(Run.StyleProperty, runI.Style);
                    textBlockFactory.AppendChild(runFactory);
                }
            }
            return textBlockFactory;
        }


        #endregion
    }
}
