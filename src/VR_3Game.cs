/*
 * Tracks which of three VR challenges (0, 1, 2) remain, and moves the selected elevator, with the
 * player inside, to each challenge's start point. OptionWasMade removes the picked challenge,
 * starts its boot cutscene and moves elevator and player. ShowRemainingChallengesScreen shows the
 * options cutscene while any challenge remains; otherwise it runs the first boot cutscene and
 * sends the elevator to the last start point. The list is static, so Start refills it.
 * SetSelectedElevator must be called before either move.
 */
using System.Collections.Generic;
using UnityEngine;

public class VR_3Game : MonoBehaviour
{
    public static List<int> remainingChallenges = new List<int>();
    public Transform[] stagesElevatorStartRefs;
    public IngameCutscene[] stagesBoot;
    public ElevatorBox selectedElevator;
    public static VR_3Game instance;

    private void Start()
    {
        instance = this;
        remainingChallenges.Clear();
        remainingChallenges.Add(0);
        remainingChallenges.Add(1);
        remainingChallenges.Add(2);

        // The start reference objects are hidden; only their positions are used.
        foreach (var item in stagesElevatorStartRefs)
        {
            item.gameObject.SetActive(false);
        }
    }
    public void SetSelectedElevator(ElevatorBox elevator)
    {
        selectedElevator = elevator;
    }
    public void ShowRemainingChallengesScreen()
    {
        if (remainingChallenges.Count > 0)
        {
            InGameHud.instance.cutsceneSys.ShowCutscene("VRGame Options", null);
        }
        else
        {
            instance.stagesBoot[0].InitCutscene(0);

            // The player's offset from the elevator is kept, so a player standing 1 m left of the
            // elevator is still 1 m left of it at the new start point.
            Vector3 playerToElevatorDiff = MainPlayer.instance.transform.position - instance.selectedElevator.transform.position;

            // With no challenges left, the last start reference is the destination.
            instance.selectedElevator.transform.position = instance.stagesElevatorStartRefs[stagesElevatorStartRefs.Length - 1].position;
            Vector3 newPlayerPos = instance.selectedElevator.transform.position + playerToElevatorDiff;
            MainPlayer.instance.SetPosition(newPlayerPos);

            instance.selectedElevator.isEndLevel = false;
        }
    }

    internal static void OptionWasMade(int index)
    {
        remainingChallenges.Remove(index);
        // The option index selects both the boot cutscene and the start reference, so each option
        // needs an entry in both arrays.
        instance.stagesBoot[index].InitCutscene(0);
        
        instance.selectedElevator.isEndLevel = false;
        Vector3 playerToElevatorDiff = MainPlayer.instance.transform.position - instance.selectedElevator.transform.position;

        instance.selectedElevator.transform.position = instance.stagesElevatorStartRefs[index].position;
        Vector3 newPlayerPos = instance.selectedElevator.transform.position + playerToElevatorDiff;
        // Scene-view lines, shown for ten seconds, trace the kept offset and an upward marker at
        // the new elevator position.
        Debug.DrawLine(instance.selectedElevator.transform.position, instance.selectedElevator.transform.position + playerToElevatorDiff, Color.cyan, 10);
        Debug.DrawLine(instance.selectedElevator.transform.position, instance.selectedElevator.transform.position + Vector3.up, Color.magenta, 10);
        MainPlayer.instance.SetPosition(newPlayerPos);
    }
}
