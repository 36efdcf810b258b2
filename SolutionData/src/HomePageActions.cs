/*
 * Keeps launched command processes and ends any still running when KillActions is called or the
 * list is finalized.
 */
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
				// An action without a started (or with a disposed) process is skipped, so the
				// others are still ended and nothing is thrown, also on the finalizer thread.
				try
				{
					if ( !Action.Process.HasExited )
						Action.Process.Kill();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// One launched command, with its result file path, its Process and a Done flag.
		/// </summary>
		public class Action
		{
			public string Cmd;
			public string ResultFile;
			public Process Process;
			public bool Done;
		}
	}
}
