/*
 * Controls a mob's health bar visibility. ActivateUI and DeactivateUI set a lasting on or off
 * state, while PingUI shows the bar for pingDisplayMaxTime seconds and then restores that state.
 * The fill follows life over max life, and the bar is hidden once life reaches zero.
 */
using UnityEngine;

public class EnemyUI : MonoBehaviour
{
    [SerializeField] Mob mob;
    [SerializeField] GameObject image;

    [SerializeField] UnityEngine.UI.Image imageUI;

    [SerializeField] private float pingDisplayMaxTime = 2.0f;
    /// <summary>
    /// Remembers whether ActivateUI left the bar on, so the end of a ping does not hide it.
    /// </summary>
    private bool trueBeforePing = false;

    private bool pingDisplay = false;
    private float pingDisplayTimer = 0.0f;

    private GameObject parent;
    // Start is called before the first frame update
    void Start()
    {
        mob = GetComponentInParent<Mob>();
        image.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (pingDisplay)
        {
            if (!image.activeSelf && mob.GetLife() > 0)
            {
                image.SetActive(true);
            }

            pingDisplayTimer += Time.deltaTime;
            // With the default 2 seconds, a ping started at t=0 ends on the first frame at or
            // after t=2; calling PingUI again restarts the timer.
            if (pingDisplayTimer >= pingDisplayMaxTime)
            {
                pingDisplayTimer = 0.0f;
                pingDisplay = false;
                if (!trueBeforePing)
                {
                    image.SetActive(false);
                }
            }
        }

        if (image.activeSelf)
        {
            if (mob.GetLife() > 0)
            {
                imageUI.fillAmount = (float)mob.GetLife() / (float)mob.GetMaxLife();
            }

            if (mob.GetLife() <= 0)
            {
                image.SetActive(false);
            }
        }
    }

    public void ActivateUI()
    {
        image.SetActive(true);
        trueBeforePing = true;
    }

    public void DeactivateUI()
    {
        image.SetActive(false);
        trueBeforePing = false;
    }

    public void PingUI()
    {
        pingDisplay = true;
        pingDisplayTimer = 0.0f;
    }
}
