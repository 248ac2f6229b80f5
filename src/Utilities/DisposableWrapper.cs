using System;

namespace Garvanex.Infrastructure.Utilities
{
    /// <summary>
    /// Disposes the value it holds, unless Detach has handed it over.
    /// </summary>
    public class DisposableWrapper<T> : IDisposable where T : class, IDisposable
    {
        public DisposableWrapper(T value)
        {
            Value = value;
        }

        public T Value { get; set; }

        public T Detach()
        {
            var value = Value;
            Value = null;
            return value;
        }

        public void Dispose()
        {
            Detach()?.Dispose();
        }

        public static implicit operator T(DisposableWrapper<T> wrapper)
        {
            return wrapper.Value;
        }
    }
}
