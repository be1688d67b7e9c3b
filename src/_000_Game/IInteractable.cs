/*
 * Declares a single parameterless interaction for objects that can be interacted with.
 */
namespace _000_Game
{
    public interface IInteractable
    {
        void Interact();
    }
}
