/*
 * Runs the drill screen. Every frame the resource images scroll in a loop, and a rewarded ad moves
 * the drill down one step when the ad both shows and rewards. Opening the panel checks whether the
 * reward ad is ready and turns the state image green if it is.
 */
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class DrillDownPanel : AbstractPanel
    {
        [SerializeField]
        private Transform m_DrillDownTrandsform;

        [SerializeField]
        private Image[] m_Resources;

        [SerializeField]
        private Vector3 m_StepPosition;

        [SerializeField]
        private Vector3 m_StartPosition;

        [SerializeField]
        private Vector3 m_EndPosition;

        [SerializeField]
        private Vector3 m_DrillDownStep;

        [SerializeField]
        private Button m_WatchAdButton;

        [SerializeField]
        private Image m_AdStateImage;

        protected override void OnPanelOpen(params object[] args)
        {
            
        }

        protected override void OnUIInit()
        {
            m_WatchAdButton.onClick.AddListener(OnWacthADButtonClick);
        }

        private void OnWacthADButtonClick()
        {
            AdDisplayer.Builder().SetPlacementID("BounsReward")
                .SetOnAdShowResultCallback(OnShowCallBack).Show("DrillDown");
            
        }

        private void OnShowCallBack(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // An ad that shows without a reward, or fails to show, leaves the drill where it is.
            if (isShowSuccess && isRewardSuccess)
            {
                DoDrillDown();
            }
        }

        protected override void OnOpen()
        {
            UpdateADState();
        }

        private void UpdateADState()
        {
            if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                m_AdStateImage.color = Color.green;
            }
            else
            {
            }
            
        }

        private void DoDrillDown()
        {
            // Steps add up in world space, so each rewarded ad adds another m_DrillDownStep.
            m_DrillDownTrandsform.position += m_DrillDownStep;
        }


        private void DrillDownAnim()
        {
            for (int i = 0; i < m_Resources.Length; i++)
            {
                // Scaled by frame time, so m_StepPosition is a speed in local units per second.
                // With a y of 100, an image moves about 1.7 units per frame at 60 frames per
                // second, and it jumps back to m_StartPosition once its y passes m_EndPosition.
                m_Resources[i].transform.localPosition += m_StepPosition * Time.deltaTime;
                if (m_Resources[i].transform.localPosition.y > m_EndPosition.y)
                {
                    m_Resources[i].transform.localPosition = m_StartPosition;
                }
            }
        }

        private void Update()
        {
            DrillDownAnim();
        }
    }
}
