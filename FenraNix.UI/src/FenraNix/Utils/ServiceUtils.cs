using System;

namespace FenraNix.Utils
{
    /// <summary>
    /// Gets a service from an object: the object itself when it implements the service, or what it provides as an IServiceProvider.
    /// </summary>
    public static class ServiceUtils
    {
        public static T GetService<T>(object obj) where T : class
        {
            switch (obj)
            {
                case null:
                    return null;
                case T service:
                    return service;
                case IServiceProvider provider:
                    return provider.GetService(typeof(T)) as T;
                default:
                    return null;
            }
        }
    }
}
