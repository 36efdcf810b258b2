/*
 * Models an editable master schedule and keeps it on disk as XML. A schedule is an ordered list of
 * steps: schedules, procedures, nested master schedules, and loop begin/end markers, each with up
 * to two condition/action tasks. Static members cache the available master schedule, procedure and
 * schedule files and the end-of-step conditions, all read from folders resolved through INI
 * settings; they should be refreshed before steps pick default elements or pasted text is matched
 * against them. Setters on steps and tasks mark the owning schedule dirty, which raises
 * DirtyChanged. The nested Channels class reads runtime state from real-time database handles;
 * Update copies it, maps the reported step numbers onto parent or child steps, and so decides
 * which list Steps exposes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Console
{
    /// <summary>
    /// Each instance owns one schedule's step lists and one set of runtime channels for its circuit
    /// index, while the static members are shared by every instance in the process.
    /// </summary>
    public class MasterScheduleData
	{
        /// <summary>
        /// Number of task slots each Step creates; ReadWrite reads and writes at most this many,
        /// and StepTask1/StepTask2 index slots 0 and 1 directly, so the accessors depend on it
        /// being at least 2.
        /// </summary>
        public const int MAX_STEPTASKS = 2;

		/// <summary>
		/// Shared by all instances and keyed by Condition.name, which for loaded conditions is the
		/// file name with extension; filled by RefreshEosConditionsHelper and looked up by
		/// GetCondition when a task is read.
		/// </summary>
		private static Dictionary<string, Condition> s_Conditions = new Dictionary<string, Condition>();
		/// <summary>
		/// The three folders are read from INI once, when the type is first initialized; _mscdir
		/// holds editable schedules and _rundir running copies, chosen between by Folder and used
		/// by GetRestartFilePath.
		/// </summary>
		private static string _solutiondir = Console.Shared.INI.Read("", "$SUPPORTDIR", "");
        private static string _mscdir = Console.Shared.INI.Read("", "$SUPPORTDIR\\MasterSchedules", "");
        private static string _rundir = Console.Shared.INI.Read("", "$SUPPORTDIR\\MasterSchedules_Running", "");

        /// <summary>
        /// Public and replaceable: RefreshEosConditions calls whatever this holds, and by default
        /// that is the directory scan in RefreshEosConditionsHelper.
        /// </summary>
        public static Action _RefreshEosConditionsDelegate = RefreshEosConditionsHelper;
        /// <summary>
        /// Case-insensitive names of schedules whose Load is still in progress; a nested Load that
        /// meets a name already in the set fails instead of recursing, and each Load removes the
        /// name it added before returning.
        /// </summary>
        private static HashSet<string> _setCircular = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

        //-----------------------------------------------------------------------------------------

        public class TestPoint : Console.Shared.IXmlNodeSerialize
        {
            private string _name = "";
            /// <summary>
            /// One entry per "value" child element, kept in document order.
            /// </summary>
            public List<string> Values = new List<string>();

            public string name { get => _name; set => _name = value; }

            /// <summary>
            /// Read replaces Values from the "value" children of node; write appends one "value"
            /// element per entry, and the name is handled by the shared helper in both directions.
            /// </summary>
            public void ReadWrite(bool Read, XmlNode node)
            {
                Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "name", "");

                if(Read)
                {
                    // Cleared first, so reading into an existing test point replaces its values
                    // instead of appending duplicates.
                    Values.Clear();
                    foreach(XmlNode nodeValue in node.SelectNodes("value"))
                    {
                        Values.Add(nodeValue.InnerText);
                    }
                }
                else
                {
					foreach(string value in Values)
					{
						XmlNode nodeValue = node.OwnerDocument.CreateElement("value");
						nodeValue.InnerText = value;
						node.AppendChild(nodeValue);
					}
				}
            }
        }

        /// <summary>
        /// A condition/action pair attached to a step; every setter marks the step's schedule
        /// dirty, so a task must be built with a step whose master is set.
        /// </summary>
        public class StepTask : Console.Shared.IXmlNodeSerialize
        {
            /// <summary>
            /// Values are shown through localized descriptions; Invalid (-1) marks an unused slot,
            /// which Step.ReadWrite leaves out when saving.
            /// </summary>
            [TypeConverter(typeof(Console.Shared.EnumDescriptionConverter))]
            public enum ACTION_TYPE
            {
                [Console.Shared.DescriptionLocalizedAttribute(typeof(PanelsResources), "MASTER_SCHEDULE_ACTION_INVALID")]
                Invalid = -1,
                [Console.Shared.DescriptionLocalizedAttribute(typeof(PanelsResources), "MASTER_SCHEDULE_ACTION_GOTO")]
                Goto,
                [Console.Shared.DescriptionLocalizedAttribute(typeof(PanelsResources), "MASTER_SCHEDULE_ACTION_END")]
                End,
                [Console.Shared.DescriptionLocalizedAttribute(typeof(PanelsResources), "MASTER_SCHEDULE_ACTION_STOP")]
                Stop,
                [Console.Shared.DescriptionLocalizedAttribute(typeof(PanelsResources), "MASTER_SCHEDULE_ACTION_BREAK")]
                Break,
                [Console.Shared.DescriptionLocalizedAttribute(typeof(PanelsResources), "MASTER_SCHEDULE_ACTION_CONTINUE")]
                Continue,
                [Console.Shared.DescriptionLocalizedAttribute(typeof(PanelsResources), "MASTER_SCHEDULE_ACTION_PAUSE")]
                Pause,
                [Console.Shared.DescriptionLocalizedAttribute(typeof(PanelsResources), "MASTER_SCHEDULE_ACTION_PROCEDURE")]
                Procedure,
                [Console.Shared.DescriptionLocalizedAttribute(typeof(PanelsResources), "MASTER_SCHEDULE_ACTION_PYTHONSCRIPT")]
                PythonScript,
            }

            private MasterScheduleData.Step _step = null;
			private MasterScheduleData.Condition _condition = null;
			private ACTION_TYPE _action = ACTION_TYPE.Invalid;
            private string _args = null;

            /// <summary>
            /// Assigning action through the property marks the owning schedule dirty as soon as a
            /// task is constructed.
            /// </summary>
            public StepTask(Step step)
            {
                _step = step;
				action = ACTION_TYPE.Invalid;
            }

            public Condition condition
            {
                get => _condition;
                set { _condition = value; _step._master.IsDirty = true; }
            }
            public ACTION_TYPE action
            {
                get => _action;
                set { _action = value; _step._master.IsDirty = true; }
            }
            public string args
            {
                get => _args;
                set { _args = value; _step._master.IsDirty = true; }
            }

            /// <summary>
            /// Empty text when there is no condition; otherwise label, newline, localized action
            /// description and ": args" if args is set, e.g. label "Temp", action Goto, args
            /// "Step3" gives "Temp", newline, then the Goto description followed by ": Step3".
            /// </summary>
            public override string ToString()
            {
                if(condition == null)
                    return "";
                string str = condition.label + "\n" + Console.Shared.EnumDescriptionConverter.GetDescription(action);
                if(!string.IsNullOrEmpty(args))
                    str += ": " + args;
                return str;
            }

            public void ReadWrite(bool Read, XmlNode node)
            {
                if(Read)
					{
						// The stored text is a condition name; a match in the shared Conditions
						// dictionary reuses that object.
						string strCondition = Console.Shared.Xml.ReadChildElement(node, "condition", "");
						if(!string.IsNullOrWhiteSpace(strCondition))
							condition = _step._master.GetCondition(strCondition);
						// For a new task with a blank or unknown name, the text becomes the
						// expression of a fresh Condition, so condition is not null after reading.
						if(condition == null)
						{
							condition = new Condition();
							condition.expression = strCondition;
						}
					}
    			else
    			    Console.Shared.Xml.WriteChildElement(node, "condition", condition?.name);
                // Missing elements read as Invalid and an empty string.
                Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "action", ACTION_TYPE.Invalid);
                Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "args", string.Empty);
            }

            /// <summary>
            /// Only Goto tasks whose args equal OldName case-insensitively are retargeted, e.g.
            /// Goto "step2" becomes "Load" when Step2 is renamed Load; an undo entry is added when
            /// a manager is supplied.
            /// </summary>
            public void HandleStepNameChanged(string OldName, string NewName, Console.Shared.UndoManager UndoManager)
            {
                if(ACTION_TYPE.Goto == action && 0 == string.Compare(OldName, args, true))
                {
                    args = NewName;

                    if(UndoManager != null)
                        UndoManager.Add(new Console.Shared.UndoPropertyChange(this, "args", OldName, NewName));
                }
            }
        }

        /// <summary>
        /// Common base for every row of the step list: unique ID, loop membership, comment and
        /// enabled flag; name, element and comment setters mark the schedule dirty and raise
        /// PropertyChanged for bound grids.
        /// </summary>
        public class BaseStep : Console.Shared.IXmlNodeSerialize, INotifyPropertyChanged
        {
            internal MasterScheduleData _master = null;

            /// <summary>
            /// IDs come from one static counter shared by every schedule and only incremented here,
            /// so the first step gets 1 and no two steps in the process share an ID; master must be
            /// non-null because the setters dereference it.
            /// </summary>
            protected BaseStep(MasterScheduleData master, STEP_TYPE typeIn)
            {
                _type = typeIn;
                _master = master;
                _ID = ++_sNextId;
                enabled = true;
            }

            public int ID => _ID;

			/// <summary>
			/// ID of the enclosing LoopBegin, or 0 outside a loop; normally kept in step by the
			/// Loop setter.
			/// </summary>
			public int ParentID
			{
				get => _ParentID;
				set => _ParentID = value;
			}

			public virtual MasterScheduleData.STEP_TYPE type => _type;
			private static int _sNextId;
            private int _ID;
            private int _ParentID;

            private MasterScheduleData.LoopBegin _Loop;
            /// <summary>
            /// Setting the loop also sets ParentID: the loop's ID, or 0 when cleared.
            /// </summary>
            public LoopBegin Loop
            {
                get => _Loop;
                set
                {
                    _Loop = value;
                    if(_Loop != null)
                        _ParentID = _Loop.ID;
                    else
                        _ParentID = 0;
                }
            }

			private string _comment = "";

			public event PropertyChangedEventHandler PropertyChanged;

			protected void NotifyPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

			protected string _name;
            /// <summary>
            /// Virtual because LoopBegin and LoopEnd derive their names instead of storing them.
            /// </summary>
            public virtual string name
			{
				get => _name;
				set { _name = value; _master.IsDirty = true; NotifyPropertyChanged("name"); }
			}

			protected MasterScheduleData.STEP_TYPE _type;

			/// <summary>
			/// What the step runs: a file name (with argument list for procedures) for Step, or a
			/// count or channel name for LoopBegin.
			/// </summary>
			protected object _element;
            public virtual object element {
				get => _element;
				set { _element = value; _master.IsDirty = true; NotifyPropertyChanged("element"); }
			}

			/// <summary>
			/// A plain auto-property: changing it raises no PropertyChanged and leaves IsDirty as
			/// it is.
			/// </summary>
			public bool enabled { get; set; }

            /// <summary>
            /// Step maps these to its task slots; loop markers return null, so callers must check
            /// for null.
            /// </summary>
            public virtual StepTask StepTask1 { get; set; }
            public virtual StepTask StepTask2 { get; set; }

            /// <summary>
            /// -1 means no image; subclasses return 0 to 4 by step type.
            /// </summary>
            public virtual int ImageIndex { get { return -1; } }

            /// <summary>
            /// Loop markers are skipped when steps are numbered by GetNumberForStep and
            /// GetStepFromNumber.
            /// </summary>
            public bool IsLoop { get => (type == STEP_TYPE.LoopBegin || type == STEP_TYPE.LoopEnd); }

            public string comment
            {
                get => _comment;
                set { _comment = value; _master.IsDirty = true; NotifyPropertyChanged("comment"); }
            }

            /// <summary>
            /// The type element picks the subclass through Step.Create; SetDefault false keeps a
            /// master schedule step from loading the first file before its own element is read.
            /// Unknown or Invalid types give null.
            /// </summary>
            public static BaseStep FromXml(XmlNode nodeItem, MasterScheduleData master)
            {
                BaseStep step = null;
				STEP_TYPE type = Shared.Xml.ReadChildElement(nodeItem, "type", STEP_TYPE.Invalid);
                step = Step.Create(master, type, false);
                if(step != null)
                    step.ReadWrite(true, nodeItem);
                return step;
            }

            /// <summary>
            /// On read the type goes straight into _type; it is written through the property so
            /// derived overrides of type are what gets stored.
            /// </summary>
            public virtual void ReadWrite(bool Read, XmlNode node)
            {
                if(!Read)
                    Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "type", "");
				else
                    _type = Console.Shared.Xml.ReadChildElement(node, "type", STEP_TYPE.Invalid);
                // Comment and enabled are written only when they differ from the defaults ("" and
                // true), keeping files small; on read a missing element yields those defaults.
                if(Read || (!Read && !string.IsNullOrEmpty(comment)))
                    Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "comment", "");
                if(Read || (!Read && !enabled))
                    Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "enabled", true);
			}

            /// <summary>
            /// Puts the grid cell text on the clipboard; overrides call this first and then replace
            /// or add data for their own columns.
            /// </summary>
            public virtual void Copy(IDataObject o, string ColName, string Text) => o.SetData(DataFormats.Text, Text);

            /// <summary>
            /// Check true only asks whether a paste would apply, with no change; false applies it.
            /// The base handles only the comment column with text data, and a true result tells
            /// overrides the paste is done.
            /// </summary>
            public virtual bool Paste(string ColName, bool Check)
			{
                IDataObject previousData = Clipboard.GetDataObject();
                if ("colComment" == ColName && previousData.GetFormats().Contains(DataFormats.Text))
				{
					if(!Check)
                    {
                        string PreviousState = comment;
                        comment = previousData.GetData(DataFormats.Text).ToString();
                        if(_master.UndoManager != null)
                            _master.UndoManager.Add(new Console.Shared.UndoPropertyChange(this, "comment", PreviousState, comment));
                    }
                    return true;
                }

                return false;
			}
		}

        /// <summary>
        /// A row that runs a schedule, a procedure or, through MasterScheduleStep, another master
        /// schedule, holding MAX_STEPTASKS task slots.
        /// </summary>
        public class Step : BaseStep
        {
            /// <summary>
            /// Schedule and Procedure give a plain Step, MasterSchedule a MasterScheduleStep, loop
            /// types their markers, and any other value null; SetDefault reaches only the master
            /// schedule constructor.
            /// </summary>
            public static BaseStep Create(MasterScheduleData master, STEP_TYPE typeIn, bool SetDefault = true)
            {
                BaseStep step = null;
                switch(typeIn)
                {
                    case STEP_TYPE.Schedule:
                    case STEP_TYPE.Procedure:
                        step = new Step(master, typeIn);
                        break;

                    case STEP_TYPE.MasterSchedule:
                        step = new MasterScheduleStep(master, SetDefault);
                        break;

                    case STEP_TYPE.LoopBegin:
                        step = new LoopBegin(master);
                        break;

                    case STEP_TYPE.LoopEnd:
                        step = new LoopEnd(master);
                        break;
                }
                return step;
            }

            /// <summary>
            /// Filled to exactly MAX_STEPTASKS entries in the constructor; StepTask1/StepTask2
            /// replace entries and never add.
            /// </summary>
            protected List<StepTask> m_Tasks = new List<StepTask>();

            /// <summary>
            /// The default element is the first entry of the static list for the type, so those
            /// lists should be refreshed first; with an empty list a procedure or schedule step
            /// keeps a null element.
            /// </summary>
            public Step(MasterScheduleData master, STEP_TYPE typeIn, bool SetDefault = true) : base(master, typeIn)
            {
                for(int i = 0; i < MAX_STEPTASKS; i++)
                {
                    m_Tasks.Add(new StepTask(this));
                }

                switch(typeIn)
                {
                    case STEP_TYPE.MasterSchedule:
                        // SetDefault false, as used by FromXml, stores "" so no child file is
                        // loaded; for a master schedule step the assignment runs
                        // MasterScheduleStep's override, which loads the matching file.
                        if(SetDefault && Files.Count > 0)
                            this.element = Files[0].ToString();
                        else
                            this.element = "";
                        break;
                    case STEP_TYPE.Procedure:
                        if(Procedures.Count > 0)
                            this.element = Procedures[0].ToString();
                        break;
                    case STEP_TYPE.Schedule:
                        if(Schedules.Count > 0)
                            this.element = Schedules[0].ToString();
                        break;
                }
            }

            /// <summary>
            /// Image list positions: 0 master schedule, 1 procedure, 2 schedule; LoopBegin uses 3
            /// and LoopEnd 4.
            /// </summary>
            public override int ImageIndex
            {
                get
                {
                    switch(type)
                    {
                        case STEP_TYPE.Procedure: return 1;
                        case STEP_TYPE.Schedule: return 2;
                        case STEP_TYPE.MasterSchedule: return 0;
                    }

                    return -1;
                }
            }

            MasterScheduleData Master => _master;

            /// <summary>
            /// Setters swap the task object in the slot and notify bound views under the property
            /// name.
            /// </summary>
            public override StepTask StepTask1 { get => m_Tasks[0]; set { m_Tasks[0] = value; NotifyPropertyChanged("StepTask1"); } }
            public override StepTask StepTask2 { get => m_Tasks[1]; set { m_Tasks[1] = value; NotifyPropertyChanged("StepTask2"); } }


			/// <summary>
			/// The base writes type, comment and enabled, then name and element follow, then the
			/// tasks under a "steptasks" element.
			/// </summary>
			public override void ReadWrite(bool Read, XmlNode node)
            {
                base.ReadWrite(Read, node);

                Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "name", "");
                Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "element", "");

                if(Read)
                {
                    // Reading fills slots in order from the first MAX_STEPTASKS "steptask" nodes;
                    // extra nodes are ignored and slots with no node keep their current task.
                    XmlNodeList nodesTasks = node.SelectNodes("steptasks/steptask");
                    for(int i = 0; i < Math.Min(nodesTasks.Count, MAX_STEPTASKS); i++)
                    {
                        m_Tasks[i].ReadWrite(Read, nodesTasks[i]);
                    }
                }
                else
                {
                    // The "steptasks" element is appended even when every task is Invalid and none
                    // is written.
                    XmlNode nodeTasks = node.OwnerDocument.CreateElement("steptasks");
                    for(int i = 0; i < Math.Min(m_Tasks.Count, MAX_STEPTASKS); i++)
                    {
                        if(m_Tasks[i].action != StepTask.ACTION_TYPE.Invalid)
                        {
                            XmlNode nodeTask = node.OwnerDocument.CreateElement("steptask");
                            nodeTasks.AppendChild(nodeTask);
                            m_Tasks[i].ReadWrite(Read, nodeTask);
                        }
                    }
                    node.AppendChild(nodeTasks);
                }
            }

            /// <summary>
            /// Custom clipboard format under which a serialized task is placed by Copy and read
            /// back as XML by Paste.
            /// </summary>
            static string FormatStepTask = "FormatStepTask";
			/// <summary>
			/// The base first stores the cell text; name and element columns replace it with the
			/// raw values, and task columns add the serialized task under FormatStepTask.
			/// </summary>
			public override void Copy(IDataObject o, string ColName, string Text)
            {
                base.Copy(o, ColName, Text);
				
				if("colStepName" == ColName)
				    o.SetData(DataFormats.Text, name);
			    else if("colStepElement" == ColName)
				    o.SetData(DataFormats.Text, element);
                else if("colStepTask1" == ColName)
                    Console.Shared.ClipboardHelper.CopyItem(FormatStepTask, StepTask1, o);
                else if("colStepTask2" == ColName)
                    Console.Shared.ClipboardHelper.CopyItem(FormatStepTask, StepTask2, o);
            }

            /// <summary>
            /// Comment pastes are handled by the base first; the remaining columns need their own
            /// clipboard format.
            /// </summary>
            public override bool Paste(string ColName, bool Check)
			{
                if(base.Paste(ColName, Check))
                    return true;

                IDataObject previousData = Clipboard.GetDataObject();
                if("colStepName" == ColName)
				{
					if(!previousData.GetFormats().Contains(DataFormats.Text))
						return false;
					
					if(!Check)
					{
                        string PreviousState = name;
						name = previousData.GetData(DataFormats.Text).ToString();
                        if(_master.UndoManager != null)
                            _master.UndoManager.Add(new Console.Shared.UndoPropertyChange(this, "name", PreviousState, name));
                    }
					return true;
				}
				else if("colStepElement" == ColName)
				{
					if(!previousData.GetFormats().Contains(DataFormats.Text))
						return false;
					if(Check)
						return true;
					
					// The element text is trimmed; for procedures only the part before "(" must
					// match a list entry, so "Charge(5,$index$)" matches "Charge(<Volts>,$index$)"
					// and the full pasted text becomes the element. The local name hides the name
					// property within this block.
					string str = previousData.GetData(DataFormats.Text).ToString().Trim();
					string name = str;

                    List<MasterScheduleFile> list = null;
					if(type == STEP_TYPE.MasterSchedule)
						list = Files;
					else if(type == STEP_TYPE.Procedure)
					{
                        list = Procedures;
                        int iArgIndex = str.IndexOf('(');
						if(iArgIndex >= 0)
							name = str.Substring(0, iArgIndex);
					}
					else if(type == STEP_TYPE.Schedule)
					    list = Schedules;
                    else
                        return false;

                    int i = 0;
					for(; i < list.Count; i++)
					{
						string strFile = list[i].ToString();
                        if(type == STEP_TYPE.Procedure)
                        {
                            int iArgIndex = strFile.IndexOf('(');
						    if(iArgIndex >= 0)
						    	strFile = strFile.Substring(0, iArgIndex);
						}

                        // Case-insensitive comparison against each list entry, with the argument
                        // list removed from procedure entries as well.
                        if(strFile.Equals(name, StringComparison.InvariantCultureIgnoreCase))
							break;
					}

					// Text that names no known file is refused and the element is left unchanged.
					if(i >= list.Count)
					    return false;

					// The previous element is kept for the undo entry recorded after the change.
					object PreviousState = element;
					element = str;

                    if(_master.UndoManager != null)
                        _master.UndoManager.Add(new Console.Shared.UndoPropertyChange(this, "element", PreviousState, element));
                    return true;
				}
                else if("colStepTask1" == ColName || "colStepTask2" == ColName)
				{
					// A task paste needs FormatStepTask data; its XML is read from the
					// Items/Item/Properties node, and any parse failure falls through to false.
					if(!previousData.GetFormats().Contains<string>(FormatStepTask))
						return false;
					if(Check)
						return true;
					
					try
					{
                        XmlDocument doc = new XmlDocument();
                        string strPreviousData = previousData.GetData(FormatStepTask).ToString();
                        doc.LoadXml(strPreviousData);

                        XmlNode node = doc.SelectSingleNode("Items/Item/Properties");

                        // The new task is bound to this step before it replaces the slot, and the
                        // old task object is kept in the undo entry.
                        StepTask task = new StepTask(this);
                        task.ReadWrite(true, node);

                        StepTask OldTask = null;
                        if("colStepTask1" == ColName)
						{
                            OldTask = StepTask1;
                            StepTask1 = task;
                            if(_master.UndoManager != null)
                                _master.UndoManager.Add(new Console.Shared.UndoPropertyChange(this, "StepTask1", OldTask, StepTask1));
                        }
						else if("colStepTask2" == ColName)
						{
                            OldTask = StepTask2;
                            StepTask2 = task;
                            if(_master.UndoManager != null)
                                _master.UndoManager.Add(new Console.Shared.UndoPropertyChange(this, "StepTask2", OldTask, StepTask2));
                        }
                        
                        return true;
					}
					catch(Exception)
					{
					}
				}

				return false;
			}
		}

        /// <summary>
        /// A step whose element names another master schedule; it keeps a child MasterScheduleData
        /// loaded from that file, used by the circular reference check and by runtime child step
        /// tracking.
        /// </summary>
        public class MasterScheduleStep : Step
        {
            public MasterScheduleData Child => _child;
            /// <summary>
            /// Created with circuit index 0; the constructor moves it to the parent's index and
            /// re-initializes its channels so the child reads the same indexed channels.
            /// </summary>
            private MasterScheduleData _child = new MasterScheduleData(0);

            public MasterScheduleStep(MasterScheduleData master, bool SetDefault = true) : base(master, STEP_TYPE.MasterSchedule, SetDefault)
            {
				if(_child.CircuitIndex != master.CircuitIndex)
				{
					_child.CircuitIndex = master.CircuitIndex;
					_child.RuntimeInfo.Init(_child.CircuitIndex);
				}
			}

            /// <summary>
            /// After storing the value, every Files entry whose Name equals it exactly
            /// (case-sensitive) is loaded into the child; no match leaves the child's previous
            /// contents, and Load itself refuses while a load is running or when the name is
            /// already being loaded.
            /// </summary>
            public override object element
            {
                get => base.element;
				set
				{
					base.element = value;

					for(int i = 0; i < _Files.Count; i++)
					{
						if(_Files[i].Name.Equals(element.ToString()))
						{
							_child.Load(_Files[i].Path);
						}
					}
				}
			}
		}

        /// <summary>
        /// Opens a loop: element is either an integer repeat count or a real-time channel read on
        /// each access to Count; it can carry test points, and Bottom is linked to its LoopEnd by
        /// UpdateLoops.
        /// </summary>
        public class LoopBegin : BaseStep
        {
            public override int ImageIndex { get { return 3; } }
            /// <summary>
            /// Not stored: with test points the resource is formatted with their count (3 test
            /// points gives the text with 3), otherwise the plain loop-begin text.
            /// </summary>
            public override string name
            {
                get
                {
                    if(TestPoints.Count > 0)
                        return string.Format(PanelsResources.MASTER_SCHEDULE_BEGIN_TESTPOINTS, TestPoints.Count);
                    else
                        return PanelsResources.MASTER_SCHEDULE_LOOP_BEGIN;
                }
            }
            /// <summary>
            /// Loop markers have no tasks; both getters return null.
            /// </summary>
            public override StepTask StepTask1 { get => null; }
            public override StepTask StepTask2 { get => null; }
            public MasterScheduleData.LoopEnd Bottom;

            private Console.Shared.RealtimeValue _rvLoopCount = null;
            private int _Count = 0;
            /// <summary>
            /// With a channel, each read refreshes it and truncates the display value, so 4.9 gives
            /// 4; otherwise the parsed integer is returned.
            /// </summary>
            public int Count
            {
                get
                {
                    if(_rvLoopCount != null)
                    {
                        double dValue = 0;
                        _rvLoopCount.OnUpdateData();
                        _rvLoopCount.GetDisplayValue(ref dValue);
                        return (int)dValue;
                    }
                    return _Count;
                }
            }
            public override object element
            {
                get => base.element;
				set
				{
					// The text is first tried as a channel name with the circuit suffix from
					// FixupChannelName; if no channel results it must parse as an integer, and
					// otherwise the assignment is dropped with element and dirty state unchanged,
					// e.g. "5" gives Count 5.
					string strValue = value.ToString();
					_rvLoopCount = Console.Shared.RealtimeValue.Create(_master.RuntimeInfo.FixupChannelName(strValue));
					if(_rvLoopCount == null)
					{
						if(!int.TryParse(strValue, out _Count))
							return;
					}
					base.element = strValue;
				}
			}

            /// <summary>
            /// Replaced wholesale whenever ReadWriteTestPoints reads.
            /// </summary>
            public List<TestPoint> TestPoints = new List<TestPoint>();

            /// <summary>
            /// Starts with element "0" through the setter, which needs the master's RuntimeInfo
            /// already created.
            /// </summary>
            public LoopBegin(MasterScheduleData master) : base(master, STEP_TYPE.LoopBegin) => element = "0";

            /// <summary>
            /// Element is read through the setter, so a channel name is resolved again on load;
            /// test points follow.
            /// </summary>
            public override void ReadWrite(bool Read, XmlNode node)
            {
                base.ReadWrite(Read, node);
                
                Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "element", "");

                ReadWriteTestPoints(Read, node);
            }

            /// <summary>
            /// Reading clears the list and loads "testpoints/testpoint" children, and a null node
            /// leaves it empty; writing adds a "testpoints" element only when there are test
            /// points.
            /// </summary>
            public void ReadWriteTestPoints(bool Read, XmlNode node)
            {
                if(Read)
                {
                    TestPoints.Clear();
                    if(node != null)
                    {
                        XmlNodeList testpoints = node.SelectNodes("testpoints/testpoint");
                        foreach(XmlNode nodeTestPoint in testpoints)
                        {
                            TestPoint tp = new TestPoint();
                            tp.ReadWrite(Read, nodeTestPoint);
                            TestPoints.Add(tp);
                        }
                    }
                }
                else if(TestPoints.Count > 0)
                {
                    XmlNode nodeTestPoints = node.OwnerDocument.CreateElement("testpoints");
                    foreach(TestPoint tp in TestPoints)
                    {
                        XmlNode nodeTestPoint = node.OwnerDocument.CreateElement("testpoint");
                        tp.ReadWrite(Read, nodeTestPoint);
						nodeTestPoints.AppendChild(nodeTestPoint);
					}
					node.AppendChild(nodeTestPoints);
				}
			}

            /// <summary>
            /// Wraps the test points in a "Root" element; an empty list yields just the empty Root
            /// element.
            /// </summary>
            public string GetTestPointXml()
            {
                XmlDocument doc = new XmlDocument();
                XmlNode node = doc.CreateElement("Root");
                doc.AppendChild(node);

                ReadWriteTestPoints(false, node);

                return doc.OuterXml;
            }

            /// <summary>
            /// Parse errors return false with the list untouched, since parsing happens before
            /// ReadWriteTestPoints; XML without a Root element clears the list and still returns
            /// true.
            /// </summary>
            public bool SetTestPointXml(string Xml)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(Xml);
					XmlNode node = doc.SelectSingleNode("Root");
                    ReadWriteTestPoints(true, node);
                    return true;
                }
                catch(Exception)
                {
                }
                return false;
            }

            /// <summary>
            /// Clipboard format for test points; this data is wrapped in an "Item" element rather
            /// than the "Root" used by GetTestPointXml.
            /// </summary>
            static string FormatTestPoints = "FormatTestPoints";
            public override void Copy(IDataObject o, string ColName, string Text)
            {
                base.Copy(o, ColName, Text);

                // Test points travel only with the name column, alongside the plain text stored by
                // the base.
                if("colStepName" == ColName && TestPoints.Count > 0)
                {
                    XmlDocument doc = new XmlDocument();
                    XmlNode node = doc.CreateElement("Item");
                    ReadWriteTestPoints(false, node);

                    o.SetData(FormatTestPoints, node.OuterXml);
                }
            }

            /// <summary>
            /// Only the name column takes test points, and only from FormatTestPoints data.
            /// </summary>
            public override bool Paste(string ColName, bool Check)
            {
                if(base.Paste(ColName, Check))
                    return true;

                if("colStepName" == ColName)
                {
                    IDataObject previousData = Clipboard.GetDataObject();
                    if(!previousData.GetFormats().Contains(FormatTestPoints))
                        return false;

                    if(Check)
                        return true;

                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        string strNewData = previousData.GetData(FormatTestPoints).ToString();
                        doc.LoadXml(strNewData);
                        XmlNode node = doc.SelectSingleNode("Item");

                        if(_master.UndoManager != null)
                        {
                            string strPreviousData = null;

                            // The current test points are captured by running Copy into a scratch
                            // data object so old and new snapshots share the Item layout; with no
                            // test points the old snapshot is "", which undo turns into an empty
                            // list.
                            DataObject d = new DataObject();
                            Copy(d, ColName, name);
                            object o = d.GetData(FormatTestPoints);
                            if(o != null)
                                strPreviousData = o.ToString();
                            else
                                strPreviousData = "";
                            _master.UndoManager.Add(new UndoTestPoints(this, strPreviousData, strNewData));
                        }

                        ReadWriteTestPoints(true, node);

                        return true;
                    }
                    catch(Exception)
                    {
                    }
                }

                return false;
            }

            /// <summary>
            /// Holds the before and after XML snapshots and replays one of them into the step.
            /// </summary>
            class UndoTestPoints : Console.Shared.IUndoItem
            {
                LoopBegin _Step = null;
                string _OldXml = null;
                string _NewXml = null;

                public UndoTestPoints(LoopBegin Step, string OldXml, string NewXml)
                {
                    _Step = Step;
                    _OldXml = OldXml;
                    _NewXml = NewXml;
                }

                public bool UndoRedo(bool Undo)
                {
                    // An empty or unparsable snapshot leaves node null, which clears the list; the
                    // result is true in every case.
                    string strXml = Undo ? _OldXml : _NewXml;

                    XmlDocument doc = new XmlDocument();
                    XmlNode node = null;

                    try
                    {
                        doc.LoadXml(strXml);
                        node = doc.SelectSingleNode("Item");
                    }
                    catch(Exception)
                    {
                    }

                    _Step.ReadWriteTestPoints(true, node);

                    return true;
                }
            }
        }

        /// <summary>
        /// Closes the most recent LoopBegin; it has no stored name, element or tasks, so only the
        /// base fields are saved.
        /// </summary>
        public class LoopEnd : BaseStep
        {
            public LoopEnd(MasterScheduleData master) : base(master, STEP_TYPE.LoopEnd)
            {
            }

            public override int ImageIndex { get { return 4; } }
			/// <summary>
			/// Fixed resource text; no arguments are formatted into it.
			/// </summary>
			public override string name => string.Format(PanelsResources.MASTER_SCHEDULE_LOOP_END);
            /// <summary>
            /// Always null; the setter inherited from BaseStep is still available.
            /// </summary>
            public override object element { get => null; }

            public override StepTask StepTask1 { get => null; }
            public override StepTask StepTask2 { get => null; }

            public override void ReadWrite(bool Read, XmlNode node)
            {
                base.ReadWrite(Read, node);
            }
        }

        //-----------------------------------------------------------------------------------------

        public class Condition
        {
            /// <summary>
            /// A condition is either loaded from a file, marked by a non-empty _name, or a bare
            /// expression; name and label fall back to the expression when no file name is set.
            /// </summary>
            private string _name = "";
            private string _label = "";
			private string _expression;

            /// <summary>
            /// Depends only on _name, which Load sets before checking that the file exists, so even
            /// a failed Load makes the condition report as loaded from a file.
            /// </summary>
            public bool IsEOS { get => !string.IsNullOrEmpty(_name); }
            /// <summary>
            /// Write-only setters let other code fill a condition without reading a file.
            /// </summary>
            public string CondName { set { _name = value; } }
            public string name { get => IsEOS ? _name : _expression; }
            public string CondLabel { set { _label = value; } }
            public string label { get => IsEOS ? _label : _expression; }
            public string CondExpression { set { _expression = value; } }
            public string expression { get => _expression; set => _expression = value; }

			public override string ToString() => label;

            /// <summary>
            /// The file name with extension becomes the dictionary key. The label defaults to the
            /// full path and is replaced by the trimmed text after "*Label:" on the first line. The
            /// expression is the first non-empty line not starting with "*", e.g. lines "*Label:
            /// High temp", "* note", "", "T1 &gt; 40" give label "High temp" and expression "T1
            /// &gt; 40". True only if an expression was found.
            /// </summary>
            public bool Load(string sFileName)
			{
                _name = Path.GetFileName(sFileName);
                if(!File.Exists(sFileName))
                    return false;
                string[] lines = File.ReadAllLines(sFileName);
                if(lines.Length < 1)
                    return false;
                _label = sFileName;
                if(lines[0].StartsWith("*Label:"))
                    _label = lines[0].Substring(7).Trim();
                for(int i = 0; i < lines.Length; i++)
                {
                    if(lines[i].Length == 0)// ignore whitespace
                        continue;
                    if('*' == lines[i][0])// ignore comments
                        continue;
                    expression = lines[i];
                    break;
                }
                return !string.IsNullOrEmpty(expression);
            }
        }

        /// <summary>
        /// Exposes the shared dictionary itself, not a copy.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, Condition> Conditions
        {
			get => s_Conditions;
		}

        /// <summary>
        /// Normally the parent list; when runtime Kind is Child it is the child list borrowed by
        /// Update, which can be null, and edits, saves and DeleteContents then act on that list.
        /// </summary>
        public BindingList<BaseStep> Steps
        {
			get
			{
                if(RuntimeInfo.Kind == Channels.KindType.Child)
                    return _ChildSteps;
				return _ParentSteps;
			}
        }

		public static string SolutionDir
        {
            get => _solutiondir;
		}

		public static string FolderEdit
        {
			get => _mscdir;
		}

		/// <summary>
		/// E.g. name "Test" with circuit index 2 gives "Test[2].ini" inside the running folder.
		/// </summary>
		public static string GetRestartFilePath(string sMSName, int iCirIdx)
		{
            string strCircuitIndex = string.Format("[{0}].ini", iCirIdx);
			return Path.Combine(_rundir, sMSName + strCircuitIndex);
		}

		/// <summary>
		/// The editable folder while the runtime is idle, the running folder otherwise; Update
		/// combines it with the reported parent file name.
		/// </summary>
		public string Folder
        {
			get
            {
                if(RuntimeInfo.Idle)
				    return _mscdir;
                else
                    return _rundir;
            }
        }

        /// <summary>
        /// Runtime state of one schedule held in real-time database channels: Init resolves a
        /// handle per channel for the circuit index, Update copies the values, and Kind chooses
        /// whether the combined properties report parent or child values.
        /// </summary>
        public class Channels
        {
            public enum State
            {
                Loading = 0,            // The file is currently being loaded
                Loaded = 1,             // The file has been loaded but not yet started
                Running = 2,            // The schedule is running
                Paused = 3,             // The schedule has been paused or is waiting for a pause in Device Exerciser
                Stopping = 4,           // The schedule has been stopped, but the engine is not yet idle
                Stopped = 5,            // The schedule has been stopped before it completed
                Finished = 6,           // The schedule has run to completion
                Starting = 7,           // The schedule is starting. Used in the master schedule to indicate an empty string should not be written to the 
                                        // MasterSubScheduleFilename channel.
                Failed = 8,             // The schedule has run to completion with one or more failures
            }

            public enum RebuildState
            {
                FileNotFound = -2,  //The MSC file was not found, the rebuild was not attempted
                Busy = -1,          //The rebuild is currently in progress, try again later
                Successful = 0,     //MSC file rebuilt successfully
            }

            public enum KindType
			{
                Parent,
                Child,
            }

            private State _Status = State.Finished;
            private RebuildState _RebuildStatus;
            private string _ParentName = "";
            private string _ParentFilename = "";
            private int _ParentStepNumber;
            private int _ParentLoopNumber;
            private double _ParentRunningTime;
            private string _ChildName = "";
            private string _ChildFilename = "";
            private int _ChildStepNumber;
            private int _ChildLoopNumber;
            private double _ChildRunningTime;
            private int _CircuitIndex;

            public State Status => _Status;
            public RebuildState RebuildStatus => _RebuildStatus;
            public string ParentName => _ParentName;
            public string ParentFilename => _ParentFilename;
            public int ParentStepNumber => _ParentStepNumber;
            public int ParentLoopNumber => _ParentLoopNumber;
            public double ParentRunningTime => _ParentRunningTime;
            public string ChildName => _ChildName;
            public string ChildFilename => _ChildFilename;
            public int ChildStepNumber => _ChildStepNumber;
            public int ChildLoopNumber => _ChildLoopNumber;
            public double ChildRunningTime => _ChildRunningTime;

            /// <summary>
            /// Handles start at -1 and are filled by Init.
            /// </summary>
            private int _hStatus = -1;
            private int _hRebuildStatus = -1;
            private int _hParentName = -1;
            private int _hParentFilename = -1;
            private int _hParentStepNumber = -1;
            private int _hParentLoopNumber = -1;
            private int _hParentRunningTime = -1;
            private int _hChildName = -1;
            private int _hChildFilename = -1;
            private int _hChildStepNumber = -1;
            private int _hChildLoopNumber = -1;
            private int _hChildRunningTime = -1;

            /// <summary>
            /// Kind starts as Parent; the result of Init is not checked here.
            /// </summary>
            public Channels(int CircuitIndex)
            {
                Kind = KindType.Parent;
                Init(CircuitIndex);
            }

            /// <summary>
            /// Index 0 or below leaves the name as is; otherwise "[n]" is appended, e.g.
            /// "MasterScheduleStatus" with index 3 becomes "MasterScheduleStatus[3]".
            /// </summary>
            public string FixupChannelName(string Name)
            {
                if(_CircuitIndex <= 0)
                    return Name;
                return string.Format("{0}[{1}]", Name, _CircuitIndex);
            }

            /// <summary>
            /// The index is stored first because FixupChannelName reads it. Every lookup is
            /// attempted even after one fails, and the result is false if any returned non-zero;
            /// numeric channels use the "dEU" field, names the "String Value" field.
            /// </summary>
            public bool Init(int CircuitIndex)
            {
                bool status = true;
                short e = -1;

                _CircuitIndex = CircuitIndex;

                if(Console.Shared.RDB.RDBGetHandle(FixupChannelName("MasterScheduleStatus"), "dEU", ref e, ref _hStatus) != 0)
					status = false;
                if(Console.Shared.RDB.RDBGetHandle(FixupChannelName("MasterScheduleRebuildStatus"), "dEU", ref e, ref _hRebuildStatus) != 0)
					status = false;
				if(Console.Shared.RDB.RDBGetHandle(FixupChannelName("MasterScheduleName"), "String Value", ref e, ref _hParentName) != 0)
    				status = false;
    			if(Console.Shared.RDB.RDBGetHandle(FixupChannelName("MasterScheduleFilename"), "String Value", ref e, ref _hParentFilename) != 0)
                    status = false;
                if(Console.Shared.RDB.RDBGetHandle(FixupChannelName("MasterScheduleStepNumber"), "dEU", ref e, ref _hParentStepNumber) != 0)
                    status = false;
                if(Console.Shared.RDB.RDBGetHandle(FixupChannelName("MasterScheduleLoopNumber"), "dEU", ref e, ref _hParentLoopNumber) != 0)
                    status = false;
                if(Console.Shared.RDB.RDBGetHandle(FixupChannelName("MasterScheduleRunningTime"), "dEU", ref e, ref _hParentRunningTime) != 0)
    			    status = false;

                if(Console.Shared.RDB.RDBGetHandle(FixupChannelName("MasterSubScheduleName"), "String Value", ref e, ref _hChildName) != 0)
                    status = false;
                if(Console.Shared.RDB.RDBGetHandle(FixupChannelName("MasterSubScheduleFilename"), "String Value", ref e, ref _hChildFilename) != 0)
                    status = false;
                if(Console.Shared.RDB.RDBGetHandle(FixupChannelName("MasterSubScheduleStepNumber"), "dEU", ref e, ref _hChildStepNumber) != 0)
                    status = false;
                if(Console.Shared.RDB.RDBGetHandle(FixupChannelName("MasterSubScheduleLoopNumber"), "dEU", ref e, ref _hChildLoopNumber) != 0)
                    status = false;
                if(Console.Shared.RDB.RDBGetHandle(FixupChannelName("MasterSubScheduleRunningTime"), "dEU", ref e, ref _hChildRunningTime) != 0)
                    status = false;

                return status;
            }

            /// <summary>
            /// Each value changes only when its read returns 0, so a failed read keeps the previous
            /// value; numbers go through Math.Round, which rounds halves to even (2.6 gives 3, 2.5
            /// gives 2), while running times stay as doubles.
            /// </summary>
            public void Update()
            {
                string v = "";
                double dValue = 0;
                short e = 0;

                if(Console.Shared.RDB.RDBRead(_hStatus, ref dValue, ref e, 8) == 0)
				{
					// The rounded number is cast straight to State, so a value outside the enum is
					// kept as an unnamed State.
					int i = (int)Math.Round(dValue);
                    _Status = (State)i;
                    System.Diagnostics.Debug.WriteLine("[MS] [" + _hStatus + "] = " + i);
                }

                if(Console.Shared.RDB.RDBRead(_hRebuildStatus, ref dValue, ref e, 8) == 0)
				    _RebuildStatus = (RebuildState)Math.Round(dValue);

                if(Console.Shared.RDB.RDBRead(_hParentName, ref v) == 0)
					_ParentName = v;
				if(Console.Shared.RDB.RDBRead(_hParentFilename, ref v) == 0)
					_ParentFilename = v;
				if(Console.Shared.RDB.RDBRead(_hParentStepNumber, ref dValue, ref e, 8) == 0)
					_ParentStepNumber = (int)Math.Round(dValue);
				if(Console.Shared.RDB.RDBRead(_hParentLoopNumber, ref dValue, ref e, 8) == 0)
					_ParentLoopNumber = (int)Math.Round(dValue);
				if(Console.Shared.RDB.RDBRead(_hParentRunningTime, ref dValue, ref e, 8) == 0)
					_ParentRunningTime = dValue;

				if(Console.Shared.RDB.RDBRead(_hChildName, ref v) == 0)
					_ChildName = v;
				if(Console.Shared.RDB.RDBRead(_hChildFilename, ref v) == 0)
					_ChildFilename = v;
				if(Console.Shared.RDB.RDBRead(_hChildStepNumber, ref dValue, ref e, 8) == 0)
					_ChildStepNumber = (int)Math.Round(dValue);
				if(Console.Shared.RDB.RDBRead(_hChildLoopNumber, ref dValue, ref e, 8) == 0)
					_ChildLoopNumber = (int)Math.Round(dValue);
				if(Console.Shared.RDB.RDBRead(_hChildRunningTime, ref dValue, ref e, 8) == 0)
					_ChildRunningTime = dValue;

            }

            /// <summary>
            /// Loaded, Stopped, Finished and Failed count as idle; Loading, Starting, Running,
            /// Paused and Stopping do not. _Status starts as Finished, so the schedule reads as
            /// idle before the first Update.
            /// </summary>
            public bool Idle
            {
                get
                {
                    bool bReturn = false;
                    switch(_Status)
					{
                        case State.Loaded:
                        case State.Stopped:
                        case State.Finished:
                        case State.Failed:
                            bReturn = true;
                            break;
                    }
                    return bReturn;
                }
            }

            /// <summary>
            /// Chooses whether the combined properties below report parent or child values; Update
            /// sets it back to Parent when the current parent step is not a master schedule.
            /// </summary>
            public KindType Kind { get; set; }
            public int StepNumber { get => (KindType.Parent == Kind) ? ParentStepNumber : ChildStepNumber; }
            public int LoopNumber { get => (KindType.Parent == Kind) ? ParentLoopNumber : ChildLoopNumber; }
            public string Name
            {
                get => (KindType.Parent == Kind) ? ParentName : ChildName;
                // Writes the database channel, not the local field; the getter shows the new value
                // only after the next Update.
                set => Console.Shared.RDB.RDBWrite((KindType.Parent == Kind) ? _hParentName : _hChildName, value);
            }
            public string Filename { get => (KindType.Parent == Kind) ? ParentFilename : ChildFilename; }
            public double RunningTime { get => (KindType.Parent == Kind) ? ParentRunningTime : ChildRunningTime; }
        }

        //-----------------------------------------------------------------------------------------

        [TypeConverter(typeof(Console.Shared.EnumDescriptionConverter))]
        public enum STEP_TYPE
        {
            /// <summary>
            /// Loop markers are negative and Invalid is 0, the default when a step's type element
            /// is missing; runnable step types are positive.
            /// </summary>
            [Console.Shared.DescriptionLocalizedAttribute(typeof(PanelsResources), "MASTER_SCHEDULE_STEPTYPE_END")]
            LoopEnd = -2,
            [Console.Shared.DescriptionLocalizedAttribute(typeof(PanelsResources), "MASTER_SCHEDULE_STEPTYPE_BEGIN")]
			LoopBegin = -1,
			[Console.Shared.DescriptionLocalizedAttribute(typeof(PanelsResources), "MASTER_SCHEDULE_STEPTYPE_INVALID")]
            Invalid = 0,
            [Console.Shared.DescriptionLocalizedAttribute(typeof(PanelsResources), "MASTER_SCHEDULE_STEPTYPE_SCHEDULE")]
            Schedule,
            [Console.Shared.DescriptionLocalizedAttribute(typeof(PanelsResources), "MASTER_SCHEDULE_STEPTYPE_PROCEDURE")]
            Procedure,
            [Console.Shared.DescriptionLocalizedAttribute(typeof(PanelsResources), "MASTER_SCHEDULE_STEPTYPE_MASTER")]
            MasterSchedule,
        }

        /// <summary>
        /// Save returns OK on success and a negative value on failure, with CircularReference
        /// meaning nothing was written.
        /// </summary>
        public enum SaveResult
        {
            OK = 0,
            Unknown = -1,
            CircularReference = -2,
        }

        //-----------------------------------------------------------------------------------------

        private System.ComponentModel.BindingList<MasterScheduleData.BaseStep> _ParentSteps = new System.ComponentModel.BindingList<BaseStep>();
        /// <summary>
        /// Borrowed from the current MasterScheduleStep's child by Update and set back to null when
        /// the current parent step is not a master schedule.
        /// </summary>
        private System.ComponentModel.BindingList<MasterScheduleData.BaseStep> _ChildSteps;
		private string _FilePath = string.Empty;
		private string _name = "";


		/// <summary>
		/// Set by a successful Load or Save and by Update when asked to follow the runtime file
		/// name.
		/// </summary>
		public string FilePath => _FilePath;

        public string name
        {
			get => _name;
			set { _name = value; IsDirty = true; }
		}

		public event EventHandler DirtyChanged;
        private bool _IsDirty;
        /// <summary>
        /// DirtyChanged is raised on every assignment, even when the value does not change, with
        /// null event args.
        /// </summary>
        public bool IsDirty
        {
            get => _IsDirty;
			set
            {
                _IsDirty = value;
                if(DirtyChanged != null)
                    DirtyChanged(this, null);
            }
        }

		/// <summary>
		/// Created in the constructor for this schedule's circuit index.
		/// </summary>
		public Channels RuntimeInfo;
		public const int TP_MAX_TESTPOINTS = 20;
		public const int TP_MAX_VALUES = 100;

		//-----------------------------------------------------------------------------------------

		public static List<MasterScheduleFile> Files
        {
            get => _Files;
		}
        /// <summary>
        /// Filled by RefreshFiles; Step uses its first entry as a default and MasterScheduleStep
        /// matches elements against entry names.
        /// </summary>
        private static List<MasterScheduleFile> _Files = new List<MasterScheduleFile>();

        /// <summary>
        /// Only file name parts are compared, case-insensitively, so "C:\x\A.msf" matches an entry
        /// at "D:\y\a.msf"; -1 when nothing matches.
        /// </summary>
        public static int GetFileIndex(string sFileName)
		{
			for(int i = 0; i < _Files.Count; i++)
            {
                if(Path.GetFileName(_Files[i].Path).Equals(Path.GetFileName(sFileName), StringComparison.OrdinalIgnoreCase))
                    return i;
            }
			return -1;
		}

        /// <summary>
        /// Matches the display Name read from inside each file, not the path.
        /// </summary>
        private static int GetFileIndexByName(string sName)
		{
			for(int i = 0; i < _Files.Count; i++)
            {
                if(sName.Equals(_Files[i].Name, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
			return -1;
		}
		
		/// <summary>
		/// Position of this schedule in Files by its name, or -1.
		/// </summary>
		public int GetFileIndex() => GetFileIndexByName(name);

		public static List<MasterScheduleFile> Procedures
        {
			get => _Procedures;
		}
        private static List<MasterScheduleFile> _Procedures = new List<MasterScheduleFile>();

        public static List<MasterScheduleFile> StepTaskProcedures
        {
            get => _StepTaskProcedures;
        }
        private static List<MasterScheduleFile> _StepTaskProcedures = new List<MasterScheduleFile>();

        public static List<MasterScheduleFile> Schedules
        {
			get => _Schedules;
		}
        private static List<MasterScheduleFile> _Schedules = new List<MasterScheduleFile>();

		/// <summary>
		/// Creates the editable folder if needed. A supplied list replaces Files as is; otherwise
		/// top-level .msf files are read in case-insensitive order, files that fail to parse are
		/// skipped, and the name inside each file replaces the file name when it is not empty.
		/// </summary>
		public static void RefreshFiles(List<MasterScheduleFile> msfs = null)
        {
            _Files.Clear();
            if(!Directory.Exists(_mscdir))
                Directory.CreateDirectory(_mscdir);

            if(msfs != null)
            {
                _Files.AddRange(msfs);
                return;
            }

			string[] strFiles = Directory.GetFiles(_mscdir, "*.msf", SearchOption.TopDirectoryOnly);
			Array.Sort(strFiles, StringComparer.OrdinalIgnoreCase);
			foreach(var strFile in strFiles)
			{
				string strMasterScheduleName;
                try
                {
                    XmlDocument doc = GetFileXmlDocument(strFile);
                    strMasterScheduleName = Console.Shared.Xml.ReadChildElement(doc.DocumentElement, "name", "");
                }
                catch(Exception)
                {
                    continue;
                }

                MasterScheduleFile msf = new MasterScheduleFile();
                msf.SetPath(strFile);
                if(!string.IsNullOrEmpty(strMasterScheduleName))
                    msf.Name = strMasterScheduleName;

				_Files.Add(msf);
			}
        }

        /// <summary>
        /// Collects .tsc files from four fixed subfolders of the solution's Test folder, folder by
        /// folder; missing folders are skipped.
        /// </summary>
        private static List<string> GetBTSMSProcedures()
        {
            List<string> Results = new List<string>();

            string[] FilterDirectoryName = { "User", "UserCellBalance", "UserChargeTaper", "UserModes" };
            for(int i = 0; i < FilterDirectoryName.Length; i++)
            {
                string FoundDirectory = Path.Combine(_solutiondir, "Test\\" + FilterDirectoryName[i]);
                if(Directory.Exists(FoundDirectory))
                {
                    string[] FoundFiles = Directory.GetFiles(FoundDirectory, "*.tsc", SearchOption.TopDirectoryOnly);
                    for(int j = 0; j < FoundFiles.Length; j++)
                        Results.Add(FoundFiles[j]);
                }
            }

            return Results;
        }

        /// <summary>
        /// When INI.IsSolutionBcTS() is true the fixed folders are used. Otherwise the filter is
        /// resolved: a "$" prefix is looked up in INI, a drive letter ("C:...") is used as is,
        /// anything else is relative to the solution folder; an empty filter leaves the list empty.
        /// </summary>
        public static void RefreshProcedures(string ProcedureFilter)
        {
			_Procedures.Clear();

            List<string> FoundFiles = null;

			if(Console.Shared.INI.IsSolutionBcTS())
			    FoundFiles = GetBTSMSProcedures();
            else if(!string.IsNullOrEmpty(ProcedureFilter))
            {
                string FullFilePathFilter = null;
                if(ProcedureFilter.StartsWith("$"))
                    FullFilePathFilter = Console.Shared.INI.Read(null, ProcedureFilter, "");
                else if(ProcedureFilter.Length > 2 && ':' == ProcedureFilter[1])
                    FullFilePathFilter = ProcedureFilter;
                else
                    FullFilePathFilter = Path.Combine(_solutiondir, ProcedureFilter);

                FoundFiles = Console.MasterScheduleData.FileSearcher.GetFiles(FullFilePathFilter);
			}

			if(FoundFiles == null)
                return;

            foreach(var FoundFile in FoundFiles)
            {
                MasterScheduleFile file = new MasterScheduleFile();
                // SetPath resets the name to the same file name and may then read an argument list
                // from the file; the list is sorted by name case-insensitively.
                file.Name = Path.GetFileNameWithoutExtension(FoundFile);
                file.SetPath(FoundFile);
                _Procedures.Add(file);
            }
            _Procedures.Sort(delegate(MasterScheduleFile x, MasterScheduleFile y)
            {
                return string.Compare(x.Name, y.Name, true);
            }
            );
        }

        public static void RefreshSchedules(string ScheduleFilter)
        {
            _Schedules.Clear();

            try
            {
                // The last part of the filter is the file pattern, searched recursively from the
                // directory before it; any exception leaves the list as filled so far.
                string FullFilePathFilter = Path.Combine(_solutiondir, ScheduleFilter);

                // The filter supports wildcards ("*" means any chars, "?" means 1 char)
                // so need to skip those initial directories.
                string StartSearchDirectory = Path.GetDirectoryName(FullFilePathFilter);
                if(!Directory.Exists(StartSearchDirectory))
                    return;

                // Passed to SetPath as the root, so names become paths relative to this folder.
                string TableDirectory = Console.Shared.INI.Read("TableFilePath", "$SUPPORTDIR\\SchedulesAndTables\\", "");

				string[] FoundFiles = Directory.GetFiles(StartSearchDirectory, Path.GetFileName(FullFilePathFilter), SearchOption.AllDirectories);

                // Sorted with the default string comparer, unlike the case-insensitive order used
                // for master schedule files.
                Array.Sort(FoundFiles);
                foreach(var FoundFile in FoundFiles)
                {
                    MasterScheduleFile file = new MasterScheduleFile();
                    file.SetPath(FoundFile, null, TableDirectory);
                    _Schedules.Add(file);
                }
            }
            catch(Exception)
            {
            }
        }

		//-----------------------------------------------------------------------------------------

		public class MasterScheduleFile
		{
            /// <summary>
            /// When set, supplies file lines in place of reading from disk.
            /// </summary>
            public static Func<string, string[]> ReadAllLinesCallback;

            private string _Path = "";
			private string _Args = "";
			public string Path => _Path;
			/// <summary>
			/// Stores the path and clears the arguments; the resource text for a new file stops
			/// here with Name unchanged. Otherwise the name is set, then the leading "$" lines are
			/// scanned.
			/// </summary>
			public void SetPath(string Path, string[] Lines = null, string RootPath = null)
			{
                this._Path = Path;
                this._Args = "";
				
				if(PanelsResources.MASTER_SCHEDULE_FILE_NEW.Equals(_Path))
					return;

                if(string.IsNullOrEmpty(RootPath))
                    Name = System.IO.Path.GetFileNameWithoutExtension(_Path);
                else
                {
                    // With a root, its length plus one separator is cut off, e.g. root
                    // "C:\S\Tables" and file "C:\S\Tables\A\b.sch" give "A\b".
                    string NamewithPacth = Path.Substring((RootPath.Length + 1));
                    int LastDotIndex = NamewithPacth.LastIndexOf('.');
                    int LastDirSeparatorIndex = NamewithPacth.LastIndexOfAny(new char[] { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar });
                    // The extension is removed only when its dot follows the last separator, so
                    // dotted folder names stay whole.
                    if(LastDotIndex > LastDirSeparatorIndex)
                        NamewithPacth = NamewithPacth.Substring(0, LastDotIndex);

                    Name = NamewithPacth;
                }

                if(Lines == null)
				{
                    if(MasterScheduleFile.ReadAllLinesCallback != null)
                        Lines = ReadAllLinesCallback(_Path);
                    else if(File.Exists(_Path))
                        Lines = File.ReadAllLines(_Path);
                }

                if(Lines != null)
				{
					for(int i = 0; i < Lines.Length; i++)
					{
						if(Lines[i].Length < 1)//ignore whitespace
							continue;

						if(Lines[i].StartsWith("$ARGUMENT"))
						{
							// The directive and one following character are skipped; the first
							// comma-separated word names the argument, and circuit index aliases
							// become "$index$". E.g. "$ARGUMENT Volts,5" then "$ARGUMENT CirIdx"
							// give "<Volts>,$index$".
							string[] words = Lines[i].Substring(10).Split(',');
							if(words.Length > 0)
							{
								if(_Args.Length > 0)
									_Args += ",";
								if(words[0].Trim().ToLower() == "circuitindex" || words[0].Trim().ToLower() == "cirindex" || words[0].Trim().ToLower() == "ciridx" || words[0].Trim().ToLower() == "circuitidx")
									_Args += "$index$";
								else
									_Args += "<" + words[0].Trim() + ">";
							}
						}
						// Continue to parse the file until a non-'$' directive is found.
						if(!(Lines[i].StartsWith("$")))
							break;
					}
                }
            }

			public string Name { get; set; }

			/// <summary>
			/// Without arguments this is just Name; with them it reads e.g.
			/// "Charge(&lt;Volts&gt;,$index$)", which ToString returns and which becomes a step's
			/// element.
			/// </summary>
			public string NameWithArgs
			{
				get
				{
					if(string.IsNullOrEmpty(_Args))
						return Name;
					return Name + "(" + _Args + ")";
				}
			}
			
            public override string ToString() => NameWithArgs;
        }

		/// <summary>
		/// Resolves filters of the form directory, subfolder pattern, file pattern, either against
		/// the disk or against a supplied list of paths.
		/// </summary>
		public class FileSearcher
		{
			/// <summary>
			/// When set, searches run over the returned path list with wildcard matching instead of
			/// the file system.
			/// </summary>
			public static Func<string[]> GetProcFilesCallback = null;

            /// <summary>
            /// Needs at least two separators after position 0, else the result is empty. E.g.
            /// "C:\Sol\Test\*\*.tsc" searches "C:\Sol\Test" recursively for "*.tsc", while
            /// "C:\Sol\Test\User\*.tsc" searches only that folder; errors return what was found so
            /// far.
            /// </summary>
            public static List<string> GetFiles(string FullFilePathFilter)
            {
                List<string> FoundFiles = new List<string>();
                try
                {
                    //Convert All to '\\'
                    FullFilePathFilter = FullFilePathFilter.Replace('/', '\\');

                    //Remove '\\\\'
                    int FilterLengh;
                    do
                    {
                        FilterLengh = FullFilePathFilter.Length;
                        FullFilePathFilter = FullFilePathFilter.Replace("\\\\", "\\");
                    } while(FullFilePathFilter.Length != FilterLengh);

                    //Get last separator
                    int LastSeperator = FullFilePathFilter.LastIndexOf('\\');
                    if(0 < LastSeperator)
                    {
                        //Get second last separator
                        int SecondLastSeperator = FullFilePathFilter.LastIndexOf('\\', LastSeperator - 1);
                        if(0 < SecondLastSeperator)
                        {
                            //Get file search pattern (FilePattern)
                            string FilePattern = FullFilePathFilter.Substring(LastSeperator + 1).Trim();

                            //Get search directory (SearchDirectory)
                            string SearchDirectory = FullFilePathFilter.Substring(0, SecondLastSeperator);

                            //Get search sub-directory pattern (SubDirPattern), this could be "folder1", "fold?er?", fold*er*"
                            string SubDirPattern = FullFilePathFilter.Substring(SecondLastSeperator + 1, (LastSeperator - SecondLastSeperator - 1)).Trim();
                            if("*" == SubDirPattern)
                                FoundFiles.AddRange(GetFiles(SearchDirectory, FilePattern, System.IO.SearchOption.AllDirectories));
                            else
                                FoundFiles.AddRange(GetFiles(Path.Combine(SearchDirectory, SubDirPattern), FilePattern, System.IO.SearchOption.TopDirectoryOnly));
                        }
                    }
                }
                catch(Exception)
                {
                }
                return FoundFiles;
            }

            /// <summary>
            /// Wildcards become a case-insensitive regular expression: "." is escaped, "?" matches
            /// one character and "*" any run, so "*.tsc" becomes ".*\.tsc". A path qualifies only
            /// if it starts with Dir plus a backslash, and top-level searches reject paths with a
            /// further backslash.
            /// </summary>
            private static string[] GetFiles(string Dir, string Pattern, SearchOption option)
            {
				if(null == GetProcFilesCallback)
				    return Directory.GetFiles(Dir, Pattern, option);

				string FilePattern = Pattern.Replace(".", "\\.").Replace("?", ".").Replace("*", ".*");

				string[] procFiles = GetProcFilesCallback();

				List<string> FoundFiles = new List<string>();
				foreach(var file in procFiles)
				{
					if((file.Length > Dir.Length) && file.StartsWith(Dir, StringComparison.OrdinalIgnoreCase) && ('\\' == file[Dir.Length]))
					{
						if(option == System.IO.SearchOption.AllDirectories || (0 > file.IndexOf('\\', (Dir.Length + 1))))
						{
							if(System.Text.RegularExpressions.Regex.IsMatch(Path.GetFileName(file), FilePattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
							{
								FoundFiles.Add(file);
							}
						}
					}
				}

				return FoundFiles.ToArray();
			}
		}

        /// <summary>
        /// Opens with FileShare.ReadWrite so a file held open for writing elsewhere can still be
        /// read, decodes with Encoding.Default, and sets no XmlResolver so external resources are
        /// not fetched; the reader is closed on both paths and errors go to the caller.
        /// </summary>
        public static XmlDocument GetFileXmlDocument(string FilePath)
        {
            XmlDocument doc = new XmlDocument();
            XmlTextReader reader = null;
            try
            {
                reader = new XmlTextReader(new StreamReader(new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.Default));
                reader.XmlResolver = null;
                doc.Load(reader);
                reader.Close();
            }
            catch(Exception ex)
            {
                if(reader != null)
                    reader.Close();
                throw ex;
            }
            return doc;
        }

        /// <summary>
        /// Depth-first walk over nested master schedule steps using the names on the current path:
        /// each name is added on entry and removed on exit, so A→B→A is circular but A→B plus A→C→B
        /// is not. An unnamed schedule ends its branch with false.
        /// </summary>
        private bool HasCircularReferences(HashSet<string> set = null)
        {
            if(string.IsNullOrEmpty(name))
                return false;

            if(set == null)
                set = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

            if(set.Contains(name))
                return true;

            set.Add(name);

            bool circular = false;
            foreach(BaseStep step in Steps)
            {
                MasterScheduleData.MasterScheduleStep msStep = step as MasterScheduleData.MasterScheduleStep;
                if(msStep != null)
                {
                    circular = msStep.Child.HasCircularReferences(set);
                    if(circular)
                        break;
                }
            }

            set.Remove(name);

            return circular;
        }

        /// <summary>
        /// A call made while this instance is loading returns false. An empty path clears the steps
        /// and the file path.
        /// </summary>
        public bool Load(string sFilePath)
        {
            if(_Loading)
                return false;
            _Loading = true;

            bool result = true;
            bool added = false;

            if(string.IsNullOrEmpty(sFilePath))
            {
                _FilePath = string.Empty;
                DeleteContents();
                IsDirty = false;
            }
            else
            {
                try
                {
                    XmlDocument doc = GetFileXmlDocument(sFilePath);

                    // Steps are cleared only after the file parses, so an unreadable file leaves
                    // the current steps; a name refused as circular still leaves the list empty.
                    DeleteContents();

                    // The name inside the file wins; the file name without extension is the
                    // default, and setting it marks the schedule dirty until the reset below.
                    Console.Shared.Xml.ReadWritePropertyElement(true, doc.DocumentElement, this, "name", System.IO.Path.GetFileNameWithoutExtension(sFilePath));

                    if(_setCircular.Contains(name))
                        result = false;
                    else
                    {
                        added = _setCircular.Add(name);

                        XmlNode nodeSteps = doc.SelectSingleNode("//steps");
                        LoadSteps(nodeSteps);
                        // Loop links are rebuilt only after all steps are in the list.
                        UpdateLoops();
                        _FilePath = sFilePath;
                    }
                }
                catch(Exception)
                {
                    result = false;
                }

                // The name this call added is removed whether or not loading succeeded. That leaves the static set
                // empty for the next top-level Load. The check is skipped when the name is empty,
                // because an empty name was never added.
                if(added && !string.IsNullOrEmpty(name) && _setCircular.Contains(name))
                    _setCircular.Remove(name);
            }

            _Loading = false;

			// Dirty is cleared on every path, including failures.
			IsDirty = false;

            return result;
        }

        /// <summary>
        /// Steps go into whichever list Steps returns, and _Loading keeps the list changes from
        /// marking the schedule dirty.
        /// </summary>
        private void LoadSteps(XmlNode nodeSteps)
		{
			if(nodeSteps == null)
                return;
            
            foreach(XmlNode nodeStep in nodeSteps.SelectNodes("step"))
			{
				// FromXml returns null for an unknown type, and that node is skipped.
				// HandleStepNameChanged also skips null entries.
				BaseStep step = BaseStep.FromXml(nodeStep, this);
				if(step != null)
					Steps.Add(step);
			}
		}

        /// <summary>
        /// Steps are written in list order, each under its own "step" element.
        /// </summary>
        private void SaveSteps(XmlNode nodeSteps)
		{
			foreach(BaseStep step in Steps)
			{
				XmlNode nodeStep = nodeSteps.OwnerDocument.CreateElement("step");
				step.ReadWrite(false, nodeStep);
				nodeSteps.AppendChild(nodeStep);
			}
		}

		/// <summary>
		/// Clears whichever list Steps currently returns.
		/// </summary>
		public void DeleteContents()
		{
			Steps.Clear();
		}

		/// <summary>
		/// Single pass: a LoopBegin opens the current loop, a LoopEnd sets its Bottom and closes
		/// it, and other steps get the open loop or null. A second LoopBegin replaces the open one,
		/// and each LoopEnd must follow a LoopBegin.
		/// </summary>
		public void UpdateLoops()
		{
			MasterScheduleData.LoopBegin loopBeginCurrent = null;
			foreach(BaseStep step in Steps)
			{
				if(step.type == STEP_TYPE.LoopBegin)
					loopBeginCurrent = step as LoopBegin;
				else if(step.type == STEP_TYPE.LoopEnd)
				{
					loopBeginCurrent.Bottom = step as LoopEnd;
					loopBeginCurrent = null;
				}
				else
				{
					step.Loop = loopBeginCurrent;
				}
			}
		}

		/// <summary>
		/// Guards Load against re-entry and tells Steps_ListChanged to ignore list changes.
		/// </summary>
		bool _Loading = false;

        /// <summary>
        /// The circular check runs first, so nothing is written when it fails. Name overrides the
        /// stored name; an empty name takes the file name. Output is a "masterschedule" root with
        /// name and steps.
        /// </summary>
        public SaveResult Save(string sFileName, string Name = null, bool ResetDirty = true)
        {
            try
            {
                if(HasCircularReferences())
                    return SaveResult.CircularReference;

                XmlDocument doc = new XmlDocument();
                XmlNode root = doc.AppendChild(doc.CreateElement("masterschedule"));

                if(!string.IsNullOrEmpty(Name))
                    name = Name;
                else if(string.IsNullOrEmpty(name))
                    name = System.IO.Path.GetFileNameWithoutExtension(sFileName);

                Console.Shared.Xml.ReadWritePropertyElement(false, root, this, "name", System.IO.Path.GetFileNameWithoutExtension(sFileName));

                XmlNode nodeSteps = root.OwnerDocument.CreateElement("steps");
                SaveSteps(nodeSteps);
                root.AppendChild(nodeSteps);

                XmlWriter writer = GetXmlWriter(sFileName);
                doc.Save(writer);
                writer.Close();

                // The path changes only after the file is written; any exception returns Unknown
                // and leaves both path and dirty state as they were.
                _FilePath = sFileName;
            }
            catch(Exception)
            {
                return SaveResult.Unknown;
            }

            // With ResetDirty false the schedule stays dirty after a successful write.
            if(ResetDirty)
                IsDirty = false;

            return SaveResult.OK;
        }

        /// <summary>
        /// Three-space indent, no XML declaration, Encoding.Default; CloseOutput makes closing the
        /// writer close the file.
        /// </summary>
        public static XmlWriter GetXmlWriter(string FilePath)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CloseOutput = true;
            settings.Encoding = System.Text.Encoding.Default;
            settings.Indent = true;
            settings.IndentChars = "   ";
            settings.OmitXmlDeclaration = true;

            return XmlWriter.Create(FilePath, settings);
        }

        /// <summary>
        /// Null when the name is not in the shared dictionary.
        /// </summary>
        private Condition GetCondition(string sConditionName)
		{
			Condition cond = null;
			Conditions.TryGetValue(sConditionName, out cond);
			return cond;
		}
		
		public static void RefreshEosConditions() => _RefreshEosConditionsDelegate();
        /// <summary>
        /// Rebuilds the shared dictionary from .eos files in the conditions folder; only files that
        /// yield an expression are added, and a missing folder leaves it empty.
        /// </summary>
        protected static void RefreshEosConditionsHelper()
		{
			s_Conditions.Clear();
			string SolutionEos = Console.Shared.INI.Read("", "$SUPPORTDIR\\EOSConditions", "");
			if(!Directory.Exists(SolutionEos))
				return;
			foreach(var strPath in Directory.EnumerateFiles(SolutionEos, "*.eos"))
			{
				Condition cond = new Condition();
				if(cond.Load(strPath))
				{
					s_Conditions.Add(cond.name, cond);
				}
			}
		}
		
		int _CircuitIndex;

		public int CircuitIndex { get => _CircuitIndex; set => _CircuitIndex = value; }

		/// <summary>
		/// Channels are resolved for this circuit index, and ListChanged is attached to the list
		/// Steps returns at construction, which is the parent list since Kind starts as Parent.
		/// </summary>
		public MasterScheduleData(int CircuitIndex)
		{
            this.CircuitIndex = CircuitIndex;
            RuntimeInfo = new Channels(_CircuitIndex);
            Steps.ListChanged += Steps_ListChanged;
        }

        /// <summary>
        /// Additions, removals and moves made outside Load mark the schedule dirty.
        /// </summary>
        private void Steps_ListChanged(object sender, ListChangedEventArgs e)
        {
            if(!_Loading)
                IsDirty = true;
        }

        /// <summary>
        /// One-based position among non-loop steps; a loop marker gets the number of the step after
        /// it. For [A, LoopBegin, B, LoopEnd, C]: A 1, B 2, C 3. A step not in the list gives 0.
        /// </summary>
        public int GetNumberForStep(BaseStep step)
        {
            int iCount = 0;
            int iCurrent = 1;
            for(int i = 0; i < Steps.Count; i++)
            {
                if(step.ID == Steps[i].ID)
                {
                    iCount = iCurrent;
                    break;
                }
                if(!Steps[i].IsLoop)
                    iCurrent++;
            }

            return iCount;
        }

        /// <summary>
        /// Inverse of GetNumberForStep over the given list: with [A, LoopBegin, B, LoopEnd, C], 2
        /// gives B; 0, a number past the end or a null list give null.
        /// </summary>
        public BaseStep GetStepFromNumber(BindingList<MasterScheduleData.BaseStep> steps, int iStepNumber)
        {
            if(steps == null)
                return null;
            if(iStepNumber == 0)
                return null;
            BaseStep FoundStep = null;
            int iCount = 1;
            for(int i = 0; i < steps.Count; i++)
            {
                BaseStep step = steps[i];
                if(!step.IsLoop)
                {
                    if(iCount == iStepNumber)
                    {
                        FoundStep = step;
                        break;
                    }
                    iCount++;
                }
            }
            return FoundStep;
        }
		
		public void Update(bool UpdateFilePath = false)
		{
			// The old numbers are kept so current steps are looked up again only when a step or
			// loop number has changed.
			int parentStep = RuntimeInfo.ParentStepNumber;
			int parentLoop = RuntimeInfo.ParentLoopNumber;
			int childStep = RuntimeInfo.ChildStepNumber;
			int childLoop = RuntimeInfo.ChildLoopNumber;

			RuntimeInfo.Update();
			
			if((parentStep != RuntimeInfo.ParentStepNumber) ||
				(parentLoop != RuntimeInfo.ParentLoopNumber) ||
				(childStep != RuntimeInfo.ChildStepNumber) ||
				(childLoop != RuntimeInfo.ChildLoopNumber)
				)
			{
				_CurrentParentStep = GetStepFromNumber(_ParentSteps, RuntimeInfo.ParentStepNumber);
                // A running master schedule step exposes its child's steps so Steps and
                // CurrentStep can follow the child; otherwise Kind falls back to Parent.
                var ms = _CurrentParentStep as MasterScheduleData.MasterScheduleStep;
                if(null != ms)
                {
                    _ChildSteps = ms.Child.Steps;
					_CurrentChildStep = GetStepFromNumber(_ChildSteps, RuntimeInfo.ChildStepNumber);
                }
				else
				{
                    RuntimeInfo.Kind = Channels.KindType.Parent;
                    _CurrentChildStep = null;
					_ChildSteps = null;
				}
			}
			
            // The file path follows the runtime only when asked and a real file name is reported;
            // "None" in any case is ignored.
            if(UpdateFilePath && !string.IsNullOrEmpty(RuntimeInfo.ParentFilename) &&
				string.Compare(RuntimeInfo.ParentFilename, "None", true) != 0)
            {
                _FilePath = System.IO.Path.Combine(Folder, RuntimeInfo.ParentFilename);
            }
		}

		private BaseStep _CurrentParentStep = null;
        private BaseStep _CurrentChildStep = null;

        /// <summary>
        /// Follows Kind the same way as Steps.
        /// </summary>
        public BaseStep CurrentStep
        {
			get
			{
                if(RuntimeInfo.Kind == Channels.KindType.Child)
                    return _CurrentChildStep;
				else
					return _CurrentParentStep;
			}
        }

		/// <summary>
		/// True only while the runtime is not idle and the current parent step is a master schedule
		/// step, the case where a child context exists.
		/// </summary>
		public bool CanSwitchContext()
        {
			return (
					(null != _CurrentParentStep) && (STEP_TYPE.MasterSchedule == _CurrentParentStep.type) && !RuntimeInfo.Idle
					);
        }

        /// <summary>
        /// Optional; while null, no undo entries are recorded anywhere in this type.
        /// </summary>
        public Console.Shared.UndoManager UndoManager = null;

		/// <summary>
		/// Tries "Step&lt;Start&gt;" with increasing numbers until no step has that name
		/// case-insensitively, leaving Start one past the returned number; with Step1 and Step2
		/// present and Start 1 it returns "Step3" and Start becomes 4.
		/// </summary>
		private string GenerateUniqueStepName(ref int Start)
		{
			string NewName = null;
			do
			{
				NewName = "Step" + Start.ToString();
				Start++;
			} while(Steps.FirstOrDefault(x => 0 == string.Compare(x.name, NewName, true)) != null);
			return NewName;
		}

        /// <summary>
        /// Steps from Items/Item/Properties nodes are built first; a nested master schedule is
        /// refused with Error set when INI.IsSolutionBcTS() is true, and any exception returns
        /// false. E.g. pasting "Init" and "Loop" (Goto Init) next to Step1 names them Step2 and
        /// Step3, and the Goto becomes Step2.
        /// </summary>
        public bool Paste(string Text, ref string Error)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(Text);

                XmlNodeList nodes = doc.SelectNodes("Items/Item/Properties");

                if(UndoManager != null)
                    UndoManager.BatchBegin();

                List<BaseStep> list = new List<BaseStep>();
                Dictionary<string, string> map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                int StepCounter = 1;
                foreach(var node in nodes)
				{
					MasterScheduleData.BaseStep step = BaseStep.FromXml(node as XmlNode, this);
                    if(step != null)
                    {
                        if((step.type == MasterScheduleData.STEP_TYPE.MasterSchedule) && Console.Shared.INI.IsSolutionBcTS())
                        {
                            Error = PanelsResources.MASTER_SCHEDULE_PASTE_ERROR_NO_NESTED;
                            return false;
                        }

                        if(!string.IsNullOrEmpty(step.name))
                        {
                            // Names come from a counter that carries through the batch, so pasted
                            // steps get distinct names that do not clash with existing ones.
                            string NewStepName = GenerateUniqueStepName(ref StepCounter);
                            map.Add(step.name, NewStepName);
                        }

                        list.Add(step);
                    }
				}

                // Goto targets are remapped before the steps are renamed, while map still holds
                // the old names as keys.
                foreach(var Pasted in list)
                    foreach(var PastedTask in new[] { Pasted.StepTask1, Pasted.StepTask2 })
                    {
                        string NewTarget = null;
                        if(PastedTask != null && StepTask.ACTION_TYPE.Goto == PastedTask.action && PastedTask.args != null && map.TryGetValue(PastedTask.args, out NewTarget))
                            PastedTask.args = NewTarget;
                    }

                //Adding and generating new name.
                foreach(var Added in list)
                {
                    // Each step is renamed, appended and recorded, so one batch undo removes every
                    // pasted step.
                    string NewStepName = null;
                    if(!string.IsNullOrEmpty(Added.name) && map.TryGetValue(Added.name, out NewStepName))
						Added.name = NewStepName;

                    Steps.Add(Added);

                    if(UndoManager != null)
                        UndoManager.Add(new Console.Shared.UndoListAddRemove<BaseStep>(Steps, true, Added, -1));
                }

                if(UndoManager != null)
                    UndoManager.BatchEnd();

                return true;
            }
            catch(Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Runs over whichever list Steps currently returns.
        /// </summary>
        public void HandleStepNameChanged(string OldName, string NewName, Console.Shared.UndoManager UndoManager)
        {
            HandleStepNameChanged(Steps, OldName, NewName, UndoManager);
        }

        /// <summary>
        /// Null names are ignored, and loop markers have null tasks and are skipped; only matching
        /// Goto tasks change.
        /// </summary>
        private void HandleStepNameChanged(IEnumerable<BaseStep> Steps, string OldName, string NewName, Console.Shared.UndoManager UndoManager)
        {
            if(OldName == null || NewName == null)
                return;

            foreach(var step in Steps)
            {
                if(step != null)
                {
                    if(step.StepTask1 != null)
                        step.StepTask1.HandleStepNameChanged(OldName, NewName, UndoManager);
                    if(step.StepTask2 != null)
                        step.StepTask2.HandleStepNameChanged(OldName, NewName, UndoManager);
                }
            }
        }
    }
}
