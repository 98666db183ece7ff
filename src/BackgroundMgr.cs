/*
 * Cross-fades a full-screen background between two sprite renderers and keeps both pinned to the
 * camera. Init allocates the loader and calls ChangeBg. ChangeBg loads the next of three sprites
 * into whichever renderer's turn it is, fades that renderer in while fading the other out, and
 * posts RefreshBg to Timer so ChangeBg can run again. OnGearCountUpdate and Update both move the
 * renderers to the camera's x and y.
 */
using Qarth;
using UnityEngine;
using DG.Tweening;

namespace SydaTia.Game
{
    public class BackgroundMgr : TMonoSingleton<BackgroundMgr>
    {
        [SerializeField]
        SpriteRenderer[] m_SpriteRendererArray;

        [SerializeField]
        Transform m_CameraTranform;

        string[] BgSpriteName = new string[] {"bg-1", "bg-2", "bg-3"};
        /// <summary>
        /// m_Index starts at 1 and ChangeBg increments it before loading, so the first sprite shown
        /// is "bg-3", then "bg-1", "bg-2" and round again.
        /// </summary>
        int m_Index = 1;
        /// <summary>
        /// Starts at -1 so the first ChangeBg makes it 0 and fills renderer 0; its parity then
        /// alternates between the two renderers.
        /// </summary>
        int m_SpriteIndex = -1;
        ResLoader m_Loader;

        UpgradeHandler m_Handler;
        Vector3 m_LocalScale;
        Vector3 m_LocalPosition;

        public void Init()
        {          
            if (m_Loader == null)
            {
                m_Loader = ResLoader.Allocate("Background");
            }

            m_Handler = DataClassHandler<PlayerInfo>.data.GetHandlerByKey("GearCount");

            TSingleton<EventSystem>.S.Register(EventID.OnGearCountUpdate, OnGearCountUpdate);
            ChangeBg();
        }

        public void OnGearCountUpdate(int v, params object[] para)
        {
            if (DataClassHandler<PlayerInfo>.data == null)
            {
                return;
            }
            m_LocalScale = Vector3.one;
            // A z of 100 keeps the background at a fixed depth while x and y follow the camera.
            m_LocalPosition = new Vector3(m_CameraTranform.position.x, m_CameraTranform.position.y, 100);

            for (int i = 0; i < m_SpriteRendererArray.Length; i++)
            {
                m_SpriteRendererArray[i].transform.position = m_LocalPosition;
                m_SpriteRendererArray[i].transform.localScale = m_LocalScale;
            }
        }

		public void ChangeBg()
		{
            m_Index++;
            m_SpriteIndex++;
            if(m_Index == BgSpriteName.Length)
            {
                m_Index = 0;
            }
            Sprite sprite = m_Loader.LoadSync(BgSpriteName[m_Index]) as Sprite;
            OnGearCountUpdate(0);
            if (m_SpriteIndex % 2 == 0)
            {
                m_SpriteRendererArray[0].sprite = sprite;
                PlayFirstAnim1();
            }
            else
            {
                m_SpriteRendererArray[1].sprite = sprite;
                PlayFirstAnim2();
            }
        }
        
		void RefreshBg(int v)
        {
            ChangeBg();
		}

        void PlayFirstAnim1()
        {
            Sequence sequence = DOTween.Sequence();
            sequence.Append(m_SpriteRendererArray[0].DOFade(1, 5)).Insert(0, m_SpriteRendererArray[1].DOFade(0, 5));
            // RefreshBg is handed to Timer with the value 10; when Timer invokes it, ChangeBg runs
            // again and posts the next one, so the cycle keeps itself going.
            TMonoSingleton<Timer>.S.Post2Scale(RefreshBg, 10);
        }

        void PlayFirstAnim2()
        {
            Sequence sequence = DOTween.Sequence();
            sequence.Append(m_SpriteRendererArray[1].DOFade(1, 5)).Insert(0, m_SpriteRendererArray[0].DOFade(0, 5));
            TMonoSingleton<Timer>.S.Post2Scale(RefreshBg, 10);
        }

        void Update()
        {
            // Resnaps the renderers whenever the camera has moved away from the last stored
            // position.
            if (m_LocalPosition != m_CameraTranform.position)
            {
                m_LocalPosition = m_CameraTranform.position;
                OnGearCountUpdate(0);
            }
        }
    }
}
