// ModelDef as a caller uses it: the model definition of a solution made from its drivers' models, then its editor.
// mcs -r:out/NordaTec.Components.ModelDef.dll Example.cs; MONO_PATH=out mono Example.exe <solution> [edit]
using NordaTec.Components.ModelDef;

class Example
{
    [System.STAThread]
    static void Main(string[] args)
    {
        string err = null;
        var md = new ModelDefManagement();
        System.Console.WriteLine(md.UpdateModelInfoFile(args[0], ref err) ? "updated" : "failed: " + err);
        if (args.Length > 1)
        {
            // the editor returns true on Cancel too; only OK saves (an edit) to the .mdr
            string mdr = System.IO.Path.Combine(args[0], "AD-XPRTS", "ModelDef", "ModelDef.mdr");
            System.DateTime saved = System.IO.File.GetLastWriteTimeUtc(mdr);
            if (!md.ShowModelInfoEditor(args[0], ref err))
                System.Console.WriteLine("failed: " + err);
            else if (System.IO.File.GetLastWriteTimeUtc(mdr) != saved)
                System.Console.WriteLine("edited");
        }
    }
}
