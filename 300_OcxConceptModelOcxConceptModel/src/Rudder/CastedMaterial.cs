namespace OcxConceptModel.OcxConceptModel.Rudder
{
    public class CastedMaterial : Material
    {

    }

}
