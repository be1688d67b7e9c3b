namespace _000_Game
{
    /// <summary>
    /// Exposes the Unity lifecycle methods publicly so another class can drive enabling, disabling
    /// and invocation.
    /// </summary>
    public interface IRepeatedInvoke
    {
        /// <summary>The MonoBehaviour OnEnable event exposed for use in other classes.</summary>
        public void OnEnable();
        /// <summary>The MonoBehaviour OnDisable event exposed for use in other classes.</summary>
        public void OnDisable();
        public void Invoke();
    }
}
