/*
 * ScriptableObject asset holding two editable color arrays, Colors and StockColors.
 */
using System;
using UnityEngine;

namespace SydaTia.Game
{
    [Serializable]
    public class CustomColorConfig : ScriptableObject
    {
        [SerializeField]
        public Color[] Colors;

        [SerializeField]
        public Color[] StockColors;
    }
}
