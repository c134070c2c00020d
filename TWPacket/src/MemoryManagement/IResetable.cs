namespace MemoryManagement
{
    /// <summary>An object a pool hands back to its initial state when it is returned.</summary>
    public interface IResetable
    {
        void OnReset();
    }
}
