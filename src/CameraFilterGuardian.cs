/*
 * Each frame, keeps this object's VHS filter on only while it is used and not forced off.
 */
using UnityEngine;

public class CameraFilterGuardian : MonoBehaviour {

    private CameraFilterPack_Real_VHS vhsFilter;
    private void Awake() {
        vhsFilter = GetComponent<CameraFilterPack_Real_VHS>();
    }

    void Update() {
        vhsFilter.enabled = !MadMulletCopTM.instance.IsVhsForcedOff() && MadMulletCopTM.instance.UsesVHSFilter();
    }

}
