/*
 * Maps a service type to the object that provides it, one provider per type, for lookup through
 * IServiceProvider.
 */
namespace Microsoft.Xna.Framework
{
    using System;
    using System.Collections.Generic;
	
    public class GameServiceContainer : IServiceProvider
    {
		private Dictionary<Type, object> services;

        public GameServiceContainer()
        {
            this.services = new Dictionary<Type, object>();
        }

        public void AddService(Type type, object provider)
        {
            // Dictionary.Add throws ArgumentException when the type is already registered, so a
            // provider must be removed before it is replaced.
            this.services.Add(type, provider);
        }

        public object GetService(Type type)
        {
            object provider;
            if (this.services.TryGetValue(type, out provider))
            {
                return provider;
            }
            return null;
        }

        public void RemoveService(Type type)
        {
            this.services.Remove(type);
        }
    }}
