namespace Neurotec.Licensing.Domain.Patterns
{
    /// <summary>
    /// Singleton Pattern
    /// </summary>
    /// <typeparam name="T">Type of object, which should be made singleton</typeparam>
    public class Singleton<T>
        where T: class, new()
    {
        /// <summary>
        /// Runs once per closed type T on first access, and the CLR makes type initialization
        /// thread-safe. T needs a public parameterless constructor.
        /// </summary>
        static Singleton()
        {
            Instance = new T();
        }

        public static T Instance { get; private set; }
    }
}
