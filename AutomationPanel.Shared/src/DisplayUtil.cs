/*
 * Sets two display-mode choices and finds which channel holds the active schedule name. Each
 * setter stores the raw float in an RDB channel and writes a matching text name to the INI file.
 */
using System;
namespace Console.Shared
{
  public static class DisplayUtil
  {
    public static void SetVoSysDisplayLabelType(float fType)
    {
      // INI.IsSolutionCAS() picks the second argument; the float is stored unchanged and only
      // bucketed into a name below.
      RDB.RDBGetHandleWrite("voSysDisplayLabelType", INI.IsSolutionCAS() ? "EU" : "Pending EU", fType);
      String ns;
      // Values round to the nearest integer: 1 is Alias, 2 Customer Name, 3 Module Name; anything
      // else, such as 0 or 4.7, is Channel Name.
      if (fType >= 0.5f && fType < 1.5f)
        ns = "Alias";
      else if (fType >= 1.5f && fType < 2.5f)
        ns = "Customer Name";
      else if (fType >= 2.5f && fType < 3.5f)
        ns = "Module Name";
      else
        ns = "Channel Name";

      INI.Write(null, "CurrentChannelNameDisplay", ns, null);
    }

    public static void SetVoSysDisplayUnits(float fType)
    {
      RDB.RDBGetHandleWrite("voSysDisplayUnitsType", INI.IsSolutionCAS() ? "EU" : "Pending EU", fType);

      String ns;
      // 0 is SI, 1 Metric and 3 Original; every other value, including 2, ends in USUK Units.
      if (fType >= -0.5f && fType < 0.5f)
        ns = "SI Units";
      else if (fType >= 0.5f && fType < 1.5f)
        ns = "Metric Units";
      else if (fType >= 2.5f && fType < 3.5f)
        ns = "Original Units";
      else
        ns = "USUK Units";

      INI.Write(null, "CurrentChannelUnitsDisplay", ns, null);
    }

    public static string GetActiveScheduleNameChannel(int iCircuitIdx)
    {
      string strSchNameChannel = "";
      // An index of -1, or a solution that is not BcTS, uses the INI-configured name; otherwise
      // index 2 gives vsTestName[2].
      if (!INI.IsSolutionBcTS() || -1 == iCircuitIdx)
      {
        strSchNameChannel = INI.Read("ScheduleChannelName", "vsSysSchName", "");
        // An empty INI entry falls back to the default channel name.
        if ("" == strSchNameChannel)
          strSchNameChannel = "vsSysSchName";
      }
      else
      {
        strSchNameChannel = string.Format("vsTestName[{0}]", iCircuitIdx);
      }

      return strSchNameChannel;
    }

  }
}
