/*
 * Holds the options for a log output file as plain settable properties. The setters do no
 * validation, so any value, including a null string, is stored as given.
 */
namespace NordaTec.TcNgi.Components.DataLog
{
    public class LogFileCondition
    {
        #region フィールド
private string fileName;
private FileFormat fileFormat;
private bool dateSuffix;
private bool dateSuffixAtLogStart;
/// <summary>
/// Unsigned, so a negative count cannot be stored.
/// </summary>
private uint divisionLineCount;
private SaveMode saveMode;
private string header;
        #endregion

        #region コンストラクタ
/// <summary>
/// Defaults: empty file name and header, CSV format, both date-suffix flags off, a division line
/// count of 0 and Append save mode.
/// </summary>
public LogFileCondition()
{
    this.fileName = string.Empty;
    this.fileFormat = FileFormat.Csv;
    this.dateSuffix = false;
    this.dateSuffixAtLogStart = false;
    this.divisionLineCount = 0;
    this.saveMode = SaveMode.Append;
    this.header = string.Empty;

}
        #endregion


        #region プロパティ
public string FileName 
{
    get { return this.fileName; }
    set { this.fileName = value; }
}
public FileFormat FileFormat 
{
    get { return this.fileFormat; }
    set { this.fileFormat = value; }
}
public bool DateSuffix 
{
    get { return this.dateSuffix; }
    set { this.dateSuffix = value; }
}

public bool DateSuffixAtLogStart 
{
    get { return this.dateSuffixAtLogStart; }
    set { this.dateSuffixAtLogStart = value; }
}
public uint DivisionLineCount 
{
    get { return this.divisionLineCount; }
    set { this.divisionLineCount = value; }
}

public SaveMode SaveMode 
{
    get { return this.saveMode; }
    set { this.saveMode = value; }
}

/// <summary>
/// Returned exactly as it was set, with no formatting applied here.
/// </summary>
public string Header 
{
    get { return this.header; }
    set { this.header = value; }
}

        #endregion     
    }
}
