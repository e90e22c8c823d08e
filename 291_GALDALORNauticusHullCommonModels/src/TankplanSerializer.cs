/*
 * Wraps a list of Intersection2D objects in a serializable container and writes it to, or reads it
 * from, a BinaryFormatter stream. SerializeBinary packs the list into a new instance before
 * serializing it, and DeserializeBinary casts the result back to this type. Both methods close the
 * stream they receive, so callers cannot reuse it afterwards.
 */
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    /// <summary>
    /// BinaryFormatter needs this attribute on the whole object graph, so every Intersection2D in
    /// the list must be serializable too.
    /// </summary>
    [Serializable]
    public class TankplanSerializer
    {
        public List<Intersection2D> Intersection2DList { get; set; }

        public static void SerializeBinary(Stream stream, List<Intersection2D> intersection2DList)
        {
            // A null stream is ignored silently, so nothing is written and the caller gets no
            // error.
            if (stream == null)
            {
                return;
            }

            var formatter = new BinaryFormatter();
            try
            {
                var serializerData = new TankplanSerializer();
                serializerData.Intersection2DList = intersection2DList;

                formatter.Serialize(stream, serializerData);
            }
            catch (System.Runtime.Serialization.SerializationException ex)
            {
                Console.WriteLine("Failed to sersialize. Reason: " + ex.Message);
                // The exception is logged, then rethrown unchanged after the finally block closes
                // the stream.
                throw;
            }
            finally
            {
                stream.Flush();
                stream.Close();
            }
        }

        public static TankplanSerializer DeserializeBinary(Stream stream)
        {
            // A null or zero-length stream returns null instead of throwing.
            if (stream == null || stream.Length <= 0)
            {
                return null;
            }

            TankplanSerializer result = null;
            try
            {
                var formatter = new BinaryFormatter();
                // If the stream holds a different root type, the cast throws InvalidCastException,
                // which is not caught here, though the stream still closes.
                result = (TankplanSerializer)formatter.Deserialize(stream);
            }
            catch (System.Runtime.Serialization.SerializationException ex)
            {
                Console.WriteLine("Failed to deserialize. Reason: " + ex.Message);
                throw;
            }
            finally
            {
                stream.Close();
            }

            return result;
        }
    }
}
