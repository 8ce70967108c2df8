/*
 * Keeps keyboard and gamepad look sensitivity in step across two sliders, their text fields,
 * MenuManager and PlayerPrefs. OnEnable loads the saved values, and Start copies them to the
 * sliders and links each slider to its field in both directions. Update mirrors the sliders into
 * MenuManager every frame and picks the active value based on whether a gamepad is connected;
 * OnDisable saves the values. The class also resets binding overrides and switches between the
 * keyboard and gamepad panels.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class InputParameter : MonoBehaviour
{
    [SerializeField] private Slider sliderSensibility;
    [SerializeField] private Slider sliderSensibilityGamePad;
    [SerializeField] private InputActionAsset inputActions;
    [SerializeField] private GameObject pannelKeyBoard, pannelGamePad;
    [SerializeField] private TMP_InputField inputField;
    [SerializeField] private TMP_InputField inputFieldGamePad;

    public void OnEnable()
    {
        // PlayerPrefs.GetFloat returns 0 for a missing key, so on a first run both sensitivities
        // start at 0. Each slider clamps the value to its range when Start assigns it.
        MenuManager.instance.ValueSensibilityKeyBoard = PlayerPrefs.GetFloat("Sensibility");
        MenuManager.instance.ValueSensibilityGamePad = PlayerPrefs.GetFloat("SensibilityGamepad");
    }
    void Start()
    {
        sliderSensibility.value = MenuManager.instance.ValueSensibilityKeyBoard;
        sliderSensibilityGamePad.value = MenuManager.instance.ValueSensibilityGamePad;

        pannelKeyBoard.SetActive(true);
        pannelGamePad.SetActive(false);

        sliderSensibility.onValueChanged.AddListener(OnSliderChanged);
        inputField.onValueChanged.AddListener(OnFieldChanged);
        inputField.text = sliderSensibility.value.ToString("0.0");

        sliderSensibilityGamePad.onValueChanged.AddListener(OnSliderChangedGamePad);
        inputFieldGamePad.onValueChanged.AddListener(OnFieldChangedGamePad);
        // This field gets no "0.0" format, so it shows 5 rather than 5.0 until its slider moves.
        inputFieldGamePad.text = sliderSensibilityGamePad.value.ToString();
    }

    private void OnSliderChanged(float number)
    {
        // The text check breaks the slider-field loop. Slider 5 writes "5.0", then OnFieldChanged
        // parses 5 and sets the slider to the value it already has, which Unity's Slider does not
        // report again.
        if (inputField.text != number.ToString())
        {
            inputField.text = number.ToString("0.0");
        }
    }

    private void OnFieldChanged(string text)
    {
        float inputValue = sliderSensibility.value;
        float parseValue;
        // Text that does not parse as a float is ignored and the slider keeps its value. Parsed
        // values are clamped to the slider's range.
        if (inputValue.ToString() != text && float.TryParse(text, out parseValue))
        {
            sliderSensibility.value = parseValue;
        }
    }

    private void OnSliderChangedGamePad(float number)
    {
        if (inputFieldGamePad.text != number.ToString())
        {
            inputFieldGamePad.text = number.ToString("0.0");
        }
    }

    private void OnFieldChangedGamePad(string text)
    {
        float inputValue = sliderSensibilityGamePad.value;
        float parseValue;
        if (inputValue.ToString() != text && float.TryParse(text, out parseValue))
        {
            sliderSensibilityGamePad.value = parseValue;
        }
    }

    void Update()
    {
        MenuManager.instance.ValueSensibilityKeyBoard = sliderSensibility.value;
        MenuManager.instance.ValueSensibilityGamePad = sliderSensibilityGamePad.value;

        // This is rechecked every frame, so the active value switches as soon as a gamepad
        // connects or disconnects.
        if (Gamepad.current != null)
        {
            MenuManager.instance.ValueSensibility = MenuManager.instance.ValueSensibilityGamePad;
        }
        else
        {
            MenuManager.instance.ValueSensibility = MenuManager.instance.ValueSensibilityKeyBoard;
        }
    }

    /// <summary>
    /// Resest les binds
    /// </summary>
    public void ResetBindings()
    {
        foreach (var map in inputActions.actionMaps)
            map.RemoveAllBindingOverrides();
        // Both sliders return to 5, and the stored "rebinds" entry is deleted along with the
        // in-memory overrides.
        MenuManager.instance.ValueSensibility = 5;
        sliderSensibility.value = MenuManager.instance.ValueSensibility;

        MenuManager.instance.ValueSensibilityGamePad = 5;
        sliderSensibilityGamePad.value = MenuManager.instance.ValueSensibilityGamePad;
        PlayerPrefs.DeleteKey("rebinds");
    }

    /// <summary>
    /// Affiche le clavier
    /// </summary>
    public void DisplayKeyBoard()
    {
        pannelKeyBoard.SetActive(true);
        pannelGamePad.SetActive(false);
    }

    /// <summary>
    /// Affiche le GamePad
    /// </summary>
    public void DisplayGamePad()
    {
        pannelKeyBoard.SetActive(false);
        pannelGamePad.SetActive(true);
    }
    public void OnDisable()
    {
        PlayerPrefs.SetFloat("Sensibility", MenuManager.instance.ValueSensibilityKeyBoard);
        PlayerPrefs.SetFloat("SensibilityGamepad", MenuManager.instance.ValueSensibilityGamePad);
        PlayerPrefs.Save();
    }
}
