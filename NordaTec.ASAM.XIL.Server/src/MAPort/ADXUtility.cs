/*
 * Builds temp-folder paths for data logs and translates between two parallel families of value,
 * task-info and exception types: the TorveVia-namespace types and the ASAM XIL interface and
 * implementation types. All members are static and keep no state, so calls can come in any order.
 * The two value converters mirror each other: each switches on an element's type tag, casts it to
 * the matching concrete class, builds the counterpart, copies three attributes and appends the
 * result. Task infos map one-to-one, an interval lookup scans them by name, and a port exception
 * is rewrapped with its code and vendor details.
 */
namespace NordaTec.ASAM.XIL.Server.MAPort
{
    using TorveVia.Interface.Common.Error;
    using TorveVia.Interface.Common.ValueContainer;
    using global::ASAM.XIL.Implementation.Testbench.Common.Error;
    using global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer;
    using global::ASAM.XIL.Interfaces.Testbench.Common.Error;

    /// <summary>
    /// This is the utility class of ADX toolchain.
    /// The methods that used by more than one class is implemented here.
    /// </summary>
    internal class ADXUtility
    {
        /// <summary>
        /// Suffix appended to the driver name to form the temp folder name; changing it moves the
        /// location that every data log path built here points to.
        /// </summary>
        private const string k_XIL = "XIL";

        /// <summary>
        /// Get temporary data log folder path based on the name of the driver
        /// </summary>
        /// <param name="driverName"></param>
        /// <returns></returns>
        internal static string GetTempDataLogFolderPath(string driverName)
        {
            // Only composes a string; no folder is created or checked here. Example: driverName
            // "Foo" gives <temp path>\FooXIL, with the separator chosen by Path.Combine.
            return System.IO.Path.Combine(System.IO.Path.GetTempPath(), driverName + k_XIL);
        }

        /// <summary>
        /// Get temporary data log file path with the given file extention
        /// </summary>
        /// <param name="driverName"></param>
        /// <param name="logName"></param>
        /// <param name="extention">extention name of data log file</param>
        /// <returns></returns>
        internal static string GetTempDataLogFilePath(string driverName, string logName, string extention)
        {
            // The extension is appended exactly as given, so it must carry its own dot: logName
            // "run1" with ".dat" yields <temp path>\FooXIL\run1.dat, while "dat" would yield
            // run1dat. Because the folder comes from GetTempDataLogFolderPath, file and folder
            // paths always agree on the location.
            return System.IO.Path.Combine(GetTempDataLogFolderPath(driverName), logName + extention);
        }
        
        /// <summary>
        /// Converts the list of IBaseValue of TB to API IBaseValue.
        /// </summary>
        /// <param name="tbBaseValues"></param>
        /// <returns></returns>
        internal static System.Collections.Generic.IList<global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue> ConvertTBValueToAPIValue(System.Collections.Generic.IList<IBaseValue> tbBaseValues)
        {
            System.Collections.Generic.IList<global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue> baseValues = new System.Collections.Generic.List<global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue>();
            // The result is a new list in input order; a null input list throws a
            // NullReferenceException as soon as the loop starts.
            foreach (var tbBaseValue in tbBaseValues)
            {
                BaseValue baseValue = null;
                // Each tag selects both the cast target and the XIL class to build. The cast
                // assumes the tag matches the object's concrete class; if it does not, an
                // InvalidCastException is thrown and no list is returned.
                switch (tbBaseValue.Type)
                {
                    case TorveVia.Interface.Enum.ValueContainer.DataType.BOOLEAN:
                        baseValue = new BooleanValue(((TorveVia.Implementation.TestBench.Common.ValueContainer.BooleanValue)tbBaseValue).Value);
                        break;
                    case TorveVia.Interface.Enum.ValueContainer.DataType.BOOLEAN_VECTOR:
                        baseValue = new BooleanVectorValue(((TorveVia.Implementation.TestBench.Common.ValueContainer.BooleanVectorValue)tbBaseValue).Value);
                        break;
                    case TorveVia.Interface.Enum.ValueContainer.DataType.BOOLEAN_MATRIX:
                        baseValue = new BooleanMatrixValue(((TorveVia.Implementation.TestBench.Common.ValueContainer.BooleanMatrixValue)tbBaseValue).Value);
                        break;
                    case TorveVia.Interface.Enum.ValueContainer.DataType.FLOAT:
                        baseValue = new FloatValue(((TorveVia.Implementation.TestBench.Common.ValueContainer.FloatValue)tbBaseValue).Value);
                        break;
                    case TorveVia.Interface.Enum.ValueContainer.DataType.FLOAT_VECTOR:
                        baseValue = new FloatVectorValue(((TorveVia.Implementation.TestBench.Common.ValueContainer.FloatVectorValue)tbBaseValue).Value);
                        break;
                    case TorveVia.Interface.Enum.ValueContainer.DataType.FLOAT_MATRIX:
                        baseValue = new FloatMatrixValue(((TorveVia.Implementation.TestBench.Common.ValueContainer.FloatMatrixValue)tbBaseValue).Value);
                        break;
                    case TorveVia.Interface.Enum.ValueContainer.DataType.INTEGER:
                        baseValue = new IntValue(((TorveVia.Implementation.TestBench.Common.ValueContainer.IntValue)tbBaseValue).Value);
                        break;
                    case TorveVia.Interface.Enum.ValueContainer.DataType.INTEGER_VECTOR:
                        baseValue = new IntVectorValue(((TorveVia.Implementation.TestBench.Common.ValueContainer.IntVectorValue)tbBaseValue).Value);
                        break;
                    case TorveVia.Interface.Enum.ValueContainer.DataType.INTEGER_MATRIX:
                        baseValue = new IntMatrixValue(((TorveVia.Implementation.TestBench.Common.ValueContainer.IntMatrixValue)tbBaseValue).Value);
                        break;
                    case TorveVia.Interface.Enum.ValueContainer.DataType.UNSIGNED_INTEGER:
                        baseValue = new UintValue(((TorveVia.Implementation.TestBench.Common.ValueContainer.UintValue)tbBaseValue).Value);
                        break;
                    case TorveVia.Interface.Enum.ValueContainer.DataType.UNSIGNED_INTEGER_VECTOR:
                        baseValue = new UintVectorValue(((TorveVia.Implementation.TestBench.Common.ValueContainer.UintVectorValue)tbBaseValue).Value);
                        break;
                    case TorveVia.Interface.Enum.ValueContainer.DataType.UNSIGNED_INTEGER_MATRIX:
                        baseValue = new UintMatrixValue(((TorveVia.Implementation.TestBench.Common.ValueContainer.UintMatrixValue)tbBaseValue).Value);
                        break;
                }
                // A tag with no case above leaves baseValue null, so that element is dropped and
                // the result can be shorter than the input, with positions no longer lining up
                // with it.
                if (baseValue != null)
                {
                    // Only Description, Name and Unit are carried across; no other attribute is
                    // copied by this method.
                    baseValue.Attributes.Description = tbBaseValue.Attributes.Description;
                    baseValue.Attributes.Name = tbBaseValue.Attributes.Name;
                    baseValue.Attributes.Unit = tbBaseValue.Attributes.Unit;
                    baseValues.Add(baseValue);
                }
            }
            return baseValues;
        }

        /// <summary>
        /// Converts the list of IBaseValue of API to TB IBaseValue.
        /// </summary>
        /// <param name="baseValues"></param>
        /// <returns></returns>
        internal static System.Collections.Generic.IList<IBaseValue> ConvertAPIValueToTBValue(System.Collections.Generic.IList<global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue> baseValues)
        {
            System.Collections.Generic.IList<IBaseValue> tbBaseValues = new System.Collections.Generic.List<IBaseValue>();
            foreach (var baseValue in baseValues)
            {
                IBaseValue tbBaseValue = null;
                // Works in the opposite direction to ConvertTBValueToAPIValue, with the same
                // twelve boolean, float, int and uint scalar, vector and matrix kinds. The same
                // cast-by-tag rule applies, so a mismatched tag throws, and a null list throws
                // when the loop starts.
                switch (baseValue.Type)
                {
                    case global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType.eBOOLEAN:
                        tbBaseValue = new TorveVia.Implementation.TestBench.Common.ValueContainer.BooleanValue(((global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.BooleanValue)baseValue).Value);
                        break;
                    case global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType.eBOOLEAN_VECTOR:
                        tbBaseValue = new TorveVia.Implementation.TestBench.Common.ValueContainer.BooleanVectorValue(((global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.BooleanVectorValue)baseValue).Value);
                        break;
                    case global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType.eBOOLEAN_MATRIX:
                        tbBaseValue = new TorveVia.Implementation.TestBench.Common.ValueContainer.BooleanMatrixValue(((global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.BooleanMatrixValue)baseValue).Value);
                        break;
                    case global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType.eFLOAT:
                        tbBaseValue = new TorveVia.Implementation.TestBench.Common.ValueContainer.FloatValue(((global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.FloatValue)baseValue).Value);
                        break;
                    case global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType.eFLOAT_VECTOR:
                        tbBaseValue = new TorveVia.Implementation.TestBench.Common.ValueContainer.FloatVectorValue(((global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.FloatVectorValue)baseValue).Value);
                        break;
                    case global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType.eFLOAT_MATRIX:
                        tbBaseValue = new TorveVia.Implementation.TestBench.Common.ValueContainer.FloatMatrixValue(((global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.FloatMatrixValue)baseValue).Value);
                        break;
                    case global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType.eINT:
                        tbBaseValue = new TorveVia.Implementation.TestBench.Common.ValueContainer.IntValue(((global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.IntValue)baseValue).Value);
                        break;
                    case global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType.eINT_VECTOR:
                        tbBaseValue = new TorveVia.Implementation.TestBench.Common.ValueContainer.IntVectorValue(((global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.IntVectorValue)baseValue).Value);
                        break;
                    case global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType.eINT_MATRIX:
                        tbBaseValue = new TorveVia.Implementation.TestBench.Common.ValueContainer.IntMatrixValue(((global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.IntMatrixValue)baseValue).Value);
                        break;
                    case global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType.eUINT:
                        tbBaseValue = new TorveVia.Implementation.TestBench.Common.ValueContainer.UintValue(((global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.UintValue)baseValue).Value);
                        break;
                    case global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType.eUINT_VECTOR:
                        tbBaseValue = new TorveVia.Implementation.TestBench.Common.ValueContainer.UintVectorValue(((global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.UintVectorValue)baseValue).Value);
                        break;
                    case global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType.eUINT_MATRIX:
                        tbBaseValue = new TorveVia.Implementation.TestBench.Common.ValueContainer.UintMatrixValue(((global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.UintMatrixValue)baseValue).Value);
                        break;
                }
                // Unhandled tags are skipped here as well, and the same three attributes are
                // copied. A round trip through both converters therefore keeps only these twelve
                // kinds and only those attributes.
                if (tbBaseValue != null)
                {
                    tbBaseValue.Attributes.Description = baseValue.Attributes.Description;
                    tbBaseValue.Attributes.Name = baseValue.Attributes.Name;
                    tbBaseValue.Attributes.Unit = baseValue.Attributes.Unit;
                    tbBaseValues.Add(tbBaseValue);
                }
            }
            return tbBaseValues;
        }

        /// <summary>
        /// Converts the list of TB TaskInfos to API TaskInfos.
        /// </summary>
        /// <param name="tbTaskInfos"></param>
        internal static System.Collections.Generic.IList<global::ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.ITaskInfo> ConvertTBTaskInfosToAPI(System.Collections.Generic.IList<TorveVia.Interface.Common.MetaInfo.ITaskInfo> tbTaskInfos)
        {
            System.Collections.Generic.List<global::ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.ITaskInfo> taskInfos = new System.Collections.Generic.List<global::ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.ITaskInfo>();
            foreach (var tbTaskInfo in tbTaskInfos)
            {
                // Output has exactly one entry per input, in the same order; only Name and Period
                // are carried into each new TaskInfo.
                taskInfos.Add(new NordaTec.ASAM.XIL.Server.Common.MetaInfo.TaskInfo(tbTaskInfo.Name, tbTaskInfo.Period));
            }
            return taskInfos;
        }

        /// <summary>
        /// Gets the task period/interval according to the name of the task 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="tbTaskInfos"></param>
        /// <returns>double</returns>
        internal static double GetTaskIntervalByName(string name, System.Collections.Generic.IList<TorveVia.Interface.Common.MetaInfo.ITaskInfo> tbTaskInfos)
        {
            // -1 is the result when the list is empty or no task has the requested name.
            double interval = -1;
            foreach (var tbTaskInfo in tbTaskInfos)
            {
                // string.Equals here is ordinal and case-sensitive. With tasks ("T1", 0.001) and
                // ("T2", 0.01), "T2" returns 0.01 but "t2" returns -1. A task whose Name is null
                // throws here.
                if (tbTaskInfo.Name.Equals(name))
                {
                    interval = tbTaskInfo.Period;
                    // The loop stops at the first match, so when names are duplicated the earliest
                    // entry's period wins.
                    break;
                }
            }
            return interval;
        }

        public static global::ASAM.XIL.Interfaces.Testbench.Common.Error.TestbenchPortException ConvertToTestbenchPortException(TorveVia.Interface.Common.Error.TestbenchPortException ex)
        {
            // Passes the original exception together with its code, message, vendor code and
            // vendor code description to TestbenchPortException_impl. Callers then see the XIL
            // exception type while those details are kept.
            return new TestbenchPortException_impl(ex, ex.Code, ex.Message, ex.VendorCode, ex.VendorCodeDescription);
        }
    }
}
