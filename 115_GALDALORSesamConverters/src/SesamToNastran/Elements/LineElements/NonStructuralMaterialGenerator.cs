/*
 * Supplies one Nastran material for non-structural beams. The first CreateMaterial call draws a
 * new id from the id generator and adds a MAT1 card. Every later call on the same instance returns
 * that id and adds no cards.
 */
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.Isotropic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Model;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements;

public class NonStructuralMaterialGenerator
{
    private readonly IIdGenerator materialIdGenerator;
    private bool           materialAdded;
    private int            materialId;

    public NonStructuralMaterialGenerator(IIdGenerator materialIdGenerator)
    {
        this.materialIdGenerator = materialIdGenerator;
    }

    public int CreateMaterial(NastranModelWrapper nastran)
    {
        if (materialAdded == false)
        {
            GenerateMaterial(nastran);
        }

        return materialId;
    }

    private void GenerateMaterial(NastranModelWrapper nastran)
    {
        materialId = materialIdGenerator.CreateNextId();

        // rho source: http://www.azom.com/article.aspx?ArticleID=3357
        var material = new Mat1(materialId, 0.0001, null, 0.0003, 1, 1, 1);
        nastran.AddCard(material);
        // The flag is set only after AddCard returns, so a failing AddCard leaves it false and the
        // next call draws a fresh id.
        materialAdded = true;
    }
}
