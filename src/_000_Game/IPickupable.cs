/*
 * Declares a single parameterless pick-up action for objects that can be picked up.
 */
namespace _000_Game
{
    public interface IPickupable
    {
        void PickUp();
    }
}
