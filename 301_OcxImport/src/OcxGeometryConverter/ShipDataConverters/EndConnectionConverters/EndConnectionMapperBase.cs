using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using OcxImport.ExtensionMethods;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;
using OcxReader.OcxConceptModel.ConnectionConfigurations;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using ConnectionConfiguration = OcxReader.OcxConceptModel.ConnectionConfigurations.ConnectionConfiguration;
using EndConnection = GALDALOR.Nauticus.Hull.ExportImportHMX.EndConnection;
using ModelStiffener = GALDALOR.Commons.StructuralModel.Model.Stiffener;
using Plate = GALDALOR.Commons.StructuralModel.Model.Plate;
using ShipData = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData;

namespace OcxImport.OcxGeometryConverter.ShipDataConverters.EndConnectionConverters
{
    /// <summary>
    /// Maps one connection configuration of the exchange file onto the model: an end connection of the ship data
    /// library (its id is the model type the configuration is imported as), the connection configuration of the model
    /// stiffener that holds it (position, library id, brackets, web stiffener) and the stiffener's connection concept
    /// at that point (attachment and bracket templates). Each configuration kind fills its own values; the forward
    /// bracket is the toe or tripping side, the aft bracket the backing side.
    /// </summary>
    public abstract class EndConnectionMapperBase
    {
        protected EndConnectionMapperBase(ConnectionConfiguration ocxConnectionConfiguration, List<Bracket> ocxBrackets, List<Stiffener> ocxStiffeners, Vessel vessel, List<ModelStiffener> modelStiffenersAndFlanges, List<Plate> modelBrackets, IOcxLogger logger, StructuralPart model)
        {
            OcxConnectionConfiguration = ocxConnectionConfiguration;
            OcxBrackets = ocxBrackets;
            OcxStiffeners = ocxStiffeners;
            Vessel = vessel;
            ModelStiffenersAndFlanges = modelStiffenersAndFlanges;
            ModelBrackets = modelBrackets;
            OcxLogger = logger;
            Model = model;
        }

        protected ConnectionConfiguration OcxConnectionConfiguration { get; }
        private List<Bracket> OcxBrackets { get; }
        private List<Stiffener> OcxStiffeners { get; }
        private Vessel Vessel { get; }
        private List<ModelStiffener> ModelStiffenersAndFlanges { get; }
        private List<Plate> ModelBrackets { get; }
        protected IOcxLogger OcxLogger { get; }
        protected StructuralPart Model { get; }

        /// <summary>
        /// Fills the kind's values of the library end connection; false when the kind gives nothing to import.
        /// </summary>
        protected abstract bool TryToMapTypeSpecific(EndConnection nhEndConnection, out NhConnectionConfigurationData mappedConnectionData);

        protected abstract void TryToSetStiffenerConnectionConceptTypeSpecific(ModelStiffener modelStiffener, StiffenerConnectionConcept stiffenerConnectionConcept);

        /// <summary>
        /// Maps the configuration; false when it gives nothing to import. The library id is -1 without a ship data
        /// library. A configuration whose stiffener is not in the model only gets its library end connection.
        /// </summary>
        public bool TryToMap(out int nhEndConnectionId)
        {
            nhEndConnectionId = -1;
            var nhEndConnection = new EndConnection { mName = OcxConnectionConfiguration.GetName() };
            if (!TryToMapTypeSpecific(nhEndConnection, out var mappedConnectionData))
                return false;

            var shipData = ShipData.CurrentInstance();
            if (shipData != null)
            {
                HmxHelper.UpdateLibraryFromUsedEndConnections(new List<EndConnection> { nhEndConnection }, shipData, out _, out var ids, false);
                nhEndConnectionId = ids[nhEndConnection.mId];
            }

            var ocxStiffener = OcxStiffeners.FirstOrDefault(x => x.ConnectionConfiguration?.Contains(OcxConnectionConfiguration) == true || x.Penetrations?.Contains(OcxConnectionConfiguration) == true);
            var modelStiffener = GetModelStiffener(ocxStiffener);
            if (modelStiffener == null)
            {
                OcxLogger.LogWarning($"End connection ({OcxConnectionConfiguration.DescriptionInfo()}) belongs to no stiffener of the model.", null);
                return true;
            }

            var configuration = modelStiffener.CreateConnectionConfiguration(OcxConnectionConfiguration.Id, OcxConnectionConfiguration.Name);
            configuration.LogicalPosition = OcxConnectionConfiguration.Point3D;
            configuration.LibraryId = nhEndConnectionId;
            configuration.Bracket1 = GetModelBracket(mappedConnectionData.Bracket1Ref);
            configuration.Bracket2 = GetModelBracket(mappedConnectionData.Bracket2Ref);
            configuration.WebStiffener = GetModelStiffener(mappedConnectionData.WebStiffenerRef);

            // A connection the stiffener's spans already made at this point takes the configuration.
            var concept = modelStiffener.StiffenerConnectionConcepts.FirstOrDefault(x => x.LogicalPosition.DistanceTo(configuration.LogicalPosition) < Tolerance.Snap)
                          ?? modelStiffener.CreateStiffenerConnectionConcept();
            concept.LogicalPosition = configuration.LogicalPosition;
            concept.ConnectionConfiguration = configuration;
            configuration.StiffenerConnectionConcept = concept;
            TryToSetStiffenerConnectionConceptTypeSpecific(modelStiffener, concept);
            return true;
        }

        private ModelStiffener GetModelStiffener(EntityBase ocxStiffener) => ocxStiffener == null ? null : ModelStiffenersAndFlanges.FirstOrDefault(x => x.ExternalReference?.ID == ocxStiffener.Id);

        protected ModelStiffener GetModelStiffener(EntityRefBase stiffenerRef) => GetModelStiffener(OcxStiffeners.FirstOrDefault(x => stiffenerRef.IsPointerTo(x)));

        /// <summary>
        /// The plate the bracket became in the model: one of the bracket's own plates, or the plate of the bracket's panel.
        /// </summary>
        private Plate GetModelBracket(ConnectedBracketRef bracketRef) => bracketRef == null ? null :
            ModelBrackets.FirstOrDefault(x => bracketRef.IsPointerTo(x.ExternalReference) || bracketRef.IsPointerTo(x.Panel?.ExternalReference));

        private Bracket GetOcxBracket(ConnectedBracketRef bracketRef) => OcxBrackets.FirstOrDefault(x => bracketRef.IsPointerTo(x));

        /// <summary>
        /// A bracket that is not in the file, or has no parameters, counts as a conventional bracket with no dimensions.
        /// </summary>
        protected BracketParameters GetBracketParameters(ConnectedBracketRef bracketRef) => GetOcxBracket(bracketRef)?.BracketParameters ?? new BracketParameters();

        /// <summary>
        /// The model's material number of a material of the file's catalogue; null for one the catalogue does not hold.
        /// </summary>
        private int? GetMaterialId(EntityRefBase materialRef) =>
            materialRef != null && Vessel.MaterialToNhTypeMapping?.Keys.Any(x => materialRef.IsPointerTo(x)) == true ? Vessel.GetMaterialNhId(materialRef) : null;

        protected static bool IsOcxTrippingBracket(BracketParameters bracketParameters) => bracketParameters?.BracketType == EnumOcxBracketType.Tripping;

        /// <summary>
        /// The first bracket of the pair is the forward one, the last the aft one (the same bracket when only one is given).
        /// </summary>
        protected void GetDoubleBrackets(List<ConnectedBracketRef> bracketRefs, out ConnectedBracketRef fwdBracketRef, out ConnectedBracketRef aftBracketRef, out BracketParameters fwdBracketParameters, out BracketParameters aftBracketParameters)
        {
            fwdBracketRef = bracketRefs.First();
            aftBracketRef = bracketRefs.Last();
            fwdBracketParameters = GetBracketParameters(fwdBracketRef);
            aftBracketParameters = GetBracketParameters(aftBracketRef);
        }

        /// <summary>
        /// A tripping bracket gives the tripping bracket's dimensions and supports the stiffener on its side; any other
        /// bracket gives the bracket of its side (circular when it has a free edge radius). Lengths in millimetres.
        /// </summary>
        protected static void SetFwdOrDoubleBracketParameters(EndConnection nhEndConnection, BracketParameters bracketParameters, bool isFwd, ConnectedBracketRef bracketRef)
        {
            if (IsOcxTrippingBracket(bracketParameters))
            {
                nhEndConnection.mSupportStiffener = (int)(isFwd ? ESuppStiffener.TRIBRACKETFWD : ESuppStiffener.TRIBRACKETAFT);
                nhEndConnection.mTriBracketBottom = bracketParameters.ArmLengthUInMm;
                nhEndConnection.mTriBracketHeight = bracketParameters.ArmLengthVInMm;
                nhEndConnection.mTriBracketTop = bracketParameters.UNoseInMm;
                return;
            }

            var bracketType = (int)(bracketParameters.FreeEdgeRadiusInMm > 0 ? EBracketType.CIRCULAR : EBracketType.TRIANGULAR);
            if (isFwd)
            {
                nhEndConnection.mBracketTypeFwd = bracketType;
                nhEndConnection.mBracketLenghtFwd = bracketParameters.ArmLengthUInMm;
                nhEndConnection.mFwdBracketHeight = bracketParameters.ArmLengthVInMm;
                nhEndConnection.mBracketRadiusFwd = bracketParameters.FreeEdgeRadiusInMm;
                nhEndConnection.mFwdBracketHeightToe = bracketParameters.VNoseInMm;
            }
            else
            {
                nhEndConnection.mBracketTypeAft = bracketType;
                nhEndConnection.mBracketLenghtAft = bracketParameters.ArmLengthUInMm;
                nhEndConnection.mAftBracketHeight = bracketParameters.ArmLengthVInMm;
                nhEndConnection.mBracketRadiusAft = bracketParameters.FreeEdgeRadiusInMm;
                nhEndConnection.mAftBracketHeightToe = bracketParameters.VNoseInMm;
            }
        }

        /// <summary>
        /// The bracket's plate thickness and material (material 1 when the file's catalogue does not hold it).
        /// </summary>
        protected void SetBracketMaterial(EndConnection nhEndConnection, ConnectedBracketRef bracketRef, bool isFwd)
        {
            var plateMaterial = GetOcxBracket(bracketRef)?.PlateMaterial;
            if (isFwd)
            {
                nhEndConnection.mFwdBracketThickness = plateMaterial?.ThicknessInMilimeter ?? 0;
                nhEndConnection.mFwdBracketMaterial = GetMaterialId(plateMaterial) ?? 1;
            }
            else
            {
                nhEndConnection.mAftBracketThickness = plateMaterial?.ThicknessInMilimeter ?? 0;
                nhEndConnection.mAftBracketMaterial = GetMaterialId(plateMaterial) ?? 1;
            }
        }

        /// <summary>
        /// A web stiffener on the forward side supports the stiffener, with the web stiffener's material.
        /// </summary>
        protected void SetWebStiffener(EndConnection nhEndConnection, WebStiffenerRef webStiffenerRef)
        {
            nhEndConnection.mSupportStiffener = (int)ESuppStiffener.SUPPWEBSTIFFFWD;
            nhEndConnection.mWebStiffenerMaterial = GetMaterialId(OcxStiffeners.FirstOrDefault(x => webStiffenerRef.IsPointerTo(x))?.MaterialRef) ?? 1;
        }

        /// <summary>
        /// Warns when the bracket's frame runs along neither the stiffener's direction nor across it at the connection.
        /// </summary>
        protected void CheckBracketDirection(StiffenerConnectionConcept stiffenerConnectionConcept, ConnectedBracketRef bracketRef)
        {
            var bracketParameters = GetBracketParameters(bracketRef);
            if (bracketParameters.UDirection == null || bracketParameters.VDirection == null)
                return;

            var direction = stiffenerConnectionConcept.GetStiffenerDirection();
            if (!IsParallel(direction, bracketParameters.UDirection.Value) && !IsParallel(direction, bracketParameters.VDirection.Value))
                OcxLogger.LogWarning($"Bracket {bracketRef.GetName()} of end connection ({OcxConnectionConfiguration.DescriptionInfo()}) has no arm along its stiffener.", null);
        }

        private static bool IsParallel(OBBEBEX.One.Geometry.Vector3D v1, OBBEBEX.One.Geometry.Vector3D v2) => System.Math.Abs(System.Math.Abs(OBBEBEX.One.Geometry.Vector3D.AngleBetween(v1, v2) - 90) - 90) < 1;

        protected static void AddFwdOrDoubleBracketParametersToBracketTemplateParameter(BracketParameters bracketParameters, bool isFwd, BracketTemplateParameters bracketTemplateParameter, ConnectedBracketRef bracketRef)
        {
            var side = isFwd ? bracketTemplateParameter.Fwd : bracketTemplateParameter.Aft;
            side.Parameters = bracketParameters;
            side.Name = bracketRef.GetName();
        }

        protected void AddBracketMaterialBracketTemplateParameter(ConnectedBracketRef bracketRef, bool isFwd, BracketTemplateParameters bracketTemplateParameter)
        {
            var side = isFwd ? bracketTemplateParameter.Fwd : bracketTemplateParameter.Aft;
            var plateMaterial = GetOcxBracket(bracketRef)?.PlateMaterial;
            side.ThicknessInMm = plateMaterial?.ThicknessInMilimeter;
            side.MaterialId = GetMaterialId(plateMaterial);
        }

        /// <summary>
        /// The forward bracket becomes the connection's tripping bracket (the tripping bracket template of its
        /// dimensions, its material or else the stiffener's).
        /// </summary>
        protected static void AddTrippingBracketToStiffenerConnectionConcept(ModelStiffener modelStiffener, BracketTemplateParameters bracketTemplateParameter, StiffenerConnectionConcept stiffenerConnectionConcept, bool tripping)
        {
            if (!tripping)
                return;

            stiffenerConnectionConcept.User_StiffenerAttachment = StiffenerAttachmentTypes.TripBracket;
            stiffenerConnectionConcept.User_WSTBMaterial = bracketTemplateParameter.Fwd.MaterialId ?? modelStiffener.MaterialId;
            stiffenerConnectionConcept.User_WSTBProfile = FindOrAddBracketTemplate(StiffenerAttachmentTypes.TripBracket, BracketTypes.None, bracketTemplateParameter.Fwd)?.IdStr;
        }

        /// <summary>
        /// The forward bracket is the toe bracket (unless it is the tripping bracket), the aft one the backing bracket.
        /// </summary>
        protected static void AddBracketTemplateToStiffenerConnectionConcept(BracketTemplateParameters bracketTemplateParameter, StiffenerConnectionConcept stiffenerConnectionConcept)
        {
            var attachment = stiffenerConnectionConcept.User_StiffenerAttachment ?? StiffenerAttachmentTypes.WebStiff;
            if (bracketTemplateParameter.Fwd.Parameters != null && attachment != StiffenerAttachmentTypes.TripBracket)
                stiffenerConnectionConcept.User_Bracket_Toe = FindOrAddBracketTemplate(attachment, GetBracketType(bracketTemplateParameter.Fwd), bracketTemplateParameter.Fwd)?.IdStr;
            if (bracketTemplateParameter.Aft.Parameters != null)
                stiffenerConnectionConcept.User_Bracket_Backing = FindOrAddBracketTemplate(StiffenerAttachmentTypes.BackingBracket, GetBracketType(bracketTemplateParameter.Aft), bracketTemplateParameter.Aft)?.IdStr;
        }

        protected static void AddWebStiffenerToStiffenerConnectionConcept(StiffenerConnectionConcept stiffenerConnectionConcept, ModelStiffener webStiffener)
        {
            stiffenerConnectionConcept.User_StiffenerAttachment = StiffenerAttachmentTypes.WebStiff;
            stiffenerConnectionConcept.WebStiffener = webStiffener;
        }

        private static BracketTypes GetBracketType(BracketTemplateParameters.Side side) => side.Parameters.FreeEdgeRadiusInMm > 0 ? BracketTypes.SoftSH : BracketTypes.StraightSH;

        /// <summary>
        /// The library's bracket template of these values, added when there is none; null without a ship data library.
        /// </summary>
        private static BracketTemplate FindOrAddBracketTemplate(StiffenerAttachmentTypes attachmentType, BracketTypes bracketType, BracketTemplateParameters.Side side)
        {
            var brackets = ShipData.CurrentInstance()?.BracketTemplates;
            var p = side.Parameters;
            if (brackets == null || p == null)
                return null;

            var radius = p.FreeEdgeRadiusInMm > 0 ? p.FreeEdgeRadiusInMm : (double?)null;
            var template = brackets.BracketList.FirstOrDefault(x => x.mAttachmentType == attachmentType && x.mBracketType == bracketType && x.mLength == p.ArmLengthUInMm
                                                                     && x.mHeight == p.ArmLengthVInMm && x.mRadius == radius && x.mThickness == side.ThicknessInMm && x.mMaterialId == side.MaterialId);
            if (template == null)
            {
                template = new BracketTemplate
                {
                    mName = side.Name, mAttachmentType = attachmentType, mBracketType = bracketType, mLength = p.ArmLengthUInMm, mHeight = p.ArmLengthVInMm,
                    mRadius = radius, mToeHeight = p.VNoseInMm, mLengthTop = p.UNoseInMm, mThickness = side.ThicknessInMm, mMaterialId = side.MaterialId
                };
                brackets.BracketList.Add(template);
            }

            return template;
        }
    }
}
