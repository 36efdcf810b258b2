/*
 * Describes a byte-packed block of per-test status records that can be marshalled to and from
 * unmanaged memory in one step. Each embedded array holds MAXSTATUS_TESTS entries, and they are
 * followed by scalar summary fields.
 */
using System;
using System.Runtime.InteropServices;

namespace TestStatusDisplay
{
    // Constants for global status area information
    internal static class Constants
    {
        /// <summary>
        /// Sets the length of every embedded array in TestStatus, so changing it changes the
        /// marshalled size and layout.
        /// </summary>
        internal const Int32 MAXSTATUS_TESTS = 50;
    }

    /// <summary>
    /// Pack = 1 removes padding, so fields sit back to back; for example, the 50 Int16 values in
    /// test_startmode take 100 bytes, and test_seconds starts right after them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    internal struct TestStatus
    { 
        public Int32 numtests;
        /// <summary>
        /// ByValArray stores the array inline, and an array whose length differs from SizeConst
        /// makes marshalling fail.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray,SizeConst = Constants.MAXSTATUS_TESTS)]
        public Int32[] hashid/*[MAXSTATUS_TESTS]*/;
        [MarshalAs(UnmanagedType.ByValArray,SizeConst = Constants.MAXSTATUS_TESTS)]
        public Int16[] test_startmode/*[MAXSTATUS_TESTS]*/;
        [MarshalAs(UnmanagedType.ByValArray,SizeConst = Constants.MAXSTATUS_TESTS)]
        public Single[] test_seconds/*[MAXSTATUS_TESTS]*/;
        [MarshalAs(UnmanagedType.ByValArray,SizeConst = Constants.MAXSTATUS_TESTS)]
        public Int16[] test_currentline/*[MAXSTATUS_TESTS]*/;
        [MarshalAs(UnmanagedType.ByValArray,SizeConst = Constants.MAXSTATUS_TESTS)]
        public Int16[] test_status/*[MAXSTATUS_TESTS]*/;
        [MarshalAs(UnmanagedType.ByValArray,SizeConst = Constants.MAXSTATUS_TESTS)]
        public Int32[] parent_hashid/*[MAXSTATUS_TESTS]*/;
        [MarshalAs(UnmanagedType.ByValArray,SizeConst = Constants.MAXSTATUS_TESTS)]
        public Int32[] thread_addr/*[MAXSTATUS_TESTS]*/;
        public Int16 avg_calcs;
        public Int16 peak_calcs;
        public Int16 avg_test_commands;
        public Int16 peak_test_commands;
        public Int16 numlimits;
        public Int16 number_blackbox;
        public Single pilot_compute;
        public Single max_pilot_compute;
        public Int32 running_time;
    };
}
