/*
 * Fills the health and stamina bars from the Player's percentages and shows PlayerLV money every
 * frame. It turns on the Death object when GameEvent raises playerDeathEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameUI : MonoBehaviour
{
    private Player player;

    [SerializeField] private Image healthBarFill;
    [SerializeField] private Image staminaBarFill;
    [SerializeField] private TMPro.TMP_Text soulsAmount;
    [SerializeField] private GameObject Death;

    // Start is called before the first frame update
    void Start()
    {
        player = FindAnyObjectByType<Player>();
        GameEvent.GetInstance().playerDeathEvent += SetDeathActive;
    }

    void SetDeathActive()
    {
        Death.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        healthBarFill.fillAmount = player.GetHealthPourcentage();
        staminaBarFill.fillAmount = player.GetStaminaPourcentage();

        soulsAmount.text = PlayerLV.instance.money.ToString();
    }

    private void OnDestroy()
    {
        // Unsubscribes so the event keeps no handler on a destroyed component.
        GameEvent.GetInstance().playerDeathEvent -= SetDeathActive;
    }
}
