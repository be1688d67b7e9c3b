/*
 * Serializable save data kept as an array of string key/value pairs. DebugContent appends each
 * pair as "key,value." to the given prefix and logs the whole string once.
 */
using System.Security.Cryptography;
using UnityEngine;

namespace nortanex
{
    [System.Serializable]
    public class SaveDataFormat
    {
        /// <summary>
        /// Starts as an empty array, so DebugContent on a fresh instance logs only the prefix.
        /// </summary>
        public SaveDataItem[] items = new SaveDataItem[0];


        internal void DebugContent(string str)
        {
            foreach(var i in items)
                str += i.key + "," + i.value + ".";
            Debug.Log(str);
        }
    }

    [System.Serializable]
    public class SaveDataItem
    {
        public string key;
        public string value;

        public SaveDataItem(string key, string value)
        {
            this.key = key;
            this.value = value;
        }
    }
}
