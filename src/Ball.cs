// -- 小球类

using UnityEngine;
using Qarth;
using System.Collections.Generic;
using System;
using DG.Tweening;

namespace SydaTia.Game
{
	public class Ball : PoolObjectComponent
    {
        /// <summary>
        /// Stage of this ball, from 0 up to MaxState. Splitting creates the next stage through
        /// BallControl, and a ball at MaxState or higher is only recycled.
        /// </summary>
        public int state = 0;

        const int MaxState = 5;
        [SerializeField]
        private SpriteRenderer m_Sprite;

        private BallHpHandler m_WorldUI = null;
        /// <summary>
        /// HP this ball itself must lose before it splits. m_LeftHp is the part of m_MaxHp held
        /// back and handed to the next stage on a split.
        /// </summary>
        private BigInteger m_Count;

        private BigInteger m_MaxHp;
        private BigInteger m_LeftHp;

        private Vector2 offset = new Vector2(0, 0);
        bool isShake = false;
        float m_Timer;

        private Color m_CurrentColor = new Color();
        /// <summary>
        /// Timer handle for the delayed parent damage. A value of -1 means nothing has been posted.
        /// </summary>
        private int m_CancleID = -1;

        string[] m_ColorArray = new string[MaxState];

        /// <summary>
        /// Maps the HP still left on this ball to a colour along the five-stop theme gradient. For
        /// example, with m_MaxHp 1000 the band size is 200, so m_Count 450 gives index 2 and
        /// gradient position 0.5.
        /// </summary>
        public void ChangeColor()
        {
            BigInteger colorSplit = m_MaxHp / 5;
            if (colorSplit == 0)
            {
                // 存在部分求解除法后为0的情况 这时候球直接被回收
                GameObjectPoolMgr.S.Recycle(gameObject);
                return;
            }

            // An index of 0 (remaining HP below one band) counts as the last band.
            // BigInteger.ToInt16 throws once the quotient leaves the Int16 range.
            int index = BigInteger.ToInt16(m_Count / colorSplit);

            SetColor(ColorGradientHelper.CalcualteColor(m_ColorArray, 1f / Mathf.Max(index, 1)));
        }

        public void SetColor(Color color)
        {
            // Writes the "_color" property on this object's SpriteRenderer material. The stored
            // copy is reused as the tint for hit and explosion particles.
            transform.GetComponent<SpriteRenderer>().material.SetColor("_color", color);
            m_CurrentColor = color;
        }

        // 小球溅射
        public void Spilt(BigInteger overDamage, Vector2 offsetNormal)
        {
            // 小球溅射动效
            EffectControl.S.PlayExplosionParticle(transform.position, state, m_CurrentColor); 

            // The ball is taken off the active list and its HP label is released before it is
            // recycled, so the pooled object keeps no list entry or label.
            BallControl.S.ActiveBallList.Remove(this);
            UnbindBallHpHandler();

            if (state >= MaxState)
            {
                GameObjectPoolMgr.S.Recycle(gameObject);
                return;
            }

            // Passes the leftover damage, the hit direction and the reserved HP (m_LeftHp) on to
            // the next stage.
            BallControl.S.AddBall(state, transform.position, overDamage, offsetNormal, m_LeftHp);

            GameObjectPoolMgr.S.Recycle(gameObject);
            return;
        }

        /// <summary>
        /// For example, with maxHp 1000 and an HP ratio of 0.456, the ratio truncates to 45%. That
        /// gives m_Count 450 and m_LeftHp 550, and the label starts by showing their sum of 1000.
        /// </summary>
        public void InitBall(int state, BigInteger OverDamage, BigInteger maxHp)
        {
            this.state = state;
            m_MaxHp = maxHp;
            double percent = LevelControl.S.GetCurrentHpRatio(state);
            m_Count = (m_MaxHp * ((int)(percent * 100)) / 100);
            m_LeftHp = m_MaxHp - m_Count;

            UpdateWorldUI();

            int colorLevel = LevelControl.S.GetLevelState();
            SetColorArray(colorLevel);

            SetColor(CommonPalette.StringToColor(m_ColorArray[0]));
            ChangeColor();

            if (OverDamage > 0)
            {
                m_ParentDamage = OverDamage;
                // Damage carried over from the parent is applied 0.5 scaled seconds later, in a
                // random direction. OnReset2Cache cancels it if the ball is pooled first.
                m_CancleID = Timer.S.Post2Scale(OnApplyParentDamage, 0.5f);
            }

            if (state == 1)
            {
                // 第一个球被生成时 增加判定
                Shake(Vector2.one, 3);
            }
        }

        /// <summary>
        /// Copies the first five colorValue strings of the theme group. The group must hold at
        /// least five entries, or the list indexer throws.
        /// </summary>
        private void SetColorArray(int ColorState) {
            // 获得的是等级题材的颜色              
            List<TDColorConfig> configColor = TDColorConfigTable.GetColorByGroup(ColorState); //根据题材获取颜色有五条

            for (int i = 0; i < MaxState; i++)
            {
                m_ColorArray[i] = configColor[i].colorValue;
            }

        }
        BigInteger m_ParentDamage = 0;
        void OnApplyParentDamage(int v)
        {
            ApplyDamage(m_ParentDamage, (TSingleton<RandomDirControl>.S.GetRandomDir()).normalized);
        }

        // 小球受伤及其逻辑
        public void ApplyDamage(BigInteger damage, Vector2 offsetNormal)
        {
            // A ball that has already reached zero ignores further hits.
            if (m_Count <= 0)
            {
                return;
            }

            if (m_Count > damage)
            {
                m_Count -= damage;
                LevelControl.S.ApplyDamage(damage);

                if (WorldUIPanel.S != null)
                {
                    UpdateWorldUI();
                    WorldUIPanel.S.AllocateGoldText(transform.position + new Vector3(0, 0.55f, 0), StringHelper.FormatBigMoney(damage), Color.white, 60);
                }

                if (m_Count == 0)
                {
                    Spilt(0, offsetNormal);
                }
            }
            else
            {
                BigInteger overDamage = damage - m_Count;
                LevelControl.S.ApplyDamage(m_Count);
                m_Count = 0;

                Spilt(overDamage, offsetNormal);
                // Returning here skips the shake and recolour, because the object has already been
                // recycled.
                return;
            }
            //震动的逻辑
            Shake(offsetNormal,2);
            //换颜色备用
            ChangeColor();
        }

        public override void OnReset2Cache()
        {
            Timer.S.Cancel(m_CancleID);
        }

        public void BeAbsorbed()
        {
        }

        /// <summary>
        /// The passed count survives only for state 0. States 1 and 2 force 3, and states 3, 4 and
        /// MaxState force 4. The offset points away from dir. For example, state 1 gives a
        /// magnitude of 3 × 0.0707 ≈ 0.21.
        /// </summary>
        public void Shake(Vector2 dir, int count)
        {            
            if (state == MaxState)
            {
                count = 4;
            }

            if (state == 1 || state == 2)
            {
                count = 3;
            }

            if (state == 3)
            {
                count = 4;
            }
            if (state == 4)
            {
                count = 4;
            }
                offset = count * (new Vector2(-0.07072136f * dir.normalized.x, -0.07072136f * dir.normalized.y));
            m_Timer = 20;
            isShake = true;
        }

        private void Update()
        {
            if (isShake == true)
            {
                m_Sprite.material.SetFloat("_toggle", 1);
                m_Timer -= Time.deltaTime;
                // The Lerp factor grows from 0 toward 1 as m_Timer falls from 20. Because it is
                // applied to the already reduced offset each frame, the shader offset decays
                // toward zero.
                offset = Vector2.Lerp(offset, Vector2.zero, 1 - (m_Timer / 20));
                m_Sprite.material.SetVector("_vector4", new Vector4(offset.x, offset.y, 0, 0));
                if (m_Timer <= 0)
                {
                    isShake = false;
                    m_Sprite.material.SetFloat("_toggle", 0);
                }
            }
        }
        /// <summary>
        /// Every collision restarts the 20-second shake. Only contacts tagged "Star" set a new
        /// offset and play the hit particle; other contacts reuse the last offset.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.transform.tag == "Star")
            {
                offset = new Vector2(-0.07072136f * collision.contacts[0].normal.normalized.x, -0.07072136f * collision.contacts[0].normal.normalized.y);
                EffectControl.S.PlayDamageParticle(gameObject, m_CurrentColor);
            }
            m_Timer = 20;
            isShake = true;

        }

        void OnMouseDown()
        {
        }

        /// <summary>
        /// The label is allocated lazily on first use. Nothing happens while no WorldUIPanel
        /// exists. The label shows total HP, meaning own HP plus the reserved share.
        /// </summary>
        void UpdateWorldUI()
        {
            if (m_WorldUI == null)
            {
                if (WorldUIPanel.S == null)
                {
                    return;
                }

                m_WorldUI = WorldUIPanel.S.AllocateBallHpText(transform);
            }

            m_WorldUI.hpLabel.text = StringHelper.FormatBigMoney(m_LeftHp + m_Count);
        }

        public void UnbindBallHpHandler()
        {
            if (m_WorldUI == null)
            {
                return;
            }

            WorldUIPanel.S.RecyleBallHpText(m_WorldUI);
            m_WorldUI = null;
        }

        public void OnTapBall()
        {
            // The multiplier is truncated to an int before multiplying, so a tapMultiple of 2.7
            // deals 2× tapDamage.
            ApplyDamage(BallControl.S.tapDamage * (int)TSingleton<SimulationValueControl>.S.tapMultiple.value, (TSingleton<RandomDirControl>.S.GetRandomDir()).normalized);
            EffectControl.S.PlayDamageParticle(gameObject, m_CurrentColor);
        }

        public void OnAreaDamageBall(Vector2 offset)
        {
            ApplyDamage(ReturnAreaDamage(), offset);
            // The push scales with the given offset vector, so a longer offset pushes harder.
            transform.GetComponent<Rigidbody2D>().AddForce(13500 * offset ,ForceMode2D.Force);
            EffectControl.S.PlayDamageParticle(gameObject, m_CurrentColor);
        }

        /// <summary>
        /// Damage grows with player level in three tiers. Up to level 15 it is 2×level, so level 10
        /// gives 20. Up to level 50 it is (level−10)^5/150, so level 20 gives 100000/150 = 666.
        /// Above that it is 3^n halved n times with integer truncation, then ×5300, where n =
        /// level−39.
        /// </summary>
        private BigInteger ReturnAreaDamage()
        {
            int level = DataClassHandler<PlayerInfo>.data.GetLevel();
            BigInteger damage = 0;
            if (level <= 15)
            {
                damage = 2 * level;
                return damage;
            }
            else if (level <= 50)
            {
                damage = level - 10;
                for (int i = 0; i < 4; i++)
                {
                    damage = (level - 10) * damage;
                }
                damage /= 150;
                return damage;
            }
            else
            {
                damage = 1;
                for (int i = 0; i < level - 39; i++)
                {
                    damage *= 3;
                }
                for (int i = 0; i < level - 39; i++)
                {
                    damage /= 2;
                }
                damage *= 5300;
                return damage;
            }
        }



        protected Vector3 GetRandomDir()
        {

            float offsetX = RandomHelper.Range(-1, 1f, DataClassHandler<PlayerInfo>.data.GetLevel() + 35845);
            float offsetY = RandomHelper.Range(-1, 1f, DataClassHandler<PlayerInfo>.data.GetLevel() + 35848);

            // A zero vector is replaced with (1,1), so the result always has a direction.
            if (offsetX == 0 && offsetY == 0)
            {
                offsetX = offsetY = 1;
            }

            return new Vector3(offsetX, offsetY, 0);
        }
    }
}
