/*
 * Places reward pickups on the field from TDRandomRewardsTable. At start it records the static
 * instance and pools the prefab of each player-controlled entry. It then restores rewards saved in
 * the player data. Finally it posts a repeating 20 s timer that may spawn a new reward. New
 * rewards are recorded in the player's reward list, and restored rewards reuse their saved record.
 */
namespace SydaTia.Game
{
	using UnityEngine;
	using Qarth;

	public class RandomRewardsControl : ISimulateControl
	{
		private static RandomRewardsControl s_Instance;
		public static RandomRewardsControl S => s_Instance;

		[SerializeField]
		private Transform m_RandomRewardsRoot;

		public override void StartSimulate()
		{
			s_Instance = this;
			InitPool();
			LoadFromCache();
			TMonoSingleton<Timer>.S.Post2Scale(OnSpawnTick, 20f, -1);
		}

		// Every 20 s a random player-controlled reward appears somewhere on the field.
		void OnSpawnTick(int v)
		{
			// Ids are 1-based, matching the loop in InitPool; if the drawn entry is not
			// player-controlled, the tick spawns nothing.
			int id = RandomHelper.Range(1, TDRandomRewardsTable.dataList.Count + 1);
			if (TDRandomRewardsTable.GetData(id).isPlayerControl)
			{
				// The spawn area spans x from -3 to 3 and y from -5 to 5, in world space.
				SpawnRandomRewards(id, new Vector3(RandomHelper.Range(-3f, 3f), RandomHelper.Range(-5f, 5f), 0));
			}
		}

		public void InitMgr()
		{

		}

		public void InitPool()
		{
			var loader = ResLoader.Allocate("RandomRewardsItem");

			// Only player-controlled entries get a pool, keyed by resName with a count of 3; the
			// spawn methods allocate by that same name.
			for (var i = 1; i <= TDRandomRewardsTable.dataList.Count; ++i)
			{
				if (TDRandomRewardsTable.GetData(i).isPlayerControl)
				{
					var name = TDRandomRewardsTable.GetData(i).resName;
					var go = loader.LoadSync(name) as GameObject;
					TMonoSingleton<GameObjectPoolMgr>.S.AddPool(name, go, 3);
				}
			}
		}

		/// <summary>
		/// The id should be a player-controlled entry, since only those have pools; the item is
		/// placed at a world position, not a local one.
		/// </summary>
		public void SpawnRandomRewards(int id, Vector3 position, bool isActive = false)
		{
			TDRandomRewards data = TDRandomRewardsTable.GetData(id);
			GameObject item = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(data.resName);
			item.transform.SetParent(m_RandomRewardsRoot);
			item.transform.position = position;

			// A fresh RewardInfo is added to the player data here, so this reward is saved and can
			// come back through LoadFromCache.
			RewardInfo info = DataClassHandler<PlayerInfo>.data.AddRewardInfoByTable(data);
			item.GetComponent<BaseReward>().InitReward(id,info);
			item.GetComponent<BaseReward>().Active();
		}

		/// <summary>
		/// Reuses the saved RewardInfo instead of adding a new one; the saved position is not used,
		/// so the reward reappears at a random spot in the same area as new spawns.
		/// </summary>
		public void SpawnRewardsFormCache(RewardInfo info)
		{
			TDRandomRewards data = TDRandomRewardsTable.GetData(info.GetID());
			// Only a reward that was out when the game was saved comes back, with its time left.
			if (info.GetLeftTime() <= 0 || !data.isPlayerControl)
			{
				return;
			}
			GameObject item = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(data.resName);
			item.transform.SetParent(m_RandomRewardsRoot);
			item.transform.position = new Vector3(RandomHelper.Range(-3f, 3f), RandomHelper.Range(-5f, 5f), 0);
			item.GetComponent<BaseReward>().InitReward(info.GetID(), info);
			item.GetComponent<BaseReward>().Active();
		}

		/// <summary>
		/// Walks the player's saved reward list by index; entries with no time left are skipped
		/// inside SpawnRewardsFormCache.
		/// </summary>
		void LoadFromCache()
		{
			for (var i = 0; i < DataClassHandler<PlayerInfo>.data.m_RewardInfoList.Count; i++)
			{
				var info = DataClassHandler<PlayerInfo>.data.m_RewardInfoList[i];
				SpawnRewardsFormCache(info);
			}
		}
	}
}
