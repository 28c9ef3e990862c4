namespace adrift {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args) {
            // Game1 is disposed when Run returns or throws. Any exception then ends the program
            // without a message.
            try { 
                using (Game1 game = new Game1())
                {
                    game.Run();
                }
            }
            catch
            {
            }
        }
    }
}
