using System;

namespace BravaRa
{
    /**
     * Random Singleton Pattern
     */
    public sealed class RandomManager
    {
        //add a private constructor which restricts instantiation to methods in the member
        private RandomManager()
        {

        }

        /// <summary>
        /// A nested static class with a field initializer makes the Random get built on first use
        /// of Current. The one instance is shared by all callers. Random is not thread-safe, so
        /// calls from different threads can corrupt its state.
        /// </summary>
        private static class Nested
        {
            internal static Random instance = new Random();
        }

        //Get a Random from the singleton
        public static Random Current
        {
            get
            {
                return Nested.instance;
            }
        }

    }
}
