namespace DraviRia
{
    /// <summary>
    /// Sets the app up and switches its main page between the logged-out and the logged-in navigation.
    /// </summary>
    public abstract class BaseBootstrapper
    {
        public static BaseBootstrapper Instance { get; protected set; }

        protected BaseBootstrapper()
        {
            Instance = this;
        }

        public abstract void RebaseApplication(bool isLoggedIn);
    }
}
