/*
 * Holds one simulation model parameter as an index and a double value, both zero until set.
 */
using System;

namespace BrariVan
{
    internal class SimModelParam
    {
        private int prmIndex = 0;
        private double prmValue = 0.0;

        internal int Index
        {
            get { return prmIndex; }
            set { prmIndex = value; }
        }

        internal double Value
        {
            get { return prmValue; }
            set { prmValue = value; }
        }
    }
}
