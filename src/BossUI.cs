/*
 * Shows the boss name and a health fill while the boss is detected and alive, and hides them at
 * zero life. On player death it also clears the boss's detection flag, so the boss has to be
 * detected again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BossUI : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private GameObject go;
    [SerializeField] Boss boss;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(boss.isDetected)
        {
            if (boss.GetLife() > 0)
            {
                go.SetActive(true);
                text.text = boss.entityName;
            }
            
            if(boss.GetLife()>0)
            {
                // Only updated while life is positive, so at zero the fill keeps its last ratio
                // while the panel is hidden.
                image.fillAmount = (float)boss.GetLife() / (float)boss.GetMaxLife();
            }

            if (boss.GetLife() <= 0)
            {
                go.SetActive(false);
            }
            
            if(FindAnyObjectByType<Player>().IsDead())
            {
                go.SetActive(false);
                boss.isDetected = false;
            }
        }
        else
        {
            go.SetActive(false);
        }
    }
}
