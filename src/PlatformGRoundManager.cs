/*
 * Subclass of pan.PlatformBase whose Initialize only runs the base initialization.
 */
using UnityEngine;
using Steamworks;

public class PlatformGRoundManager : pan.PlatformBase {
    public override void Initialize() {
        base.Initialize();
    }
}
