// -- 游戏主体入口

using UnityEngine;
using SydaTia.Game;

namespace SydaTia.Game
{
	/// <summary>
	/// Holds a single private flag and defines no behaviour of its own.
	/// </summary>
	public class GameplayRoot : MonoBehaviour
	{
        private bool m_IsGame;
        
    }
}
