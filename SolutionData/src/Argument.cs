/*
 * Holds one argument's name, type and passing mode, defaulting to an empty name, Number and ByVal,
 * and writes it as a CRLF-terminated $ARGUMENT line.
 */
using System;

namespace SolutionData
{
  public class Argument
  {
    public Argument()
    {
      Name = "";
      Type = "Number";
      PassAs = "ByVal";
    }

    public Argument(string name, string type, string passAs)
    {
      Name = name;
      Type = type;
      PassAs = passAs;
    }

    public string Name { get; set; }

    public string Type { get; set; }

    public string PassAs { get; set; }

    public override string ToString()
    {
      return $"$ARGUMENT {Name},{Type},{PassAs}\r\n";
    }
  }
}
