/*
 * Pooled projectile that bounces around the play field and damages balls on contact. InitNote
 * binds it to an upgrade handler: a level above 1 switches the note on, anything lower switches it
 * off, and the effect value is the base damage. The handler's value-update event keeps both
 * current until OnReset2Cache unsubscribes. Each ball hit deals damage times a multiplier that
 * SetMultierValue sets for a given number of hits. Bounces without a ball hit are counted;
 * repeated ones bend the path and finally aim the note at a ball. GainDevice uses OnBeAbsorb,
 * OnFireBall and OnReborn to pull notes in, shoot them out again or send them back to the pool.
 */
using DG.Tweening;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public class Note : PoolObjectComponent
	{
		[SerializeField]
		SpriteRenderer m_NoteIconSprite;
		[SerializeField]
		Vector2[] m_DirArray;
		[SerializeField]
		Rigidbody2D m_Rigidbody;
		[SerializeField]
		Collider2D m_NoteCollider;
		[SerializeField]
		bool m_IsSuperNote = false;
		BigIntUpgradeHandler m_NoteHandelr = null;
		protected BigInteger m_DamageValue;
		/// <summary>
		/// Counts collisions with anything except a ball since the last ball hit.
		/// </summary>
		int m_CollisionCount = 0;
		int m_MultierValue = 1;
		/// <summary>
		/// Ball hits left at the current multiplier; once this reaches 0, the next hit resets the
		/// multiplier.
		/// </summary>
		int m_MultierCount = 5;
		Vector2 offsetNormal = new Vector2();
		Vector2 m_Offset = new Vector2(0.1f, 0f);

		public Rigidbody2D rigibody2D
		{
			get { return m_Rigidbody; }
		}

		public Collider2D collider2D
		{
			get { return m_NoteCollider; }
		}

		public BigIntUpgradeHandler handler
		{
			get { return m_NoteHandelr; }
			set { m_NoteHandelr = value; }
		}

		public virtual bool isActive
		{
			get
			{
				// Needs a handler; level 1 or below counts as inactive.
				return m_NoteHandelr.info.GetItemLevel() > 1;
			}
		}

		public virtual bool isParent
		{
			get
			{
				return true;
			}
		}

		public void InitNote(BigIntUpgradeHandler handler)
		{
			if (handler != null)
			{
				m_NoteHandelr = handler;
				// Subscribing before calling OnValueUpdate means later upgrades are also seen; the
				// subscription is removed when the note goes back to its pool.
				m_NoteHandelr.On_ValueUpdateEvent += OnValueUpdate;
				OnValueUpdate();
				m_DamageValue = m_NoteHandelr.effectValue;
			}
		}

		public override void OnReset2Cache()
		{
			if (m_NoteHandelr != null)
			{
				m_NoteHandelr.On_ValueUpdateEvent -= OnValueUpdate;
			}
		}

		public virtual void OnValueUpdate()
		{
			// Above level 1 the note is re-enabled and relaunched at the current speed; otherwise
			// it is hidden.
			if (m_NoteHandelr.info.GetItemLevel() > 1)
			{
				m_NoteCollider.enabled = true;
				gameObject.SetActive(true);
				SetVelocity();
			}
			else
			{
				gameObject.SetActive(false);
			}

			m_DamageValue = m_NoteHandelr.effectValue;
		}

		void OnCollisionEnter2D(Collision2D collision)
		{
			Ball ball = collision.gameObject.GetComponent<Ball>();
			if(ball != null)
			{
				// With count 3, hits one to three use the boosted multiplier (3→2→1→0); the fourth
				// resets it to the base value before dealing damage.
				if (m_MultierCount >= 1)
				{
					m_MultierCount--;
				}
				else
				{
					SetMultierValue(1, 1);
				}
				//碰到小球 对其造成伤害
				m_CollisionCount = 0;
				offsetNormal = new Vector2(collision.contacts[0].normal.normalized.x, collision.contacts[0].normal.normalized.y);
				ball.ApplyDamage(m_DamageValue * m_MultierValue, offsetNormal);
				OnBeCollison();
				return;
			}
			else
			{
				m_CollisionCount++;
			}
		}

		void OnCollisionExit2D(Collision2D collision)
		{
			//碰撞以后要根据速度调整朝向
			transform.rotation = Quaternion.LookRotation(m_Rigidbody.velocity);
			if (m_IsSuperNote)
			{
				transform.Rotate(new Vector3(0, 90, 90));
			}
			else
			{
				transform.Rotate(new Vector3(0, 90, 0));
			}
			// Each bounce rescales the speed to noteSpeed times the constant, so the physics
			// response only sets the direction.
			rigibody2D.velocity = rigibody2D.velocity.normalized * 10.07f * TSingleton<SimulationValueControl>.S.noteSpeed.value;
			// From the third to the ninth bounce off something other than a ball, x is nudged by
			// 0.1 for each bounce past two before renormalising, e.g. (0.1, 0) at 3 and (0.7, 0)
			// at 9.
			if (m_CollisionCount >= 3 && m_CollisionCount < 10)
			{
				rigibody2D.velocity = (rigibody2D.velocity + m_Offset * (m_CollisionCount - 2)).normalized * 10.07f * TSingleton<SimulationValueControl>.S.noteSpeed.value;
			}
			else if(m_CollisionCount >= 10)
			{
				// From the tenth bounce the note aims at the first active ball; with no active
				// ball it keeps its rescaled bounce.
				if(BallControl.S.ActiveBallList.Count == 0)
				{
					return;
				}
				rigibody2D.velocity = (BallControl.S.ActiveBallList[0].transform.position - transform.position).normalized * 10.07f * TSingleton<SimulationValueControl>.S.noteSpeed.value;
				transform.rotation = Quaternion.LookRotation(m_Rigidbody.velocity);
				if (m_IsSuperNote)
				{
					transform.Rotate(new Vector3(0, 90, 90));
				}
				else
				{
					transform.Rotate(new Vector3(0, 90, 0));
				}
			}
		}

		/// <summary>
		/// 发射小球的时候，因为速度的改变将朝向调整
		/// </summary>
		public virtual void OnFireBall()
		{
			transform.rotation = Quaternion.LookRotation(m_Rigidbody.velocity);
			if (m_IsSuperNote)
			{
				transform.Rotate(new Vector3(0, 90, 90));
			}
			else
			{
				transform.Rotate(new Vector3(0, 90, 0));
			}
		}

		public virtual void OnBeCollison()
		{

		}

		public void SetParents()
		{
			transform.SetParent(NoteControl.S.root);
		}

		public void SetMultierValue(int value,int count = 1)
		{
			// The player's m_DamageCount is added, so value 3 with m_DamageCount 1 gives 3, and
			// value 1 gives m_DamageCount itself.
			m_MultierValue = value + DataClassHandler<PlayerInfo>.data.m_DamageCount - 1;
			m_MultierCount = count;
		}

		public void OnBeAbsorb(Transform trans)
		{
			m_NoteCollider.enabled = false;
			// Builds a bent path: the control point sits halfway along the line from note to
			// target, shifted sideways by 20% of that line's length.
			Vector3 dir = transform.position - trans.position;
			Vector3 sideDir = new Vector3(-dir.y, dir.x, 0.0f).normalized;
			Vector3 controlPoint = dir * 0.5f + trans.position + sideDir * dir.magnitude * 0.2f;
			Vector3[] path = new Vector3[3] { transform.position, controlPoint, trans.position };
			transform.rotation = Quaternion.LookRotation(trans.position - transform.position);
			if (m_IsSuperNote)
			{
				transform.Rotate(new Vector3(0, 90, 90));
			}
			else
			{
				transform.Rotate(new Vector3(0, 90, 0));
			}
			transform.DOPath(path, 0.2f, PathType.CatmullRom, PathMode.Sidescroller2D, 10).OnComplete(() =>
			{
				gameObject.SetActive(false);
				m_Rigidbody.velocity = Vector3.zero;
				// Parenting to the absorber keeps the hidden note with it; SetParents moves it
				// back to NoteControl's root when it is fired.
				transform.SetParent(trans);
			});
		}

		public void OnReborn(Transform trans)
		{
			m_NoteCollider.enabled = false;
			Vector3[] path = new Vector3[2] { transform.position, trans.position };
			transform.DOPath(path, 0.2f, PathType.CatmullRom, PathMode.Sidescroller2D, 10).OnComplete(() =>
			{
				gameObject.SetActive(false);
				m_Rigidbody.velocity = Vector3.zero;
				// Unlike OnBeAbsorb, the note goes back to the pool instead of being kept.
				TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
			});
		}

		void Update()
		{

		}

		protected void SetVelocity()
		{
			// A stopped note gets a random direction first, because normalising a zero vector
			// would leave it stopped.
			if (m_Rigidbody.velocity == Vector2.zero)
			{
				m_Rigidbody.velocity = GetRandomDir();
			}
			m_Rigidbody.velocity = m_Rigidbody.velocity.normalized * 10.07f * TSingleton<SimulationValueControl>.S.noteSpeed.value;
		}

		protected Vector3 GetRandomDir()
		{
			float x = RandomHelper.Range(-1, 1f);
			float y = RandomHelper.Range(-1, 1f);
			if (x == 0f && y == 0f)
			{
				// Replaces the zero vector, which has no direction.
				x = y = 1f;
			}
			return new Vector3(x, y, 0f);
		}
	}
}
