/*
 * A service registry keyed by Type. Registering a type twice throws from Dictionary.Add, and
 * GetService returns null for unregistered types. The generic overload keys by the compile-time T.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.BRIX.Explorer.ServiceProvider {
	public class SimpleServiceProvider : IServiceProvider {
		private Dictionary<Type, object> _services = new Dictionary<Type,object>();

		public SimpleServiceProvider() {
		}

		public void AddService(Type type, object service) {
			_services.Add(type, service);
		}

		public void AddService<T>(T service) {
			AddService(typeof(T), service);
		}

		public object GetService(Type type) {
			if(_services.ContainsKey(type)) {
				return _services[type];
			} else {
				return null;
			}
		}
	}
}
