/*
 * Declares two units, JOB_JOBINFOUnit and JOB_JOBINFO_Unit. Their bodies are identical, and both
 * call netURL.JOB_JOBINFO through the unchanged BaseUnit flow.
 */
using UnityEngine;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class JOB_JOBINFOUnit : BaseUnit
	{
		public JOB_JOBINFOUnit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.JOB_JOBINFO;
		}
	}

	public class JOB_JOBINFO_Unit : BaseUnit
	{
		public JOB_JOBINFO_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.JOB_JOBINFO;
		}
	}
}
