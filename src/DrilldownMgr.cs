/*
 * Singleton that only logs a line at singleton init; Init is empty.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public class DrilldownMgr : TMonoSingleton<DrilldownMgr>
	{
		public override void OnSingletonInit()
		{
            Log.i("DrilldownMgr: init");
		}

		public void Init()
		{
		}
	}
}
