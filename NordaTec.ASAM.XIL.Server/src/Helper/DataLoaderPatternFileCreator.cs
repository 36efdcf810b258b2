/*
 * Builds stimulus files for signal segments in the server's stimulation directory and returns the
 * new file's path. Most segment kinds are cast to SignalSegment and sampled every stepSize over
 * their parsed duration into a two-column Time,Column CSV. A DataFileSegment instead has its csv
 * or mat source cut to the Start..Duration window and shifted to begin at zero, or has its mdf
 * source copied unchanged. A SignalValueSegment is sampled up to its largest X value and written
 * as a MAT file through MATFile. IdleSegment is rejected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using NordaTec.ASAM.XIL.Server.Common.Signal;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;

namespace NordaTec.ASAM.XIL.Server.Helper
{
  /// <summary>
  /// 信号セグメントからデータローダー用のパターンファイルを作成します。
  /// </summary>
  public static class DataLoaderPatternFileCreator
  {
    /// <summary>
    /// ConstSegmentからパターンファイルを作成します。
    /// </summary>
    public static string Create(ConstSegment segment, double stepSize, IList<ISignalDescriptionParameter> parameters)
    {
      // The cast makes overload resolution pick the private SignalSegment overload; without it the
      // call would resolve to this same method and recurse.
      return Create((SignalSegment)segment, stepSize, parameters);
    }

    /// <summary>
    /// DataFileSegmentからパターンファイルを作成します。
    /// </summary>
    /// <returns>作成したファイルのパス。</returns>
    public static string Create(DataFileSegment segment, IList<ISignalDescriptionParameter> parameters)
    {
      // Every branch below either assigns this path or throws, so null is never returned.
      string filePath = null;
      if (string.Equals(Path.GetExtension(segment.FileName), ".csv", StringComparison.OrdinalIgnoreCase))
      {
        filePath = GetTempFile("csv");
        var lines = File.ReadAllLines(segment.FileName).ToList();
        // Semicolons become commas, so either separator is accepted; a header line with no
        // separator yields one field and is rejected.
        var headers = lines.First().Replace(";", ",").Split(new char[] { ',' });
        if (headers.Count() < 2)
        {
          throw new InvalidOperationException("Separators in csv files should be commas.");
        }

        int timeIndex = -1;
        int dataIndex = -1;
        // A time vector named "time" defaults to column 0, so that column is used even if no
        // header matches it.
        if (segment.TimeVectorName == "time")
        {
          timeIndex = 0;
        }
        int column = 0;
        foreach (var header in headers)
        {
          if (header.Equals(segment.TimeVectorName))
          {
            timeIndex = column;
          }
          if (header.Equals(segment.DataVectorName))
          {
            dataIndex = column;
          }
          // The early exit needs both indexes above 0. When either match is column 0 the scan runs
          // to the end, and a later header with the same name replaces an earlier match.
          if (timeIndex > 0 && dataIndex > 0)
          {
            break;
          }
          column++;
        }
        if (timeIndex < 0 || dataIndex < 0)
        {
          throw new FormatException("Invalid file format:" + segment.FileName);
        }

        var times = new List<double>();
        var values = new List<double>();
        // Row 0 is the header and is skipped.
        for (int row = 0; row < lines.Count(); row++)
        {
          if (row != 0)
          {
            var cells = lines[row].Replace(";", ",").Split(new char[] { ',' });
            // Invariant culture means only a dot is read as the decimal point.
            double time = double.Parse(cells[timeIndex], CultureInfo.InvariantCulture);
            double value = double.Parse(cells[dataIndex], CultureInfo.InvariantCulture);
            double start = ConstSymbolExpressionParser.Parse(segment.Start.Expression, parameters);
            // A negative start is clamped to 0.
            start = start < 0d ? 0d : start;
            double duration = ConstSymbolExpressionParser.Parse(segment.Duration.Expression, parameters);
            // The window is inclusive at both ends and times are rebased to start. For start 2 and
            // duration 3, t=2.5 becomes 0.5, t=5 becomes 3, and t=5.1 is dropped.
            if (time >= start && time <= start + duration)
            {
              times.Add(time - start);
              values.Add(value);
            }
          }
        }
        CreateCSVFile(filePath, times.ToArray(), values.ToArray());
      }
      else if (string.Equals(Path.GetExtension(segment.FileName), ".mat", StringComparison.OrdinalIgnoreCase))
      {
        filePath = GetTempFile("mat");
        string timeVectorName = segment.TimeVectorName;
        double[] timeData = null;
        // A false return here means the named vector was not read; the helper also throws on most
        // read failures.
        if (!MATFile.GetDoubleScalarMatData(segment.FileName, timeVectorName, out timeData))
        {
          throw new InvalidOperationException("Not found mat time vector name");
        }
        string dataVectorName = segment.DataVectorName;
        double[] valueData = null;
        if (!MATFile.GetDoubleScalarMatData(segment.FileName, dataVectorName, out valueData))
        {
          throw new InvalidOperationException("Not found mat data vector name");
        }
        // This rejects the file only when both vectors are empty.
        if (timeData.Count() < 1 && valueData.Count() < 1)
        {
          throw new FormatException("Invalid mat file format");
        }

        var times = new List<double>();
        var values = new List<double>();
        double start = ConstSymbolExpressionParser.Parse(segment.Start.Expression, parameters);
        start = start < 0d ? 0d : start;
        double duration = ConstSymbolExpressionParser.Parse(segment.Duration.Expression, parameters);
        // Times drive the loop, and each value is taken at the same index as its time.
        for (int i = 0; i < timeData.Count(); i++)
        {
          double time = timeData[i];
          double value = valueData[i];
          if (time >= start && time <= start + duration)
          {
            times.Add(time - start);
            values.Add(value);
          }
        }

        // The values are reshaped into an N-by-1 matrix because the writer takes 2-D data. The
        // writer stores a 2-by-N MAT variable named "Vector", with times in the first row and
        // values in the second.
        var data = new double[values.Count(), 1];
        for (int i = 0; i < data.GetLength(0); i++)
        {
          data[i, 0] = values[i];
        }
        if (!MATFile.WriteMATDoubleData(filePath, "Vector", times.ToArray(), data))
        {
          throw new InvalidOperationException("Failed to generate Mat file using DataFileSegment.");
        }
      }
      else if (string.Equals(Path.GetExtension(segment.FileName), ".mdf", StringComparison.OrdinalIgnoreCase))
      {
        filePath = GetTempFile("mdf");
        double start = ConstSymbolExpressionParser.Parse(segment.Start.Expression, parameters);
        double duration = ConstSymbolExpressionParser.Parse(segment.Duration.Expression, parameters);
        // MDF files are only accepted with an unbounded window: start must parse to negative
        // infinity and duration to positive infinity.
        if (!double.IsNegativeInfinity(start) || !double.IsPositiveInfinity(duration))
        {
          throw new NotImplementedException("MDF files do not implement Start and Duration.");
        }
        // File.Copy fails if the target exists, which GetTempFile's existence check avoids.
        File.Copy(segment.FileName, filePath);
      }
      else
      {
        // mf4 gets its own message; any other extension gets the generic one.
        if (string.Equals(Path.GetExtension(segment.FileName), ".mf4", StringComparison.OrdinalIgnoreCase))
        {
          throw new NotImplementedException("XIL server does not support mf4");
        }
        throw new NotImplementedException("Unsupported file format.");
      }
      return filePath;
    }

    /// <summary>
    /// ExpSegmentからパターンファイルを作成します。
    /// </summary>
    public static string Create(ExpSegment segment, double stepSize, IList<ISignalDescriptionParameter> parameters)
    {
      return Create((SignalSegment)segment, stepSize, parameters);
    }

    /// <summary>
    /// IdleSegmentには対応していません。
    /// </summary>
    public static string Create(IdleSegment segment, double stepSize, IList<ISignalDescriptionParameter> parameters)
    {
      // Idle segments cannot be turned into a pattern file and always throw.
      throw new NotImplementedException("Not Implemented IdleSegment");
    }

    /// <summary>
    /// NoiseSegmentからパターンファイルを作成します。
    /// </summary>
    public static string Create(NoiseSegment segment, double stepSize, IList<ISignalDescriptionParameter> parameters)
    {
      return Create((SignalSegment)segment, stepSize, parameters);
    }

    /// <summary>
    /// PulseSegmentからパターンファイルを作成します。
    /// </summary>
    public static string Create(PulseSegment segment, double stepSize, IList<ISignalDescriptionParameter> parameters)
    {
      return Create((SignalSegment)segment, stepSize, parameters);
    }

    /// <summary>
    /// RampSegmentからパターンファイルを作成します。
    /// </summary>
    public static string Create(RampSegment segment, double stepSize, IList<ISignalDescriptionParameter> parameters)
    {
      return Create((SignalSegment)segment, stepSize, parameters);
    }

    /// <summary>
    /// RampSlopeSegmentからパターンファイルを作成します。
    /// </summary>
    public static string Create(RampSlopeSegment segment, double stepSize, IList<ISignalDescriptionParameter> parameters)
    {
      return Create((SignalSegment)segment, stepSize, parameters);
    }

    /// <summary>
    /// SawSegmentからパターンファイルを作成します。
    /// </summary>
    public static string Create(SawSegment segment, double stepSize, IList<ISignalDescriptionParameter> parameters)
    {
      return Create((SignalSegment)segment, stepSize, parameters);
    }

    /// <summary>
    /// SignalValueSegmentからMatファイルを作成します。
    /// </summary>
    public static string Create(SignalValueSegment segment, double stepSize, IList<ISignalDescriptionParameter> parameters)
    {
      string filePath = GetTempFile("mat");
      // The largest X value of the XY signal is taken as the end time, so the segment's Duration
      // is not used here.
      double maxTime = ((IFloatVectorValue)((IXYValue)segment.SignalValue).XVector).Value.Max();
      var times = new List<double>();
      var values = new List<double>();

      // The sample count is truncated, so the end time itself is never sampled. For maxTime 1.0
      // and stepSize 0.3, count is 3, giving samples at 0, 0.3 and 0.6.
      int count = (int)(maxTime / stepSize);
      for (int i = 0; i < count; i++)
      {
        double time = stepSize * i;
        double value = segment.GetValueAt(time, parameters);
        times.Add(time);
        values.Add(value);
      }

      var data = new double[values.Count(), 1];
      for (int i = 0; i < data.GetLength(0); i++)
      {
        data[i, 0] = values[i];
      }
      if (!MATFile.WriteMATDoubleData(filePath, "Vector", times.ToArray(), data))
      {
        throw new InvalidOperationException("Failed to generate Mat file using SignalSegment.");
      }
      return filePath;
    }

    /// <summary>
    /// SineSegmentからパターンファイルを作成します。
    /// </summary>
    public static string Create(SineSegment segment, double stepSize, IList<ISignalDescriptionParameter> parameters)
    {
      return Create((SignalSegment)segment, stepSize, parameters);
    }

    private static string Create(SignalSegment segment, double stepSize, IList<ISignalDescriptionParameter> parameters)
    {
      var times = new List<double>();
      var values = new List<double>();
      double duration = ConstSymbolExpressionParser.Parse(segment.Duration.Expression, parameters);
      // A zero or negative duration raises the testbench invalid-duration error before anything is
      // written.
      if (duration <= 0d)
      {
        throw TestbenchPortExceptionFactory.Create_eCOMMON_INVALID_DURATION();
      }
      // The count is truncated here as well. For duration 1 and stepSize 0.25 there are 4 samples,
      // at 0, 0.25, 0.5 and 0.75.
      int count = (int)(duration / stepSize);
      for (int i = 0; i < count; i++)
      {
        double time = stepSize * i;
        double value = segment.GetValueAt(time, parameters);
        times.Add(time);
        values.Add(value);
      }
      string filePath = GetTempFile("csv");
      CreateCSVFile(filePath, times.ToArray(), values.ToArray());
      return filePath;
    }

    /// <summary>
    /// A random file name gets the given extension and is placed in
    /// ServerEnvironment.StimulationDirPath. Names are redrawn until one does not already exist;
    /// the file itself is created by the caller.
    /// </summary>
    private static string GetTempFile(string ext)
    {
      string dirPath = ServerEnvironment.StimulationDirPath;
      string filePath;
      do
      {
        filePath = Path.Combine(dirPath, Path.ChangeExtension(Path.GetRandomFileName(), ext));
      } while (File.Exists(filePath));
      return filePath;
    }

    private static void CreateCSVFile(string filepath, double[] time, double[] value)
    {
      var builder = new StringBuilder();
      string separator = ",";
      // The header is fixed as Time,Column, and every line ends with "\n" regardless of platform.
      builder.AppendFormat("{0}" + separator + "{1}\n", "Time", "Column");
      // The time array sets the row count, so value must hold at least as many entries.
      for (int i = 0; i < time.Count(); i++)
      {
        // Numbers are formatted with the invariant culture, so the decimal separator is a dot and
        // does not clash with the comma field separator.
        builder.AppendFormat(CultureInfo.InvariantCulture, "{0}" + separator + "{1}\n", time[i], value[i]);
      }
      // WriteAllText creates the file, or overwrites it if one exists.
      File.WriteAllText(filepath, builder.ToString());
    }
  }
}
