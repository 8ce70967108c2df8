/// <summary>
/// Names the three option sub-pages: sound, display and controls.
/// </summary>
public enum OptionState
{
    OptionSound,
    OptionDisplay,
    OptionControl,
}
