/*
 * Shows a boss health bar while the boss is detected and alive. The fill matches the life ratio
 * and an end marker sits at the fill's edge. If the player is dead, the bar is hidden and the
 * boss's detection is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossBar : MonoBehaviour
{
    [SerializeField] Boss boss;
    [SerializeField] GameObject bossBar;
    [SerializeField] TMPro.TMP_Text bossName;
    [SerializeField] Image healthBarFill;
    [SerializeField] Image healthBarFillEnd;

    private void Update()
    {
        if (boss == null)
            return;

        if (boss.isDetected && boss.GetLife() > 0)
        {
            bossBar.SetActive(true);
            bossName.text = boss.entityName;
            healthBarFill.fillAmount = (float)boss.GetLife() / (float)boss.GetMaxLife();
            // The marker's x is the fill width times the ratio, e.g. 400 wide at 0.25 gives 100.
            healthBarFillEnd.rectTransform.anchoredPosition = new Vector2(healthBarFill.rectTransform.rect.width * healthBarFill.fillAmount, healthBarFill.rectTransform.anchoredPosition.y);


            if (FindAnyObjectByType<Player>().IsDead())
            {
                bossBar.SetActive(false);
                boss.isDetected = false;
            }
        }
        else
        {
            bossBar.SetActive(false);
        }
    }

}
