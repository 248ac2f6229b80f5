using System;
using SharpDX.Direct2D1;
using Factory = SharpDX.DirectWrite.Factory;

namespace Garvanex.D2D
{
    /// <summary>
    /// Direct2D resources that live with a render target: made by Initialize, freed by Release.
    /// </summary>
    public interface ISceneResources : IDisposable
    {
        bool IsDisposed { get; }
        bool IsInitialized { get; }

        void Initialize(RenderTarget renderTarget, Factory directWriteFactory);

        void Release();
    }
}
