/*
 * Reads Python source to list its top-level functions, and parses spawn commands. PythonScript
 * reads its file once, on first access to Functions or an explicit Parse, and hands each line to
 * PythonFunction.Parse. The '#' comment lines just above a recognized def become that function's
 * description, with <editor .../> lines diverted into per-argument PythonArgumentEditor entries.
 * PythonFunction.Parse accepts only single-line "def name(args):" headers. SplitArgs cuts the list
 * at commas outside quotes, ValidateArgs checks the order of defaults, and each optional
 * bool/int/float/str annotation becomes a PythonArgType, with a trailing *name kept apart.
 * PythonMailslotMessage separately parses a SPAWN command naming a script, a function and its
 * arguments.
 */
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

#pragma warning disable CS1591
namespace Console
{
    /// <summary>
    /// class to decode a python function definition header.
    /// supports "*varargs"
    ///         "x,y,z"
    ///         "arg1name : bool = True | false"
    ///         "arg2name :int | float | str = 100"
    /// Does NOT support
    ///         default values for args without type specifications.
    /// </summary>
    public class PythonFunction
    {
        public const int MAX_ARGUMENTS = 20;
        public string Name { get; set; }
        public List<PythonArgument> Arguments = new List<PythonArgument>();
        private string _Description;
        /// <summary>
        /// Holds the vararg with its leading asterisk, e.g. "*rest". It is empty when the header
        /// has none.
        /// </summary>
        public string VarArgName;
        public bool Invalid;

        public string DisplayName
        {
            get
            {
                if (!Invalid)
                    return Name;
                else
                    return "*" + Name;
            }
        }

        public string Description
        {
            get
            {
                if (_Description != null)
                    return _Description;
                else
                    return string.Empty;
            }
        }

        public bool VarArgs
        {
            get
            {
                return !string.IsNullOrEmpty(VarArgName);
            }
        }

        Dictionary<string, PythonArgumentEditor> _ArgumentEditors = new Dictionary<string, PythonArgumentEditor>();

        /// <summary>
        /// Replaces any earlier description and editors. Each line that parses as an editor is
        /// stored under its argument name, and a later one for the same argument replaces the
        /// earlier. The remaining lines are joined with newlines. With no text lines, _Description
        /// stays null, which Description reports as an empty string.
        /// </summary>
        public void SetDescription(IEnumerable<string> Lines)
        {
            _ArgumentEditors.Clear();
            _Description = null;
            if (Lines != null)
            {
                StringBuilder sb = new StringBuilder(256);
                foreach (string Line in Lines)
                {
                    PythonArgumentEditor pae = PythonArgumentEditor.Parse(Line);
                    if (pae != null)
                        _ArgumentEditors[pae.Argument] = pae;
                    else
                    {
                        if (sb.Length > 0)
                            sb.Append("\n");
                        sb.Append(Line);
                    }
                }
                if (sb.Length > 0)
                    _Description = sb.ToString();
            }
        }

        /// <summary>
        /// Strips any default before the lookup; for example, "count = 5" becomes "count". This
        /// matters because an argument with a default but no annotation keeps "=5" in its stored
        /// name.
        /// </summary>
        public PythonArgumentEditor GetEditor(string Argument)
        {
            if (Argument != null)
            {
                int i = Argument.IndexOf('=');
                if (i > 0)
                    Argument = Argument.Substring(0, i).Trim();
            }

            PythonArgumentEditor pae = null;
            if (!_ArgumentEditors.TryGetValue(Argument, out pae))
                pae = null;
            return pae;
        }

        public static bool SplitArgs(string Text, List<string> Args)
        {
            // State is ' ' outside quotes, or else the quote character that opened the current
            // string. The other kind of quote inside a string is ordinary text, and commas split
            // only while State is ' '. For example, "a, b='x,y'" gives "a" and "b='x,y'".
            char State = ' ';
            int Start = 0;
            Args.Clear();

            int i = 0;
            string sArg;
            for (; i < Text.Length; i++)
            {
                char ch = Text[i];
                if (ch == ',')
                {
                    if (State == ' ')
                    {
                        sArg = Text.Substring(Start, i - Start).Trim();
                        // An empty item between commas, as in "a,,b", fails the whole split.
                        if (string.IsNullOrEmpty(sArg))
                            return false;
                        Args.Add(sArg);
                        Start = i + 1;
                    }
                }
                else if (ch == '\'' || ch == '"')
                {
                    if (State == ' ')
                        State = ch;
                    else if (State == ch)
                        State = ' ';
                }
            }
            // Rejects an unterminated quote and a trailing comma such as "a,". Blank text after
            // the last comma also fails, unless it is the whole input, which yields no arguments.
            if (State != ' ')
                return false;
            if (Start == Text.Length)
                return false;
            sArg = Text.Substring(Start, i - Start).Trim();
            if (string.IsNullOrEmpty(sArg))
            {
                if (Args.Count == 0)
                    return true;
                else
                    return false;
            }
            Args.Add(sArg);
            return true;
        }

        /// <summary>
        /// Once an argument has a default, every later one must have one too, except a *name. So
        /// "a=1, b" fails but "a=1, *rest" passes.
        /// </summary>
        static bool ValidateArgs(List<string> Args)
        {
            bool PrevDefault = false;
            foreach (string Arg in Args)
            {
                bool ThisDefault = (Arg.IndexOf('=') >= 0);
                if (!ThisDefault && PrevDefault && !Arg.StartsWith("*"))
                    return false;
                if (ThisDefault)
                    PrevDefault = true;
            }
            return true;
        }

        /// <summary>
        /// For example, "def run(count: int = 5, *rest):" yields Name "run", one argument "count"
        /// of type Int, and VarArgName "*rest". The header must begin with "def" and end exactly
        /// with "):", so indented defs, return annotations and trailing comments are not
        /// recognized.
        /// </summary>
        static public bool Parse(string Text, out PythonFunction pf)
        {
            pf = null;
            try
            {
                if (Text.Length < 4)
                    return false;
                if (!Text.StartsWith("def"))
                    return false;
                if (!char.IsWhiteSpace(Text[3]))
                    return false;
                Text = Text.Substring(3).Trim();
                if (!Text.EndsWith("):"))
                    return false;
                Text = Text.Substring(0, Text.Length - 2);
                int i = Text.IndexOf('(');
                if (i <= 0)
                    return false;
                string Name = Text.Substring(0, i).Trim();
                Text = Text.Substring(i + 1).Trim();

                List<string> Args = null;
                List<PythonArgType> ArgTypes = new List<PythonArgType>();
                string VarArg = "";
                if (!string.IsNullOrEmpty(Text))
                {
                    Args = new List<string>();
                    if (!SplitArgs(Text, Args))
                        return false;
                    if (!ValidateArgs(Args))
                        return false;
                    for (i = 0; i < Args.Count; i++)
                    {
                        PythonArgType ArgType = PythonArgType.Unspecified;
                        string ArgNext = Args[i].Trim();
                        // The annotation runs from the first colon up to any '='. A type other
                        // than bool, int, float or str rejects the whole header, and the name
                        // keeps only the part before the colon.
                        int j = ArgNext.IndexOf(":");
                        if (j >= 0)
                        {
                            string TypeDesignator = ArgNext.Substring(j + 1).Trim();
                            int k = TypeDesignator.IndexOf("=");
                            if (k >= 0)
                                TypeDesignator = TypeDesignator.Substring(0, k).Trim();
                            if ("bool" == TypeDesignator)
                                ArgType = PythonArgType.Bool;
                            else if ("int" == TypeDesignator)
                                ArgType = PythonArgType.Int;
                            else if ("float" == TypeDesignator)
                                ArgType = PythonArgType.Float;
                            else if ("str" == TypeDesignator)
                                ArgType = PythonArgType.Str;
                            else
                                return false;
                            ArgNext = ArgNext.Substring(0, j).Trim();
                        }
                        if (ArgNext.Length == 0)
                            return false;
                        // A *name must carry no annotation, have a letter right after the
                        // asterisk, and come last, so a bare "*" and "**kwargs" are rejected. It
                        // is removed from Args so only named arguments remain, which keeps Args
                        // and ArgTypes the same length.
                        if (ArgNext.StartsWith("*"))
                        {
                            if (ArgType != PythonArgType.Unspecified)
                                return false;
                            if (ArgNext.Length == 1)
                                return false;
                            if (!char.IsLetter(ArgNext[1]))
                                return false;
                            if (Args.Count > i + 1)
                                return false;   // Varargs must be last
                            VarArg = ArgNext;
                            Args.RemoveRange(i, Args.Count - i);
                            break;
                        }
                        else if (ArgNext.Contains("*"))
                            return false;
                        Args[i] = ArgNext;
                        ArgTypes.Add(ArgType);
                    }
                }
                pf = new PythonFunction();
                pf.Name = Name;
                pf.VarArgName = VarArg;
                if (Args != null)
                {
                    for (i = 0; i < Args.Count; i++)
                    {
                        PythonArgument pa = new PythonArgument();
                        pa.Name = Args[i];
                        pa.ArgType = ArgTypes[i];
                        pf.Arguments.Add(pa);
                    }
                }
            }
            catch (System.Exception)
            {
                // Any exception during parsing makes Parse return false with pf null instead of
                // propagating.
                pf = null;
            }
            return pf != null;
        }
        public static void Test()
        {
        }
    }
    /// <summary>
    /// PythonScript implements the notion of Python file parsing, opening it if needed and returning
    /// a fully decoded Functions Collection.
    /// </summary>
    public class PythonScript
    {
        public string FilePath;
        public bool Invalid;
        List<PythonFunction> _Functions;
        string _Name;

        public List<PythonFunction> Functions
        {
            get
            {
                // Parse runs only once. After that the cached list is returned even if FilePath
                // changes.
                if (_Functions == null)
                    Parse();
                return _Functions;
            }
        }
        public string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(_Name))
                    return _Name;
                else
                    return Path.GetFileNameWithoutExtension(FilePath);
            }
        }

        public string DisplayName
        {
            get
            {
                if (!Invalid)
                    return Name;
                else
                    return "*" + Name;
            }
        }

        /// <summary>
        /// A non-empty name overrides the file-derived Name and triggers parsing immediately.
        /// </summary>
        public PythonScript(string Name = "")
        {
            if (!string.IsNullOrEmpty(Name))
            {
                _Name = Name;
                Parse();
            }
        }

        /// <summary>
        /// parse the target python script.
        /// </summary>
        public void Parse()
        {
            if (_Functions != null)
                return;
            _Functions = new List<PythonFunction>();
            if (!string.IsNullOrEmpty(FilePath))
            {
                // A read error stops the scan but keeps the functions already added, so an
                // unreadable file yields an empty list.
                try
                {
                    List<string> Comments = new List<string>();
                    PythonFunction pf = null;
                    // For example, the lines "# Sets speed", "# <editor name='n' argument='v' />"
                    // and "def set(v: float):" give set the description "Sets speed" and an editor
                    // for v.
                    foreach (string Line in File.ReadLines(FilePath, Encoding.UTF8))
                    {
                        string Text = Line.TrimEnd();
                        if (PythonFunction.Parse(Text, out pf))
                        {
                            pf.SetDescription(Comments);
                            _Functions.Add(pf);
                            Comments.Clear();
                        }
                        else
                        {
                            Text = Text.Trim();
                            // Blank lines keep the pending comments, and any other non-comment
                            // line discards them. Indented defs fail to parse and therefore land
                            // in the discard branch.
                            if (Text.StartsWith("#"))
                                Comments.Add(Text.Substring(1).TrimStart());
                            else if (Text.Length > 0)
                                Comments.Clear();
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }
    }
    public class PythonMailslotMessage
    {
        /// <summary>
        /// This is compared only as text against the command header, ignoring case. Nothing here
        /// opens a mailslot.
        /// </summary>
        const string mailslot = @"\\.\mailslot\PythonEngine";
        const string spawn = "SPAWN";
        public string ScriptName { get; set; }
        public string FunctionName { get; set; }
        public List<string> Arguments
        {
            get
            {
                return _Arguments;
            }
        }
        List<string> _Arguments = new List<string>();

        /// <summary>
        /// Returns true only when both ScriptName and FunctionName are null or empty; the arguments
        /// are not considered.
        /// </summary>
        public bool IsEmpty()
        {
            if (!string.IsNullOrEmpty(ScriptName))
                return false;
            if (!string.IsNullOrEmpty(FunctionName))
                return false;
            return true;
        }

        /// <summary>
        /// Expects the mailslot name, then "&gt;&gt;", then "SPAWN script function(args)". For
        /// example, "... &gt;&gt; SPAWN tools run("a b", 3)" sets ScriptName "tools", FunctionName
        /// "run", and the arguments "a b" (quotes kept) and 3. The properties change only when
        /// parsing succeeds.
        /// </summary>
        public bool Parse(string Text)
        {
            string head;
            int i = Text.IndexOf(">>");
            if (i <= 0)
                return false;
            head = Text.Substring(0, i).Trim();
            if (string.Compare(mailslot, head, true) != 0)
                return false;
            Text = Text.Substring(i + 2).Trim();
            if (Text.Length == 0 || Text[Text.Length-1] != ')')
                return false;
            Text = Text.Substring(0, Text.Length-1);
            i = Text.IndexOf("(");
            if (i <= 0)
                return false;
            head = Text.Substring(0, i).Trim();
            // simple tokenizer --- replace all tabs with spaces and then
            // replace all two or more consecutive spaces with a single space.
            head = head.Replace("\t", " ");
            // Repeats the replacement until the length stops shrinking, so "SPAWN   tools  run"
            // collapses to single spaces. "SPAWN" itself must match case exactly.
            for (int lastLength = head.Length; ; lastLength = head.Length)
            {
                head = head.Replace("  ", " "); // two spaces
                if (head.Length == lastLength)
                    break;
            }
            string[] items = head.Split(' ');
            if (3 != items.Length || spawn != items[0])
                return false;
            StringBuilder sb = new StringBuilder(256);
            List<string> args = new List<string>();
            bool Quote = false;
            // i still indexes the '(' found above. Commas split arguments only outside double
            // quotes, and the quotes stay in the argument text.
            for (i = i+1; i < Text.Length; i++) // skip the opening ( of the argument list
            {
                char ch = Text[i];
                if (ch == ',')
                {
                    if (Quote)
                        sb.Append(ch);
                    else
                    {
                        args.Add(sb.ToString());
                        sb.Clear();
                    }
                }
                else
                {
                    if (ch == '\"')
                        Quote = !Quote;
                    sb.Append(ch);
                }

            }
            if (sb.Length>0)
                args.Add(sb.ToString());

            for (i = 0; i < args.Count; i++)
            {
                args[i] = args[i].Trim();
                string Arg = args[i];
                if (Arg.Length == 0)
                    return false; // Empty Arguments not allowed
                // An argument of two or more characters must be quoted at both ends or at neither,
                // and an unquoted one may not contain a space. So run("a, b) and run(a b) both
                // fail.
                if (Arg.Length >= 2)
                {
                    bool PreQuote = Arg[0] == '\"';
                    bool PostQuote = Arg[Arg.Length - 1] == '\"';
                    if (PreQuote != PostQuote)
                        return false; // must match!
                    if (!PreQuote && !PostQuote && Arg.IndexOf(' ') >= 0)
                        return false; // inplicit strings cannot contain spaces!
                }
            }
            ScriptName = items[1];
            FunctionName = items[2];
            _Arguments = args;
            return true;
        }

        public static void Test()
        {
        }
    }
}
