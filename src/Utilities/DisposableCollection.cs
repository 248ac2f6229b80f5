using System;
using System.Collections.Generic;

namespace Garvanex.Infrastructure.Utilities
{
    public class DisposableCollection
    {
        private readonly List<IDisposable> _items = new List<IDisposable>();

        public void Add(IDisposable item)
        {
            _items.Add(item);
        }

        /// <summary>
        /// Disposes items in the order they were added, then empties the list so it can be filled
        /// again. If a Dispose throws, later items stay undisposed and the list is not cleared.
        /// </summary>
        public void DisposeAndClear()
        {
            foreach (var item in _items)
            {
                item.Dispose();
            }
            _items.Clear();
        }
    }
}
