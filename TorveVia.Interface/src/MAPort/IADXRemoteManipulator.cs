/*
 * Disposable contract: Initialize takes a solution path and a driver name, and further members
 * execute or terminate the VCR and transfer the project, optionally forcing the load.
 */
using TorveVia.Interface.Enum.MAPort;
using System;

namespace TorveVia.Interface.MAPort
{
    public interface IADXRemoteManipulator : IDisposable
    {
        void Initialize(string solutionPath, string driverName); // connect to k:N 
        void ExecuteVCR();
        void TerminateVCR();
        void TransferProject(bool forceLoad = false);
    }
}
