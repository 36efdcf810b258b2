/*
 * Reports whether a driver has an AD-XPRTS system definition and whether a parameter is an array,
 * and writes persist flags back to the model definition. GetAdxSystemParameters returns null while
 * _ModelDefinition or _SolutionInformation is null, so until they are set the queries answer false
 * and updates change nothing. The load and update paths report failures through msg, copied from
 * Error, and clear Error afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NordaTec.Components.ModelDef
{
    using ModelDef.calneNixInformation;

    /// <summary>
    /// The model definition of the solution's AD-XPRTS system (SUPPORTDIR\AD-XPRTS\ModelDef\ModelDef.mdr) as the
    /// mapping dialog (Model.AdxSystemModelDefAccessor) reads it: whether a driver has a system definition, whether a
    /// parameter is an array, and the persist flags written back from the mapping. A parameter is named by its
    /// working index: its place among the parameter definitions of the driver's system.
    /// </summary>
    public partial class ModelDefManagement
    {
        /// <summary>
        /// existsAdxSystem stays false unless the file exists and both preparation steps return
        /// true. The finally block runs even when an exception escapes, so a detected error never
        /// carries over to the next call.
        /// </summary>
        public void LoadAdxSystemModelDef(string supportDir, out bool existsAdxSystem, out string msg)
        {
            existsAdxSystem = false;
            msg = string.Empty;
            try
            {
                // no model definition file: the solution has no AD-XPRTS system
                if (!File.Exists(Path.Combine(supportDir ?? string.Empty, "AD-XPRTS", "ModelDef", "ModelDef.mdr")))
                {
                    return;
                }
                // PrepareModelDefinition takes _SolutionInformation, so it runs only after
                // PrepareSolutionInformation succeeds.
                if (PrepareSolutionInformation(supportDir))
                {
                    existsAdxSystem = PrepareModelDefinition(_SolutionInformation);
                }
            }
            finally
            {
                if (Error.Detected) { msg = Error.LastErrorMessage; }
                Error.Clear();
            }
        }

        public void ExistsTarget(string driverName, out bool exists, out string msg)
        {
            msg = string.Empty;
            // True for a known driver with a system definition, even if that system has no
            // parameters.
            exists = GetAdxSystemParameters(driverName) != null;
        }

        public void GetIsArray(string driverName, int remoteIndex, out bool isArray, out string msg)
        {
            msg = string.Empty;
            var parameters = GetAdxSystemParameters(driverName);
            // An out-of-range index gives false instead of throwing; with 3 parameters, index 3 or
            // -1 gives false.
            isArray = parameters != null && remoteIndex >= 0 && remoteIndex < parameters.Count && parameters[remoteIndex].IsArray;
        }

        public void UpdatePersistType(string driverName, Dictionary<int, bool> persistTable, out string msg)
        {
            msg = string.Empty;
            var parameters = GetAdxSystemParameters(driverName);
            if (parameters == null || persistTable == null)
            {
                return;
            }
            foreach (var item in persistTable)
            {
                // Keys outside 0..Count-1 are skipped without any message.
                if (item.Key >= 0 && item.Key < parameters.Count)
                {
                    // The list is new, but its elements are the model definition's own objects, so
                    // this marks the model definition dirty.
                    parameters[item.Key].Persist = item.Value;
                }
            }
            try
            {
                // An unknown driver or null persistTable returns before this try, leaving msg
                // empty and Error untouched.
                if (_ModelDefinition.IsDirty)
                {
                    SaveModelDefinition(_SolutionInformation);
                }
            }
            finally
            {
                if (Error.Detected) { msg = Error.LastErrorMessage; }
                Error.Clear();
            }
        }

        private List<ParameterDefinition> GetAdxSystemParameters(string driverName)
        {
            if (_ModelDefinition == null || _SolutionInformation == null || string.IsNullOrEmpty(driverName))
            {
                return null;
            }
            ADXPRTSCommInfo driverInfo;
            if (!_SolutionInformation.DriverInformations.TryGetValue(driverName, out driverInfo))
            {
                return null;
            }
            SystemDefinition systemDefinition = _ModelDefinition.SysDM.GetSystemDefinition(driverInfo.DriverIndex);
            if (systemDefinition == null)
            {
                return null;
            }
            // The working index is a parameter's position in this filtered list, so it depends on
            // PrmDM.Values keeping the same enumeration order between calls.
            return _ModelDefinition.PrmDM.Values.Where(p => p.ModelIndex == systemDefinition.ModelIndex).ToList();
        }
    }
}
