using System.Collections; using System.Collections.Generic; using UnityEngine; public class AnimateMaterialProperty : MonoBehaviour {
  // Name of the property to animate
  public string propertyToAnimate = "_Parallax" ;
  // Cached material for modification
  private Material mat;
  // Use this for initialization
  void Start () { mat = GetComponent < Renderer > (). material ; } // Update is called once per frame
  void Update () {
    // Sine remapped from -1..1 to 0..1 and scaled, so the value swings between 0 and 0.08 about
    // every 6.28 seconds; real time keeps it moving while paused.
    float val = ( Mathf . Sin ( Time . realtimeSinceStartup )* 0.5f + 0.5f )* 0.08f;
    // Instruct the material to apply the modified property
    mat . SetFloat ( propertyToAnimate, val );
  }
}
