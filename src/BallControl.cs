/*
 * Keeps the stone balls of the game and drives taps on them. StartSimulate must run first: it sets
 * the static instance, fetches the "clickdps" upgrade handler and builds one pool for each of five
 * stone sizes. Touches raycast into Update, and a repeating timer calls OnAutoTapping; both end in
 * Ball.OnTapBall. AddBall splits a hit ball into two smaller ones taken from the next pool.
 * ActiveBallList holds every allocated ball until OnReborn recycles them all.
 */
using UnityEngine;
using System.Collections;
using Qarth;
using System;
using System.Collections.Generic;

namespace SydaTia.Game
{
    public class BallControl : ISimulateControl
    {

        private static BallControl s_Instance = null;

        public static BallControl S
        {
            get
            {
                return s_Instance;
            }
        }

        [SerializeField]
        private Transform m_BornPosition = null;
        [SerializeField]
        private Transform m_BallRoot;
        private BigIntUpgradeHandler m_TapHandler;
        private GameObjectPool[] m_StonePools = new GameObjectPool[5];
        public List<Ball> ActiveBallList = new List<Ball>();

        /// <summary>
        /// Reads the effect value of the "clickdps" handler, so it is only usable after
        /// StartSimulate has assigned m_TapHandler.
        /// </summary>
        public BigInteger tapDamage
        {
            get { return m_TapHandler.effectValue; }
        }

        /// <summary>
        /// Id of the running auto-tap timer, or -1 when none is scheduled.
        /// </summary>
        private int m_CancleID = -1;

        public override void StartSimulate()
        {
            s_Instance = this;
            m_TapHandler = DataClassHandler<PlayerInfo>.data.GetHandlerByKey("clickdps") as BigIntUpgradeHandler;

            // A fresh save with level 0 or below is raised by three levels, so tap damage starts
            // from a nonzero level.
            if (m_TapHandler.info.GetItemLevel() <= 0)
            {
                m_TapHandler.info.AddItemLevel(3);
            }

            InitPool();
			TSingleton<EventSystem>.S.Register<EventID>(EventID.OnAutoTapping, AutoTapping);
            GameplayMgr.S.isInitAlready = true;
        }

        public void InitPool()
        {
            ResLoader loader = ResLoader.Allocate("Stone");
            // Pools are filed by size: the prefab "Stone{i}" goes to index i-1, so m_StonePools[0]
            // holds "Stone1" and m_StonePools[4] holds "Stone5".
            for (int i = 5; i > 0; --i)
            {
                string stonePath = string.Format("Stone{0}", i);
                GameObject stone = loader.LoadSync(stonePath) as GameObject;
                m_StonePools[i - 1] = TMonoSingleton<GameObjectPoolMgr>.S.CreatePool(stonePath, stone, 10000, 5);
                TMonoSingleton<GameObjectPoolMgr>.S.group.AddPool(m_StonePools[i - 1]);
            }
        }

        void Update()
        {

            for (int touchIndex = 0; touchIndex < Input.touchCount; ++touchIndex)
            {
                if (Input.GetTouch(touchIndex).phase == TouchPhase.Began)
                {
                    Log.i(Camera.main.ScreenToWorldPoint(Input.GetTouch(touchIndex).position));
                    // Casts from the touch's world point along +z, so a tap reaches whatever 2D
                    // collider lies under the finger. Touches that hit nothing, or hit a collider
                    // without a Ball, are ignored.
                    var raycast = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(touchIndex).position), Vector3.forward);
                    if (raycast.collider == null)
                    {
                        continue;
                    }
                    Ball ball = raycast.collider.GetComponent<Ball>();
                    if (ball != null)
                    {
                        ball.OnTapBall();
                    }
                }

            }
        }

        void AutoTapping(int key, params object[] param)
        {
            // An OnAutoTapping event with no arguments does not start auto-tapping.
            if (null == param || param.Length == 0)
            {
                return;
            }

            // Any earlier timer is cancelled before a new one is posted, so repeated events never
            // stack two tap loops.
            if (m_CancleID >= 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_CancleID);
                m_CancleID = -1;
            }

            // Stores the new timer id so that CancelAutoTapping or the next event can stop it.
            m_CancleID = TMonoSingleton<Timer>.S.Post2Scale<int>(OnAutoTapping, 0.5f, -1);

        }

        void OnAutoTapping(int v)
        {
            for (int i = 0; i < ActiveBallList.Count; ++i)
            {
                // Null entries in the list are skipped rather than tapped.
                if (ActiveBallList[i] == null)
                {
                    continue;
                }

                ActiveBallList[i].OnTapBall();
            }

        }

        public void CancelAutoTapping()
        {
            if (m_CancleID >= 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_CancleID);
                m_CancleID = -1;
            }
        }

        /// <summary>
        /// State 0 ignores the other arguments and spawns one fresh smallest-index ball. State 5
        /// has no next pool, so it produces nothing. States 1 to 4 yield two balls from
        /// m_StonePools[state] with state+1, each carrying half the damage and half the max HP. For
        /// example, state 2 takes "Stone3" balls initialised as state 3.
        /// </summary>
        public void AddBall(int state, Vector3 position, BigInteger overDamage, Vector2 normal, BigInteger maxHp)
        {
            if (state == 0)
            {
                InitMaxBall(0);
                return;
            }

            if (state == 5)
            { return;}

            for (int j = 0; j < 2; j++)
            {
                GameObject stone = m_StonePools[state].Allocate();
                Ball ball = stone.GetComponent<Ball>();

                // The second ball is put on layer 18 and moved to layer 13 after 0.05 s. The
                // coroutine is started by name, so the string must match SetLayer.
                if (j == 1)
                {
                    ball.gameObject.layer = 18;
                    TMonoSingleton<SoundControl>.S.PlaySplit();
                    StartCoroutine("SetLayer", stone);
                }

                ball.transform.SetParent(m_BallRoot);
                // The first ball (j=0) sits at the hit position. The second is offset 0.3 units in
                // a random direction.
                ball.transform.localPosition = position + GetRandomDir() * j * 0.3f;
                ball.InitBall(state + 1, overDamage / 2, maxHp / 2);
                ActiveBallList.Add(ball);
                ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                // This pushes the pair apart along the line perpendicular to the normal. j=0 gets
                // (normal.y, -normal.x) and j=1 gets (-normal.y, normal.x). A normal of (0,1)
                // therefore gives (1,0) and (-1,0).
                var speed = new Vector2((1 - j * 2) * normal.y, (-1 + j * 2) * normal.x);
                ball.GetComponent<Rigidbody2D>().AddForce(13500 * speed);
                ball.Shake(speed, 3);
            }
        }

        public void OnReborn()
        {

            for (int i = 0; i < ActiveBallList.Count; i++)
            {
                // Each ball's HP handler is unbound before its object goes back to the pool; the
                // list is cleared only after the loop.
                ActiveBallList[i].UnbindBallHpHandler();
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(ActiveBallList[i].gameObject);
            }

            ActiveBallList.Clear();
        }

        protected IEnumerator SetLayer(GameObject obj)
        {
            yield return new WaitForSeconds(0.05f);
            obj.gameObject.layer = 13;

        }

        protected Vector3 GetRandomDir()
        {
            float x = RandomHelper.Range(-1f, 1f);
            float y = RandomHelper.Range(-1f, 1f);
            // Guards against the zero vector, whose normalized form is zero and would stack both
            // halves on one spot. For example, (0.3,-0.4) normalizes to (0.6,-0.8).
            if (x == 0 && y == 0)
            {
                x = y = 1;
            }
            return new Vector3(x, y, 0).normalized;
        }

        void ApplyDamage(int v)
        {

        }

        /// <summary>
        /// The argument goes into InitBall's second slot, the one AddBall fills with damage. The
        /// ball is placed at m_BallRoot's origin with the HP of state 1.
        /// </summary>
        public void InitMaxBall(BigInteger level)
        {
            GameObject stone = m_StonePools[0].Allocate();
            Ball ball = stone.GetComponent<Ball>();
            ball.transform.SetParent(m_BallRoot);
            ball.transform.localPosition = Vector3.zero;
            ball.InitBall(1, level, LevelControl.S.GetHPByState(1));
            ActiveBallList.Add(ball);
        }
    }
}
