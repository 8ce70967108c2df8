/*
 * Persistent singleton that holds menu and settings values across scenes and runs the loading
 * screen. LoadScene shows the loading canvas at full black, loads the first scene in Single mode
 * and the rest Additively, and hands the operations to the Loading coroutine. That coroutine
 * animates three dots until every operation is done, fires the game-start event, shows a voice
 * image for 2 s, then fades the black image out over about 3 s. The other members are plain
 * properties that menu scripts use as shared flags and settings, such as StateButton and
 * ActiveDelete.
 */
using System.Collections;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{

    /// <summary>
    /// Set by the first MenuManager to wake; any later copy destroys its own GameObject.
    /// </summary>
    public static MenuManager instance;
    public int resolutionType;
    private bool fullScreen;
    private bool vsync;
    private float valueSensibility;
    private float valueSensibilityKeyBoard;
    private float valueSensibilityGamepad;
    private float valueMasterSound;
    private float valueMusicSound;
    private float valueVoiceSound;
    private float valueSound;

    private bool stateButton;
    private bool activeDelete;
    private int nbrSave;
   


    [SerializeField]
    private Canvas loadingScreen;
    [SerializeField]
    private GameObject[] imagePoint;
    [SerializeField]
    private GameObject imageLoading;
    [SerializeField]
    private GameObject imageVoice;
    [SerializeField]
    private Image blackscreen;

    private bool playAnimMainLoad;
    private bool playAnimMainOptions;
    private bool playAnimMainCredits;
    private bool playAnimMain;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
        // Destroy is deferred to the end of the frame, so this line still runs on a duplicate.
        loadingScreen.GetComponent<Canvas>().enabled = false;
        activeDelete = false;
    }

    #region LOAD

    /// <summary>
    /// For example, LoadScene(2, 3) replaces the current scenes with build index 2 and adds index 3
    /// additively.
    /// </summary>
    public void LoadScene(params int[] sceneId)
    {
        loadingScreen.GetComponent<Canvas>().enabled = true;
        SetBlackscreenAlpha(1);
        List<AsyncOperation> operations = new List<AsyncOperation>();
        for (int i = 0; i < sceneId.Length; i++)
        {
            // All loads are started here; the coroutine only waits on them, in order.
            operations.Add(SceneManager.LoadSceneAsync(sceneId[i], i == 0 ? LoadSceneMode.Single : LoadSceneMode.Additive));

        }
        StartCoroutine(Loading(operations));
    }

    IEnumerator Loading(List<AsyncOperation> operations)
    {
        for (int i = 0; i < operations.Count; i++)
        {
            // Each pass plays a full 0.9 s three-dot cycle before isDone is checked again, so
            // completion is noticed only at the end of a cycle.
            while (!operations[i].isDone)
            {
                imageLoading.SetActive(true);
                imagePoint[0].SetActive(true);
                imagePoint[1].SetActive(false);
                imagePoint[2].SetActive(false);
                yield return new WaitForSeconds(0.3f);
                imagePoint[0].SetActive(false);
                imagePoint[1].SetActive(true);
                imagePoint[2].SetActive(false);
                yield return new WaitForSeconds(0.3f);
                imagePoint[0].SetActive(false);
                imagePoint[1].SetActive(false);
                imagePoint[2].SetActive(true);
                yield return new WaitForSeconds(0.3f);

                yield return null;
            }
        }
        imageLoading.SetActive(false);
        imagePoint[0].SetActive(false);
        imagePoint[1].SetActive(false);
        imagePoint[2].SetActive(false);
        imageVoice.SetActive(true);
        // gameStart is invoked after all operations report done, before the voice image and the
        // fade.
        GameEvent.GetInstance().gameStart.Invoke();
        yield return new WaitForSeconds(2f);
        imageVoice.SetActive(false);
        // Alpha falls by deltaTime/3 per frame, so going from 1 to 0 takes about 3 seconds, around
        // 180 frames at 60 fps.
        float timer = 1;
        while (timer > 0)
        {
            timer -= Time.deltaTime / 3;
            SetBlackscreenAlpha(timer);
            yield return null;
        }
        // The last step can leave alpha slightly below zero, so it is set to exactly 0 before the
        // canvas is hidden.
        SetBlackscreenAlpha(0);
        loadingScreen.GetComponent<Canvas>().enabled = false;
    }

    /// <summary>
    /// Changes only the alpha of the black image and keeps its colour channels.
    /// </summary>
    private void SetBlackscreenAlpha(float value)
    {
        Color color = blackscreen.color;
        color.a = value;
        blackscreen.color = color;
    }

    #endregion

    #region GETTERSETTER
    public int ResolutionType
    {
        get { return resolutionType; }
        set { resolutionType = value; }
    }


    public bool FullScreen
    {
        get { return fullScreen; }
        set { fullScreen = value; }
    }

    public bool Vsync
    {
        get { return vsync; }
        set { vsync = value; }
    }


    /// <summary>
    /// True while saves are in delete mode. LoadSave ignores slot clicks then, and MenuAction and
    /// MenuController clear it after their delayed return selection.
    /// </summary>
    public bool ActiveDelete
    {
        get { return activeDelete; }
        set { activeDelete = value; }
    }

    public int NbrSave
    {
        get { return nbrSave; }
        set { nbrSave = value; }
    }

    /// <summary>
    /// Shared request for a delayed gamepad focus. Menu switches set it, and the Update that
    /// performs the selection clears it.
    /// </summary>
    public bool StateButton
    {
        get { return stateButton; }
        set { stateButton = value; }
    }

    public float ValueSensibility
    {
        get { return valueSensibility; }
        set { valueSensibility = value; }
    }

    public float ValueSensibilityGamePad
    {
        get { return valueSensibilityGamepad; }
        set { valueSensibilityGamepad = value; }
    }

    public float ValueSensibilityKeyBoard
    {
        get { return valueSensibilityKeyBoard; }
        set { valueSensibilityKeyBoard = value; }
    }

    public float ValueMasterSound
    {
        get { return valueMasterSound; }
        set { valueMasterSound = value; }
    }

    public float ValueMusicSound
    {
        get { return valueMusicSound; }
        set { valueMusicSound = value; }
    }

    public float ValueVoiceSound
    {
        get { return valueVoiceSound; }
        set { valueVoiceSound = value; }
    }

    public float ValueSound
    {
        get { return valueSound; }
        set { valueSound = value; }
    }

    public bool PlayAnimMainLoad { get => playAnimMainLoad; set => playAnimMainLoad = value; }
    public bool PlayAnimMainOptions { get => playAnimMainOptions; set => playAnimMainOptions = value; }
    public bool PlayAnimMainCredits { get => playAnimMainCredits; set => playAnimMainCredits = value; }
    public bool PlayAnimMain { get => playAnimMain; set => playAnimMain = value; }
    #endregion
}
