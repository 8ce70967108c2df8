/// <summary>
/// Exposes a settable text and a callback run on interaction.
/// </summary>
public interface IInteractable
{
    public string Text { get; set; }

    void OnInteract();
}
