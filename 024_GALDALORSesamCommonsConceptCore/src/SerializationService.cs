/*
 * Reads and writes concepts as XML or JSON on streams; any other SerializationFormat throws
 * NotImplementedException. XML goes through a serializer that subclasses supply, JSON through the
 * injected IJsonSerializer, and both read paths call OnDeserialized before returning. Registered
 * concept types are kept in a list that subclasses can read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	public abstract class SerializationService : ISerializationService
	{
		#region Fields

		private readonly IJsonSerializer jsonSerializer;
		/// <summary>
		/// Holds each registered type once, in first-registration order; only concrete public
		/// classes get in.
		/// </summary>
		private readonly List<Type> knownTypes;

		#endregion Fields

		#region Constructors

		protected SerializationService(IJsonSerializer jsonSerializer)
		{
			this.jsonSerializer = jsonSerializer;
			knownTypes = new List<Type>();
			// Default namespace; subclasses may replace it through the protected setter.
			XmlNamespace = @"http://schemas.example/software/2012/Sesam/Workspace";
		}

		#endregion Constructors

		#region Properties

		protected List<Type> KnownTypes
		{
			get
			{
				return knownTypes;
			}
		}

		protected string XmlNamespace { get; set; }

		#endregion Properties

		#region Methods
		
		/// <summary>
		/// Deserializes the model instance.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="format">The format.</param>
		/// <returns>The instance.</returns>
		public IConcept Deserialize(Stream stream, SerializationFormat format)
		{
			switch (format)
			{
				case SerializationFormat.XML:
				{
    				var concept = (IConcept)this.GetXmlSerializer().Deserialize(stream);
    				concept.OnDeserialized();
    				return concept;
				}
				case SerializationFormat.JSON:
				{
					try
					{
						// A null result passes through; any failure, including one from
						// OnDeserialized, is wrapped in InvalidOperationException, the type
						// XmlSerializer also raises for malformed XML, so callers can catch one
						// type.
						var concept = jsonSerializer.Deserialize<IConcept>(stream);
						concept?.OnDeserialized();
						return concept;
					}
					catch (Exception e)
					{
						throw new InvalidOperationException("JSON deserialization error:", e);
					}
				}
				default:
					throw new NotImplementedException();
			}
		}

		public void RegisterConceptTypes(Assembly assembly)
		{
			// Type.IsPublic is false for nested types, so only top-level concrete IConcept classes
			// are taken.
			this.RegisterTypes(assembly.GetTypes().Where(t => !t.IsAbstract && t.IsPublic && typeof(IConcept).IsAssignableFrom(t)));
		}

		/// <summary>
		/// Registers the given types as known types.
		/// </summary>
		public void RegisterTypes(params Type[] types)
		{
			RegisterTypes((IEnumerable<Type>)types);
		}

		public void RegisterTypes(IEnumerable<Type> types)
		{
			foreach (var type in types)
			{
				// Repeat registrations are skipped, so registering the same assembly twice adds
				// nothing.
				if (type.IsInterface || type.IsAbstract || type.IsNotPublic || knownTypes.Contains(type))
				{
					continue;
				}
				knownTypes.Add(type);
			}
		}

		/// <summary>
		/// Serializes the model instance.
		/// </summary>
		/// <param name="instance">The instance.</param>
		/// <param name="stream">The stream.</param>
		/// <param name="format">The format.</param>
		public void Serialize(IConcept instance, Stream stream, SerializationFormat format)
		{
			switch (format)
			{
				case SerializationFormat.XML:
					this.GetXmlSerializer().Serialize(stream, instance);
					break;
				case SerializationFormat.JSON:
					jsonSerializer.Serialize(stream, instance);
					break;
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Supplies the serializer used for both reading and writing XML.
		/// </summary>
		protected abstract XmlSerializer GetXmlSerializer();

		#endregion Methods
	}
}
