namespace SoccerRush
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // Run blocks until the game exits; disposal follows, even on exceptions.
            using (var game = new SoccerRush())
                game.Run();
        }
    }
}
