using System;
using System.Collections.Generic;

namespace Garvanex.Infrastructure.Utilities
{
    /// <summary>
    /// Disposes the items of the collection and clears it when disposed.
    /// </summary>
    public class CollectionDisposer<T> : IDisposable where T : IDisposable
    {
        private readonly ICollection<T> _collection;

        public CollectionDisposer(ICollection<T> collection)
        {
            _collection = collection;
        }

        public void Dispose()
        {
            foreach (var item in _collection)
            {
                item?.Dispose();
            }
            _collection.Clear();
        }
    }
}
