/*
 * Module that loads the shared resource holder synchronously when it awakes, so later modules can
 * rely on those resources.
 */
using UnityEngine;

using Qarth;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class CommonResModule : AbstractModule
    {
        public CommonResModule()
        {
        }

		protected override void OnComAwake ()
		{
			ResHolder.S.loader.LoadSync();
		}

        private void HolderCommondAudio()
        {
        }
    }
}
