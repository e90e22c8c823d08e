/*
 * Names a script class property and its type, which is either given directly or resolved from its
 * type name in a scope on first access.
 */
using System;
using System.Runtime;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.JavaScript
{
	public class Property
	{
		private IScope _scope;
		private Type _type;

		public string Name { get; private set; }
		public Type Type
		{
			get
			{
				// A null binding result is not cached, so the lookup is retried on the next
				// access.
				return _type ?? (_type = Scope.TryBindType(_scope, TypeName));
			}
		}

		public string TypeName { get; private set; }

 		public bool IsPublic { get; set; }

		public Property(IScope scope, string typeName, string name)
		{
			_scope = scope;
			Name = name;
			TypeName = typeName;
		}

		public Property(System.Type t, string name)
		{
			Name = name;
			_type = t;
			TypeName = t.FullName;
		}
	}
}
