/*
 * Stand-in for XNA Framework 3.1: GameServiceContainer, a map from service type to provider.
 */
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The services of a game, found by type.
    /// </summary>
    public class GameServiceContainer : IServiceProvider
    {
        private Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// <summary>
        /// Registers a provider for a service type; a type can be registered once.
        /// </summary>
        public void AddService(Type type, object provider)
        {
            services.Add(type, provider);
        }

        /// <summary>
        /// Removes the provider of a service type.
        /// </summary>
        public void RemoveService(Type type)
        {
            services.Remove(type);
        }

        /// <summary>
        /// The provider of a service type, or null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            object provider;
            if (services.TryGetValue(serviceType, out provider))
            {
                return provider;
            }
            return null;
        }
    }
}
