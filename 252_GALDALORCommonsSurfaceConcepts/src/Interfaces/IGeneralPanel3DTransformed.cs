using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
    /// <summary>
    /// A general panel 3D which is transformed from another general panel 3D 
    /// </summary>
    public interface IGeneralPanel3DTransformed : IRelationalObject
    {
        /// <summary>
        ///  a backward compatible reference panel. setting this should not be done (but used during deserialization) since Node maps on other locations need to be updated then
        /// </summary>
        GeneralPanel3DTransformation ReferencePanel { get; }

        /// <summary>
        /// Whether the transformed panel uses the reference panel's surface.
        /// </summary>
        BoolParameter UseReferenceSurface { get; }
        EnumParameter<EnumSymmetry> Symmetry { get; }
        string Name { get; set; }
        /// <summary>
        /// Copies geometry from panel with the given transformation; mapping, when given, records
        /// original-to-copy relations.
        /// </summary>
        void CopyFrom(GeneralPanel3DBase panel, TransformationInfo transInfo , GALDALOR.Commons.Plugin.Interfaces.ICopyMappings mapping = null);
    }
}
