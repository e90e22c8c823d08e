using System;
using Weldetec.TaskExecution;
using System.Collections.Generic;
using GALDALOR.ShipRules.Common;
using GALDALOR.Common;
using GALDALOR.Sesam.Commons.SifTool;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Tasks
{
    /// <summary>
    /// This task reads element data from an MGenie result file.
    /// </summary>
    public class GetElementDataFromResultFile : Task
    {
        private const string ErrorHeader = "Error in task GetElementDataFromResultFile: ";

        /// <summary>
        /// Result File Name
        /// </summary>
        public string ResultFileName { get; set; }

        /// <summary>
        /// ElementList
        /// </summary>
        public string ElementList { get; set; }

        /// <summary>
        /// Name of element data that should be stored in context
        /// </summary>
        public string ElementData { get; set; }

        /// <summary>
        /// Name of element data that should be stored in context
        /// </summary>
        public string BeamSectData { get; set; }

        /// <summary>
        /// Execution of the task.
        /// </summary>
        /// <param name="context">The execution context.</param>
        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            // set input parameters
            var resultFile = context[ResultFileName] as string;

            var ilist = context[ElementList] as List<int>;
            // set output parameters
            List<ElementDataInterfaceObject> elementdata = new List<ElementDataInterfaceObject>();

            //If the elementList or resultFile are not references, try to see if they contain the elemen number/path
            if (string.IsNullOrEmpty(resultFile))
            {
                resultFile = ResultFileName;
            }

            if (ilist == null)
            {
                // A key that holds no boxed int gives 0, so the ElementList text is read below.
                int id = context[ElementList] is int boxedId ? boxedId : 0;

                if (id <= 0)
                {
                    // When the context value is not positive, the ElementList text itself is read
                    // as an element number; text that is not a number throws.
                    id = Convert.ToInt32(ElementList);
                }

                ilist = new List<int>();
                // A single id of zero or below gives an empty element list.
                if (id > 0)
                    ilist.Add(id);
            }
            // A null reader means the input check failed; the task returns without writing output
            // to the context.
            var reader = PrUtils.CheckInputAndGetReader(context, ilist, resultFile, ErrorHeader);
            if (reader == null)
                return;

            Dictionary<int, BasicBeamSection> beamSectionList=null;

            try
            {   

                beamSectionList = reader.GetBeamSections(ilist, out var crossSectionDict);
                foreach (int elmtId in ilist)
                {
                    ElementDataInterfaceObject elmtData = new ElementDataInterfaceObject();
                    int elmtType = reader.GetElementType(elmtId);
                    reader.GetElementMaterial(elmtId, out var thickness, out var yieldStress, out var emodule);
                    List<ModelNode> elmtNodes = reader.GetElementNodes(elmtId);
                    elmtData.InternalElementId = elmtId;
                    elmtData.ElementType = elmtType;
                    elmtData.NumberOfNodes = elmtNodes.Count;

                    // GeoNumber is filled only for elements with an entry in the cross-section
                    // map, mostly beams; other elements keep 0.
                    if (crossSectionDict.ContainsKey(elmtId))
                        {
                        int geoNr = crossSectionDict[elmtId];
                        elmtData.GeoNumber = geoNr;
                    }

                    elmtData.Thickness = thickness;
                    elmtData.YieldStress = yieldStress;
                    elmtData.EModule = emodule;

                    // Starting with the extreme opposite values makes the first node set every
                    // bound; an element with no nodes keeps MaxValue and MinValue.
                    var minX = double.MaxValue; 
                    var maxX = double.MinValue; 
                    var minY = double.MaxValue; 
                    var maxY = double.MinValue; 
                    var minZ = double.MaxValue; 
                    var maxZ = double.MinValue; 
                    
                    foreach (ModelNode n in elmtNodes)
                    {
                        if (n.X < minX)
                        {
                            minX = n.X;
                        }

                        if (n.X > maxX)
                        {
                            maxX = n.X;
                        }

                        if (n.Y < minY)
                        {
                            minY = n.Y;
                        }

                        if (n.Y > maxY)
                        {
                            maxY = n.Y;
                        }

                        if (n.Z < minZ)
                        {
                            minZ = n.Z;
                        }

                        if (n.Z > maxZ)
                        {
                            maxZ = n.Z;
                        }
                    }

                    elmtData.Extend.MinX = minX;
                    elmtData.Extend.MaxX = maxX;
                    elmtData.Extend.MinY = minY;
                    elmtData.Extend.MaxY = maxY;
                    elmtData.Extend.MinZ = minZ;
                    elmtData.Extend.MaxZ = maxZ;

                    elementdata.Add(elmtData);
                }
            }
            catch (Exception e)
            {
                // On any read error the task returns early, so neither element data nor beam
                // sections are written to the context.
                RuleErrorList.Add(context, "Error in task GetElementDataFromResultFile: could not read elements data.", "Error in reading result file: " + resultFile + ", " + e.Message, MessageType.Error);
                return;
            }
                  
            context[ElementData] = elementdata;
            // The beam sections are stored only when at least one was found, so an earlier value
            // under the same key stays in place.
            if(beamSectionList.Count>0)
                context[BeamSectData] = beamSectionList;
        }

    }


    /// <summary>
    /// A data holder for element data
    /// </summary>
    public class ElementDataInterfaceObject
    {
        /// <summary>
        /// Element Id.
        /// </summary>
        public int InternalElementId { get; set; }

        /// <summary>
        /// Element type.
        /// </summary>
        public int ElementType { get; set; }

        /// <summary>
        /// Number of nodes.
        /// </summary>
        public int NumberOfNodes { get; set; }

        /// <summary>
        /// Corrsesponding geometry number (beams only)
        /// </summary>
        public int GeoNumber { get; set; }

        /// <summary>
        /// Thickness: needed for elements with same yieldstress and emodule but not same thickness
        /// </summary>
        public double Thickness { get; set; }

        /// <summary>
        /// Yieldstress
        /// </summary>
        public double YieldStress { get; set; }

        /// <summary>
        /// Emodule
        /// </summary>
        public double EModule { get; set; }

        /// <summary>
        /// Element extend 
        /// </summary>
        public ElementExtend Extend { get; set; } = new ElementExtend();
    }

    /// <summary>
    /// Extend of an element
    /// </summary>
    public class ElementExtend
    {
        /// <summary>
        /// Minimum x-value 
        /// </summary>
        public double MinX { get; set; }
        /// <summary>
        /// Maximum x-value 
        /// </summary>
        public double MaxX { get; set; }
        /// <summary>
        /// Minimum y-value 
        /// </summary>
        public double MinY { get; set; }
        /// <summary>
        /// Maximum y-value 
        /// </summary>
        public double MaxY { get; set; }
        /// <summary>
        /// Minimum z-value 
        /// </summary>
        public double MinZ { get; set; }
        /// <summary>
        /// Maximum z-value 
        /// </summary>
        public double MaxZ { get; set; }
    }
}
