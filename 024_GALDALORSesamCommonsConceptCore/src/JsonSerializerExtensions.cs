/*
 * Registers string converters on a JSON serializer so that quantities, colors, vectors, 3D
 * directions and positions, and references are each written as one string and parsed back from it.
 * One writer/reader pair is registered for each of seven types, and all numeric text uses the
 * invariant culture so files read the same on any locale.
 */
using System;
using System.Globalization;

using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using Direction3D = GALDALOR.Sesam.Commons.Quantities.Direction3D;
using Position3D = GALDALOR.Sesam.Commons.Quantities.Position3D;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;
using Vector = OBBEBEX.One.Geometry.Vector;
using Color = GALDALOR.Commons.Graphics.Color;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	public static class JsonSerializerExtensions
	{
		#region Public methods

		/// <summary>
		/// Registers the common json converters.
		/// </summary>
		/// <param name="serializationService">The serialization service.</param>
		public static void RegisterCommonConverters(this ApplicationCore.IJsonSerializer serializationService)
		{
			// Quantities are written with the "R" format; the reader gets the requested target
			// type so the unit provider can parse into it.
			serializationService.RegisterConverter<IQuantity>(
				q => q.ToString("R", CultureInfo.InvariantCulture),
				(objectType, s) =>
				{
					IQuantity quantity;
					if (UnitProvider.Default.TryParse(objectType, s, CultureInfo.InvariantCulture, out quantity))
					{
						return quantity;
					}
					// A failed parse is not swallowed: the message names the target type and the
					// rejected text.
					throw new FormatException("Invalid format for " + objectType + ": " + s);
				});
			serializationService.RegisterConverter<Color>(c => c.ToHexString(), Color.Parse);
			serializationService.RegisterConverter<Vector>(
				c => c.ToString(CultureInfo.InvariantCulture),
				s => Vector.Parse(s, CultureInfo.InvariantCulture));
			// A null format string means the type's default format; the matching Parse uses the
			// same invariant culture.
			serializationService.RegisterConverter<Vector3D>(
				c => c.ToString(null, CultureInfo.InvariantCulture),
				s => Vector3D.Parse(s, CultureInfo.InvariantCulture));
			serializationService.RegisterConverter<Direction3D>(
				c => c.ToString(null, CultureInfo.InvariantCulture),
				s => Direction3D.Parse(s, CultureInfo.InvariantCulture));
			serializationService.RegisterConverter<Position3D>(
				c => c.ToString(null, CultureInfo.InvariantCulture),
				s => Position3D.Parse(s, CultureInfo.InvariantCulture));
			// A reference is stored as its Id alone, and a null reference is written as null.
			serializationService.RegisterConverter<IReference>(
				c => c?.Id.ToString(),
				(type, s) =>
				{
					// The target type must have a constructor taking one string; Guid.Parse then
					// sets Id and throws FormatException if the text is not a GUID.
					var instance = (IReference) Activator.CreateInstance(type, s);
					instance.Id = Guid.Parse(s);
					return instance;
				});
		}

		#endregion Public methods
	}
}
