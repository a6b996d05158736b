namespace QuaviNor {
    /// <summary>
    /// The work that a YSil thread runs.
    /// </summary>
    public interface YRunnable {
        void Run();
    }
}
