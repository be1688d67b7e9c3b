/*
 * Platform that keeps saves only in saveFiles. A save updates the entry but leaves its save state
 * incomplete. A load leaves its entry in the loading state, so FileIsNotLoaded stays true. Delete
 * only logs. All three still invoke their callback, so their orders complete.
 */
using System;
using UnityEngine;

namespace pan
{
    public class PlatformNoSave : PlatformBase
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        public override void WriteSave(string fileName, string m_SaveFormat, Action completeCall = null)
        {
            this.SetupSavingData(fileName, m_SaveFormat);
            completeCall?.Invoke();
        }

        internal override void LoadFile(string fileName, Action completeCall = null)
        {
            this.SetupLoadingData(fileName);

            completeCall?.Invoke();
        }

        internal override void deleteSave(string fileName, Action completeCall = null)
        {
            Debug.Log("Maybe I should clear the data...");
            completeCall?.Invoke();
        }

        public override void LoadAllPlayerData()
        {
        }

        public override string[] GetAllFilenames()
        {
            return new string[] { };
        }
    }
}
