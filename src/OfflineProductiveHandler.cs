/*
 * Upgrade handler that keeps all the behaviour of UpgradeHandler unchanged.
 */
using Qarth;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class OfflineProductiveHandler : UpgradeHandler
    {

        public OfflineProductiveHandler() : base()
        {

        }

    }
}
