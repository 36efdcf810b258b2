/*
 * Collection of dynamic calculation .dat files that restores each calculation's Active flag from
 * the comma-separated INI entry ActiveDynamicCalc on first load and writes it back on save. Save
 * also deletes the compiled .xml in the solution root for each deleted calculation.
 * GetNewRelativeFilePath finds an unused name by numbering, and CanActivateDynamicCalc limits how
 * many can be active at once.
 */
using Console.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SolutionData
{
    public class DynamicCalcCollection: SolutionFileCollection<DynamicCalc>
    {
        public DynamicCalcCollection(): base(@"Calculations\Dynamic", "*.dat", "NewDynamicCalculation", false, true, false, false, false, -1, false, int.MaxValue) { 
        }

        protected override void Load()
        {
            //already loaded, active flags have been assigned before
            var wasLoaded = this.IsLoaded;
            
            base.Load();

            if (wasLoaded)
            {
                return;
            }
            
            // assign Active flag on each DynamicCalc that was active in last saved session
            var activeDynCalc = "," + INI.Read("ActiveDynamicCalc", "", "").ToLower() + ",";
            foreach (var dynCalcCol in this.List)
            {
                var calcName = dynCalcCol.Name.ToLower();
                dynCalcCol.Active = !(activeDynCalc.IndexOf("," + calcName + ",") == -1);
            }


        }

        public override string GetNewRelativeFilePath(string SubDir, string BaseName, bool TryBaseName=false)
        {
            // With TryBaseName the bare name is tried first; otherwise numbering starts at 1, so
            // with NewDynamicCalculation1 taken the result is NewDynamicCalculation2.
            var Num = TryBaseName? 0: 1;
            if (string.IsNullOrEmpty(BaseName))
            {
                BaseName = _BaseName;
            }

            // Ensures the items are loaded before FindItem checks whether a name is in use.
            Load();

            string fileName;
            while (true)
            {
                if (Num == 0)
                {
                    fileName = BaseName;
                }
                else
                {
                    fileName = BaseName + Num.ToString();
                }

                var item = FindItem(Path.Combine(SubDir, fileName), FindItemReason.NameInUse);
                if (item == null)
                {
                    break;
                }

                Num++;
            }

            return System.IO.Path.Combine(this._dirName, "", fileName + Extension);
        }

        public override bool Save()
        {
            if (!base.Save())
            {
                return false;
            }

            //Remove compiled files of deleted calculations
            foreach (String s in new List<String>(FilesDeleted))
            {
                // also delete compiled source in solution root
                var xmlfilepath = Path.Combine(Solution.Dir, s.Substring(0, s.Length - 4) + ".xml");
                if (System.IO.File.Exists(xmlfilepath))
                    System.IO.File.Delete(xmlfilepath);

            }// end foreach (String s in FilesDeleted)



            // store current active calcs in backup file
            String activedyncalc = "";
            // Joins the names of the active calculations as "A,B", the form Load parses back.
            foreach (var calcfile in Solution.DynamicCalculations.List)
            {
                if (calcfile.Active == true)
                {
                    activedyncalc += calcfile.Name + ",";
                }
            }

            // remove last comma
            if (activedyncalc.Length > 0)
                activedyncalc = activedyncalc.Substring(0, activedyncalc.Length - 1);

            INI.Write(null, "ActiveDynamicCalc", activedyncalc, null);


            return true;
        }

        public Boolean CanActivateDynamicCalc() {

            //check for limit
            int activecount = 0;

            for (int i = 0; i < this._Items.Count; i++) {
                if (this._Items[i].Active) {
                    activecount++;
                }
            }

            // Activation is refused once the count of already active calculations reaches the
            // limit, so with a limit of N at most N can be active.
            if (activecount >= Console.Shared.calneNixLimits.MAX_DYNAMIC_CALC_FILES) {
                Solution.MsgBox(String.Format(Resources.DYNACALC_CANNOT_ACTIVATE, activecount, Console.Shared.calneNixLimits.MAX_DYNAMIC_CALC_FILES), MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return false;
            }

            return true;
        }
    }
}
