// Stand-in for Unity's InputField (UnityEngine.UI): the text is stored; typing is the host's.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text = "";
    }
}
