/*
 * Defines the player update lifecycle of enable, a late-enable coroutine, disable and per-update
 * work, and a separate update-only contract for the avatar.
 */
namespace _000_Game.Interface
{
    public interface IOnUpdatePlayer
    {
        public void OnEnable();
        public System.Collections.IEnumerator CoroutineLateOnEnable();
        public void OnDisable();
        public void OnUpdateThis();
    }   

    public interface IUpdatePlayerAvatar
    {
        public void OnUpdateThis();
    }
}
