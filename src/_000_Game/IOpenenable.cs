/*
 * Pairs an open flag, which callers can also set directly, with open and close actions.
 */
namespace _000_Game
{
    public interface IOpenenable
    {
        bool Opened { get; set; }

        void Open();
        void Close();
    }
}
