/*
 * Fills the player stats screen from PlayerLV, once on Start and again every frame in Update.
 * Basic stats, burden, both hand weapons, defence and body values are written into serialized
 * label arrays.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;

public class UIStatsPlayer : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI[] textMeshProPlayerStuff;
    [SerializeField] private TextMeshProUGUI[] textMeshProPlayerArmeRight;
    [SerializeField] private TextMeshProUGUI[] textMeshProPlayerArmeLeft;
    [SerializeField] private TextMeshProUGUI[] textMeshProPlayerDefence;
    [SerializeField] private TextMeshProUGUI[] textMeshProPlayerBody;
    public void SetText()
    {
        // Labels 3 to 5 read basic stats 4, 6 and 8, so label index and stat index differ after
        // the third entry.
        textMeshProPlayerStuff[0].text = PlayerLV.instance.GetBasicStatsPlayer(0).ToString();
        textMeshProPlayerStuff[1].text = PlayerLV.instance.GetBasicStatsPlayer(1).ToString();
        textMeshProPlayerStuff[2].text = PlayerLV.instance.GetBasicStatsPlayer(2).ToString();
        textMeshProPlayerStuff[3].text = PlayerLV.instance.GetBasicStatsPlayer(4).ToString();
        textMeshProPlayerStuff[4].text = PlayerLV.instance.GetBasicStatsPlayer(6).ToString();
        textMeshProPlayerStuff[5].text = PlayerLV.instance.GetBasicStatsPlayer(8).ToString();

        // Joins burden values 0 and 1, e.g. 12 and 40 give "12 / 40 Kg".
        textMeshProPlayerStuff[6].text = PlayerLV.instance.GetBurdenStats(0).ToString() + " / " + PlayerLV.instance.GetBurdenStats(1).ToString() + " Kg";


        // LoadWeapon runs before InitTextWeapon fills the right-hand label with index 1 and the
        // left-hand label with index 0.
        PlayerLV.instance.LoadWeapon();
        PlayerLV.instance.InitTextWeapon(textMeshProPlayerArmeRight[0], 1);
        PlayerLV.instance.InitTextWeapon(textMeshProPlayerArmeLeft[0], 0);

        // Each label gets the defence value at its own index, so the array length sets how many
        // indexes are queried.
        for (int i = 0; i < textMeshProPlayerDefence.Length; i++)
        {
            textMeshProPlayerDefence[i].text = PlayerLV.instance.GetDefenceBodyPlayer(i).ToString();
        }

        for (int i = 0; i < textMeshProPlayerBody.Length; i++)
        {
            textMeshProPlayerBody[i].text = PlayerLV.instance.GetBody(i).ToString();
        }
    }

    private void Start()
    {
        SetText();
    }
    private void Update()
    {
        SetText();
    }
}
