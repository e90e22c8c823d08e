/*
 * Abstract base for scantling objects that keeps a lazily created symmetry parameter, a
 * cross-section contour and graphic-model bookkeeping, and finds its owning structural part by
 * walking up the concept tree. Both constructors set symmetry to N and create a new Contour inside
 * an initialization scope. Subclasses can override the GUI symmetry property and GetSources, and
 * use the protected helper to map an object to its counterparts in the current cross-section
 * calculation part.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Curves;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Model
{
   public abstract class ScantlingsObjectBase : CompositeConcept, IGraphicModelTrackable, IValidate, ISortableObject
   {
      /// <summary>
      /// Created on first access by the Symmetry getter, so it already exists when the constructors
      /// assign the initial value.
      /// </summary>
      private RelationalProperty<EnumParameter<EnumSymmetry>> symmetry;
      public string Name { get; set; }
      [XmlIgnore]
      public StructuralPartModel ParentPart
      {
         get
         {
            return this.GetAncestor<StructuralPartModel>();
         }
      }

      public EnumParameter<EnumSymmetry> Symmetry
      {
         get
         {
             if (symmetry == null)
             {
                // CreateParameter is handed over as the factory for the parameter value, and the
                // field name string ties the relational property to this field.
                symmetry = new RelationalProperty<EnumParameter<EnumSymmetry>>(this, "symmetry", CreateParameter<EnumParameter<EnumSymmetry>>);
             }
             return symmetry.Value;
         }
      }

      /// <summary>
      /// Plain enum view of Symmetry so the XML serializer can read and write it, since Symmetry
      /// itself is a get-only parameter object.
      /// </summary>
      public EnumSymmetry SymmetrySerializationValue  //Used for XML serialization
      {
         get
         {
            return Symmetry.Value;
         }
         set
         {
            Symmetry.Value = value;
         }
      }

      /// <summary>
      /// Same value as SymmetrySerializationValue but excluded from XML and virtual, so subclasses
      /// can change how the GUI reads or writes symmetry.
      /// </summary>
      [XmlIgnore]
      public virtual EnumSymmetry SymmetryGUIExpression
      {
         get
         {
            return Symmetry.Value;
         }
         set
         {
            Symmetry.Value = value;
         }
      }

      /// <summary>
      /// Returns false for every validation value, and the method is not virtual.
      /// </summary>
      public bool CanIgnoreValidity(EnumValidation validation)
      {
         return false;
      }

      [XmlIgnore]
      public EnumValidation Validity { get; set; }

      [XmlIgnore]
      public IEnumerable<object> TagForGraphicModel { get; set; }

      [XmlIgnore]
      public OBBEBEX.One.Graphics.Model GraphicModel { get; set; }

      [XmlIgnore]
      public Contour OuterContour { get; set; }           // Contour of the cross section

      protected ScantlingsObjectBase()
      {
         using (new InitializationScope(false, false))
         {
            Symmetry.Value = EnumSymmetry.N;
            OuterContour = new Contour(false);
         }
      }
      protected ScantlingsObjectBase(CompositeConcept parent, string name)
         : base(parent, name)
      {
         using (new InitializationScope(false, false))
         {
            Symmetry.Value = EnumSymmetry.N;
            OuterContour = new Contour(false);
         }
      }

      /// <summary>
      /// Does nothing for any source array unless a subclass overrides it.
      /// </summary>
      public override void PerformAction(IDataFlowSource[] sourceArray)
      {

      }

      /// <summary>
      /// Returns a new empty list by default, so the object reports no sources unless a subclass
      /// adds them.
      /// </summary>
      public virtual IEnumerable<ISortableObject> GetSources()
      {
         return new List<ISortableObject>();
      }


      /// <returns>if this is a cross section object, it returns a list where this is the first item,
      /// otherwise it searches for all the corresponding cross section objects in a list</returns>
      protected List<T> GetCorrespondingCrossSectionObjectsIfExisting<T>()
         where T : ScantlingsObjectBase
      {
         // Returns an empty list when this object is not a T.
         T thisAsT = this as T;
         if (thisAsT == null)
         {
            return new List<T>();
         }
         var parent = this.ParentPart;
         if (parent is ICrossSectionCalculationPartContainer container)
         {
            // Only referrers of type T whose parent part is the container's current calculation
            // part qualify. If none qualify, or the parent is not such a container, the list holds
            // just this object.
            var list = this.GetReferrers().OfType<T>()
               .Where(s => s.ParentPart == container.GetCurrentCalculationPart()).ToList();
            if (list.Count > 0)
            {
               return list;
            }
            return new List<T>() { thisAsT };
         }
         return new List<T>() { thisAsT };
      }

      public bool IsOnGeneralCrossSection
      {
         get
         {
            // False when there is no parent part or when the parent is not a cross-section part.
            var csp = this.ParentPart as ICrossSectionPart;
            return csp != null && csp.IsGeneralCrossSection;
         }
      }
   }
}
