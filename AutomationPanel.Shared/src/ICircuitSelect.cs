/*
 * Lets a caller choose a circuit on an object by its string ID.
 */
using System;

namespace Console.Shared
{
    public interface ICircuitSelect
    {
        void SetCircuit(string CirID);
    }
}
