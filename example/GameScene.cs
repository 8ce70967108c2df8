// The game scene (build index 2).
namespace Example
{
    public static partial class Scenes
    {
        private static void Game()
        {
        }
    }
}
