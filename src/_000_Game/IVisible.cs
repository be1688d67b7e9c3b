/*
 * Exposes a visibility flag, a method to check visibility and one that takes a visibility value.
 */
namespace _000_Game
{
    public interface IVisible
    {
        bool IsVisible { get; }

        void CheckVisibility();
        void ImVisible(bool isVisible);
    }
}
