namespace adrift {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args) {
            // Game1 is disposed when Run returns or throws. An exception then ends the program
            // with its message on the error stream and a failure exit code.
            try { 
                using (Game1 game = new Game1())
                {
                    game.Run();
                }
            }
            catch (System.Exception e)
            {
                System.Console.Error.WriteLine(e);
                System.Environment.ExitCode = 1;
            }
        }
    }
}
