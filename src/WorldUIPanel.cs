using System.Collections.Generic;
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	/// <summary>
	/// World-space labels: HP labels that follow the stones and damage/gold texts that float up and
	/// go away. Copies are made from the two templates and reused.
	/// </summary>
	public class WorldUIPanel : AbstractPanel
	{
		public static WorldUIPanel S;

		[SerializeField]
		private Text m_GoldTextPrefab;

		[SerializeField]
		private BallHpHandler m_HpLabelPrefab;

		private Stack<Text> m_GoldTextPool = new Stack<Text>();
		private Stack<BallHpHandler> m_HpLabelPool = new Stack<BallHpHandler>();

		protected override void OnUIInit()
		{
			S = this;
			m_GoldTextPrefab.gameObject.SetActive(false);
			m_HpLabelPrefab.gameObject.SetActive(false);
		}

		/// <summary>
		/// Shows the text at the world position; it rises by riseHeight hundredths of a unit over
		/// one second and is then recycled.
		/// </summary>
		public void AllocateGoldText(Vector3 worldPos, string text, Color color, float riseHeight)
		{
			Text label = m_GoldTextPool.Count > 0 ? m_GoldTextPool.Pop() : NewCopy(m_GoldTextPrefab.gameObject).GetComponent<Text>();
			label.gameObject.SetActive(true);
			label.text = text;
			label.color = color;
			label.transform.position = worldPos;
			label.transform.DOLocalMoveY(label.transform.localPosition.y + riseHeight * 0.01f, 1f).OnComplete(() => RecycleGoldText(label));
		}

		public BallHpHandler AllocateBallHpText(Transform target)
		{
			BallHpHandler handler = m_HpLabelPool.Count > 0 ? m_HpLabelPool.Pop() : NewCopy(m_HpLabelPrefab.gameObject).GetComponent<BallHpHandler>();
			handler.gameObject.SetActive(true);
			handler.SetTarget(target);
			return handler;
		}

		public void RecyleBallHpText(BallHpHandler handler)
		{
			if (handler == null)
			{
				return;
			}
			handler.SetTarget(null);
			handler.gameObject.SetActive(false);
			m_HpLabelPool.Push(handler);
		}

		private void RecycleGoldText(Text label)
		{
			if (label == null)
			{
				return;
			}
			label.gameObject.SetActive(false);
			m_GoldTextPool.Push(label);
		}

		private GameObject NewCopy(GameObject template)
		{
			GameObject go = Instantiate(template);
			go.transform.SetParent(transform);
			return go;
		}
	}
}
