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
            System.Console.WriteLine(md.ShowModelInfoEditor(args[0], ref err) ? "edited" : "failed: " + err);
    }
}
