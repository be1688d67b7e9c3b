// Stand-in for InControl's namespace of Unity device profiles (InControl.UnityDeviceProfiles): the stand-in's pads have
// no profiles; the namespace is here because the game imports it.
namespace InControl.UnityDeviceProfiles
{
    internal static class Profiles
    {
    }
}
