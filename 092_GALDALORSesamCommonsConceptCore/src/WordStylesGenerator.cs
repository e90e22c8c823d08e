/*
 * Builds Open XML paragraph styles for the first three heading levels, for use in a Word styles
 * part. Each static method creates a new Style element, fills it with name, inheritance,
 * paragraph-property and run-property children, and returns it without touching any shared state,
 * so the methods can be called in any order and as often as needed. The three methods follow one
 * pattern and differ mainly in level number, spacing before, colour and font size. Heading 3 sets
 * no font size, so it keeps whatever size its Normal base style gives.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
   using DocumentFormat.OpenXml;
   using DocumentFormat.OpenXml.Wordprocessing;

   public class WordStylesGenerator
   {
      public static Style GenerateHeadingOneStyle()
      {
         // The id is built as "Heading" plus the level, giving "Heading1", the value paragraphs
         // use to point at this style.
         var style = new Style()
         {
            Type = StyleValues.Paragraph,
            StyleId = string.Format("{0}{1}", "Heading", 1),
         };

         var styleName = new StyleName()
         {
            Val = "heading 1"
         };
         // The style inherits from Normal, and the next paragraph after the heading switches back
         // to Normal.
         var basedOn = new BasedOn()
         {
            Val = "Normal"
         };
         var nextParagraphStyle = new NextParagraphStyle()
         {
            Val = "Normal"
         };
         var linkedStyle = new LinkedStyle()
         {
            Val = "Heading1Char"
         };
         // A UI priority of 9 orders the style in Word's style lists, and PrimaryStyle (qFormat)
         // shows it in the quick style gallery.
         var uIPriority = new UIPriority()
         {
            Val = 9
         };
         var primaryStyle = new PrimaryStyle();

         var rsid = new Rsid()
         {
            Val = "009C4F69"
         };

         // KeepNext holds the heading on the same page as the following paragraph, and KeepLines
         // stops the heading itself from splitting across pages.
         var styleParagraphProperties = new StyleParagraphProperties();
         var keepNext = new KeepNext();
         var keepLines = new KeepLines();
         // Spacing is in twentieths of a point, so 480 before gives 24 pt of space above the
         // heading and none below.
         var spacingBetweenLines = new SpacingBetweenLines()
         {
            Before = "480",
            After = "0",
         };
         // Outline levels count from zero, so 0 puts this style at the top level of the outline
         // and of a table of contents.
         var outlineLevel = new OutlineLevel()
         {
            Val = 0
         };

         // The children go in schema order (keepNext, keepLines, spacing, outlineLvl), since Word
         // and validators expect that sequence.
         styleParagraphProperties.AppendChild(keepNext);
         styleParagraphProperties.AppendChild(keepLines);
         styleParagraphProperties.AppendChild(spacingBetweenLines);
         styleParagraphProperties.AppendChild(outlineLevel);

         var styleRunProperties = new StyleRunProperties();
         // All four script ranges use the theme's major (heading) fonts rather than a fixed
         // typeface, so the font follows the document theme.
         var runFonts = new RunFonts()
         {
            AsciiTheme = ThemeFontValues.MajorHighAnsi,
            HighAnsiTheme = ThemeFontValues.MajorHighAnsi,
            EastAsiaTheme = ThemeFontValues.MajorEastAsia,
            ComplexScriptTheme = ThemeFontValues.MajorBidi
         };
         var bold = new Bold();
         var boldComplexScript = new BoldComplexScript();
         // The theme colour Accent1, darkened by shade BF, is what Word applies. The RGB value is
         // the fallback when the theme colour is not resolved.
         var color = new Color()
         {
            Val = "365F91",
            ThemeColor = ThemeColorValues.Accent1,
            ThemeShade = "BF"
         };
         // Font sizes are in half-points, so 28 gives 14 pt for both regular and complex-script
         // text.
         var fontSize = new FontSize()
         {
            Val = "28"
         };
         var fontSizeComplexScript = new FontSizeComplexScript()
         {
            Val = "28"
         };

         // Run properties are appended in schema order: fonts, bold, complex-script bold, colour,
         // then sizes.
         styleRunProperties.AppendChild(runFonts);
         styleRunProperties.AppendChild(bold);
         styleRunProperties.AppendChild(boldComplexScript);
         styleRunProperties.AppendChild(color);
         styleRunProperties.AppendChild(fontSize);
         styleRunProperties.AppendChild(fontSizeComplexScript);

         // The style's children are appended in the order the style schema requires, with
         // paragraph properties before run properties. Reordering them can make the part invalid.
         style.AppendChild(styleName);
         style.AppendChild(basedOn);
         style.AppendChild(nextParagraphStyle);
         style.AppendChild(linkedStyle);
         style.AppendChild(uIPriority);
         style.AppendChild(primaryStyle);
         style.AppendChild(rsid);
         style.AppendChild(styleParagraphProperties);
         style.AppendChild(styleRunProperties);

         return style;
      }

      /// <summary>
      /// Builds the level-2 heading style in the same way, with id "Heading2", outline level 1,
      /// less space above, an unshaded accent colour and a smaller size.
      /// </summary>
      public static Style GenerateHeadingTwoStyle()
      {
         var style = new Style()
         {
            Type = StyleValues.Paragraph,
            StyleId = string.Format("{0}{1}", "Heading", 2),
         };

         var styleName = new StyleName()
         {
            Val = "heading 2"
         };
         var basedOn = new BasedOn()
         {
            Val = "Normal"
         };
         var nextParagraphStyle = new NextParagraphStyle()
         {
            Val = "Normal"
         };
         var linkedStyle = new LinkedStyle()
         {
            Val = "Heading2Char"
         };
         var uIPriority = new UIPriority()
         {
            Val = 9
         };
         var primaryStyle = new PrimaryStyle();

         var rsid = new Rsid()
         {
            Val = "009C4F69"
         };

         var styleParagraphProperties = new StyleParagraphProperties();
         var keepNext = new KeepNext();
         var keepLines = new KeepLines();
         // 200 twentieths of a point gives 10 pt above the heading, less than the 24 pt used for
         // level 1.
         var spacingBetweenLines = new SpacingBetweenLines()
         {
            Before = "200",
            After = "0",
         };
         // Outline level 1 places this style one step below Heading 1 in the outline.
         var outlineLevel = new OutlineLevel()
         {
            Val = 1
         };

         styleParagraphProperties.AppendChild(keepNext);
         styleParagraphProperties.AppendChild(keepLines);
         styleParagraphProperties.AppendChild(spacingBetweenLines);
         styleParagraphProperties.AppendChild(outlineLevel);

         var styleRunProperties = new StyleRunProperties();
         var runFonts = new RunFonts()
         {
            AsciiTheme = ThemeFontValues.MajorHighAnsi,
            HighAnsiTheme = ThemeFontValues.MajorHighAnsi,
            EastAsiaTheme = ThemeFontValues.MajorEastAsia,
            ComplexScriptTheme = ThemeFontValues.MajorBidi
         };
         var bold = new Bold();
         var boldComplexScript = new BoldComplexScript();
         // No ThemeShade is set here, so Accent1 is used at full strength instead of the darker
         // tone of level 1.
         var color = new Color()
         {
            Val = "4F81BD",
            ThemeColor = ThemeColorValues.Accent1,
         };
         // 26 half-points gives 13 pt.
         var fontSize = new FontSize()
         {
            Val = "26"
         };
         var fontSizeComplexScript = new FontSizeComplexScript()
         {
            Val = "26"
         };

         styleRunProperties.AppendChild(runFonts);
         styleRunProperties.AppendChild(bold);
         styleRunProperties.AppendChild(boldComplexScript);
         styleRunProperties.AppendChild(color);
         styleRunProperties.AppendChild(fontSize);
         styleRunProperties.AppendChild(fontSizeComplexScript);

         style.AppendChild(styleName);
         style.AppendChild(basedOn);
         style.AppendChild(nextParagraphStyle);
         style.AppendChild(linkedStyle);
         style.AppendChild(uIPriority);
         style.AppendChild(primaryStyle);
         style.AppendChild(rsid);
         style.AppendChild(styleParagraphProperties);
         style.AppendChild(styleRunProperties);

         return style;
      }

      /// <summary>
      /// Builds the level-3 heading style, with id "Heading3" and outline level 2. It sets no font
      /// size, so paragraphs take the size inherited from Normal.
      /// </summary>
      public static Style GenerateHeadingThreeStyle()
      {
         var style = new Style()
         {
            Type = StyleValues.Paragraph,
            StyleId = string.Format("{0}{1}", "Heading", 3),
         };

         var styleName = new StyleName()
         {
            Val = "heading 3"
         };
         var basedOn = new BasedOn()
         {
            Val = "Normal"
         };
         var nextParagraphStyle = new NextParagraphStyle()
         {
            Val = "Normal"
         };
         var linkedStyle = new LinkedStyle()
         {
            Val = "Heading3Char"
         };
         var uIPriority = new UIPriority()
         {
            Val = 9
         };
         var primaryStyle = new PrimaryStyle();

         var rsid = new Rsid()
         {
            Val = "009C4F69"
         };

         var styleParagraphProperties = new StyleParagraphProperties();
         var keepNext = new KeepNext();
         var keepLines = new KeepLines();
         // Level 3 uses the same 10 pt space above as level 2.
         var spacingBetweenLines = new SpacingBetweenLines()
         {
            Before = "200",
            After = "0",
         };
         var outlineLevel = new OutlineLevel()
         {
            Val = 2
         };

         styleParagraphProperties.AppendChild(keepNext);
         styleParagraphProperties.AppendChild(keepLines);
         styleParagraphProperties.AppendChild(spacingBetweenLines);
         styleParagraphProperties.AppendChild(outlineLevel);

         var styleRunProperties = new StyleRunProperties();
         var runFonts = new RunFonts()
         {
            AsciiTheme = ThemeFontValues.MajorHighAnsi,
            HighAnsiTheme = ThemeFontValues.MajorHighAnsi,
            EastAsiaTheme = ThemeFontValues.MajorEastAsia,
            ComplexScriptTheme = ThemeFontValues.MajorBidi
         };
         var bold = new Bold();
         var boldComplexScript = new BoldComplexScript();
         // Only fonts, bold and colour are set here, so no size elements are appended below and
         // the size comes from the base style.
         var color = new Color()
         {
            Val = "4F81BD",
            ThemeColor = ThemeColorValues.Accent1,
         };

         styleRunProperties.AppendChild(runFonts);
         styleRunProperties.AppendChild(bold);
         styleRunProperties.AppendChild(boldComplexScript);
         styleRunProperties.AppendChild(color);

         style.AppendChild(styleName);
         style.AppendChild(basedOn);
         style.AppendChild(nextParagraphStyle);
         style.AppendChild(linkedStyle);
         style.AppendChild(uIPriority);
         style.AppendChild(primaryStyle);
         style.AppendChild(rsid);
         style.AppendChild(styleParagraphProperties);
         style.AppendChild(styleRunProperties);

         return style;
      }
   }
}
