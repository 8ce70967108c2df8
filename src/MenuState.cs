/// <summary>
/// Names the four menu screens: main, options, load and credits.
/// </summary>
public enum MenuState
{
    MainMenu,
    OptionMenu,
    LoadMenu,
    CreditsMenu,
}
