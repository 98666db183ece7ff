/*
 * String constants naming upgrade types, each equal to its own identifier, for use as upgrade
 * keys. Because they are const, the values are copied into calling code at compile time, so a
 * change takes effect only after callers are rebuilt. Stored or table data holding the old string
 * would then no longer match.
 */
using Qarth;

namespace SydaTia.Game
{
    public class UpgradeKey
    {
        public const string SuperMode = "SuperMode";                    //速度模式
        public const string WaveMode = "WaveMode";                      //分裂
        public const string DoublePriceMode = "DoublePriceMode";        //2倍价格模式
        public const string ToothCount = "ToothCount";                  //齿轮数量
        public const string StoneProduction = "StoneProduction";        //石材掉落速度
        public const string RotateSpeed = "RotateSpeed";                //齿轮转动速度
        public const string StarPrice = "StarPrice";                    //星星价值
        public const string Gravity = "Gravity";                        //重力值
        public const string TransportSpeed = "TransportSpeed";          //传送速度
        public const string HammerHeight = "HammerHeight";              //锤子高度
        public const string HammerSpeed = "HammerSpeed";                //锤子速度
        public const string AllcateSpeed = "AllcateSpeed";              //分发器分发速度
        public const string PipeCount = "PipeCount";                    //给炉子供应石头的出口数量
        public const string Turntable = "Turntable";                    //转盘
    }
}
