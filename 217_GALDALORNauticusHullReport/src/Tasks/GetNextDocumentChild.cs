/* file: Tasks/GetNextDocumentChild.cs */
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Report.ObjectModel;
using GALDALOR.ShipRules.Common;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;


namespace GALDALOR.Nauticus.Hull.Report.Tasks
{
    /// <summary>
    /// Advances a document-order walk from the element in the context to the next SdtRun or
    /// SdtBlock content control. Each call resumes from the element the previous call stored, so
    /// repeated calls visit the controls one after another.
    /// </summary>
    public class GetNextDocumentChild : Task
    {
        [TaskProperty(
            EnumTaskPropertyType.InputFromContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "Document Top Body")]
        public string DocumentTopBody { get; set; }

        /// <summary>
        /// The same variable is read as the starting point and overwritten with the element found.
        /// </summary>
        [TaskProperty(
            EnumTaskPropertyType.OutputToContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "Document Child")]
        public string CurrentDocumentChild { get; set; }

        /// <summary>
        /// Receives true when the walk reached the end of the body or ran out of elements.
        /// </summary>
        [TaskProperty(
            EnumTaskPropertyType.OutputToContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "IsAtEndOfDocument")]
        public string IsAtEndOfDocumentVariableName { get; set; }

        public override void Execute(IExecutionContext context)
        {
            base.Execute(context);

            OpenXmlElement currentChild = context[CurrentDocumentChild] as OpenXmlElement;
            // This element is kept so it can be stored in the root context if no next element is
            // found.
            OpenXmlElement preiousChild = currentChild;       //  For restoring to previous state if document depth runs out.
            OpenXmlElement nextChild = null;

            bool isAtEndOfDocument = false;

            if (currentChild != null)
            {
                bool done = false;
                do
                {
                    //  Enumerate the ContentPart by indexed order.
                    if (currentChild.HasChildren)
                    {
                        if (currentChild.FirstChild != null)
                        {
                            nextChild = currentChild.FirstChild;
                        }
                        else
                        {
                            // This is logged when an element reports children but has no first
                            // child; nextChild then stays null and the loop ends.
                            RuleErrorList.Add(context,
                                "Error in task GetNextDocumentChild: next ReportDocument child item not found", 
                                "Error in updating Word report template file", MessageType.Error);
                        }
                    }
                    else
                    {
                        //  If we can't go down in hierarchy, go sideways or upwards.
                        nextChild = currentChild.NextSibling();
                        if (nextChild == null)
                        {
                            //  If there is no [right] sibling, search upwards
                            OpenXmlElement topBody = context[DocumentTopBody] as OpenXmlElement;
                            // Climbs ancestors until one has a following sibling. It stops at the
                            // top body or at an element without a parent.
                            while (nextChild == null && (currentChild != topBody && currentChild.Parent != null))
                            {
                                currentChild = currentChild.Parent;
                                nextChild = currentChild.NextSibling();
                            }

                            // Climbing up to the body means the document is finished. The body's
                            // last child is returned with the end flag set, even when it is not a
                            // content control.
                            if (currentChild == topBody)
                            {
                                isAtEndOfDocument = true;
                                nextChild = topBody.LastChild;
                                done = true;
                            }
                        }
                    }

                    //  Test only for SdtRun and SdtBlock content controls, ignore others and find next SdtRun ot SdtBlock
                    if (nextChild is SdtRun || nextChild is SdtBlock)
                    {
                        // Only these two control types stop the walk. SdtCell and all other
                        // elements are stepped over.
                        done = true;
                    }
                    else
                    {
                        // A non-control element becomes the new current one, so the next round
                        // descends into it or moves past it.
                        currentChild = nextChild;
                    }

                } while (!done && nextChild != null);
            }

            // A null result means the walk fell off a parentless element before reaching the body,
            // or hit the logged first-child case.
            if (nextChild == null)
            {
                //  Keep the last visited child in the root context.
                IExecutionContext rootContext = context.RootContext;
                if (rootContext != null)
                    rootContext["previousDocumentChild"] = preiousChild;

                isAtEndOfDocument = true;
            }

            // This can store null, and a later call then does nothing but flag the end again.
            context[CurrentDocumentChild] = nextChild;
            context[IsAtEndOfDocumentVariableName] = isAtEndOfDocument;
        }

        /// <summary>
        /// This is the same walk with the top body passed in. Nothing is stored in a root context,
        /// and errorList is used only in the missing-first-child case.
        /// </summary>
        public static void Execute(OpenXmlElement currentChild, OpenXmlElement topBody, 
            RuleErrorList errorList, out OpenXmlElement nextChild, out bool isAtEndOfDocOrTableCell)
        {
            nextChild = null;
            isAtEndOfDocOrTableCell = false;

            if (currentChild != null)
            {
                bool done = false;
                do
                {
                    //  Enumerate the ContentPart by indexed order.
                    if (currentChild.HasChildren)
                    {
                        nextChild = currentChild.FirstChild;
                        if (nextChild == null)
                        {
                            errorList.Add(new Message("Error in task GetNextDocumentChild: next ReportDocument child item not found",
                                "Error in updating Word report template file", MessageType.Error));
                        }
                    }
                    else
                    {
                        //  If we can't go down in hierarchy, go sideways or upwards.
                        nextChild = currentChild.NextSibling();
                        if (nextChild == null)
                        {
                            //  If there is no [right] sibling, search upwards
                            while (nextChild == null && (currentChild != topBody && currentChild.Parent != null))
                            {
                                currentChild = currentChild.Parent;
                                nextChild = currentChild.NextSibling();
                            }

                            // The body was reached while climbing. The body's last child is
                            // returned and the loop stops.
                            if (currentChild == topBody)
                            {
                                isAtEndOfDocOrTableCell = true;
                                nextChild = topBody.LastChild;
                                done = true;
                            }
                        }
                    }

                    //  Test only for SdtRun and SdtBlock content controls, ignore others and find next SdtRun ot SdtBlock
                    if (nextChild is SdtRun || nextChild is SdtBlock)
                    {
                        done = true;
                    }
                    else
                    {
                        currentChild = nextChild;
                    }

                } while (!done && nextChild != null);
            }

            // A null result also counts as the end.
            if (nextChild == null)
                isAtEndOfDocOrTableCell = true;   
        }
    }
}
