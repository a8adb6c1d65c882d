namespace Launcher { internal static class Program { private static void Main(string[] args) { } } }
