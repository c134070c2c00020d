namespace MemoryManagement
{
    /// <summary>An object a pool prepares when it hands it out.</summary>
    public interface IInitable
    {
        void OnInit();
    }
}
