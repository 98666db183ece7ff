/*
 * Singleton that creates upgrade handlers from a class name through reflection. It also tracks the
 * last upgraded item and how many times in a row that same item was upgraded.
 */
using System;
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class UpgradeHandlerMgr : TSingleton<UpgradeHandlerMgr>
    {
        private UpgradeInfo m_Info;
        private int m_ContinuousCount = 0;

        public static UpgradeHandler CreateItemHandler(string className)
        {
            if(string.IsNullOrEmpty(className))
            {
                return null;
            }
                        
            // Type.GetType needs a namespace-qualified name, and an assembly-qualified one for
            // types outside the calling assembly; an unknown name is logged and returns null.
            var type = Type.GetType(className);
            if (type == null)
            {
                Log.e("Not Find Handler Class:" + className);
                return null;
            }
            try
            {
                // true allows a non-public parameterless constructor; a type that is not an
                // UpgradeHandler gives null through the as cast, and constructor exceptions are
                // logged and give null.
                object itemHandler = Activator.CreateInstance(type, true);
                return itemHandler as UpgradeHandler;
            }
            catch (Exception e)
            {
                Log.e(e);
            }
            return null;
        }

        /// <summary>
        /// 获取连续点击同一按钮的次数
        /// </summary>
        /// <value>The continuous count.</value>
        public int continuousCount { get { return m_ContinuousCount; } set { m_ContinuousCount = value; } }
        
        public UpgradeInfo info { get { return m_Info; } }


        public void SetLastUpGradeItem(UpgradeInfo info)
        {
            // Infos are compared with ==; e.g. upgrading A, A, then B gives counts 1, 2, then 1.
            if (m_Info == info)
            {
                m_ContinuousCount++;
            } else
            {
                m_Info = info;
                m_ContinuousCount = 1;
            }
        }

    }
}
