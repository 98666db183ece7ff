/*
 * Fits the gameplay camera to the device screen. The orthographic size is set from the
 * height-to-width ratio. When the screen is about as tall as the standard aspect or taller,
 * heightRatio is stored and the top and bottom edge markers are pulled in from the screen edges by
 * their offsets scaled by that ratio.
 */
using UnityEngine;
using Qarth;
namespace SydaTia.Game
{
    public class CameraControl : TMonoSingleton<CameraControl>
    {
        [SerializeField]
        private Camera m_GameplayCamera = null;
        [SerializeField]
        private Transform m_RightEdge = null;
        [SerializeField]
        private Transform m_LeftEdge = null;
        [SerializeField]
        private Transform m_TopEdge = null;
        [SerializeField]
        private Transform m_BottomEdge = null;

        private Vector3 m_TopDistance = new Vector3(0, 0.687f, 0);
        private Vector3 m_BottomDistance = new Vector3(0, 1.38f, 0);
        private Vector3 m_RightDistance = new Vector3(0, 0, 0);
        private Vector3 m_LeftDistance = new Vector3(0, 0, 0);

        private float m_HeightRatio = 1f;
        private float m_WidthRatio = 1f;

        public float heightRatio { get { return m_HeightRatio; } }
        public float widthRatio { get { return m_WidthRatio; } }
        public Camera gameplayCamera { get { return m_GameplayCamera; } }
        public float cameraOrthographicSize
        {
            get { return m_GameplayCamera.orthographicSize; }
            set { m_GameplayCamera.orthographicSize = value; }
        }

        public void CheckDeviceAspect()
        {
            float standardAspect = 0.5622189f;
            float deviceAspect = (float)Screen.width / Screen.height;
            float worldHeigtAspect = 0.23834077f;
            // Size is the height/width ratio divided by the constant. A 1080x1920 screen gives
            // 1.778 / 0.23834 ≈ 7.46.
            gameplayCamera.orthographicSize = (float)Screen.height / Screen.width / worldHeigtAspect;

            // A 1080x2340 screen (aspect 0.4615) gives 0.5622/0.4615 ≈ 1.22 and passes. A 0.75
            // tablet gives 0.75, so heightRatio stays 1 and the edges stay put.
            if (standardAspect / deviceAspect >= 0.95f)
            {
                m_HeightRatio = standardAspect / deviceAspect;
                Vector3 screenEdge = new Vector3(0, gameplayCamera.orthographicSize, 0);
                m_TopEdge.position = screenEdge - m_TopDistance * (standardAspect / deviceAspect);
                m_BottomEdge.position = -screenEdge + m_BottomDistance * (standardAspect / deviceAspect);
            }

        }
    }
}
