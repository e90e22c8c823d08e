/*
 * Fills a Word content control (SdtRun or SdtBlock) with a formatted value, either by rewriting
 * its text in place or by replacing the whole control with a plain run or paragraph. ExecuteTask
 * reads the element, value, format provider and flags from the execution context, while the static
 * Execute takes the same inputs as arguments. Both locate the content control, then call
 * UpdateContentControl or ReplaceContentControl. Those two read the format from the control's
 * current text, falling back to a default, and format the value according to its runtime type. The
 * result is written through SetTextWithLineBreaks or AppendTextWithLineBreaks, which run the text
 * through SplitIntoLines and XmlTextSanitizer. Problems are reported as messages in a
 * RuleErrorList.
 */
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.ShipRules.Common;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Qty = GALDALOR.Brix.Units.Quantity;
using Report = GALDALOR.Nauticus.Hull.Report.ObjectModel;
using Run = DocumentFormat.OpenXml.Wordprocessing.Run; // Weldetec.TaskExecution has a Run too

namespace GALDALOR.Nauticus.Hull.Report.Tasks
{
	public class UpdateValue : Task
	{
		/// <summary>
		/// Holds the name of the context key whose value is the document element to fill, not the
		/// element itself; the other InputFromContext properties are key names in the same way.
		/// </summary>
		[TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "ValueContentControl")]
		public string ValueContentControl { get; set; }

		[TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "ValueObject")]
		public string ValueObject { get; set; }

		/// <summary>
		/// A context key: when the context holds no IFormatProvider under it, ExecuteTask stores
		/// the invariant number format there, which is why it is marked as output.
		/// </summary>
		[TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "FormatProvider")]
		public string FormatProvider { get; set; }

		/// <summary>
		/// First tried as a context key; if the context holds no string under that key, the
		/// property's own text is used as the format.
		/// </summary>
		[TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "DefaultDataFormat")]
		public string DefaultDataFormat { get; set; }

		/// <summary>
		/// Names a context key holding a bool that selects replacing the control over updating it
		/// in place.
		/// </summary>
		[TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "DeleteContentControl")]
		public string DeleteContentControl { get; set; }

		/// <summary>
		/// Context key under which the Text created by a replacement is stored for later tasks.
		/// </summary>
		[TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "CurrentDocumentChild")]
		public string CurrentDocumentChild { get; set; }

		protected override void ExecuteTask(IExecutionContext context)
		{
			base.ExecuteTask(context);

			// The error list always comes from the fixed key "ErrorList"; the as-cast leaves it
			// null if that entry is missing or of another type.
			var errorList = context["ErrorList"] as RuleErrorList;
			var ccNameOrObject = context[ValueContentControl];
			// Only an OpenXmlElement is accepted; any other context value, such as a name string,
			// leaves elemRun null and leads to the error branch below.
			var elemRun = ccNameOrObject as OpenXmlElement;
			var valueObject = context[ValueObject];
			var localFormatProvider = context[FormatProvider] as IFormatProvider;

			// Writing the fallback back to the context means later tasks that read the same key
			// get the same provider.
			if (localFormatProvider == null)
			{
				localFormatProvider = CultureInfo.InvariantCulture.NumberFormat;
				context[FormatProvider] = localFormatProvider;
			}

			string defaultFormat = string.Empty;

			// Example: DefaultDataFormat "F2" with no context entry under "F2" gives the format
			// "F2"; if the context holds the string "N1" under "F2", then "N1" is used. An empty
			// property leaves the default format empty.
			if (!string.IsNullOrEmpty(DefaultDataFormat))
			{
				defaultFormat = context[DefaultDataFormat] as string;
				if (defaultFormat == null)
				{
					defaultFormat = DefaultDataFormat;
				}
			}

			if (null != elemRun)
			{
				// If the element is not itself a content control (for instance a paragraph that
				// holds one), the first SdtRun descendant in document order is used, and the first
				// SdtBlock only if there is no SdtRun. If neither exists, the element is filled as
				// it is.
				if ((!(elemRun is SdtRun)) && (!(elemRun is SdtBlock)))
				{
					OpenXmlElement newElemRun = null;
					var sdtElements = elemRun.Descendants<SdtRun>();
					if (sdtElements != null && sdtElements.Any())
					{
						newElemRun = sdtElements.First();
					}
					if (newElemRun == null)
					{
						var sdtElements1 = elemRun.Descendants<SdtBlock>();
						if (sdtElements1 != null && sdtElements1.Any())
						{
							newElemRun = sdtElements1.First();
						}
					}
					if (null != newElemRun)
					{
						// If outer element is paragraph
						elemRun = newElemRun;
					}
				}

				bool deleteContentControl = false;
				// With no key configured, the property is set to the default key name, but the
				// flag stays false for this call, so the control is updated in place. The cast
				// below throws if the key holds a non-bool value.
				if (string.IsNullOrEmpty(DeleteContentControl))
				{
					DeleteContentControl = "deleteContentControl";
				}
				else if (context[DeleteContentControl] != null)
				{
					deleteContentControl = (bool)context[DeleteContentControl];
				}

				if (deleteContentControl)
				{
					// A node comes back only when the control sat in a paragraph or a table cell;
					// otherwise it is null and the context entry keeps its previous value.
					var node = ReplaceContentControl(errorList, elemRun, valueObject, localFormatProvider, defaultFormat);
					if (string.IsNullOrEmpty(CurrentDocumentChild))
					{
						this.CurrentDocumentChild = "currentDocumentChild";
					}
					if (node != null)
					{
						context[CurrentDocumentChild] = node;
					}
				}
				else
				{
					UpdateContentControl(errorList, elemRun, valueObject, localFormatProvider, defaultFormat);
				}
			}
			else
			{
				errorList.Add(new Message("Error in task UpdateValue: ReportDocumentItem not found", "Error in updating Word report template file", MessageType.Error));
			}
		}

		/// <summary>
		/// Static executable method.
		/// </summary>
		/// <param name="elemRun"></param>
		/// <param name="elemValue"></param>
		/// <param name="defaultFormat"></param>
		/// <param name="deleteContentControl"></param>
		/// <param name="errorList"></param>
		/// <param name="newTextElement"></param>
		public static void Execute(OpenXmlElement elemRun, object elemValue, string defaultFormat, bool deleteContentControl, RuleErrorList errorList, out OpenXmlElement newTextElement)
		{
			// Same flow as ExecuteTask without the context: it always uses the invariant number
			// format. The out element is set only when a replacement in a paragraph or table cell
			// produces a new Text.
			IFormatProvider localFormatProvider = CultureInfo.InvariantCulture.NumberFormat; ;
			newTextElement = null;

			if (null != elemRun)
			{
				// Same descent as ExecuteTask: the first SdtRun, then the first SdtBlock, when the
				// given element is not a content control.
				if ((!(elemRun is SdtRun)) && (!(elemRun is SdtBlock)))
				{
					OpenXmlElement newElemRun = null;
					var sdtElements = elemRun.Descendants<SdtRun>();
					if (sdtElements != null && sdtElements.Any())
					{
						newElemRun = sdtElements.First();
					}
					if (newElemRun == null)
					{
						var sdtElements1 = elemRun.Descendants<SdtBlock>();
						if (sdtElements1 != null && sdtElements1.Any())
						{
							newElemRun = sdtElements1.First();
						}
					}
					if (null != newElemRun)
					{
						// If outer element is paragraph
						elemRun = newElemRun;
					}
				}

				if (deleteContentControl)
				{
					newTextElement = ReplaceContentControl(errorList, elemRun, elemValue, localFormatProvider, defaultFormat);
				}
				else
				{
					UpdateContentControl(errorList, elemRun, elemValue, localFormatProvider, defaultFormat);
				}
			}
			else
			{
				errorList.Add(new Message("Error in task UpdateValue: ReportDocumentItem not found", "Error in updating Word report template file", MessageType.Error));
			}
		}

		/// <summary>
		/// Updates the content control within the document.
		/// </summary>
		private static void UpdateContentControl(RuleErrorList errorList, OpenXmlElement sdtRun, object elemValue,  IFormatProvider formatProvider, string defaultFormat)
		{
			string textItemTextValue = string.Empty;
			// The control's placeholder text, joined across all its Text descendants, serves as
			// the format string. Example: placeholder Texts "0." and "00" give "0.00", so the
			// double 3.14159 becomes "3.14".
			Text[] FlatTextArray = sdtRun.Descendants<Text>().ToArray<Text>();
			var textItems = sdtRun.Descendants<Text>();

			// A control with no Text descendant gets nothing written and only adds a warning.
			if (textItems != null && (textItems.Count() > 0))
			{
				var textItem = sdtRun.Descendants<Text>().First();
				var numberOfItems = sdtRun.Descendants<Text>().Count();
				for (int i = FlatTextArray.GetLowerBound(0); i <= FlatTextArray.GetUpperBound(0); i++)
				{
					textItemTextValue += FlatTextArray[i].Text;
				}

				// An empty placeholder falls back to the default format, which may also be empty.
				var valueFormat = textItemTextValue;
				if (valueFormat == string.Empty)
				{
					valueFormat = defaultFormat;
				}

				// Stays as the written text when elemValue is null, alongside the error message.
				string formattedValue = "DataNotFound";

				try
				{
					// Bool and string values go through FormatStringContent, which can truncate,
					// map or highlight them. The typed values below use the format as a format
					// specifier instead.
					if (elemValue is bool)
					{
						formattedValue = elemValue.ToString();
						FormatStringContent(sdtRun, ref formattedValue, valueFormat);
					}
					else if (elemValue is string)
					{
						formattedValue = elemValue as string;
						FormatStringContent(sdtRun, ref formattedValue, valueFormat);
					}
					else if (elemValue is double)
					{
						var valueToFormat = (double)elemValue;
						if (valueFormat != string.Empty)
						{
							// The format is embedded into a composite format string. Example: "F1"
							// with 3.14159 gives "3.1". A specifier that the type rejects, such as
							// "X9" for a double, throws and is caught below.
							formattedValue = string.Format(formatProvider, "{0:" + valueFormat + "}", valueToFormat);
						}
						else
						{
							// With no format at all, ToString runs without formatProvider, so the
							// current culture applies.
							formattedValue = elemValue.ToString();
						}
					}
					else if (elemValue is DateTime)
					{
						var valueToFormat = (DateTime)elemValue;
						if (valueFormat != string.Empty)
						{
							formattedValue = string.Format(formatProvider, "{0:" + valueFormat + "}", valueToFormat);
						}
						else
						{
							formattedValue = elemValue.ToString();
						}
					}
					else if (elemValue is GALDALOR.Brix.Units.Length)
					{
						var valueToFormat = (GALDALOR.Brix.Units.Length)elemValue;
						if (valueFormat != string.Empty)
						{
							// Length and the Qty alias both use their own ToString(string,
							// IFormatProvider) overload with the same format and provider.
							formattedValue = valueToFormat.ToString(valueFormat, formatProvider);
						}
						else
						{
							formattedValue = valueToFormat.ToString();
						}
					}
					else if (elemValue is Qty)
					{
						var valueToFormat = (Qty)elemValue;
						if (valueFormat != string.Empty)
						{
							formattedValue = valueToFormat.ToString(valueFormat, formatProvider);
						}
						else
						{
							formattedValue = valueToFormat.ToString();
						}
					}
					else if (elemValue != null)
					{
						// Assume string
						formattedValue = elemValue.ToString();
					}
					else
					{
						errorList.Add(new Message("Error in task UpdateValue: ReportDocument object value not found", "Error in updating Word report template file", MessageType.Error));
					}

					// A placeholder split over several Text elements is collapsed into the first
					// one, which then gets the whole value. This runs only when formatting
					// succeeded, because an exception skips it.
					if (numberOfItems > 1)
					{
						var textItemsToRemove = sdtRun.Descendants<Text>().ToList();
						foreach (var textElem in textItemsToRemove)
						{
							if (textElem != textItem)
							{
								textElem.Remove();
							}
						}
					}
				}
				catch (Exception)
				{
					errorList.Add(new Message("Error in task UpdateValue: ReportDocumentItem or value not found", "Error in updating Word report template file", MessageType.Warning));
					// The failing format is shown in the document, e.g.
					// "ErrorCouldNotUseFormat:'X9'".
					formattedValue = "ErrorCouldNotUseFormat:'" + valueFormat + "'";
				}

				// Runs on the success and failure paths alike, overwriting the placeholder in the
				// first Text.
				SetTextWithLineBreaks(textItem, formattedValue);
			}
			else
			{
				errorList.Add(new Message(
					"UpdateValue-UpdateContentControl: ReportDocumentItem text element not found for value: " + elemValue?.ToString(),
					"Missing data when updating Word report template file",
					MessageType.Warning));
			}
		}

		/// <summary>
		/// Replaces the content control within the document.
		/// </summary>
		private static Text ReplaceContentControl(RuleErrorList errorList, OpenXmlElement sdtRun, object elemValue, IFormatProvider formatProvider, string defaultFormat)
		{
			string textItemTextValue = string.Empty;
			// The format lookup and the type dispatch match UpdateContentControl; the two methods
			// differ only in what happens to the control afterwards.
			Text[] FlatTextArray = sdtRun.Descendants<Text>().ToArray();
			var textItems = sdtRun.Descendants<Text>();

			if (textItems != null && textItems.Any())
			{
				var textItem = sdtRun.Descendants<Text>().First();
				var numberOfItems = sdtRun.Descendants<Text>().Count();
				for (int i = FlatTextArray.GetLowerBound(0); i <= FlatTextArray.GetUpperBound(0); i++)
				{
					textItemTextValue += FlatTextArray[i].Text;
				}

				var valueFormat = textItemTextValue;
				if (valueFormat == string.Empty)
				{
					valueFormat = defaultFormat;
				}

				string formattedValue = "DataNotFound";

				try
				{
					if (elemValue is bool)
					{
						formattedValue = elemValue.ToString();
						FormatStringContent(sdtRun, ref formattedValue, valueFormat);
					}
					else if (elemValue is string)
					{
						formattedValue = elemValue as string;
						FormatStringContent(sdtRun, ref formattedValue, valueFormat);
					}
					else if (elemValue is double)
					{
						var valueToFormat = (double)elemValue;
						if (valueFormat != string.Empty)
						{
							formattedValue = string.Format(formatProvider, "{0:" + valueFormat + "}", valueToFormat);
						}
						else
						{
							formattedValue = elemValue.ToString();
						}
					}
					else if (elemValue is DateTime)
					{
						var valueToFormat = (DateTime)elemValue;
						if (valueFormat != string.Empty)
						{
							formattedValue = string.Format(formatProvider, "{0:" + valueFormat + "}", valueToFormat);
						}
						else
						{
							formattedValue = elemValue.ToString();
						}
					}
					else if (elemValue is GALDALOR.Brix.Units.Length)
					{
						var valueToFormat = (GALDALOR.Brix.Units.Length)elemValue;
						if (valueFormat != string.Empty)
						{
							formattedValue = valueToFormat.ToString(valueFormat, formatProvider);
						}
						else
						{
							formattedValue = valueToFormat.ToString();
						}
					}
					else if (elemValue is Qty)
					{
						var valueToFormat = (Qty)elemValue;
						if (valueFormat != string.Empty)
						{
							formattedValue = valueToFormat.ToString(valueFormat, formatProvider);
						}
						else
						{
							formattedValue = valueToFormat.ToString();
						}
					}
					else if (elemValue != null)
					{
						// Assume string
						formattedValue = elemValue.ToString();
					}
					else
					{
						errorList.Add(new Message("Error in task UpdateValue-ReplaceContentControl: ReportDocument object value not found", "Error in updating Word report template file", MessageType.Error));
					}
				}
				catch (Exception)
				{
					errorList.Add(new Message("Error in task UpdateValue-ReplaceContentControl: ReportDocumentItem or value not found", "Error in updating Word report template file", MessageType.Error));
					formattedValue = "ErrorCouldNotUseFormat:'" + valueFormat + "'";
				}

				// The parent decides the replacement: a run inside a paragraph, a paragraph inside
				// a table cell, and otherwise an in-place update.
				var parent = sdtRun.Parent;

				// An inline control is swapped for a new Run that carries a deep clone of the
				// first RunProperties found inside the control, so the control's formatting is
				// kept.
				if (null != parent && parent is Paragraph)
				{
					var newElement = new Run();
					var runProperties = sdtRun.Descendants<RunProperties>();
					RunProperties runProperty = null;
					if (runProperties != null)
					{
						runProperty = runProperties.FirstOrDefault<RunProperties>();
					}

					if (runProperty != null)
					{
						OpenXmlElement element = runProperty.CloneNode(true);
						newElement.AppendChild<OpenXmlElement>(element);
					}

					Text newTextItem = AppendTextWithLineBreaks(newElement, formattedValue);

					// ReplaceChild removes the control from the tree. The returned first Text of
					// the new run is what callers store as the current document child.
					parent.ReplaceChild<OpenXmlElement>(newElement, sdtRun);

					return newTextItem;
				}
				else if (null != parent && parent is TableCell)
				{
					// A table cell holds block content, so the replacement is a Paragraph wrapping
					// a single Run.
					var newElement = new Paragraph();
					var newRun = newElement.AppendChild<Run>(new Run());
					var runProperties = sdtRun.Descendants<RunProperties>();
					RunProperties runProperty = null;
					if (runProperties != null)
					{
						runProperty = runProperties.FirstOrDefault<RunProperties>();
					}

					if (runProperty != null)
					{
						OpenXmlElement element = runProperty.CloneNode(true);
						newRun.AppendChild<OpenXmlElement>(element);
					}

					Text newTextItem = AppendTextWithLineBreaks(newRun, formattedValue);

					parent.ReplaceChild<OpenXmlElement>(newElement, sdtRun);

					return newTextItem;
				}
				else
				{
					// Any other parent, or none, keeps the control and collapses its Texts into
					// the first one, as UpdateContentControl does; the method then returns null.
					if (numberOfItems > 1)
					{
						var textItemsToRemove = sdtRun.Descendants<Text>().ToList();
						foreach (var textElem in textItemsToRemove)
						{
							if (textElem != textItem)
							{
								textElem.Remove();
							}
						}
					}
					SetTextWithLineBreaks(textItem, formattedValue);
				}
			}
			else
			{
				errorList.Add(new Message(
					"UpdateValue-ReplaceContentControl: ReportDocumentItem text element not found for value: " + elemValue?.ToString(),
					string.Empty,
					MessageType.Warning));
			}

			return null;
		}

		/// <summary>
		/// Appends Text elements to the given Run, with Break elements inserted
		/// for any line separators (CR, LF, CRLF). Returns the first Text element.
		/// </summary>
		private static Text AppendTextWithLineBreaks(Run run, string value)
		{
			// Example: "A\r\nB" appends Text "A", a Break, then Text "B", and returns the Text
			// "A". Preserve keeps leading and trailing spaces that Word would otherwise drop.
			var lines = SplitIntoLines(value);

			Text first = null;
			for (int i = 0; i < lines.Length; i++)
			{
				if (i > 0)
				{
					run.AppendChild<Break>(new Break());
				}

				var txt = new Text(lines[i]);
				txt.Space = SpaceProcessingModeValues.Preserve;
				run.AppendChild(txt);

				if (first == null)
				{
					first = txt;
				}
			}

			return first;
		}

		/// <summary>
		/// Sets the text of an existing Text leaf element, inserting Break elements
		/// in its place for any line separators. The first line becomes the Text
		/// element itself; subsequent lines become new Break + Text pairs inserted
		/// immediately after.
		/// </summary>
		private static void SetTextWithLineBreaks(OpenXmlLeafTextElement textElement, string value)
		{
			var lines = SplitIntoLines(value);

			// Indexing is safe because SplitIntoLines returns at least one element.
			textElement.Text = lines[0];
			if (textElement is Text first)
			{
				first.Space = SpaceProcessingModeValues.Preserve;
			}

			// A Text without a parent cannot take siblings, so in that case only the first line is
			// kept.
			if (lines.Length == 1 || textElement.Parent == null)
			{
				return;
			}

			// The anchor moves forward after each insert, so every Break and Text pair lands after
			// the previous one and the lines stay in order.
			OpenXmlElement anchor = textElement;
			for (int i = 1; i < lines.Length; i++)
			{
				anchor = anchor.InsertAfterSelf(new Break());
				var txt = new Text(lines[i]);
				txt.Space = SpaceProcessingModeValues.Preserve;
				anchor = anchor.InsertAfterSelf(txt);
			}
		}

		private static string[] SplitIntoLines(string value)
		{
			// Sanitizing comes before splitting, so vertical tabs and form feeds that become "\n"
			// turn into breaks. Example: "a\fb" gives ["a", "b"].
			value = XmlTextSanitizer.Sanitize(value);
			if (string.IsNullOrEmpty(value))
			{
				// Null or empty input yields one empty line, which clears the target text.
				return new[] { string.Empty };
			}
			// CRLF is listed first so that it counts as one separator rather than two.
			// StringSplitOptions.None keeps blank lines: "a\r\n\r\nb" gives ["a", "", "b"].
			return value.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
		}

		/// <summary>
		/// Format the string to a required length and make error context red
		/// </summary>
		/// <param name="sdtRun"></param>
		/// <param name="formattedValue"></param>
		/// <param name="valueFormat"></param>
		private static void FormatStringContent(OpenXmlElement sdtRun, ref string formattedValue, string valueFormat)
		{
			// Handle disabled table cell
			if (formattedValue == "<disabled table cell>")
			{
				// The marker value is blanked, and the enclosing cell, found as the parent or
				// grandparent, gets a clear shading pattern with a fixed fill colour.
				var cell = sdtRun.Parent as TableCell ?? sdtRun.Parent?.Parent as TableCell;
				if (cell != null)
				{
					formattedValue = "";
					var props = cell.GetFirstChild<TableCellProperties>();
					if (props == null)
					{
						props = new TableCellProperties();
						// Prepending keeps the cell properties as the cell's first child, where
						// the Open XML schema expects them.
						cell.PrependChild(props);
					}
					if (props.Shading == null)
					{
						props.Shading = new Shading();
					}
					props.Shading.Val = ShadingPatternValues.Clear;
					props.Shading.Color = "auto";
					props.Shading.Fill = "F2F2F2";
				}
			}

			// The text after the last colon selects a rule: a number sets a maximum length, and
			// suffixes "OK" and "FROMBOOL" select mappings. A format without a colon leaves the
			// value unchanged.
			int formatSeparatorIndex = valueFormat.LastIndexOf(':');
			if (formatSeparatorIndex >= 0)
			{
				int stringLengthMax;
				if (int.TryParse(valueFormat.Substring(formatSeparatorIndex + 1), out stringLengthMax))
				{
					// Example: format "x:10" and the 12-character value "ABCDEFGHIJKL" give the
					// first five characters, "...", and the last two: "ABCDE...KL", which is 10
					// characters.
					if (formattedValue.Length > stringLengthMax)
					{
						// Trim
						formattedValue = formattedValue.Substring(0, stringLengthMax - 5) + "..." + formattedValue.Substring(formattedValue.Length - 2, 2);
					}
				}
				else
				{
					// "!" characters are stripped, and a value of "NO" in any case gets a red
					// highlight on the first RunProperties. Example: "No!" becomes "No"
					// highlighted. Without RunProperties, no highlight is added.
					if (valueFormat.ToUpper().EndsWith("OK"))
					{
						formattedValue = formattedValue.Replace("!", string.Empty);
						if (formattedValue.ToUpper() == "NO")
						{
							// Make red
							var properties = sdtRun.Descendants<RunProperties>()?.FirstOrDefault();
							if (properties != null)
							{
								if (properties.Highlight == null)
								{
									properties.Highlight = new Highlight();
								}
								properties.Highlight.Val = HighlightColorValues.Red;
							}
						}
					}
					else if (valueFormat.ToUpper().EndsWith("FROMBOOL"))
					{
						// Should be preceded by two strings: {trueString},{falseString}:FROMBOOL
						int formatValueSeparatorIndex = valueFormat.IndexOf(',');
						// Example: "Yes,No:FROMBOOL" has the comma at 3 and the colon at 6, giving
						// trueString "Yes" and falseString "No" (length 6-3-1 = 2). The value
						// "True" then becomes "Yes", and any non-bool value becomes empty.
						if (!(formatValueSeparatorIndex <= 0 && formatValueSeparatorIndex >= formatSeparatorIndex))
						{
							string trueString = valueFormat.Substring(0, formatValueSeparatorIndex);
							string falseString = valueFormat.Substring(formatValueSeparatorIndex + 1, formatSeparatorIndex - formatValueSeparatorIndex - 1);
							if (bool.TryParse(formattedValue.ToLower(), out bool test))
							{
								// It's a bool value so format accordingly
								if (test)
								{
									formattedValue = trueString;
								}
								else
								{
									formattedValue = falseString;
								}
							}
							else
							{
								// Not a bool so certainly not intended for this purpose
								formattedValue = "";
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Sanitizes strings before they are written into an Open XML package.
	/// Strings can legitimately contain characters (most commonly BOM-decoded
	/// control characters such as VT 0x0B / FF 0x0C) that are invalid XML 1.0 chars
	/// and would corrupt the document part when saved.
	/// </summary>
	public static class XmlTextSanitizer
	{
		/// <summary>
		/// The first pass only looks for a character that needs changing. If there is none, the
		/// input instance is returned unchanged and no builder is allocated.
		/// </summary>
		public static string Sanitize(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}

			bool needsWork = false;
			for (int i = 0; i < value.Length; i++)
			{
				char c = value[i];
				// Vertical tab and form feed get their own check because they are turned into
				// newlines rather than dropped.
				if (c == '\v' || c == '\f' || !System.Xml.XmlConvert.IsXmlChar(c))
				{
					needsWork = true;
					break;
				}
			}

			if (!needsWork)
			{
				return value;
			}

			var sb = new System.Text.StringBuilder(value.Length);
			for (int i = 0; i < value.Length; i++)
			{
				char c = value[i];
				if (c == '\v' || c == '\f')
				{
					sb.Append('\n');
					continue;
				}

				// Surrogate halves fail IsXmlChar on their own, so a high and low pair is tested
				// together; note that IsXmlSurrogatePair takes the low char first. Lone surrogates
				// fall through and are dropped.
				if (char.IsHighSurrogate(c) && i + 1 < value.Length && char.IsLowSurrogate(value[i + 1]))
				{
					if (System.Xml.XmlConvert.IsXmlSurrogatePair(value[i + 1], c))
					{
						sb.Append(c);
						sb.Append(value[i + 1]);
					}
					// Both halves are consumed even when the pair is rejected, so a rejected pair
					// vanishes entirely.
					i++; // consume the pair
					continue;
				}

				if (System.Xml.XmlConvert.IsXmlChar(c))
				{
					sb.Append(c);
				}
			}

			return sb.ToString();
		}
	}
}
