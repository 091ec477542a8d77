public class PackageManager
{
    // singleton pattern implementation
    static PackageManager mInstance = null;

    /// <summary>
    /// Gets the singleton of the class.
    /// </summary>
    public static PackageManager instance
    {
        // Created lazily on first access, with no locking, so this is meant to be used from a
        // single thread.
        get
        {
            if (mInstance == null)
            {
                mInstance = new PackageManager();
            }
            return mInstance;
        }
    }
}
