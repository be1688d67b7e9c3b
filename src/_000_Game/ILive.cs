/*
 * Reports whether the implementing object is currently alive.
 */
namespace _000_Game
{
    public interface ILive
    {
        bool IsAlive { get; }
    }
}
