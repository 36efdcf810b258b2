using System.Collections.Generic;
using System.Diagnostics;  // for Process

namespace SolutionData
{
	public class HomePageActions : List<HomePageActions.Action>
	{
		~HomePageActions()
		{
			KillActions();
		}

		public void KillActions()
		{
			foreach ( Action Action in this )
			{
				if ( !Action.Process.HasExited )
					Action.Process.Kill();
			}
		}

		public class Action
		{
			public string Cmd;
			public string ResultFile;
			public Process Process;
			public bool Done;
		}
	}
}
