/*
 * Replaces the picture inside a content control of a Word report with a PNG file from disk.
 * ExecuteTask builds the file path from context values. It uses either an existing .png path
 * supplied by a data source, or a folder plus a picture name, with a table row number appended
 * when one is present. Execute is the direct-call form and takes the path and size as arguments.
 * Both check that the file exists and then call ChangePictureInContentControl. That method
 * rescales the drawing height to the requested aspect ratio, then either overwrites the existing
 * image part or adds a new part and points the picture at it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.ShipRules.Common;
using Weldetec.TaskExecution;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Wordprocessing;
using System.IO;
using System.Drawing;
using GALDALOR.Common;
using Rectangle = System.Drawing.Rectangle;

namespace GALDALOR.Nauticus.Hull.Report.Tasks
{
    public class UpdateImage : Task
    {
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Item, "ReportDocument")]
        public string ReportDocument { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Item, "PictureContentControl")]
        public string PictureContentControl { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Item, "PictureName")]
        public string PictureName { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Item, "PicturePath")]
        public string PicturePath { get; set; }

        /// <summary>
        /// The property name differs from its key: this property is filled from the
        /// "TablePathAndName" entry.
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Item, "TablePathAndName")]
        public string PicturePathAndNameFromDataSource { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Item, "TableRowNumber")]
        public string TableRowNumber { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Item, "PictureSize")]
        public string PictureSize { get; set; }


        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            try
            {
                // Only null keys get defaults here; an empty string is kept as a key.
                if (TableRowNumber == null)
                    TableRowNumber = "tableRowNumber";
                if (PictureSize == null)
                    PictureSize = "pictureSize";
                // If the context gives no string for this key, the key text itself is used as the
                // path. This default contains no ".png", so the folder-and-name route below is
                // taken.
                if (string.IsNullOrEmpty(PicturePathAndNameFromDataSource))
                    PicturePathAndNameFromDataSource = "Picture_name_is_specified_in_template";

                var repDoc = context[ReportDocument] as WordprocessingDocument;
                var sdtPict = context[PictureContentControl] as SdtElement;
                // Each value falls back to the property text, so a property can hold a literal
                // name or path instead of a context key.
                var pictName = (context[PictureName] as string) ?? PictureName;
                var pictPath = (context[PicturePath] as string) ?? PicturePath;
                var pictPathAndNameFromSrcData = (context[PicturePathAndNameFromDataSource] as string) ?? PicturePathAndNameFromDataSource;

                bool inTable;
                // A data-source path is used only if it contains ".png" somewhere and the file
                // exists. Such a picture is treated as one in a table, so it gets a new image
                // part.
                if (pictPathAndNameFromSrcData.Contains(".png") && File.Exists(pictPathAndNameFromSrcData))
                {
                    inTable = true;
                }
                else
                {
                    if (!string.IsNullOrEmpty(pictPath))
                    {
                        // A separator is added only to paths longer than one character. Example:
                        // "C:\Rep" becomes "C:\Rep/Images/", while "D:/" becomes "D:/Images/".
                        if (pictPath.Length > 1)
                            if (!pictPath.EndsWith(@"\") && !pictPath.EndsWith("/"))
                                pictPath = pictPath + "/";
                        pictPath += "Images/";
                    }

                    // With an empty folder, the bare picture name is used as the path.
                    pictPathAndNameFromSrcData = pictPath + pictName;

                    // -999 means no row number. Only long or int values are read; any other type
                    // leaves the number negative.
                    long rowNumber = -999;
                    if (context[TableRowNumber] is long)
                        rowNumber = (long) context[TableRowNumber];
                    if (context[TableRowNumber] is int)
                        rowNumber = (int) context[TableRowNumber];

                    // Example: name "Hull" with row 3 gives "…/Images/Hull3.png" with inTable
                    // true; with no row it gives "…/Images/Hull.png" with inTable false.
                    if (rowNumber < 0)
                    {
                        pictPathAndNameFromSrcData += ".png";
                        inTable = false;
                    }
                    else
                    {
                        pictPathAndNameFromSrcData = pictPathAndNameFromSrcData + rowNumber + ".png";
                        inTable = true;
                    }
                }

                Rectangle picSize;
                // Only Width and Height are used later, and only as a ratio for the height; the
                // location is ignored.
                if (context[PictureSize] is Rectangle)
                    picSize = (Rectangle)context[PictureSize];
                else
                    picSize = new Rectangle(0, 0, 800, 640);

                // A missing file is logged, and the method returns without touching the document.
                if (!File.Exists(pictPathAndNameFromSrcData))
                {
                    RuleErrorList.Add(context, "Error in task UpdateImage: Image not found: " + pictPathAndNameFromSrcData,
                    "Error in updating Word report template file", MessageType.Critical);
                    return;
                }

                if (repDoc != null && sdtPict != null)
                    ChangePictureInContentControl(repDoc, sdtPict, pictPathAndNameFromSrcData, picSize, inTable);
                else                
                    RuleErrorList.Add(context, "Error in task UpdateImage: ReportDocumentItem or picture not found",
                    "Error in updating Word report template file", MessageType.Critical);                
            }
            catch (Exception ex)
            {
                RuleErrorList.Add(context, "Fail to update image for report.", ex.Message, MessageType.Critical);
            }
        }

        public static void Execute(WordprocessingDocument repDoc, SdtElement sdtPict, string pictPathAndName,
            bool isPictureInTable, ref Rectangle? rect, RuleErrorList errorList)
        {
            // Rectangle.IsEmpty is true only when all four values are zero. Because rect is passed
            // by ref, the caller also sees the 800 by 640 default afterwards.
            if (!rect.HasValue || rect.GetValueOrDefault().IsEmpty)
                rect = new Rectangle(0, 0, 800, 640);

            if (!File.Exists(pictPathAndName))
            {
                errorList.Add(new Message("Error in task UpdateImage: Image not found: " + pictPathAndName,
                    "Error in updating Word report template file", MessageType.Critical));
                return;
            }

            if (repDoc != null && sdtPict != null)
            {
                ChangePictureInContentControl(repDoc, sdtPict, pictPathAndName, rect.Value, isPictureInTable);
            }
            else
                errorList.Add(new Message("Error in task UpdateImage: ReportDocumentItem or picture not found",
                    "Error in updating Word report template file", MessageType.Critical));
        }

        private static void ChangePictureInContentControl(WordprocessingDocument doc, SdtElement sdtPict, string fileName, Rectangle pictureSize, bool isPictureInTable)
        {
            try
            {
                if (sdtPict == null || doc == null)
                    return;

                // Only the first drawing in the control is changed; a control with no drawing is
                // left as it is, with no error.
                var drwThreePcs = sdtPict.Descendants<Drawing>().FirstOrDefault();
                if (drwThreePcs == null)
                    return;

                var ext = drwThreePcs.Descendants<Extent>().FirstOrDefault();
                if (ext != null)
                {
                    // The drawing keeps its current width, and its height is recomputed from the
                    // ratio. Example: Cx 5,760,720 with an 800 by 640 size gives Cy 5,760,720 ×
                    // 640 / 800 = 4,608,576.
                    var wi = ext.Cx;
                    if (pictureSize.Width > 0)
                    {
                        var hi = wi.Value * pictureSize.Height / pictureSize.Width;
                        // A height of zero or less, such as from a size with Height 0, leaves the
                        // existing height unchanged.
                        if (hi > 0)
                            ext.Cy = hi;
                    }
                }

                var blip = drwThreePcs.Descendants<Blip>().FirstOrDefault();
                if (blip == null)
                    return;

                // Outside a table, the image part the picture already uses is overwritten in
                // place. A table picture gets a new part instead, so pictures that share the old
                // relationship keep their image.
                if (!isPictureInTable)
                {
                    var embed = (string)blip.Embed;
                    if (embed != null)
                    {
                        // The relationship id is looked up only among the main document part's
                        // relationships.
                        var idPartPair = doc.MainDocumentPart.Parts.FirstOrDefault(pa => pa.RelationshipId == embed);

                        var imgPart = (ImagePart)idPartPair.OpenXmlPart;
                        // FeedData replaces the part's whole content with the bytes of the file.
                        using (var fs = File.Open(fileName, FileMode.Open))
                        { imgPart.FeedData(fs); }
                    }
                }
                else
                {
                    // see Image Support in OpenXML help -> How To -> Documents, Paragraphs, Runs, Text
                    //1. Add a new image part to the MainDocumentPart, with a unique relationship ID.
                    var docPart = doc.MainDocumentPart;
                    // The part is declared as PNG, which matches the ".png" paths that ExecuteTask
                    // builds.
                    var imagePart = docPart.AddImagePart(ImagePartType.Png);

                    //2. Feed the image data to the image part and save the part.
                    using (var fs = new FileStream(fileName, FileMode.Open))
                        imagePart.FeedData(fs);

                    string relID = docPart.GetIdOfPart(imagePart);
                    // The picture now points at the new part; the previous part is left in the
                    // package.
                    blip.Embed = relID;
                }
            }
            catch (Exception ex)
            {
                // Any failure in this method is only written to the console, so the caller gets no
                // error entry.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
