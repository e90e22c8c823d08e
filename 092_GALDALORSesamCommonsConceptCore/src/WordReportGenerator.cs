/*
 * Builds a Word report from a Report concept tree. GenerateReport picks a template, either the
 * report's own or a bundled Default.docx, and copies it to the output path. CreateDocument then
 * opens the copy and turns each child concept into OpenXML elements through the recursive
 * CreateContents, which sends sections, plots, tables, pictures and text to their CreateContent
 * overloads. With the bundled template the body is replaced. With a custom template the elements
 * go in front of the paragraph holding the "ReportContent" bookmark. Number formatting for tables
 * comes from one shared converter, set up from the workspace when the generator is built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using OxyPlot.Wpf;
using Path = System.IO.Path;
using Body = DocumentFormat.OpenXml.Wordprocessing.Body;
using DrawingWordprocessing = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using Paragraph = DocumentFormat.OpenXml.Wordprocessing.Paragraph;
using Picture = GALDALOR.Sesam.Commons.ConceptCore.Picture;
using Pictures = DocumentFormat.OpenXml.Drawing.Pictures;
using Text = GALDALOR.Sesam.Commons.ConceptCore.Text;
using Wordprocessing = DocumentFormat.OpenXml.Wordprocessing;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class WordReportGenerator : ILocalizable
    {
        /// <summary>
        /// Name of the bookmark that a custom template must contain. Generated content goes in
        /// front of the paragraph that holds it, and CreateDocument throws if it is missing.
        /// </summary>
        private const string ReportContent = "ReportContent";
        /// <summary>
        /// One converter instance serves Convert and every TableCreator that GetTableCreator
        /// builds, so the number format set in InitializeNumberFormat applies to all of them.
        /// </summary>
        private readonly TableViewValueConverter converter;
        private IWorkspace workspace;

        #region Constructors

        /// <summary>
        /// The workspace is read once here, so number settings changed later in the workspace do
        /// not reach this generator.
        /// </summary>
        public WordReportGenerator(ILocalizationService localizationService, IWorkspaceService workspaceService)
        {
            this.LocalizationService = localizationService;
            this.workspace = workspaceService.GetCurrentWorkspace();
            this.converter = new TableViewValueConverter();

            this.InitializeNumberFormat(this.workspace);
        }

        #endregion

        #region Properties

        public ILocalizationService LocalizationService { get; private set; }

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Reads a named property from any object and returns null when the object is null or has
        /// no such property. Objects that implement ICustomTypeDescriptor are searched only through
        /// their own descriptors, using an exact, case-sensitive name match; if that finds nothing
        /// the method returns null and does not fall back to reflection. Other objects are searched
        /// by reflection with a case-insensitive match, and the first match wins, so "title" finds
        /// a property named Title.
        /// </summary>
        public static object GetPropertyValue(object info, string field)
        {
            if (info == null)
            {
                return null;
            }

            var concept = info.GetType();

            if (typeof(ICustomTypeDescriptor).IsAssignableFrom(concept))
            {
                var descriptor = info as ICustomTypeDescriptor;
                if (descriptor != null)
                {
                    var property = descriptor.GetProperties().Cast<PropertyDescriptor>().FirstOrDefault(p => p.Name == field);
                    if (property != null)
                    {
                        return property.GetValue(info);
                    }
                }
            }
            else
            {
                var properties = concept.GetProperties().Where(pi => string.Equals(pi.Name, field, StringComparison.CurrentCultureIgnoreCase));
                var array = properties as PropertyInfo[] ?? properties.ToArray();
                if (array.Any())
                {
                    return array.First().GetValue(info, null);
                }
            }

            return null;
        }

        /// <summary>
        /// Any exception in the steps below, including the one CreateDocument throws for a missing
        /// bookmark, is caught and passed to TraceException, so the caller gets no error back.
        /// </summary>
        public void GenerateReport(Report root)
        {
            // A blank TemplateFileName selects ReportTemplates/Default.docx next to the
            // executable, and the same blank check later tells CreateDocument to replace the whole
            // body.
            string templatePath = string.IsNullOrWhiteSpace(root.TemplateFileName) ?
                          Path.Combine(ApplicationUtilities.GetExecutableDirectory(), Path.Combine("ReportTemplates", "Default.docx")) :
                          root.GetFullTemplateFileName();

            // Maps the template extension to the output extension, so templates (.dotx, .dot)
            // produce documents (.docx, .doc). Any other extension makes the lookup throw
            // KeyNotFoundException, which ends up in the catch block.
            var extensionMap = new Dictionary<string, string>
                {
                    { ".docx", ".docx" },
                    { ".dotx", ".docx" },
                    { ".doc", ".doc" },
                    { ".dot", ".doc" }
                };

            try
            {
                var extension = Path.GetExtension(templatePath);
                if (string.IsNullOrWhiteSpace(extension))
                {
                    extension = ".docx";
                }

                // Example: a template "Corp.dotx" and a report named "Loads" with no
                // OutputFileName give "Loads.docx" under the report's physical path.
                string filename = this.GetOutputFilePath(root, extensionMap[extension]);

                // An earlier report at the same path is deleted first, because File.Copy without
                // the overwrite flag throws when the target already exists.
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }

                // The template itself is never changed; every edit is made to this copy.
                File.Copy(templatePath, filename);

                this.CreateDocument(root, filename, templatePath, string.IsNullOrWhiteSpace(root.TemplateFileName));

                // Opens the finished file with the program the shell has registered for its
                // extension.
                System.Diagnostics.Process.Start(filename);
            }
            catch (Exception exception)
            {
                this.TraceException(exception);
            }
        }

        /// <summary>
        /// Formats a value as a string through the shared converter, using the current culture.
        /// </summary>
        public object Convert(object value, object parameter)
        {
            return this.converter.Convert(value, typeof(string), parameter, CultureInfo.CurrentCulture);
        }

        #endregion

        #region Private

        /// <summary>
        /// Every text, tab and field run gets NoProof and WebHidden run properties. The properties
        /// element is appended before the content child because OpenXML needs run properties to be
        /// the first child of a run.
        /// </summary>
        private static Wordprocessing.Run CreateRun(OpenXmlElement child = null)
        {
            var run = new Wordprocessing.Run();
            var runProperties = new Wordprocessing.RunProperties();
            var noProof = new Wordprocessing.NoProof();
            runProperties.AppendChild(noProof);
            var webHidden = new Wordprocessing.WebHidden();
            runProperties.AppendChild(webHidden);
            run.AppendChild(runProperties);

            if (child != null)
            {
                run.AppendChild(child);
            }

            return run;
        }

        /// <summary>
        /// IsFlipped chooses the flipped table layout; both creators share the configured
        /// converter.
        /// </summary>
        private TableCreator GetTableCreator(Table concept)
        {
            return concept.IsFlipped ? new FlippedTableCreator(this.converter) : new TableCreator(this.converter);
        }

        /// <summary>
        /// The file at path must already be a copy of the template; the package is saved and closed
        /// when the using block ends.
        /// </summary>
        private void CreateDocument(Report root, string path, string templatePath, bool isDefaultTemplate)
        {
            using (var document = WordprocessingDocument.Open(path, true))
            {
                // Changes the package content type to a document, so a copied .dotx opens as an
                // ordinary document and not as a template.
                document.ChangeDocumentType(WordprocessingDocumentType.Document);
                var mainPart = document.MainDocumentPart;

                // Template-based output keeps a link to its template, stored as an external
                // attachedTemplate relationship in the settings part that points to the absolute
                // template path.
                if ((templatePath.EndsWith(".dotx") || templatePath.EndsWith(".dot")))
                {
                    var attachedTemplate = new Wordprocessing.AttachedTemplate { Id = "RelationID" };
                    mainPart.DocumentSettingsPart.Settings.AppendChild(attachedTemplate);
                    mainPart.DocumentSettingsPart.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/attachedTemplate",
                                                new Uri(templatePath, UriKind.Absolute),
                                                "RelationID");
                }

                if (isDefaultTemplate)
                {
                    // With the bundled template the existing body is thrown away and replaced by
                    // the generated elements, in the order of root.Children.
                    mainPart.Document.Body = new Body();
                    foreach (var element in root.Children.SelectMany(c => this.CreateContents(mainPart, c)))
                    {
                        mainPart.Document.Body.AppendChild(element);
                    }
                }
                else
                {
                    // Only the first bookmark named ReportContent is used.
                    var bookMarkStart =
                        mainPart.Document.Body.Descendants<Wordprocessing.BookmarkStart>().FirstOrDefault(b => b.Name == ReportContent);
                    if (bookMarkStart != null)
                    {
                        // Each element goes in directly before the bookmark's paragraph. Because
                        // later elements go in after the earlier ones and still ahead of that
                        // paragraph, the content keeps the order of root.Children.
                        foreach (var element in root.Children.SelectMany(c => this.CreateContents(mainPart, c)))
                        {
                            bookMarkStart.Parent.InsertBeforeSelf(element);
                        }

                        // The matching end marker is found by id and removed along with the start,
                        // so the bookmark disappears while the paragraph that held it stays.
                        var bookMarkEnd =
                            mainPart.Document.Body.Descendants<Wordprocessing.BookmarkEnd>().FirstOrDefault(b => b.Id != null && bookMarkStart.Id != null && b.Id.Value == bookMarkStart.Id.Value);
                        if (bookMarkEnd != null)
                        {
                            bookMarkEnd.Remove();
                        }

                        bookMarkStart.Remove();
                    }
                    else
                    {
                        throw new InvalidOperationException(string.Format("The template should contain a bookmark named {0}.", ReportContent));
                    }
                }

                mainPart.Document.Save();
            }
        }

        /// <summary>
        /// Walks one concept and returns its elements in document order. A section gives its
        /// heading followed by the elements of its children, depth first. A table with no columns,
        /// and any type not listed here, gives an empty list.
        /// </summary>
        private IEnumerable<OpenXmlElement> CreateContents(MainDocumentPart mainPart, IRelationalObject root)
        {
            var elements = new List<OpenXmlElement>();
            if (root is Section)
            {
                var concept = (Section)root;
                elements.Add(this.CreateContent(mainPart, concept));
                foreach (var child in ((CompositeConcept)root).Children)
                {
                    elements.AddRange(this.CreateContents(mainPart, child));
                }
            }
            else if (root is Plot)
            {
                elements.Add(this.CreateContent(mainPart, (Plot)root));
            }
            else if (root is Table && ((Table)root).Columns.Count > 0)
            {
                // The table title is written as plain text paragraphs above the table; a null
                // title adds no paragraph.
                var text = new Text { Content = ((Table)root).Title };
                elements.AddRange(this.CreateContent(text));
                var creator = GetTableCreator((Table)root);
                var tables = creator.CreateContent((Table)root);
                // The creator can return several tables. An empty paragraph follows each one so
                // that next tables stay separate in Word and do not merge.
                foreach (var table in tables)
                {
                    elements.Add(table);
                    elements.Add(new Paragraph());
                }
            }
            else if (root is Picture)
            {
                var text = new Text { Content = ((Picture)root).Caption };
                elements.AddRange(CreateContent(text));
                elements.Add(this.CreateContent(mainPart, (Picture)root));
            }
            else if (root is Text)
            {
                elements.AddRange(this.CreateContent((Text)root));
            }
            else if (root is ReferentialConceptBase)
            {
                // Referential concepts add no content of their own; the concept they point to is
                // rendered in their place through the same recursion.
                elements.AddRange(this.CreateContents(mainPart, (root as ReferentialConceptBase).GetReference() as Concept));
            }

            return elements;
        }

        /// <summary>
        /// Builds a heading paragraph for a section. Level counts ancestors of the section's own
        /// runtime type and is used only as the bookmark id.
        /// </summary>
        private Paragraph CreateContent(MainDocumentPart mainPart, Section root)
        {
            var concept = root as CompositeConcept;
            var paragraph = new Paragraph();
            if (concept == null)
            {
                return paragraph;
            }

            var level = concept.CountAncestorsOfType(concept.GetType());

            var properties = new Wordprocessing.ParagraphProperties();
            // The heading style is looked up by its display name among the document's styles; the
            // paragraph then points to that style's id.
            var sectionHeadingStyleName = root.GetHeadingStyle();
            var styleName =
                mainPart.StyleDefinitionsPart.Styles.Descendants<Wordprocessing.StyleName>()
                        .FirstOrDefault(s => s.Val == sectionHeadingStyleName);

            var sectionHeadingStyleId = string.Empty;
            if (styleName != null)
            {
                var style = styleName.Parent as Wordprocessing.Style;
                if (style != null)
                {
                    sectionHeadingStyleId = style.StyleId;
                }
            }
            else
            {
                // When the document has no style with that name, a heading style is created and
                // added to the style part. Its level is the number of Section ancestors, clamped
                // to 1 to 3, so a top-level section with 0 ancestors gets heading 1 and a section
                // five deep gets heading 3.
                var style = GenerateHeadingStyles(mainPart, Math.Max(1, Math.Min(3, root.CountAncestorsOfType(typeof(Section)))));
                sectionHeadingStyleId = style.StyleId;
            }

            var styleId = new Wordprocessing.ParagraphStyleId { Val = sectionHeadingStyleId };
            properties.AppendChild(styleId);

            // The bookmark name combines "_Toc" with the concept's hash code.
            var bookmarkStart = new Wordprocessing.BookmarkStart
                {
                    Name = "_Toc" + concept.GetHashCode(),
                    Id = level.ToString(CultureInfo.InvariantCulture)
                };

            var bookmarkEnd = new Wordprocessing.BookmarkEnd { Id = level.ToString(CultureInfo.InvariantCulture) };

            // Paragraph properties go in first, as OpenXML requires for a paragraph; the heading
            // text run sits between the bookmark start and end so the bookmark covers just the
            // header text.
            paragraph.AppendChild(properties);
            paragraph.AppendChild(CreateRun(new Wordprocessing.FieldChar
                {
                    FieldCharType = Wordprocessing.FieldCharValues.End
                }));
            paragraph.AppendChild(bookmarkStart);
            paragraph.AppendChild(CreateRun(new Wordprocessing.Text { Text = root.GetHeader() }));
            paragraph.AppendChild(bookmarkEnd);
            paragraph.AppendChild(CreateRun(new Wordprocessing.FieldChar
                {
                    FieldCharType = Wordprocessing.FieldCharValues.End
                }));
            return paragraph;
        }

        /// <summary>
        /// Renders a plot as a PNG and embeds it. A width or height product that is not positive
        /// falls back to 750 or 500 pixels, and a resolution that is not positive falls back to 96
        /// dpi.
        /// </summary>
        private Paragraph CreateContent(MainDocumentPart mainPart, Plot root)
        {
            var width = root.OutputWidth * root.OutputResolution > 0 ? root.OutputWidth * root.OutputResolution : 750;
            var height = root.OutputHeight * root.OutputResolution > 0 ? root.OutputHeight * root.OutputResolution : 500;
            var dpi = root.OutputResolution.Value > 0 ? root.OutputResolution.ConvertTo(QuantityTypes.TypographicResolution.DotsPerInch) : 96;

            var plot = (IPlottable)root;
            var model = plot.GetPlotModel();
            
            var pngExporter = new PngExporter
                {
                    Width = (int)width,
                    Height = (int)height,
                    Resolution = (int)dpi
                };

            using (var stream = new MemoryStream())
            {
                // The exporter leaves the stream at its end, so it is rewound before FeedData
                // reads it into the image part.
                pngExporter.Export(model, stream);
                stream.Seek(0, SeekOrigin.Begin);
                var part = mainPart.AddImagePart(ImagePartType.Png);
                part.FeedData(stream);

                // Pixels divided by dpi give inches; for example, 750 by 500 at 96 dpi gives
                // 7.8125 by about 5.21 inches.
                return CreatePicture(mainPart.GetIdOfPart(part), width / dpi, height / dpi);
            }
        }

        /// <summary>
        /// Embeds a picture taken from a view setting or from a file. An empty paragraph is
        /// returned when a view-setting picture has no provider or a user-specified picture has no
        /// file name.
        /// </summary>
        private Paragraph CreateContent(MainDocumentPart mainPart, Picture root)
        {
            var paragraph = new Paragraph();
            if ((root.IsViewSettingEnabled && !root.PictureProvider.HasValue) ||
               (root.IsUserSpecified && string.IsNullOrWhiteSpace(root.FileName)))
            {
                return paragraph;
            }

            // A fixed 96 dpi turns the picture's Width and Height into pixel sizes, and the same
            // value turns them back into inches at the end.
            QuantityTypes.TypographicResolution dpi = 96 * QuantityTypes.TypographicResolution.DotsPerInch;
            var width = root.Width * dpi;
            var height = root.Height * dpi;

            var part = mainPart.AddImagePart(ImagePartType.Png);
            if (root.PictureSource == PictureSource.FromViewSetting)
            {
                using (var stream = new MemoryStream())
                {
                    root.PictureProvider.Value.Export(
                            stream,
                            (int)width,
                            (int)height,
                            (int)dpi.ConvertTo(QuantityTypes.TypographicResolution.DotsPerInch));
                    stream.Seek(0, SeekOrigin.Begin);
                    part.FeedData(stream);
                }
            }
            else if (root.PictureSource == PictureSource.UserSpecified && !string.IsNullOrWhiteSpace(root.FileName))
            {
                var fileName = root.FileName;
                // A path that does not exist as given is tried again relative to FileNameBasePath.
                if (!File.Exists(fileName))
                {
                    fileName = Path.Combine(root.FileNameBasePath, root.FileName);
                }

                if (File.Exists(fileName))
                {
                    using (var stream = File.OpenRead(fileName))
                    {
                        part.FeedData(stream);
                    }

                    // The height is recomputed from the file's own aspect ratio and the set width
                    // is kept. For example, a 5 inch width is 480 pixels at 96 dpi, and an 800 by
                    // 600 image then gives a height of 360 pixels, or 3.75 inches.
                    using (var image = System.Drawing.Image.FromFile(fileName))
                    {
                        height = width * image.Height / image.Width;
                    }
                }
            }

            paragraph = this.CreatePicture(
                                                mainPart.GetIdOfPart(part),
                                                width / dpi.ConvertTo(QuantityTypes.TypographicResolution.DotsPerInch),
                                                height / dpi.ConvertTo(QuantityTypes.TypographicResolution.DotsPerInch));
            return paragraph;
        }

        /// <summary>
        /// Splits text into one paragraph per line, accepting both CRLF and LF, and puts a tab run
        /// between tab-separated tokens. "a\tb\nc" gives two paragraphs, the first with runs a, tab
        /// and b. An empty line still gives a paragraph with one empty text run, and null content
        /// gives none.
        /// </summary>
        private IEnumerable<Paragraph> CreateContent(Text root)
        {
            var paragraphs = new List<Paragraph>();
            if (root.Content == null)
            {
                return paragraphs;
            }

            var elements = root.Content.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            foreach (var element in elements)
            {
                Wordprocessing.Paragraph paragraph = new Wordprocessing.Paragraph();
                foreach (var token in element.Split('\t'))
                {
                    // The first token of a line has no tab before it; every later token gets one.
                    if (paragraph.HasChildren)
                    {
                        paragraph.AppendChild(CreateRun(new Wordprocessing.TabChar()));
                    }

                    paragraph.AppendChild(CreateRun(new Wordprocessing.Text { Text = token }));
                }

                paragraphs.Add(paragraph);
            }

            return paragraphs;
        }

        /// <summary>
        /// Wraps an embedded image part in an inline drawing inside its own paragraph. The width
        /// and height arrive in inches and are turned into English Metric Units by multiplying by
        /// 914400, so 2 inches becomes 1828800.
        /// </summary>
        private Paragraph CreatePicture(string relationshipId, double width, double height)
        {
            // Define the reference of the image.
            var element =
                 new Wordprocessing.Drawing(
                     new DrawingWordprocessing.Inline(
                         new DrawingWordprocessing.Extent { Cx = (long)(width * 914400L), Cy = (long)(height * 914400L) },
                         new DrawingWordprocessing.EffectExtent { LeftEdge = 0L, TopEdge = 0L, RightEdge = 0L, BottomEdge = 0L },
                         new DrawingWordprocessing.DocProperties
                             {
                                 Id = 1U,
                                 Name = "Picture " + relationshipId
                             },
                         new DrawingWordprocessing.NonVisualGraphicFrameDrawingProperties(
                             new GraphicFrameLocks { NoChangeAspect = true }),
                         new Graphic(
                             new GraphicData(
                                 new Pictures.Picture(
                                     new Pictures.NonVisualPictureProperties
                                         {
                                             NonVisualDrawingProperties = new Pictures.NonVisualDrawingProperties
                                                 {
                                                     Id = 0U,
                                                     Name = "Image" + relationshipId + ".png"
                                                 },
                                             NonVisualPictureDrawingProperties = new Pictures.NonVisualPictureDrawingProperties()
                                         },
                                    new Pictures.BlipFill(
                                        new Blip(
                                            new BlipExtensionList(
                                                new BlipExtension { Uri = "{28A0092B-C50C-407E-A947-70E740481C1C}" }))
                                            {
                                                // Embed links the drawing to the image part by the
                                                // relationship id that the caller got from
                                                // GetIdOfPart.
                                                Embed = relationshipId,
                                                CompressionState = BlipCompressionValues.Print
                                            },
                                        new Stretch(
                                            new FillRectangle())),
                                    new Pictures.ShapeProperties(
                                        new Transform2D(
                                            new Offset { X = 0L, Y = 0L },
                                            new Extents { Cx = (long)(width * 914400L), Cy = (long)(height * 914400L) }),
                                        new PresetGeometry(
                                            new AdjustValueList()) { Preset = ShapeTypeValues.Rectangle })))
                                 {
                                     Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture"
                                 }))
                         {
                             DistanceFromTop = 0U,
                             DistanceFromBottom = 0U,
                             DistanceFromLeft = 0U,
                             DistanceFromRight = 0U,
                             EditId = "50D07946"
                         });

            return new Paragraph(new Wordprocessing.Run(element));
        }

        /// <summary>
        /// The directory of the final path is created if needed. This also covers an OutputFileName
        /// that contains subfolders.
        /// </summary>
        private string GetOutputFilePath(Report report, string extension)
        {
            var location = report.GetPhysicalPath();
            var reportFileName = this.GetReportFileName(report, extension);
            var path = Path.Combine(location, reportFileName);
            var directory = Path.GetDirectoryName(path);
            Directory.CreateDirectory(directory);
            return path;
        }

        private string GetReportFileName(Report report, string extension)
        {
            // A set OutputFileName is used exactly as given, and the extension derived from the
            // template is ignored.
            if (report.OutputFileName != null)
            {
                return report.OutputFileName;
            }

            return report.Name + extension;
        }

        /// <summary>
        /// Creates a built-in heading style for levels 1 to 3 and appends it to the document's
        /// style definitions. Any other level gives null and adds nothing.
        /// </summary>
        private Wordprocessing.Style GenerateHeadingStyles(MainDocumentPart mainPart, int level)
        {
            Wordprocessing.Style style = null;
            switch (level)
            {
                case 1:
                    style = WordStylesGenerator.GenerateHeadingOneStyle();
                    break;

                case 2:
                    style = WordStylesGenerator.GenerateHeadingTwoStyle();
                    break;

                case 3:
                    style = WordStylesGenerator.GenerateHeadingThreeStyle();
                    break;
            }

            if (style != null)
            {
                mainPart.StyleDefinitionsPart.Styles.AppendChild(style);
            }

            return style;
        }

        /// <summary>
        /// The converter's number formatter is replaced only for WorkspaceBase workspaces, using
        /// their scientific-notation thresholds and digit count. Any other workspace leaves the
        /// converter's own default formatter in place.
        /// </summary>
        private void InitializeNumberFormat(IWorkspace theWorkspace)
        {
            var workspace = theWorkspace as WorkspaceBase;
            if (workspace != null)
            {
                converter.NumberFormatter = new DoubleFormatter(
                    workspace.ShowScientificNotationGreaterThanOrEqualTo,
                    workspace.ShowScientificNotationLessThan,
                    workspace.NumberOfDigits);
            }
        }

        #endregion

        #endregion
    }
}
