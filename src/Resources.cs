/*
 * Holds Direct2D and DirectWrite resources for a render target: subclasses create them in
 * OnInitialize and register them with Add, and Release disposes them together. Initialize releases
 * earlier resources first; OnUpdated raises Updated.
 */
using System;
using Garvanex.Infrastructure.Utilities;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using Factory = SharpDX.DirectWrite.Factory;

namespace Garvanex.D2D
{
    public class Resources : ISceneResources
    {
        #region ISceneResources Members

        public bool IsDisposed { get; private set; }
        public bool IsInitialized { get; private set; }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Initialize(RenderTarget renderTarget, Factory directWriteFactory)
        {
            // Releasing first lets Initialize run again without leaking resources from the
            // previous call.
            Release();
            OnInitialize(renderTarget, directWriteFactory);
            IsInitialized = true;
        }

        public void Release()
        {
            // Runs before disposal, so subclasses still see their resources; the base version
            // drops every Updated subscriber.
            OnRelease();
            _disposableResources.DisposeAndClear();
            IsInitialized = false;
        }

        #endregion

        #region Event Handler

        public event EventHandler Updated;

        #endregion

        #region Methods

        /// <summary>
        /// Added objects are disposed and forgotten on the next Release.
        /// </summary>
        protected void Add(IDisposable disposable)
        {
            _disposableResources.Add(disposable);
        }

        protected void Dispose(bool isDisposing) 
        {
            // Repeated calls do nothing.
            if (IsDisposed)
                return;
            else if (isDisposing)
            {
                // Only explicit Dispose releases; the finalizer path leaves other managed objects
                // alone.
                Release();
            }
            
            IsDisposed = true;
        }

        protected virtual void OnInitialize(RenderTarget renderTarget, Factory directWriteFactory) {}

        protected virtual void OnRelease() { Updated = null; }

        protected void OnUpdated()
        {
            // The local copy keeps a concurrent unsubscribe from nulling the delegate between
            // check and call.
            var updated = Updated;
            if (updated != null)
                updated(this, EventArgs.Empty);
        }

        ~Resources()
        {
            Dispose(false);
        }

        #endregion

        #region Fields

        private readonly DisposableCollection _disposableResources = new DisposableCollection();

        #endregion
    }
}
