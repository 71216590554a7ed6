/*
 * Creates the test game, runs it until it exits, then disposes it.
 */
namespace Physics.Test
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (XNATestGame game = new XNATestGame())
            {
                game.Run();
            }
        }
    }
}
