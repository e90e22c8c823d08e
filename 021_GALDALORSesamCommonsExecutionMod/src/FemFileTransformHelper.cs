/*
 * Moves a SIF model by a Matrix3D. JOINT coordinates, ELEMENT cards of the given type, MDGRY
 * angles and selected ORIENT points are changed on the card objects and written in that order.
 * Every other card is then written too, except FNAME and $DATE. With a null destination the cards
 * are still transformed, but nothing is written.
 */
namespace GALDALOR.Sesam.Commons.ExecutionModel {

  using OBBEBEX.One.Geometry;
  using GALDALOR.Sesam.Commons.IO;

  using QuantityTypes;

  using System;
  using System.Globalization;
  using System.IO;

  public static partial class FemFileTransformHelper {

    public static void TransformModel(
      string sourceFile, int sourceElementType,
      Matrix3D transform, string destinationFile,
      bool insertDateInfo = true) {
      using (var reader = new SifReader(sourceFile)) {
        if (destinationFile != null) {
          using (var writer = new StreamWriter(destinationFile)) {
            TransformModel(reader, sourceElementType, transform, writer);
          }
        }
        else {
          TransformModel(reader, sourceElementType, transform, null, false);
        }
      }
    }

    private static void TransformModel(
      SifReader reader, int sourceElementType,
      Matrix3D transform,
      StreamWriter writer,
      bool insertDateInfo = true) {
      // Nodes
      foreach (var c in reader
        .Cards("JOINT", value: 1).EntryNumber(1)
        .EntryNumber(2).EntryNumber(3).EntryNumber(7)) {
        // Update coordinates
        var newCoordinates = transform.Transform(
          c.Quantity<Length>(2).Value,
          c.Quantity<Length>(3).Value,
          c.Quantity<Length>(4).Value);
        // Entries 2 to 4 are overwritten with the transformed x, y and z, so the card's ToString
        // below prints the moved node.
        c.NumberEntry(2).Double = newCoordinates.Item1;
        c.NumberEntry(3).Double = newCoordinates.Item2;
        c.NumberEntry(4).Double = newCoordinates.Item3;

        if (writer != null) {
          writer.WriteLine(c.ToString());
        }
      }

      // Elements
      foreach (var c in reader.Cards("ELEMENT", value: sourceElementType).EntryNumber(4)
        .EntryNumber(5).EntryNumber(6).EntryNumber(7).EntryNumber(9).EntryNumber(10)
        .EntryNumber(11).EntryNumber(17).EntryNumber(14).EntryNumber(15).EntryNumber(16)) {
        // Update coordinates

        CoordinateTransform(c, sourceElementType, transform, 13);
        CoordinateTransform(c, sourceElementType, transform, 18);
        if (writer != null) {
          writer.WriteLine(c.ToString());
        }
      }

      // MDGRY
      foreach (var c in reader.Cards("MDGRY")) {
        var alpha = Convert.ToDouble(c.EntryString(2), CultureInfo.InvariantCulture);
        const double pi = Math.PI;
        // 180 / pi is degrees per radian (about 57.2958), so dividing alpha by it turns the stored
        // degrees into radians for the transform.
        const double degreeRadianFactor = 180 / pi;

        var newAngleRadian = transform.Transform(alpha / degreeRadianFactor);
        var newAngleDegree = newAngleRadian * degreeRadianFactor * 1000;

        // Rounds half up to three decimals: 12.3456 degrees becomes 12345.6, plus 0.5 is 12346.1,
        // which floors to 12346 and is stored as 12.346.
        c.NumberEntry(2).Value = Math.Floor(newAngleDegree + 0.5) / 1000;

        if (writer != null) {
          writer.WriteLine(c.ToString());
        }
      }

      // ORIENT cards
      foreach (var c in reader.Cards("ORIENT")) {
        var parameterIndex = Combi.GetValues(CardType.Orient, c.EntryInteger(3))[0];
        // Only parameter indices 1 and 3 have entries 4 to 6 transformed; other ORIENT cards pass
        // through unchanged.
        if (parameterIndex == 1 || parameterIndex == 3) {
          var x = c.NumberEntry(4).Double;
          var y = c.NumberEntry(5).Double;
          var z = c.NumberEntry(6).Double;

          // A NaN in any of the three entries leaves all three untouched rather than transforming
          // a partial point.
          if (!(double.IsNaN(x) || double.IsNaN(y) ||double.IsNaN(z))) {
            var vertex = transform.Transform(x, y, z);
            c.NumberEntry(4).Value = vertex.Item1;
            c.NumberEntry(5).Value = vertex.Item2;
            c.NumberEntry(6).Value = vertex.Item3;
          }
        }

        if (writer != null) {
          writer.WriteLine(c.ToString());
        }
      }

      // Copy all other cards
      foreach (var c in reader.Cards()) {
        // Card types handled above are skipped so they are not written twice, and FNAME and $DATE
        // are dropped from the output entirely.
        if (c.Name != "JOINT" && c.Name != "ELEMENT" && c.Name != "MDGRY"
          && c.Name != "ORIENT" && c.Name != "FNAME" && c.Name != "$DATE") {
          if (writer != null) {
            writer.WriteLine(c.ToString());
          }
        }
      }
    }
  }
}
