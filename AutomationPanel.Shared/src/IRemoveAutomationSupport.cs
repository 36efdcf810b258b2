/*
 * Declares a single-method contract; its behavior depends entirely on each implementation.
 */
using System;

namespace Console.Shared
{
    public interface IRemoveAutomationSupport
    {
        void RemoveAutomationSupport();
    }
}
