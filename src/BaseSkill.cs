// -- 技能基类

using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// Upgrade-driven skill object that stays hidden until its upgrade item passes level 1.
	/// Subclasses fill in the movement, stop, trigger and per-frame hooks.
	/// </summary>
	public class BaseSkill : MonoBehaviour
	{
        public Vector3 bornPosition;
        protected FloatUpgradeHandler m_UpgradeHandler;
        protected bool m_IsAutoControl = true;

        public virtual void InitBaseSkill(TDUpgradeItem tDUpgradeItem)
        {
            // The `as` cast yields null for any other handler type, and the next line would then
            // throw.
            m_UpgradeHandler = DataClassHandler<PlayerInfo>.data.GetHandlerByKey(tDUpgradeItem.key) as FloatUpgradeHandler;
            // Subscribed once however often this runs; released in OnDestroy.
            m_UpgradeHandler.On_ValueUpdateEvent -= OnValueUpdate;
            m_UpgradeHandler.On_ValueUpdateEvent += OnValueUpdate;
            
            // At level 1 or below, the object is disabled. Above that, it is placed at
            // bornPosition and its automatic movement starts.
            if (m_UpgradeHandler.info.GetItemLevel() > 1)
            {
                transform.position = bornPosition;
                AutoControlBlock();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Runs on every upgrade value change, so reaching level 2 reveals the skill and resets it
        /// to bornPosition.
        /// </summary>
        private void OnValueUpdate()
        {
            if (m_UpgradeHandler.info.GetItemLevel() > 1)
            {
                gameObject.SetActive(true);
                transform.position = bornPosition;
                AutoControlBlock();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        void OnMouseDown()
        {
            // While the object is held down, the flag hands control to subclasses' DoInUpdate.
            // Releasing it restarts automatic movement.
            m_IsAutoControl = false;
            StopAutoControl();
        }

        void OnMouseUp()
        {
            m_IsAutoControl = true;
            AutoControlBlock();
        }

        public virtual void AutoControlBlock() { }

        public virtual void StopAutoControl() { }

        public virtual void OnTriggerSkill(Note note) { }

        protected virtual void DoInUpdate() { }

        /// <summary>
        /// Only colliding objects that carry a Note component trigger the skill.
        /// </summary>
        void OnCollisionEnter2D(Collision2D collision)
        {
            Note note = collision.gameObject.GetComponent<Note>();

            if (note != null)
            {
                OnTriggerSkill(note);
            }
        }

        void Update()
        {
            DoInUpdate();
        }

        void OnDestroy()
        {
            if (m_UpgradeHandler != null)
            {
                m_UpgradeHandler.On_ValueUpdateEvent -= OnValueUpdate;
            }
        }
    }
}
