/*
 * Shows only the buttonStates object at index newState; an index out of range hides them all.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonComposed : MonoBehaviour
{
    //handling for buttons
    public GameObject[] buttonStates;
    
    public void ChangeState(int newState){
        for (int i=0;i< buttonStates.Length; i++){
            buttonStates[i].SetActive(i == newState);
        }
    }
    
}
