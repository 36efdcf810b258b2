using System.Collections.Generic;
using Console.Shared;
using SolutionData;

namespace SolutionEditors
{
    /// <summary>
    /// Undo step of the procedure properties dialog: level, return type and arguments of a script,
    /// before and after. UndoRedo(false) applies the new values, UndoRedo(true) the old ones.
    /// </summary>
    class UndoProcedureProperties : IUndoItem
    {
        readonly Script _Script;
        readonly List<Argument> _OldArguments;
        readonly List<Argument> _NewArguments;
        readonly string _OldLevel, _NewLevel, _OldReturns, _NewReturns;

        public UndoProcedureProperties(Script script, BindingListEx<Argument> arguments, string level, string returns)
        {
            _Script = script;
            _OldArguments = new List<Argument>(script.Arguments);
            _NewArguments = new List<Argument>(arguments);
            _OldLevel = script.Level;
            _NewLevel = level;
            _OldReturns = script.Returns;
            _NewReturns = returns;
        }

        public bool UndoRedo(bool Undo)
        {
            BindingListEx<Argument> args = new BindingListEx<Argument>();
            foreach (Argument a in Undo ? _OldArguments : _NewArguments)
                args.Add(a);
            _Script.Level = Undo ? _OldLevel : _NewLevel;
            _Script.Returns = Undo ? _OldReturns : _NewReturns;
            _Script.Arguments = args;
            return true;
        }
    }
}
