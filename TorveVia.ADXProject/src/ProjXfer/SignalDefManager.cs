/*
 * Builds and maintains the signal definitions of a model: it turns I/O signal rows into
 * definitions by matching them against definitions already held, merges a referenced signal set
 * into them, and expands array signals into one definition per element. AddSignalDefinition and
 * ApplySignalDefinition both work one model index at a time and finish by calling InitName for
 * that model, so names are assigned only after the collection has changed. ApplySignalDefinition
 * first frees the model's names from the shared Namer, then inserts array elements, then applies
 * reference values, so newly added elements also receive those values. AddArrayElement and
 * InsertArrayElement change the collection directly and place new elements after their base
 * definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NordaTec.TcNgi.Components;
using IOSigInfoFileAccessor = NordaTec.TcNgi.Components.IOSigInfoFileAccessor;
using TorveVia.ADXProject;
using TorveVia.ADXProject.ProjXfer;

namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// Manage all signal definitions.
    /// </summary>
    internal class SignalDefManager : CommonDefManager<SignalDefinition>, IDisposable
    {
        #region Constants
        private const string K_FILEID_SIGNAL = "Signal";
        private const string K_SOURCE_INFO = "info";
        /// <summary>
        /// Signals whose Source equals this value are left out of both the not-copied and the
        /// not-used lists in ApplySignalDefinition.
        /// </summary>
        private const string K_SOURCE_RELAYINFO = "relayinfo";
        private const string K_NAME_DELIMITER = "_";
        /// <summary>
        /// Appended to a block ID as a fallback lookup key, so that element 0 of an array can be
        /// matched when no exact element key exists.
        /// </summary>
        private const string K_DIMENSIONARRAY_SUFFIX = "[0]";
        #endregion

        #region Member Variables
        /// <summary>
        /// Indicates disposed.
        /// </summary>
        private bool disposedValue;
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Hide default constructor.
        /// </summary>
        private SignalDefManager() : base(null)
        {
        }

        /// <summary>
        /// Initialize a new instance of the SignalDefManager class.
        /// </summary>
        /// <param name="owner">Model definition.</param>
        public SignalDefManager(ModelDefinition owner) : base(owner)
        {
            // One namer per manager; ApplySignalDefinition removes this model's signals from it
            // before names are assigned again through InitName.
            Namer = new UniqueNamer();
        }

        /// <summary>
        /// Clear up enviroment called by Dispose() method.
        /// </summary>
        /// <param name="disposing">Specifies whether Dispose() method was called.</param>
        protected override void Dispose(bool disposing)
        {
            // The base class releases resources first; the local flag only records that disposal
            // has run.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// FileID - read-only.
        /// </summary>
        protected override string FileID
        {
            get
            {
                return K_FILEID_SIGNAL;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Add signal definition.
        /// </summary>
        /// <param name="systemDefinition">System definition.</param>
        /// <param name="iOSigInfo">I/O information.</param>
        /// <param name="nodeName">node name.</param>
        public void AddSignalDefinition(SystemDefinition systemDefinition, IOSigInfoFileAccessor.IOSigInfo iOSigInfo, string nodeName = "")
        {
            int modelIndex = systemDefinition.ModelIndex;
            // The defaults are read once, so every definition added in this call gets the same
            // Enabled and Enabled2D values.
            bool enabled = DefaultSetting.SignalEnabled;
            bool enabled2D = DefaultSetting.SignalEnabled2D;

            foreach (var sigRow in iOSigInfo.SignalInfo)
            {
                // Only logical row 0 of each signal row is used to build the lookup key.
                IOSigInfoFileAccessor.IOSigInfo.LogicalIOInfoRow lsigRow = IOSigInfoFileAccessorUtil.GetLogicalIOInfoRow(sigRow, 0);
                var sigIDInSource = string.Empty;
                SignalDefinition existingSignalDefinition = null;
                // A row with no logical row or an empty BlockPath keeps existingSignalDefinition
                // null, so nothing is added for it.
                if (lsigRow != null && !string.IsNullOrEmpty(lsigRow.BlockPath))
                {
                    string blockIDInSource = GetBlockIDInSource(modelIndex, lsigRow);
                    if (!string.IsNullOrEmpty(blockIDInSource))
                    {
                        var sigIDInSourceBase = blockIDInSource;
                        // A width-1 signal is looked up by the bare block ID.
                        if (lsigRow.DataWidth == 1)
                        {
                            sigIDInSource = sigIDInSourceBase;
                            existingSignalDefinition = ItemOf(sigIDInSource);
                        }
                        else
                        {
                            // A negative ElementIndex is treated as 0. With block ID "B" and
                            // ElementIndex 3, the key is "B[3]" and the lookups try "B[3]", then
                            // "B[0]", then "B"; with ElementIndex 0 the exact lookup is skipped
                            // because "B[0]" is tried next anyway.
                            int elementIndex = (lsigRow.ElementIndex > 0 ? lsigRow.ElementIndex : 0);
                            sigIDInSource = string.Format("{0}[{1}]", sigIDInSourceBase, elementIndex);
                            if (elementIndex > 0)
                            {
                                existingSignalDefinition = ItemOf(sigIDInSource);
                            }
                            if (existingSignalDefinition == null)
                            {
                                existingSignalDefinition = ItemOf(sigIDInSourceBase + K_DIMENSIONARRAY_SUFFIX);
                            }
                            if (existingSignalDefinition == null)
                            {
                                existingSignalDefinition = ItemOf(sigIDInSourceBase);
                            }
                        }
                    }
                }
                // A new definition is created only when the row matched an existing one, which
                // Load receives as its template.
                if (existingSignalDefinition != null)
                {
                    var sigDef = CreateDefinition();
                    if (sigDef.Load(sigRow, lsigRow, sigIDInSource, existingSignalDefinition, modelIndex, nodeName))
                    {
                        // A new definition whose key is already held is disposed rather than
                        // added, so a duplicate row adds nothing.
                        if (!ContainsKey(sigDef.Key))
                        {
                            sigDef.Enabled = enabled;
                            sigDef.Enabled2D = enabled2D;
                            Add(sigDef);
                        }
                        else
                        {
                            sigDef.Dispose();
                        }
                    }
                    else
                    {
                        sigDef.Dispose();
                    }
                }
            }
            // Names are assigned only after every row has been added, so each naming pass sees the
            // whole model.
            InitName(modelIndex);
        }

        /// <summary>
        /// Apply referenced signal.
        /// </summary>
        /// <param name="referenceSigDs">Referenced signal list.</param>
        /// <param name="referenceSysDM">SystemDefManager of referenced file.</param>
        /// <param name="adoptSpecifiedValue">Specifies whether adopt specified value in reference file.</param>
        /// <param name="modelIndex">Model index.</param>
        /// <param name="notCopiedSigDs">List of Signal that is not copied.</param>
        /// <param name="notUsedRefSigDs">List of Reference signal that is not used.</param>
        public void ApplySignalDefinition(Dictionary<string, SignalDefinition> referenceSigDs, SystemDefManager referenceSysDM, bool adoptSpecifiedValue, int modelIndex, List<SignalDefinition> notCopiedSigDs, List<SignalDefinition> notUsedRefSigDs)
        {
            // Releasing this model's names first lets Apply and InitName give names again without
            // clashing with the old ones.
            foreach (SignalDefinition sigDef in Values)
            {
                if (sigDef.ModelIndex == modelIndex)
                {
                    Namer.Remove(sigDef);
                }
            }

            // The referenced model's source type controls both array detection and how reference
            // values are applied.
            SourceType referenceSourceType = referenceSysDM.GetSystemDefinition(modelIndex).ModelSourceType;

            // Insert array
            InsertArrayElement(referenceSigDs, referenceSourceType, modelIndex);

            // Values is read again after InsertArrayElement, so any element definitions it just
            // added are also applied.
            foreach (SignalDefinition sigDef in Values)
            {
                if (sigDef.ModelIndex == modelIndex)
                {
                    sigDef.Apply(referenceSigDs, referenceSourceType, adoptSpecifiedValue);

                    // Re set DataType
                    UpdateDataType(sigDef);

                    // Passing null for notCopiedSigDs skips this collection; the same holds for
                    // notUsedRefSigDs below.
                    if (notCopiedSigDs != null)
                    {
                        // Add И«ЦЦ in Signal
                        if (!sigDef.IsAlreadyCopied && sigDef.Source != K_SOURCE_RELAYINFO)
                        {
                            notCopiedSigDs.Add(sigDef);
                        }
                    }
                }
            }

            if (notUsedRefSigDs != null)
            {
                foreach (SignalDefinition referenceSigDef in referenceSigDs.Values)
                {
                    // Add К╦ФCopy(signal name is set) in Signal Ref
                    if (!referenceSigDef.IsAlreadyCopied && referenceSigDef.Enabled)
                    {
                        // For an array reference, only the element with ArrayIndex 1 or lower is
                        // reported, so an unused array appears once instead of once per element.
                        if (!referenceSigDef.IsArray || referenceSigDef.ArrayIndex <= 1)
                        {
                            if (referenceSigDef.Source != K_SOURCE_RELAYINFO)
                            {
                                notUsedRefSigDs.Add(referenceSigDef);
                            }
                        }
                    }
                }
            }

            // Names are assigned again for the model after all reference values have been applied.
            InitName(modelIndex);
        }

        /// <summary>
        /// Create a new empty definition.
        /// </summary>
        /// <returns>Empty signal definition.</returns>
        protected override SignalDefinition CreateDefinition()
        {
            return new SignalDefinition(this);
        }

        /// <summary>
        /// Add array element.
        /// </summary>
        /// <param name="signalDefinition">Source signal definition.</param>
        protected override void AddArrayElement(SignalDefinition signalDefinition)
        {
            // An ArraySize of 0 or 1 needs no extra elements; the definition passed in already
            // stands for element 1.
            if (signalDefinition.ArraySize < 2)
            {
                return;
            }

            // Element indices continue from the base. For example, with Index 10 and ArraySize 3,
            // elements 2 and 3 get Index 11 and 12.
            int index = signalDefinition.Index;
            var idInSource = signalDefinition.IDInSource;
            var prevSigDef = signalDefinition;
            // Nothing is added when the model has no system definition.
            if (SysDM.GetSystemDefinition(signalDefinition.ModelIndex) == null)
            {
                return;
            }

            for (var arrayIndex = 2; arrayIndex <= signalDefinition.ArraySize; arrayIndex++)
            {
                index++;
                SignalDefinition newSigDef = CreateDefinition();
                newSigDef.LoadArrayInfo(signalDefinition, arrayIndex, index);
                // A definition that already holds the element's key is removed first, so the new
                // element replaces it instead of clashing on the key.
                SignalDefinition existingSigDef = ItemOf(newSigDef.Key);
                if (existingSigDef != null)
                {
                    Remove(existingSigDef);
                }
                // Each element is inserted after the previous one, which keeps the elements in
                // order directly after the base definition.
                AddNext(newSigDef, prevSigDef);
                prevSigDef = newSigDef;
            }
        }

        /// <summary>
        /// Add array element.
        /// </summary>
        /// <param name="dictionary">HashSet of Reference signal.</param>
        /// <param name="sourceType">SourceType</param>
        /// <param name="modelIndex">Model index.</param>
        protected void InsertArrayElement(Dictionary<string, SignalDefinition> dictionary, SourceType sourceType, int modelIndex)
        {
            // Any exception ends the pass silently; elements added before the exception stay in
            // the collection.
            try
            {
                // ToList takes a snapshot because AddArrayElement adds to and removes from the
                // collection inside this loop.
                foreach (SignalDefinition sigDef in Values.ToList())
                {
                    if (sigDef.ModelIndex == modelIndex)
                    {
                        // Only signals whose ID contains "[" and whose array information is
                        // writable are checked against the reference set.
                        if (!sigDef.IsArrayInfoReadOnly && sigDef.IDInSource.Contains("["))
                        {
                            bool isArray = false;
                            int arraySize = 0;
                            if (sigDef.GetArrayInfo(dictionary, sourceType, ref isArray, ref arraySize))
                            {
                                // When GetArrayInfo reports a non-array of size 1, the signal is
                                // marked non-array and passed to AddArrayElement, which adds
                                // elements only if the signal's own ArraySize is 2 or more.
                                if (!isArray)
                                {
                                    if (arraySize == 1)
                                    {
                                        sigDef.IsArray = false;
                                        AddArrayElement(sigDef);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Add array element.
        /// </summary>
        /// <param name="signalDefinition">Signal Definition object.</param>
        protected void UpdateDataType(SignalDefinition signalDefinition)
        {
            // Any exception here leaves DataType unchanged.
            try
            {
                // DataType is checked again only for models that support all model data types.
                if (!SysDM.GetSystemDefinition(signalDefinition.ModelIndex).SupportAllModelDataType)
                {
                    return;
                }

                DataType dataType = signalDefinition.DataType;
                // When ValidateDataType returns false, the value it wrote into dataType replaces
                // the signal's DataType; a true result leaves the DataType unchanged.
                if (!CommonUtil.ValidateDataType(signalDefinition.ModelDataType, ref dataType))
                {
                    signalDefinition.DataType = dataType;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
