/*
 * Keeps four FMOD buses, four sliders and the volume values held on MenuManager in step, and
 * stores them in PlayerPrefs. Awake loads the saved volumes, or 0.5 when a key is missing, into
 * MenuManager, the sliders and the buses. From then on, Update treats the sliders as the source
 * and copies them to MenuManager and the buses every frame. OnDisable writes the MenuManager
 * values back and saves them, so MenuManager.instance must exist for the whole life of this
 * component.
 */
using UnityEngine;
using UnityEngine.UI;
using FMOD.Studio;
public class SoundParameter : MonoBehaviour
{
    [SerializeField]
    private Slider sliderMasterVolume;
    [SerializeField]
    private Slider sliderMusicVolume;
    [SerializeField]
    private Slider sliderFxVolume;
    [SerializeField]
    private Slider sliderVoiceVolume;
    [SerializeField]
    Bus Master;
    [SerializeField]
    Bus Fx;
    [SerializeField]
    Bus Music;
    [SerializeField]
    Bus Voice;
    public void Init()
    {
        //Initialise les VCA FMOD avec les variables
        Master = FMODUnity.RuntimeManager.GetBus("bus:/Master");
        // The FX bus is paired with the PlayerPrefs key Sound and with MenuManager.ValueSound.
        Fx = FMODUnity.RuntimeManager.GetBus("bus:/Master/FX");
        Music = FMODUnity.RuntimeManager.GetBus("bus:/Master/Music");
        Voice = FMODUnity.RuntimeManager.GetBus("bus:/Master/Voice");
        //Initialisation des slider pour les VCA
        MenuManager.instance.ValueMasterSound = PlayerPrefs.GetFloat("Master", 0.5f);
        MenuManager.instance.ValueMusicSound = PlayerPrefs.GetFloat("Music", 0.5f);
        MenuManager.instance.ValueSound = PlayerPrefs.GetFloat("Sound", 0.5f);
        MenuManager.instance.ValueVoiceSound = PlayerPrefs.GetFloat("Voice", 0.5f);
        Master.setVolume(PlayerPrefs.GetFloat("Master", 0.5f));
        Music.setVolume(PlayerPrefs.GetFloat("Music", 0.5f));
        Fx.setVolume(PlayerPrefs.GetFloat("Sound", 0.5f));
        Voice.setVolume(PlayerPrefs.GetFloat("Voice", 0.5f));
        //Initialise la position du slider
        sliderMasterVolume.value = MenuManager.instance.ValueMasterSound;
        sliderMusicVolume.value = MenuManager.instance.ValueMusicSound;
        sliderFxVolume.value = MenuManager.instance.ValueSound;
        sliderVoiceVolume.value = MenuManager.instance.ValueVoiceSound;
        // Volumes are applied a second time from the sliders, so a saved value outside a slider's
        // range reaches the bus as the slider's clamped value.
        Master.setVolume(sliderMasterVolume.value);
        Music.setVolume(sliderMusicVolume.value);
        Fx.setVolume(sliderFxVolume.value);
        Voice.setVolume(sliderVoiceVolume.value);
    }
    public void Awake()
    {
        Init();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Start repeats the push from MenuManager after every Awake has run, so a change to those
        // values made in another Awake also shows on the sliders.
        sliderMasterVolume.value = MenuManager.instance.ValueMasterSound;
        sliderMusicVolume.value = MenuManager.instance.ValueMusicSound;
        sliderFxVolume.value = MenuManager.instance.ValueSound;
        sliderVoiceVolume.value = MenuManager.instance.ValueVoiceSound;
        Master.setVolume(sliderMasterVolume.value);
        Music.setVolume(sliderMusicVolume.value);
        Fx.setVolume(sliderFxVolume.value);
        Voice.setVolume(sliderVoiceVolume.value);
    }

    // Update is called once per frame
    void Update()
    {
        // Because this runs every frame, dragging a slider is heard at once, and ResetSound's
        // values reach the buses on the next frame.
        MenuManager.instance.ValueMasterSound = sliderMasterVolume.value;
        MenuManager.instance.ValueMusicSound = sliderMusicVolume.value;
        MenuManager.instance.ValueSound = sliderFxVolume.value;
        MenuManager.instance.ValueVoiceSound = sliderVoiceVolume.value;
        Master.setVolume(sliderMasterVolume.value);
        Music.setVolume(sliderMusicVolume.value);
        Fx.setVolume(sliderFxVolume.value);
        Voice.setVolume(sliderVoiceVolume.value);
    }
    //Reset les valeurs par default
    public void ResetSound()
    {
        // Only MenuManager and the sliders are reset to 0.5 here; the buses follow through Update.
        MenuManager.instance.ValueMasterSound = 0.5f;
        sliderMasterVolume.value = MenuManager.instance.ValueMasterSound;
        MenuManager.instance.ValueMusicSound = 0.5f;
        sliderMusicVolume.value = MenuManager.instance.ValueMusicSound;
        MenuManager.instance.ValueSound = 0.5f;
        sliderFxVolume.value = MenuManager.instance.ValueSound;
        MenuManager.instance.ValueVoiceSound = 0.5f;
        sliderVoiceVolume.value = MenuManager.instance.ValueVoiceSound;
    }
    //Sauvegarde les valeurs quand le programme se ferme
    public void OnDisable()
    {
        // These keys must match the ones read in Init, or the stored volume falls back to 0.5 on
        // the next load.
        PlayerPrefs.SetFloat("Master", MenuManager.instance.ValueMasterSound);
        PlayerPrefs.SetFloat("Music", MenuManager.instance.ValueMusicSound);
        PlayerPrefs.SetFloat("Sound", MenuManager.instance.ValueSound);
        PlayerPrefs.SetFloat("Voice", MenuManager.instance.ValueVoiceSound);
        PlayerPrefs.Save();
    }
}
