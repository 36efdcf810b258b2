using System;
using System.IO;

namespace SolutionData
{
    #region Calc10HzCollection
    public class Calc10HzCollection : SolutionFileCollection<Script>
    {
        public override bool IgnoreFile(string FilePath)
        {
            // Outside BRIRIBEX solutions no 10Hz calculation file is listed.
            if (!Solution.IsBRIRIBEX)
                return true; // no entry item for decimal script in the solution explorer

            return !Console.Shared.BcTS.IsCircuitCalcFile(Path.GetFileName(FilePath));
        }

        /// <summary>
        /// Files in Calculations\10Hz matching "*.dat" with no name length limit.
        /// </summary>
        public Calc10HzCollection()
            : base("Calculations\\10Hz", "*.dat", "NewCalc", false, true,
            false, false, false, -1, false, int.MaxValue)
        {
        }
    }
    #endregion
}
