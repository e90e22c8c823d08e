namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// A mass element (GMAS); its mass matrix is given by the MGMASS card its GELREF1 points at.
    /// </summary>
    public class MassElement : Element
    {
        public ElementMassMatrix MassMatrix { get; private set; }

        internal override void SetReferences(ElementDataReference references, SuperElementLoader loader)
        {
            // MatNo of a mass element names its mass matrix, not a material.
            MassMatrix = loader.GetMassElement(references.MatNo);
        }
    }
}
