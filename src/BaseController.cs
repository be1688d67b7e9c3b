/*
 * Lifecycle base class: Awake caches the sibling CharacterBasic and then calls AwakeController,
 * and Start calls StartController. Update calls UpdateControl while the character is alive and
 * UpdateDead after it dies. The virtual hooks are empty so that subclasses can override them.
 */
using UnityEngine;

public class BaseController : MonoBehaviour {
    internal CharacterBasic character;
    bool updateChar = true;

    void Awake()
    {
        character = GetComponent<CharacterBasic>();
        // With no CharacterBasic, Update returns at once, so neither per-frame hook ever runs.
        if (!character) updateChar = false;
        AwakeController();
    }

    internal virtual void AwakeController() {

    }

    void Start () {
        StartController();
    }

    public virtual void StartController() {

    }

    void Update () {
        if (!updateChar) return;
        if (character.IsAlive()) {
            UpdateControl();
        } else UpdateDead();

    }

    internal virtual void UpdateDead() {

    }

    public virtual void UpdateControl() {

    } 
}
