/*
 * A named port that can be disconnected and, being IDisposable, disposed.
 */
using System;

namespace TorveVia.Interface
{
    public interface IPort : IDisposable
    {
        void Disconnect();

        string Name { get; }
    }
}
