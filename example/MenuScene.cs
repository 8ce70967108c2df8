// The title menu scene (build index 1, "Menu").
namespace Example
{
    public static partial class Scenes
    {
        private static void Menu()
        {
        }
    }
}
