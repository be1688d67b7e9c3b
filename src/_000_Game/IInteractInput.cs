/*
 * Reports whether the interact input is currently being pressed.
 */
namespace _000_Game
{
    public interface IInteractInput
    {
        bool IsPressingInteract { get; }
    }
}
