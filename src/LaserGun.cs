/*
 * Player-held laser gun: while the pointer is held down on it, a line runs from the muzzle toward
 * the pointer and stops at the first Stone or Edge collider, and the gun turns to face the beam's
 * end. Start caches the LineRenderer and Active runs it again. OnMouseDown and OnMouseUp switch
 * shooting and the three effect objects on and off, and Update does the per-frame beam and
 * rotation work only while shooting.
 */
using UnityEngine;

namespace SydaTia.Game
{
	//激光枪
	public class LaserGun : BaseReward
	{
		//射线
		[SerializeField] GameObject m_LaserLineRendererParticle;
		//开始点特效
		[SerializeField] GameObject m_LaserStartParticle;
		//结束点特效
		[SerializeField] GameObject m_LaserEndParticle;
		//激光发射点
		[SerializeField] Transform m_ShootTransform;

		/// <summary>
		/// Set by OnMouseDown and cleared by OnMouseUp; it gates all per-frame beam work.
		/// </summary>
		bool m_IsStartShooting = false;
		LineRenderer line;
		/// <summary>
		/// Raycast results are kept in fields and overwritten each frame.
		/// </summary>
		RaycastHit2D hit;
		RaycastHit2D[] hitList;
		//纹理变动速度
		[SerializeField] float m_TextureScrollSpeed = 8f;
		//纹理大小
		[SerializeField] float m_TextureLengthScale = 3f;

		Vector3 m_CurrentPosition = Vector3.zero;

		void Start()
		{
			line = m_LaserLineRendererParticle.GetComponent<LineRenderer>();
			m_LaserLineRendererParticle.SetActive(true);
			m_LaserStartParticle.SetActive(true);
			m_LaserEndParticle.SetActive(true);
		}

		public override void Active()
		{
			Start();
		}

		void Update()
		{
			if (m_IsStartShooting)
			{
				OnShootLaser();
				OnRotateGun();
			}
		}

		void OnMouseDown()
		{
			m_IsStartShooting = true;
			m_LaserLineRendererParticle.SetActive(true);
			m_LaserStartParticle.SetActive(true);
			m_LaserEndParticle.SetActive(true);
		}

		void OnMouseUp()
		{
			m_IsStartShooting = false;
			m_LaserLineRendererParticle.SetActive(false);
			m_LaserStartParticle.SetActive(false);
			m_LaserEndParticle.SetActive(false);
		}

		void OnShootLaser()
		{
			// Two points: index 0 is the muzzle and index 1 is the beam's end.
			line.positionCount = 2;
			line.SetPosition(0, m_ShootTransform.position);
			m_LaserStartParticle.transform.position = m_ShootTransform.position;

			m_CurrentPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// The second argument is the direction from the gun toward the pointer.
			hit = Physics2D.Raycast(m_ShootTransform.position, m_CurrentPosition - m_ShootTransform.position);
			// When nothing is on the ray, point 1 and the end effect keep last frame's positions.
			if(hit.collider!=null)
			{
				Debug.Log(hit.collider.name);
				// Stone and Edge are handled the same way: the beam ends at the first hit.
				if (hit.collider.tag == "Stone")
				{
					m_CurrentPosition.z = 0;
					m_LaserEndParticle.transform.position = hit.point;
					line.SetPosition(1, hit.point);
					m_LaserStartParticle.transform.LookAt(m_LaserEndParticle.transform.position);
					m_LaserEndParticle.transform.LookAt(m_LaserStartParticle.transform.position);
					// Tiling follows beam length, e.g. a 6-unit beam with a length scale of 3
					// tiles the texture twice. This edits the shared material, so every renderer
					// using it changes.
					line.sharedMaterial.mainTextureScale = new Vector2(Vector3.Distance(m_LaserStartParticle.transform.position, m_LaserEndParticle.transform.position) / m_TextureLengthScale, 1f);
					// Shifting the offset by speed times frame time scrolls the texture at a
					// steady rate.
					line.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * m_TextureScrollSpeed, 0f);
				}
				else if(hit.collider.tag == "Edge")
				{
					m_CurrentPosition.z = 0;
					m_LaserEndParticle.transform.position = hit.point;
					line.SetPosition(1, hit.point);
					m_LaserStartParticle.transform.LookAt(m_LaserEndParticle.transform.position);
					m_LaserEndParticle.transform.LookAt(m_LaserStartParticle.transform.position);
					line.sharedMaterial.mainTextureScale = new Vector2(Vector3.Distance(m_LaserStartParticle.transform.position, m_LaserEndParticle.transform.position) / m_TextureLengthScale, 1f);
					line.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * m_TextureScrollSpeed, 0f);
				}
				else
				{
					// When the first hit has neither tag, the beam passes through it and looks for
					// Edge colliders along the whole ray.
					hitList = Physics2D.RaycastAll(m_ShootTransform.position, m_CurrentPosition - m_ShootTransform.position);
					for (int i = 0; i < hitList.Length; i++)
					{
						// Each Edge match overwrites the end point, so the last Edge in the
						// returned array wins.
						if(hitList[i].collider.tag == "Edge")
						{
							m_CurrentPosition.z = 0;
							m_LaserEndParticle.transform.position = hitList[i].point;
							line.SetPosition(1, hitList[i].point);
							m_LaserStartParticle.transform.LookAt(m_LaserEndParticle.transform.position);
							m_LaserEndParticle.transform.LookAt(m_LaserStartParticle.transform.position);
							line.sharedMaterial.mainTextureScale = new Vector2(Vector3.Distance(m_LaserStartParticle.transform.position, m_LaserEndParticle.transform.position) / m_TextureLengthScale, 1f);
							line.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * m_TextureScrollSpeed, 0f);
						}
					}
				}
			}
		}

		void OnShootEnd()
		{
			
		}

		void OnOtherEnter()
		{
			
		}

		void OnRotateGun()
		{
			// The gun faces the beam's end, then turns 90 degrees about y to line up its model.
			transform.rotation = Quaternion.LookRotation(m_LaserEndParticle.transform.position - transform.position);
			transform.Rotate(new Vector3(0, 90, 0));
		}

	}
}
