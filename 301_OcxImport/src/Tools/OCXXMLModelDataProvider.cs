/*
 * Loads an OCX XML document and flattens its vessel hierarchy into typed lists of panels, plates,
 * brackets, stiffeners, connection configurations and penetrations. Initialize must run before any
 * list is read, and the lists are null until it does. Each list is built from the ones before it,
 * so the order of steps in Initialize matters. Plates and brackets are gathered both from panel
 * ComposedOf elements and directly under vessels. GetDryWeight reads the dry weight quantity of a
 * plate, panel, stiffener or bracket.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using OCX_Schema.ocx;

namespace OcxImport.Tools
{
    public class OcxXmlModelDataProvider
    {
        public ocxXML_T Model { get; private set; }
        public List<Vessel_T> Vessels { get; private set; }
        public List<Panel_T> Panels { get; private set; }
        /// <summary>
        /// Kept private because it is only an intermediate step for collecting brackets and plates.
        /// </summary>
        private List<ComposedOf_T> ComposedOf { get; set; }
        public List<Stiffener_T> Stiffeners { get; private set; }
        public List<Plate_T> Plates { get; private set; }
        public List<Bracket_T> Brackets { get; private set; }
        public List<ConnectionConfiguration_T> ConnectionConfigurations { get; private set; }
        public List<Penetration_T> Penetrations { get; private set; }

        /// <summary>
        /// Throws ArgumentException for a missing file before any parsing, leaving all lists unset.
        /// </summary>
        public void Initialize(string fileNamePath)
        {
            if (!File.Exists(fileNamePath))
            {
                throw new ArgumentException("Cannot find file " + fileNamePath + ". OcxXmlModelDataProvider is not initialized.");
            }
            Model = GetOcxModel(fileNamePath);
            Vessels = GetOcxVessels(Model);
            Panels = GetOcxPanels(Vessels);
            // ComposedOf must be built before Brackets and Plates, which read from it. Panels must
            // be built before Stiffeners.
            ComposedOf = GetComposedOf(Panels);
            Brackets = GetOcxBrackets(Vessels, ComposedOf);
            Stiffeners = GetOcxStiffeners(Panels, Brackets);
            Plates = GetOcxPlates(Vessels, ComposedOf);
            ConnectionConfigurations = GetConnectionConfigurations(Stiffeners);
            Penetrations = GetPenetrations(Stiffeners);
        }

        private static ocxXML_T GetOcxModel(string fileNamePath)
        {
            // Only the first ocxXML root element of the document is used.
            return new OcxReader.OcxDocumentContainer(fileNamePath).DexXmlDocument.ocxXML.First;
        }

        private static List<Panel_T> GetOcxPanels(IEnumerable<Vessel_T> vessels)
        {
            return vessels.SelectMany(x => x.Panel.Cast<Panel_T>()).ToList();
        }

        private static List<Stiffener_T> GetOcxStiffeners(IEnumerable<Panel_T> panels, IEnumerable<Bracket_T> brackets)
        {
            // Stiffeners are collected only from the StiffenedBy elements of panels; the brackets
            // argument plays no part in the result.
            return panels.SelectMany(x => x.StiffenedBy.Cast<StiffenedBy_T>()).SelectMany(x => x.Stiffener.Cast<Stiffener_T>()).ToList();
        }

        private static List<Bracket_T> GetOcxBrackets(IEnumerable<Vessel_T> vessels, IEnumerable<ComposedOf_T> composedOf)
        {
            // Brackets inside panels come first in the list, followed by those placed directly
            // under a vessel.
            var brackets = composedOf.SelectMany(x => x.Bracket.Cast<Bracket_T>()).ToList();
            brackets.AddRange(vessels.SelectMany(x => x.Bracket.Cast<Bracket_T>()));
            return brackets;
        }

        private static List<ComposedOf_T> GetComposedOf(IEnumerable<Panel_T> panels)
        {
            return panels.SelectMany(x => x.ComposedOf.Cast<ComposedOf_T>()).ToList();
        }

        private static List<Plate_T> GetOcxPlates(IEnumerable<Vessel_T> vessels, IEnumerable<ComposedOf_T> composedOf)
        {
            // The same two-source order applies here: panel plates first, then vessel-level
            // plates.
            var plates = composedOf.SelectMany(x => x.Plate.Cast<Plate_T>()).ToList();
            plates.AddRange(vessels.SelectMany(x => x.Plate.Cast<Plate_T>()));
            return plates;
        }

        private static List<Vessel_T> GetOcxVessels(ocxXML_T model)
        {
            return model.Vessel.Cast<Vessel_T>().ToList();
        }

        private static List<Penetration_T> GetPenetrations(IEnumerable<Stiffener_T> stiffeners)
        {
            return stiffeners.SelectMany(x => x.Penetration.Cast<Penetration_T>()).ToList();
        }

        private static List<ConnectionConfiguration_T> GetConnectionConfigurations(IEnumerable<Stiffener_T> stiffeners)
        {
            return stiffeners.SelectMany(x => x.ConnectionConfiguration.Cast<ConnectionConfiguration_T>()).ToList();
        }

        /// <summary>
        /// Only the first PhysicalProperties and its first DryWeight are read. The result is null
        /// when either is absent.
        /// </summary>
        public Quantity_T GetDryWeight(EntityBase_T entityBaseItem)
        {
            Quantity_T dryWeightString = null;
            var asPlate = entityBaseItem as Plate_T;
            if (asPlate != null)
            {
                var pp = asPlate.PhysicalProperties;
                dryWeightString = pp.Exists && pp.First.DryWeight.Exists ? pp.First.DryWeight.First : null;
            }
            else
            {
                var asPanel = entityBaseItem as Panel_T;
                if (asPanel != null)
                {
                    dryWeightString = asPanel.PhysicalProperties.Exists && asPanel.PhysicalProperties.First.DryWeight.Exists ? asPanel.PhysicalProperties.First.DryWeight.First : null;
                }
                else
                {
                    var asStiffener = entityBaseItem as Stiffener_T;
                    if (asStiffener != null)
                    {
                        dryWeightString = asStiffener.PhysicalProperties.Exists && asStiffener.PhysicalProperties.First.DryWeight.Exists ? asStiffener.PhysicalProperties.First.DryWeight.First : null;
                    }
                    else
                    {
                        var asBracket = entityBaseItem as Bracket_T;
                        if (asBracket != null)
                        {
                            dryWeightString = asBracket.PhysicalProperties.Exists && asBracket.PhysicalProperties.First.DryWeight.Exists ? asBracket.PhysicalProperties.First.DryWeight.First : null;
                        }
                        else
                        {
                            // Any type other than these four throws, so callers may only pass
                            // plates, panels, stiffeners or brackets.
                            throw new NotImplementedException(string.Format("GetDryWeight method not implemented for type {0}", entityBaseItem.GetType()));
                        }
                    }
                }
            }
            return dryWeightString;
        }
    }
}
