// Stand-in for Unity's CanvasGroup (UnityEngine), CanvasScaler and GraphicRaycaster (UnityEngine.UI): settings are stored; nothing is drawn or raycast.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
    }

    public class GraphicRaycaster : UIBehaviour
    {
    }
}
