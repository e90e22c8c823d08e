using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Attribute to specify the method that should validate a property.
	/// </summary>
	[NotDocumented]
	[AttributeUsage( AttributeTargets.Property )]
	public class ValidationMethodAttribute : LocalizedValidationAttribute
	{
		private MethodInfo method;
		private Type objectType;
		private int parameterCount;

		/// <summary>
		/// Initializes a new instance of the ValidationMethodAttribute class.
		/// </summary>
		/// <param name="methodName">String, name of method.</param>
		public ValidationMethodAttribute( string methodName )
		{
			MethodName = methodName;
		}

		/// <summary>
		/// String, name of method.
		/// </summary>
		public string MethodName { get; private set; }

		/// <summary>
		/// Validates the value.
		/// </summary>
		/// <param name="value">The value to validate.</param>
		/// <param name="validationContext">Additional information about the validation operation.</param>
		/// <returns>A generic success instance if validation was successful; otherwise, a generic failure instance. If the value conforms to the constraints imposed by this attribute, this method returns <see cref="ValidationResult.Success" />.</returns>
		protected override ValidationResult IsValid( object value, ValidationContext validationContext )
		{
			// The looked-up method is cached per object type and looked up again only when a
			// different type is validated. The shared fields are not locked.
			if( method == null || objectType != validationContext.ObjectType )
			{
				objectType = validationContext.ObjectType;
				// Public and non-public instance methods are both found. An overloaded name makes
				// GetMethod throw AmbiguousMatchException.
				method = objectType.GetMethod( MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
				if( method == null )
				{
					throw new InvalidOperationException( string.Format("Validation method not found: {0}.{1}", validationContext.ObjectType, MethodName ) );
				}
				if( method.ReturnType != typeof( ValidationResult ) )
				{
					throw new InvalidOperationException( string.Format( "{0}.{1} should return a ValidationResult", validationContext.ObjectType, MethodName ) );
				}
				var parameters = method.GetParameters();
				// The first parameter must be a string even in the one-argument form, where the
				// value is passed to it.
				if( parameters.Length == 0 || parameters[0].ParameterType != typeof( string ) )
				{
					throw new InvalidOperationException( string.Format( "The first parameter of {0}.{1} should be a string.", validationContext.ObjectType, MethodName ) );
				}
				parameterCount = parameters.Length;
			}

			// With two parameters the method gets (member name, value); any other count gets only
			// the value, so three or more parameters fail on Invoke.
			if ( parameterCount == 2 )
			{
				// A return value that is null or not a ValidationResult comes back as null, which
				// DataAnnotations reads as success.
				return method.Invoke( validationContext.ObjectInstance, new[]{ validationContext.MemberName, value } ) as ValidationResult;
			}
			return method.Invoke( validationContext.ObjectInstance, new[]{ value } ) as ValidationResult;
		}
	}
}
