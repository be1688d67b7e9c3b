/*
 * Drives the tutorial popups and two short HUD warnings. Each non-null object in instructions gets
 * a TutorialDataHelp that slides it in or out. ShowMessage switches popups on or off by name, and
 * Update moves claqueSuperior along with the furthest-shown popup. The ammo and grenade warnings
 * stay up only while their show methods are called at least every 0.2 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class InstructionTexts : MonoBehaviour {

    public static InstructionTexts instance;
    public GameObject[] instructions;
    public GameObject lowAmmoWarning;
    public GameObject grenadeWarning;

    public Transform lowerTuts;
    public Transform claqueSuperior;
    Vector3 claqueSuperiorOP;

    List<TutorialDataHelp> instructsData = new List<TutorialDataHelp>();

    void Awake()
    {
        // The first instance to wake becomes the shared one; later ones still boot themselves.
        if (!instance)
        {

            instance = this;
        }
        Boot();
    }
    
    bool booted = false;
    void Boot()
    {
        // Boot may run from ShowMessage before Awake, so the guard keeps the list from being built
        // twice.
        if (booted) return;
        booted = true;

        for (int i = 0; i < instructions.Length; i++)
        {
            if (instructions[i] == null) continue;
            var instr = new TutorialDataHelp(instructions[i]);
            instructsData.Add(instr);
        }

        claqueSuperiorOP = claqueSuperior.localPosition;

        ResetTuts();
    }



    void Update()
    {
        if (showAmmoWarning > 0)
        {
            lowAmmoWarning.SetActive(true);
            showAmmoWarning -= Time.deltaTime;
 
            // Leaving standard mode sets -1, so the warning switches off this same frame.
            if (!MainPlayer.instance.IsOnStandardMode())
                showAmmoWarning = -1;

            if (showAmmoWarning <= 0)
            {
                lowAmmoWarning.SetActive(false);
            }
            else if (!MadMulletCopTM.IsGameHudViewOn())
            {
                lowAmmoWarning.SetActive(false);
            }
           
        }

        if (grenadeWarning && showGrenadeWarning > 0)
        {
            grenadeWarning.SetActive(true);
            showGrenadeWarning -= Time.deltaTime;

            if (!MainPlayer.instance.IsOnStandardMode())
                showGrenadeWarning = -1;

            if (showGrenadeWarning <= 0)
            {
                grenadeWarning.SetActive(false);
            }
            else if (!MadMulletCopTM.IsGameHudViewOn())
            {
                grenadeWarning.SetActive(false);
            }
        }

        var greaterOne = 0f;
        
        foreach (var item in instructsData)
        {
            float value = item.Update();
            if (value > greaterOne)
                greaterOne = value;
        }

        // greaterOne is the largest liveTime of the lower popups, from 0 to 1; at 0.5 the bar sits
        // 175 units above its start.
        claqueSuperior.gameObject.SetActive(greaterOne != 0);
        claqueSuperior.localPosition = Vector3.Lerp(claqueSuperiorOP + Vector3.up * 350f, claqueSuperiorOP,  greaterOne);

    }

    internal void ShowMessage(string tutorialMessageName, bool v)
    {
        Boot();

        for (int i = 0; i < instructsData.Count; i++)
        {
            // All entries with a matching name change, not just the first.
            if (instructsData[i] != null)
                if(instructsData[i].name == tutorialMessageName)
                    instructsData[i].SetOn(v);            
        }
    }


    float showAmmoWarning;
    float showGrenadeWarning;
    internal void ShowAmmoWarning()
    {
        showAmmoWarning = 0.2f;
    }

    internal void ShowGrenadeWarning()
    {
        showGrenadeWarning = 0.2f;
    }

    internal void ResetTuts()
    {
        for (int i = 0; i < instructsData.Count; i++)
        {
            // Only hides the objects; isOn and liveTime keep their values.
            instructsData[i].transform.gameObject.SetActive(false);
        }
    }
}
