using UnityEngine;

public class SoundOnClick : MonoBehaviour
{
    [SerializeField] private FMOD_Event clickEvent;
    // Start is called before the first frame update
    void Start()
    {
        clickEvent.Init();
    }

    public void OnClick()
    {
        clickEvent.PlaySOundIfNotPlaying();
    }
    public void SaveClick()
    {
        // Fades out the first FadeInFmod found in the scene.
        FindAnyObjectByType<FadeInFmod>().IsPlaying = false;
    }
}
