// Stand-in for TinyIoC: the one container the app uses, holding registered instances by type.
using System;
using System.Collections.Generic;

namespace TinyIoC
{
    /// <summary>
    /// Keeps one instance per type; an unregistered type throws here, while TinyIoC tries
    /// constructing concrete ones.
    /// </summary>
    public sealed class TinyIoCContainer
    {
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        public void Register<T>(T instance) where T : class
        {
            lock (_instances) _instances[typeof(T)] = instance;
        }

        public T Resolve<T>() where T : class
        {
            lock (_instances)
            {
                if (_instances.TryGetValue(typeof(T), out var instance)) return (T)instance;
            }
            throw new InvalidOperationException("Unable to resolve type: " + typeof(T).FullName);
        }
    }
}
