/*
 * Holds the hull openings of a hydro model as child concepts, draws each visible one as a short
 * coloured pipe and validates them against the compartment model. Initialization clears every
 * opening's connected compartment number. Any change to the child collection raises a change
 * notification for OpeningsList and revalidates it. Revalidation runs ValidateOpenings, which
 * compares compartment load case numbers with the model's compartment load cases.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using Color = GALDALOR.Commons.Graphics.Color;

namespace GALDALOR.HydroD.HydroModeling
{
	/// <summary>
	///   HydroModeling concept that holds the openings of a hydro model.
	/// </summary>
	[RequiredParent(typeof(HydroModel))]
	[ConceptIndex(14)]
	[ConceptMultiplicity(0, 1)]
	[InvisibleChildren]
	public class Openings : CompositeConcept, IRenderable
	{
		/// <summary>XML deserialization constructor.</summary>
		public Openings() { }

		/// <summary>Creates an instance of the Openings class.</summary>
		public Openings(CompositeConcept parent, string name)
			: base(parent, name) { }

		[SuppressMessage("Reliability", "RL0003:Virtual method Initialize in Concept and derived classes", Justification = "Special purpose init code in Openings")]
		protected override void Initialize()
		{
			base.Initialize();
			// Passing true clears ConnectedCompartmentNumber on each child opening.
			UpdateOpenings(needUpdate: true);
		}

		/// <summary>List of opening holes in the hull.</summary>
		[ValidationMethod("ValidateOpenings")]
		[XmlIgnore]
		public IList<SingleOpening> OpeningsList
		{
			// A new list is built on every read. Adding to or removing from it does not change the
			// children.
			get { return Children.OfType<SingleOpening>().ToList(); }
		}

		#region Implementation of IRenderable

		void IRenderable.Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
		{
			RenderModel(factory, context, options);
		}

		#endregion

		public void RenderModel(IGraphicsFactory factory, RenderContext context, RenderOptions options, Matrix3D? inputToGlobal = null)
		{
			// Hidden openings are filtered out here, and RenderSingleOpening skips them again.
			var visibleOpenings = OpeningsList.Where(x => x.Visible);

			foreach (var opening in visibleOpenings)
			{
				RenderSingleOpening(opening, factory, context, options, inputToGlobal);
			}
		}

		protected override void OnAttachedOverride()
		{
			base.OnAttachedOverride();

			// Removing the handler before adding it stops it from being registered twice if
			// attaching runs more than once.
			Children.CollectionChanged -= OnChildrenChanged;
			Children.CollectionChanged += OnChildrenChanged;
		}

		protected override IEnumerable<object> GetDependencies()
		{
			// Each descendant opening becomes a dependency of this concept.
			foreach (var d in this.GetDescendants<SingleOpening>())
			{
				yield return d;
			}
		}

		public enum LocalizationKeys
		{
			UnknownCompartments,
			MissingCompartments
		}

		private static void RenderSingleOpening(SingleOpening opening, IGraphicsFactory factory, RenderContext context, RenderOptions options, Matrix3D? inputToGlobal = null)
		{
			const string hashString = "#";
			if (!opening.Visible)
			{
				return;
			}

			Color temp;
			var axisDirection = opening.Direction;
			// The position goes through options.Convert before the optional transform. The
			// direction is only transformed, not converted.
			var openingPosition = options.Convert(opening.Position);

			if (inputToGlobal != null)
			{
				axisDirection = inputToGlobal.Value.Transform(axisDirection);
				openingPosition = inputToGlobal.Value.Transform(openingPosition);
			}

			switch (opening.OpeningType)
			{
				case OpeningType.Unprotected:
					temp = (Color) options.GetHydroViewSetting(v => v.UnprotectedOpeningColor, HydroViewSetting.DefaultUnprotectedOpeningColor);
					break;
				case OpeningType.Watertight:
					temp = (Color) options.GetHydroViewSetting(v => v.WatertightOpeningColor, HydroViewSetting.DefaultWatertightOpeningColor);
					break;
				case OpeningType.Weathertight:
					temp = (Color) options.GetHydroViewSetting(v => v.WeathertightOpeningColor, HydroViewSetting.DefaultWeathertightOpeningColor);
					break;
				// Opening types without a view setting get a fixed fallback colour.
				default:
					temp = Color.Parse(hashString + "808080");
					break;
			}

			var material = new ColorMaterial(factory, temp);

			// A zero-length direction cannot be normalized, so it is replaced by the Y axis.
			if (axisDirection.LengthSquared.Equals(0))
			{
				axisDirection = new Vector3D(0, 1, 0);
			}

			// Normalize the vector (unit vector)
			axisDirection = axisDirection.Normalized();

			var pipeDia = options.Convert(options.GetHydroViewSetting(v => v.OpeningDiameter, HydroViewSetting.DefaultOpeningDiameter));

			// The pipe is as long as its diameter: half the diameter extends on each side of the
			// position.
			var halfLength = pipeDia*0.5;

			var model = context.Create<PipeModel>(factory, opening.Id);

			model.BeginInit(); // begin init

			model.OuterDiameter = pipeDia;
			// The wall thickness comes from the inner diameter being 80% of the outer one.
			model.InnerDiameter = pipeDia * 0.8;

			model.Material = material;

			// Example: diameter 1, position (0,0,5), axis (0,0,1) gives Start (0,0,4.5) and End
			// (0,0,5.5).
			model.Start = openingPosition - halfLength*axisDirection;
			model.End = openingPosition + halfLength*axisDirection;

			model.EndInit(); // end init

			context.AddModel(model, temp);
		}

		private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			RaisePropertyChanged("OpeningsList");
			// The notification comes first, then validation, which runs ValidateOpenings through
			// the attribute on OpeningsList.
			ValidateProperty("OpeningsList");
		}

		private CompartmentModel GetCompartmentModel()
		{
			// Returns null when there is no HydroModel ancestor.
			return GetAncestor<HydroModel>()?.GetCompartmentModel();
		}

		/// <summary>
		///   Reset connected compartments for openings, triggering revalidation
		/// </summary>
		internal void UpdateOpenings(bool needUpdate)
		{
			// Passing false leaves every connection unchanged.
			if (needUpdate)
			{
				foreach (SingleOpening opening in OpeningsList)
				{
					opening.ConnectedCompartmentNumber = null;
				}
			}
		}

		private ValidationResult ValidateOpenings(string propertyName, object value)
		{
			CompartmentModel compartmentModel = GetCompartmentModel();

			// idxList holds the load case numbers carried by compartments, and lcList the
			// compartment load cases reported by the model. Both are null when no model is found.
			var idxList = compartmentModel?.Compartments.Select(c => c.LoadCaseNumber).ToArray();

			var lcList = compartmentModel?.GetCompartmentLoadCases().ToList();

			// The check only runs when at least one opening and a compartment model exist;
			// otherwise validation succeeds.
			if (OpeningsList.Any() && compartmentModel != null)
			{
				// Example: with load cases {1,2,3} and compartment numbers {1,2,4}, 3 is missing
				// and 4 is unknown.
				var missingCompartments = lcList.Where(lc => idxList.All(c => c != lc)).ToArray();
				var unknownCompartments = idxList.Where(o => lcList.All(lc => lc != o)).ToArray();

				if (missingCompartments.Any())
				{
					var missingCompStr = string.Join(", ", missingCompartments.Select(c => c));

					// Missing load cases are reported first, with their numbers joined by commas.
					// Unknown compartments are reported only when none are missing.
					return this.CreateLocalizedValidationResult(LocalizationKeys.MissingCompartments, missingCompStr);
				}

				if (unknownCompartments.Any())
				{
					return this.CreateLocalizedValidationResult(LocalizationKeys.UnknownCompartments);
				}
			}

			return ValidationResult.Success;
		}
	}
}
