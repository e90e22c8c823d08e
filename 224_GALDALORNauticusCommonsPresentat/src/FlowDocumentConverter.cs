/*
 * Converts between WPF FlowDocuments and strings for storage. Saving picks the lightest format
 * that keeps the content: an empty document becomes an empty string, a document made only of
 * unstyled runs in paragraphs becomes trimmed plain text, and anything else is saved as a
 * XamlPackage and Base64 encoded. Loading reverses this by inspecting the string: a Base64 package
 * prefix, leading Section or FlowDocument markup, or an RTF header selects the matching format,
 * and anything else loads as text. Load errors in StringToFlowDocument are logged rather than
 * thrown.
 */
using ActiproSoftware.Windows.Themes;
using GALDALOR.Commons.Plugin.Service;
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace GALDALOR.Nauticus.Commons.PresentationCore
{
    public static class FlowDocumentConverter
    {
        public static string FlowDocumentToString(FlowDocument doc)
        {
            // Checked first so an empty or whitespace-only document yields an empty string instead
            // of a saved empty package.
            if (doc == null || IsDocumentTrulyEmpty(doc))
            {
                return string.Empty;
            }

            string format = IsPlainTextOnly(doc)
                ? DataFormats.Text
                : DataFormats.XamlPackage;

            using (var stream = new MemoryStream())
            {
                var range = new TextRange(doc.ContentStart, doc.ContentEnd);
                range.Save(stream, format);
                // Rewinds so the reader starts at the beginning of what was just written.
                stream.Position = 0;

                if (format == DataFormats.XamlPackage)
                {
                    // Encode the zip package with Base64
                    return Convert.ToBase64String(stream.ToArray());
                }

                // otherwise a text-only document, no need for extra Base64 encoding
                // Convert to a string
                using (var reader = new StreamReader(stream))
                {
                    // Trimming removes leading and trailing whitespace and line breaks, so the
                    // stored text can differ from the document at its edges.
                    return reader.ReadToEnd().Trim();
                }

            }
        }

        /// <summary>
        /// Strip any markup for "text only" version of document
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static string FlowDocumentToText(FlowDocument doc)
        {
            if (doc == null)
            {
                return string.Empty;
            }

            using (var stream = new MemoryStream())
            {
                var range = new TextRange(doc.ContentStart, doc.ContentEnd);
                range.Save(stream, DataFormats.Text);
                stream.Position = 0;
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd().Trim();
                }
            }
        }

        public static FlowDocument StringToFlowDocument(string xaml)
        {
            var doc = new FlowDocument();
            StringToFlowDocument(xaml, doc);
            return doc;
        }

        /// <summary>
        /// Replaces the contents of an existing document: the blocks are cleared first, so null,
        /// empty or whitespace data leaves the document empty.
        /// </summary>
        public static void StringToFlowDocument(string data, FlowDocument doc)
        {
            try
            {
                doc.Blocks.Clear();

                if (!string.IsNullOrWhiteSpace(data))
                {
                    // Supports a base64 encoded XAML package as well as plain text, XAML and RTF.
                    var format = DataFormats.Text;
                    var isBase64 = false;
#pragma warning disable S1066
                    // The Base64 check runs before the markup checks; text that passes it is
                    // decoded as Base64, and a failure there ends in the catch below.
                    if (IsBase64XamlPackage(data))
#pragma warning restore S1066
                    {
                        format = DataFormats.XamlPackage;
                        isBase64 = true;
                    }
                    else if (data.StartsWith("<Section") || data.StartsWith("<FlowDocument"))
                    {
                        format = DataFormats.Xaml;
                    }
                    else if (data.StartsWith("{\\rtf"))
                    {
                        format = DataFormats.Rtf;
                    }

                    // Text, XAML and RTF reach Load as UTF-8 bytes; only the package is decoded
                    // from Base64.
                    using (var stream = new MemoryStream(isBase64 ? Convert.FromBase64String(data) : Encoding.UTF8.GetBytes(data)))
                    {
                        var range = new TextRange(doc.ContentStart, doc.ContentEnd);
                        range.Load(stream, format);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged under the "UserNotes" category and not rethrown.
                LogService.Error("UserNotes", "Failed to load user notes. Error: " + ex.Message, ex, true, false);
            }
        }

        /// <summary>
        /// Unlike StringToFlowDocument, this accepts only a Base64 package and lets decoding or
        /// load exceptions reach the caller; null or whitespace gives a new empty document.
        /// </summary>
        public static FlowDocument FlowDocumentFromBase64(string base64)
        {
            if (string.IsNullOrWhiteSpace(base64))
            {
                return new FlowDocument();
            }

            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(base64)))
            {
                var doc = new FlowDocument();
                TextRange range = new TextRange(doc.ContentStart, doc.ContentEnd);
                range.Load(stream, DataFormats.XamlPackage);
                return doc;
            }
        }

        private static bool IsDocumentTrulyEmpty(FlowDocument document)
        {
            // Each end moves one insertion position inward; for a document holding one empty
            // paragraph both land on the same spot inside it, so it counts as empty, and a null
            // start means there is no insertion position at all.
            var contentStart = document.ContentStart.GetNextInsertionPosition(LogicalDirection.Forward);
            var contentEnd = document.ContentEnd.GetNextInsertionPosition(LogicalDirection.Backward);

            if (contentStart == null || contentStart.CompareTo(contentEnd) == 0)
            {
                return true;
            }

            // Otherwise the document still counts as empty when its text is only whitespace, such
            // as several blank paragraphs.
            var range = new TextRange(document.ContentStart, document.ContentEnd);
            return string.IsNullOrWhiteSpace(range.Text);
        }

        private static bool IsPlainTextOnly(FlowDocument document)
        {
            var range = new TextRange(document.ContentStart, document.ContentEnd);
            // Whitespace-only text is treated as not plain; FlowDocumentToString never reaches
            // this case because the emptiness check runs first.
            if (string.IsNullOrWhiteSpace(range.Text))
            {
                return false;
            }

            // The theme's normal document text brush, when the application defines it, also counts
            // as a default foreground; without an application or that resource it is null and
            // matches nothing.
            var theme = Application.Current?.TryFindResource(AssetResourceKeys.DocumentTextForegroundNormalBrushKey) as SolidColorBrush;

            foreach (Block block in document.Blocks)
            {
                // Any block other than a Paragraph, such as a list, table or section, forces the
                // package format.
                if (!(block is Paragraph paragraph)) return false;

                foreach (Inline inline in paragraph.Inlines)
                {
                    if (!(inline is Run run))
                    {
                        return false; //inline element (like Hyperlink) is not a Run object
                    }

                    // A run counts as plain only with normal weight and style, no decorations, no
                    // background, and a foreground that is unset or has the same color as the
                    // document's or the theme's text brush.
                    if (run.FontWeight != FontWeights.Normal ||
                        run.FontStyle != FontStyles.Normal ||
                        (run.TextDecorations != null && run.TextDecorations.Count > 0) ||
                        !(
                            run.Foreground == null ||
                            AreSolidColorBrushesEqual(run.Foreground, document.Foreground) ||
                            AreSolidColorBrushesEqual(run.Foreground, theme)
                        ) ||
                        run.Background != null)
                    {
                        return false; //contains different styling
                    }
                }
            }

            return true;
        }

        private static bool AreSolidColorBrushesEqual(Brush a, Brush b)
        {
            // Brushes are compared by color only, so two separate SolidColorBrush instances with
            // the same color match; any other brush type, or null, never matches.
            return a is SolidColorBrush brushA
                && b is SolidColorBrush brushB
                && brushA.Color == brushB.Color;
        }

        private static bool IsBase64XamlPackage(string base64String)
        {
            if (string.IsNullOrWhiteSpace(base64String))
            {
                return false;
            }

            // Base64 text always has a length that is a multiple of four, so other lengths are
            // rejected at once.
            if (base64String.Length % 4 != 0)
            {
                return false;
            }

            // Only a string starting with this exact prefix, compared ordinally and
            // case-sensitively, counts as a package; the rest of the string is not decoded here.
            return base64String.StartsWith("UEsD", StringComparison.Ordinal);
        }
    }
}
