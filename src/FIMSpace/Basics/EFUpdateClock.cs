/*
 * Three update-clock choices with fixed values 0 to 2, named after Unity's update callbacks.
 */
namespace FIMSpace.Basics
{
    public enum EFUpdateClock
    {
        Update = 0,
        LateUpdate = 1,
        FixedUpdate = 2
    }
}
