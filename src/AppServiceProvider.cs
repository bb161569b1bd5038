/*
 * A type-to-instance service registry. AddService rejects null arguments and any instance that
 * cannot be assigned to the given type before storing it. GetService looks the type up, and
 * RemoveService drops it.
 */
using System;
using System.Collections.Generic;

namespace LineDrawPuzzle
{
	public class AppServiceProvider : IServiceProvider
	{
		private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
    	
		public void AddService(Type serviceType, object service)
		{
			if (serviceType == null)
			{
				throw new ArgumentNullException("serviceType");
			}
			if (service == null)
			{
				throw new ArgumentNullException("service");
			}
			if (!serviceType.IsAssignableFrom(service.GetType()))
			{
				throw new ArgumentException("service does not match the specified serviceType");
			}
            // Dictionary.Add throws ArgumentException if the same type is registered twice.
            services.Add(serviceType, service);
        }
		
		public object GetService(Type serviceType)
		{
			if (serviceType == null)
			{
				throw new ArgumentNullException("serviceType");
			}
			// The indexer throws KeyNotFoundException for an unregistered type instead of
			// returning null.
			return services[serviceType];
		}
		
		public void RemoveService(Type serviceType)
		{
			if (serviceType == null)
			{
				throw new ArgumentNullException("serviceType");
			}
			services.Remove(serviceType);
		}
	}
}
