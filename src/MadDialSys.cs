/*
 * Turns a dial part around its z axis in 45-degree steps, driven by player next and previous
 * input. RollNext picks a snapped target angle, and Update moves the tracked angle toward it at
 * rollSpeed degrees per second, writing it to the transform each frame. When a roll lands on a
 * multiple of 360 degrees, onGameEnd fires and rolls stop until SetGameOn is called.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MadDialSys : MonoBehaviour
{
   
    /// <summary>
    /// Tracked angle, kept apart from the transform so it can go below 0 or above 360 without
    /// wrapping.
    /// </summary>
    private float eu;
    private float targetEu;
    public UnityEngine.Transform innerRollPart;
    bool isRolling;
    float jump = 360f / 8;
    public float rollSpeed = 10;
    int parts = Mathf.RoundToInt(360 / 45);
    
    int lastCall = -1;
    public bool gameIsOn = true;
    void Start()
    {
        eu=targetEu = innerRollPart.eulerAngles.z;
        Debug.Log("initial euler: " + innerRollPart.eulerAngles.ToString());
    }
    public void SetGameOn()
    {
        gameIsOn = true;
    }
    public void RollNext(bool nextPos)
    {
        if(!gameIsOn)
        {
            return;
        }
        if (nextPos == true)
        {
            lastCall = 1;
        }
        else
        {
            lastCall = 0;
        }
        Debug.Log("roll " + nextPos.ToString());
        
        if (nextPos == true)
        {
            targetEu = eu - jump;
        }
        else
        {
            targetEu = eu + jump;
        }
        // Snaps the target to the 45-degree grid, e.g. eu 22 rolling next gives -23, -23/45 rounds
        // to -1, so the target is -45.
        float rr = Mathf.RoundToInt(targetEu / jump);
        targetEu = jump * rr;

        isRolling = true;
    }

    void Update()
    {
        if (isRolling==true)
        {
            if (targetEu > eu)
            {

                // Stepping past the target is clamped back onto it, which ends the roll.
                eu += Time.deltaTime * rollSpeed;
                if (targetEu <= eu)
                {

                    eu = targetEu;

                    StopRolling();
                }
            }
            else
            {
                eu -= Time.deltaTime * rollSpeed;
                if (targetEu >= eu)
                {

                    eu = targetEu;
                    StopRolling();
                }
            
            }
           
            Vector3 eee= innerRollPart.transform.eulerAngles;
            eee.z = eu;
            innerRollPart.transform.eulerAngles = eee;
        }
        else
        {
            if (gameIsOn)
            {
                // Input is read only between rolls; if next and previous are both pressed, next
                // wins.
                if (PlayerInput.GetDefaultPlayer().NavTabNextPressed() || PlayerInput.GetDefaultPlayer().SelectNextWasPressed())
                {
                    RollNext(true);
                }
                else
                if (PlayerInput.GetDefaultPlayer().NavTabPrevPressed() || PlayerInput.GetDefaultPlayer().SelectPreviousWasPressed())
                {
                    RollNext(false);
                }
                MenuShortcuts.ShowSelectUnboxNextOption(true);
                MenuShortcuts.ShowSelectUnboxNextOption(false);
            }
        } 
    }
    public UnityEvent onGameEnd;
    void StopRolling()
    {
        // Both 0 and -360 (eight next rolls from 0) give remainder 0 and end the game.
        if(Mathf.Round(targetEu)%360==0)
        {
            EndGame();
        }
        isRolling = false;
    }
    void EndGame()
    {
        gameIsOn = false;
        onGameEnd.Invoke();
    }
}
