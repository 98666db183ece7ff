/*
 * Creates one skill object for each upgrade item in group 2 and keeps them by item key. At start
 * it records the static instance and allocates the loader once. Each item's prefab is then loaded
 * by its key, instantiated, parented under m_Root and initialized with its table row.
 */
namespace SydaTia.Game
{
	using UnityEngine;
	using Qarth;
	using System.Collections.Generic;

	public class SkillControl : ISimulateControl
	{
		private static SkillControl s_Instance;
		public static SkillControl S => s_Instance;

		[SerializeField]
		private Transform m_Root;

		ResLoader m_Loader;
		List<TDUpgradeItem> m_ItemList;
		Dictionary<string, BaseSkill> m_SkillWrap = new Dictionary<string, BaseSkill>();

		public override void StartSimulate()
		{
			s_Instance = this;

			if (m_Loader == null)
			{
				m_Loader = ResLoader.Allocate("skillControl");
			}
			InitSkillPrefab();
		}

		public BaseSkill GetSkillByKey(string key)
		{
			// An unknown key throws KeyNotFoundException, and the stored value is null if the
			// prefab had no BaseSkill.
			return m_SkillWrap[key];
		}

		private void InitSkillPrefab()
		{
			m_ItemList = TDUpgradeItemTable.GetUpgradeItemByGroup(2);
			for (int index = 0; index < m_ItemList.Count; index++)
			{
				GameObject go = m_Loader.LoadSync(m_ItemList[index].key) as GameObject;
				BaseSkill skill = Instantiate(go).GetComponent<BaseSkill>();
				// On a duplicate key, the first skill stays in the map; later ones are still
				// instantiated and initialized but cannot be found by key.
				if (!m_SkillWrap.ContainsKey(m_ItemList[index].key))
				{
					m_SkillWrap.Add(m_ItemList[index].key, skill);
				}
				if (skill != null)
				{
					skill.transform.SetParent(m_Root);
					skill.InitBaseSkill(m_ItemList[index]);
				}
			}
		}

	}
}
