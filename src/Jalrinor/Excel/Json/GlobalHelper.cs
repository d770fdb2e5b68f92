using System.Linq;
using LitJson;
using UnityEngine;

namespace Jalrinor.Excel.Json
{
    /// <summary>
    /// The numbers the rules use, read once from Resources/Global.json.
    /// </summary>
    public static class GlobalHelper
    {
        private static JsonData data;

        public static float DrawProp { get { return Number("DrawProp"); } }
        public static float KOWinProp { get { return Number("KOWinProp"); } }
        public static float UnlockSkillSlotBucks { get { return Number("UnlockSkillSlotBucks"); } }
        public static float RefillEnergyBucks { get { return Number("RefillEnergyBucks"); } }

        public static float Number(string key)
        {
            return Number(Data[key]);
        }

        /// <summary>
        /// A list of numbers, such as the price of each paid training.
        /// </summary>
        public static float[] Numbers(string key)
        {
            JsonData list = Data[key];
            return Enumerable.Range(0, list.Count).Select(index => Number(list[index])).ToArray();
        }

        private static float Number(JsonData value)
        {
            return value.IsInt ? (int)value : (float)(double)value;
        }

        private static JsonData Data
        {
            get
            {
                if (data == null)
                {
                    data = JsonMapper.ToObject(((TextAsset)Resources.Load("Global")).text);
                }
                return data;
            }
        }
    }
}
