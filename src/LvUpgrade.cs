/*
 * Runs a level-up menu in which the player spreads points over six powers, then accepts or refuses
 * the change. Update works only while PlayerLV.instance.playerStats is Stats. It rebuilds every
 * label when PlayerLV.instance.refresh is set, shows or hides the panels when changeState is set,
 * and highlights the selected row. Input Actions callbacks, the polled gamepad d-pad or touched
 * row buttons move index over rows 0..nb_stats. SetStatsPlayer and SetGiveStatsPlayer change the
 * count that GetStats reports for a power, and SetColorUpgrade tints the derived values that power
 * feeds. Enter switches isValide on, opening an accept/refuse prompt whose choice is indexValid;
 * accepting runs ValidStats, which commits through ValidUpgrade and saves. Leaving through
 * UICampFire is allowed only while every power count is zero.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using TMPro;
using UnityEngine.InputSystem.Users;
using Unity.Mathematics;

public class LvUpgrade : MonoBehaviour
{
    /// <summary>
    /// Highlights for the two prompt choices; Update enables only the one at indexValid.
    /// </summary>
    [SerializeField] private List<Image> SelectUI;
    /// <summary>
    /// One level label per power, ordered Vitality, Spirit, Stamina, Strength, Dexterity,
    /// Intelligence, so the array index matches the power number passed to PlayerLV; its Length
    /// also bounds the Update row loop and the count in IsYourChoiceFonction.
    /// </summary>
    [SerializeField] private TextMeshProUGUI[] textMeshProPower;
    /// <summary>
    /// Needs at least seven labels: 0-5 show GetBasicStatsPlayer(0, 1, 2, 4, 6, 8) and 6 shows
    /// burden, so entries 3, 4 and 5 are the ones that SetColorUpgrade cases 0, 1 and 2 tint.
    /// </summary>
    [SerializeField] private TextMeshProUGUI[] textMeshProPlayerStuff;
    [SerializeField] private TextMeshProUGUI[] textMeshProPlayerArmeRight;
    [SerializeField] private TextMeshProUGUI[] textMeshProPlayerArmeLeft;
    /// <summary>
    /// Indexed, as the inline comments in SetColorUpgrade mark them, 0 physical, 1 fire, 2
    /// lightning bolt, 3 magic.
    /// </summary>
    [SerializeField] private TextMeshProUGUI[] textMeshProPlayerDefence;
    [SerializeField] private TextMeshProUGUI[] textMeshProPlayerBody;
    /// <summary>
    /// Per-row add and remove buttons; Update shows them only for the selected row, and
    /// SetGiveStatsPlayer hides a row's remove button once its count drops to zero.
    /// </summary>
    [SerializeField] private GameObject[] buttonsAdd;
    [SerializeField] private GameObject[] buttonsRemove;
    /// <summary>
    /// Shown while at least one power has a non-zero count, hidden again when all are zero or after
    /// ValidStats.
    /// </summary>
    [SerializeField] private GameObject Valide;
    /// <summary>
    /// Row objects needing a CollidingButton and an Image; a touched one sets index, and the Image
    /// marks the selected row, so there must be at least textMeshProPower.Length of them.
    /// </summary>
    [SerializeField] private GameObject[] statB;
    /// <summary>
    /// Two menu panels, switched together by SpawnUpgradeMenu and hidden when the state is None.
    /// </summary>
    [SerializeField] private GameObject[] UI;
    /// <summary>
    /// Needs four entries: 0 and 1 are the prompt choices carrying CollidingButtonValid, and 2 or 3
    /// is shown for the current choice as indexValid + 2.
    /// </summary>
    [SerializeField] private GameObject[] UIValid;
    /// <summary>
    /// Prompt panel, shown only while isValide is true.
    /// </summary>
    [SerializeField] private GameObject UIIsValid;
    /// <summary>
    /// Holds the last row index rather than a row count, so every loop over it uses &lt;= and
    /// visits six rows.
    /// </summary>
    int nb_stats = 5;
    /// <summary>
    /// True while the accept/refuse prompt is open; it switches left/right from editing counts to
    /// toggling indexValid, and freezes row movement.
    /// </summary>
    public bool isValide;
    /// <summary>
    /// Selected row, kept within 0..nb_stats and passed straight to PlayerLV as the power number.
    /// </summary>
    int index;
    /// <summary>
    /// Prompt choice, kept within 0..1; 0 refuses and 1 accepts in Enter and the gamepad path.
    /// </summary>
    int indexValid;

    /// <summary>
    /// Rewrites every label from PlayerLV; Update calls it whenever the refresh flag is set, so the
    /// methods that change counts only need to raise the flag.
    /// </summary>
    public void SetTextStats()
    {
        textMeshProPlayerStuff[0].text = PlayerLV.instance.GetBasicStatsPlayer(0).ToString();
        textMeshProPlayerStuff[1].text = PlayerLV.instance.GetBasicStatsPlayer(1).ToString();
        textMeshProPlayerStuff[2].text = PlayerLV.instance.GetBasicStatsPlayer(2).ToString();
        textMeshProPlayerStuff[3].text = PlayerLV.instance.GetBasicStatsPlayer(4).ToString();
        textMeshProPlayerStuff[4].text = PlayerLV.instance.GetBasicStatsPlayer(6).ToString();
        textMeshProPlayerStuff[5].text = PlayerLV.instance.GetBasicStatsPlayer(8).ToString();
        // Builds text such as "12 / 40 Kg" from GetBurdenStats(0) followed by GetBurdenStats(1).
        textMeshProPlayerStuff[6].text = PlayerLV.instance.GetBurdenStats(0).ToString() + " / " + PlayerLV.instance.GetBurdenStats(1).ToString() +" Kg";
        textMeshProPower[0].text = PlayerLV.instance.GetLvPower(PlayerLV.Power.Vitality).ToString();
        textMeshProPower[1].text = PlayerLV.instance.GetLvPower(PlayerLV.Power.Spirit).ToString();
        textMeshProPower[2].text = PlayerLV.instance.GetLvPower(PlayerLV.Power.Stamina).ToString();
        textMeshProPower[3].text = PlayerLV.instance.GetLvPower(PlayerLV.Power.Strength).ToString();
        textMeshProPower[4].text = PlayerLV.instance.GetLvPower(PlayerLV.Power.Dexterity).ToString();
        textMeshProPower[5].text = PlayerLV.instance.GetLvPower(PlayerLV.Power.Intelligence).ToString();
        PlayerLV.instance.LoadWeapon();
        // Weapon slot 1 drives the right-hand label and slot 0 the left, the same pairing
        // SetColorUpgrade uses.
        PlayerLV.instance.InitTextWeapon(textMeshProPlayerArmeRight[0], 1);
        PlayerLV.instance.InitTextWeapon(textMeshProPlayerArmeLeft[0], 0);

        // The defence and body loops run over the label array lengths, so PlayerLV must answer for
        // every index up to each Length - 1.
        for(int d = 0; d < textMeshProPlayerDefence.Length; d++)
        {
            
            textMeshProPlayerDefence[d].text = PlayerLV.instance.GetDefenceBodyPlayer(d).ToString();
            
        }

        for(int b = 0; b < textMeshProPlayerBody.Length; b++)
        {
            
            textMeshProPlayerBody[b].text = PlayerLV.instance.GetBody(b).ToString();
            
        }
    }

    void Awake()
    {

    }
    // Start is called before the first frame update
    void Start()
    {
        
        // Bounded by buttonsRemove.Length for both arrays, so buttonsAdd needs at least as many
        // entries; Update later reshows the selected row's pair.
        for(int i = 0; i < buttonsRemove.Length; i++)
        {
            buttonsAdd[i].SetActive(false);
            buttonsRemove[i].SetActive(false);
        }
        // Starts on the first row, the refuse choice and outside the prompt; the panels stay
        // hidden until SpawnUpgradeMenu sees changeState.
        index = 0;
        indexValid = 0;
        isValide = false;
        UIIsValid.SetActive(false);
        UI[0].SetActive(false);
        UI[1].SetActive(false);
        for(int r = 0; r < UIValid.Length; r++)
        {
            UIValid[r].SetActive(false);
        }
    }
    
    /// <summary>
    /// Tints blue what a power feeds while its count is above zero, and returns a shared value to
    /// white only when every other power feeding it is also zero. The shared links are: physical
    /// defence from powers 2, 3 and 4; fire, lightning and magic defence from 1 and 5; burden and
    /// sword labels from 3 and 4; revolver labels from 4 and 5. Hammer labels follow power 3 alone.
    /// For example, with strength and dexterity both at 1, taking strength to 0 whitens a hammer
    /// but leaves swords and burden blue. An index outside 0..5 changes nothing.
    /// </summary>
    public void SetColorUpgrade(int index)
    {
        
        switch(index)
        {
            //vitalities components upgrades
            //health
            case 0:
                // Health and both body labels depend on power 0 alone, so they are whitened as
                // soon as its count is zero.
                if(PlayerLV.instance.GetStats(0) > 0)
                {
                    textMeshProPlayerStuff[3].color = Color.blue;
                    textMeshProPlayerBody[0].color = Color.blue;
                    textMeshProPlayerBody[1].color = Color.blue;
                }
                else if(PlayerLV.instance.GetStats(0) == 0)
                {
                    textMeshProPlayerStuff[3].color = Color.white;
                    textMeshProPlayerBody[0].color = Color.white;
                    textMeshProPlayerBody[1].color = Color.white;
                }
                break;

            //souls
            case 1:
                if(PlayerLV.instance.GetStats(1) > 0)
                {
                    textMeshProPlayerStuff[4].color = Color.blue;
                    textMeshProPlayerDefence[1].color = Color.blue; //fire defence
                    textMeshProPlayerDefence[2].color = Color.blue; //lightning bolt defence
                    textMeshProPlayerDefence[3].color = Color.blue; //magic defence
                }
                else if(PlayerLV.instance.GetStats(1) == 0)
                {
                    textMeshProPlayerStuff[4].color = Color.white;
                    // The elemental defences stay blue while intelligence (power 5) still has
                    // points.
                    if(PlayerLV.instance.GetStats(5) == 0)
                    {
                        textMeshProPlayerDefence[1].color = Color.white;
                        textMeshProPlayerDefence[2].color = Color.white;
                        textMeshProPlayerDefence[3].color = Color.white;
                    }
                }
                break;

            //endurance
            case 2:
                if(PlayerLV.instance.GetStats(2) > 0)
                {
                    textMeshProPlayerStuff[5].color = Color.blue;
                    textMeshProPlayerDefence[0].color = Color.blue;//physical defence
                }
                else if(PlayerLV.instance.GetStats(2) == 0)
                {
                    textMeshProPlayerStuff[5].color = Color.white;
                    // Physical defence is also fed by strength (3) and dexterity (4), so all three
                    // counts must be zero before it goes white.
                    if(PlayerLV.instance.GetStats(3) == 0 && PlayerLV.instance.GetStats(4) == 0)
                    {
                        textMeshProPlayerDefence[0].color = Color.white;
                    }
                }
                break;


            //strenght's components
            //stength
            case 3:
                if(PlayerLV.instance.GetStats(3) > 0)
                {
                    textMeshProPlayerDefence[0].color = Color.blue;//physical defence
                    

                    // A weapon slot may be null, so each slot is checked before its Type is read;
                    // for strength, swords and hammers both count.
                    if(PlayerLV.instance.weapon[1] != null)
                    {
                        if(PlayerLV.instance.weapon[1].Type == WeaponType.Sword || PlayerLV.instance.weapon[1].Type == WeaponType.Hammer)
                        {
                            textMeshProPlayerArmeRight[0].color = Color.blue;
                            
                        }
                    }
                    if(PlayerLV.instance.weapon[0] != null)
                    {
                        if(PlayerLV.instance.weapon[0].Type == WeaponType.Sword || PlayerLV.instance.weapon[0].Type == WeaponType.Hammer)
                        {
                            textMeshProPlayerArmeLeft[0].color = Color.blue;
                            
                        }
                    }
                    textMeshProPlayerStuff[6].color = Color.blue; //Burden stat refresh
                }
                else if(PlayerLV.instance.GetStats(3) == 0)
                {
                    // Hammers depend on strength alone, so they are whitened without looking at
                    // other powers.
                    if(PlayerLV.instance.weapon[1] != null)
                    {
                        if(PlayerLV.instance.weapon[1].Type == WeaponType.Hammer)
                        {
                            textMeshProPlayerArmeRight[0].color = Color.white;
                        }
                    }
                    if(PlayerLV.instance.weapon[0] != null)
                    {
                        if(PlayerLV.instance.weapon[0].Type == WeaponType.Hammer)
                        {
                            textMeshProPlayerArmeLeft[0].color = Color.white;
                        }
                    }
                    // Swords and burden are shared with dexterity, so they are whitened only when
                    // power 4 is also zero.
                    if(PlayerLV.instance.GetStats(4) == 0)
                    {
                        textMeshProPlayerStuff[6].color = Color.white;//Burden stat refresh
                        if(PlayerLV.instance.weapon[1] != null)
                        {
                            if(PlayerLV.instance.weapon[1].Type == WeaponType.Sword)
                            {
                                textMeshProPlayerArmeRight[0].color = Color.white;
                                
                            }
                        }
                        if(PlayerLV.instance.weapon[0] != null)
                        {
                            if(PlayerLV.instance.weapon[0].Type == WeaponType.Sword)
                            {
                                textMeshProPlayerArmeLeft[0].color = Color.white;
                                
                            }
                        }
                        // Physical defence additionally needs endurance (power 2) at zero.
                        if(PlayerLV.instance.GetStats(2) == 0)
                        {
                            textMeshProPlayerDefence[0].color = Color.white;//physical defence
                        }
                    }
                    
                }
                break;

            //dexterity
            case 4:
                // For dexterity, swords and revolvers both count.
                if(PlayerLV.instance.GetStats(4) > 0)
                {
                    textMeshProPlayerDefence[0].color = Color.blue;//physical defence
                    if(PlayerLV.instance.weapon[1] != null)
                    {
                        if(PlayerLV.instance.weapon[1].Type == WeaponType.Sword || PlayerLV.instance.weapon[1].Type == WeaponType.Revolver)
                        {
                            textMeshProPlayerArmeRight[0].color = Color.blue;
                            
                        }
                    }
                    if(PlayerLV.instance.weapon[0] != null)
                    {
                        if(PlayerLV.instance.weapon[0].Type == WeaponType.Sword || PlayerLV.instance.weapon[0].Type == WeaponType.Revolver)
                        {
                            textMeshProPlayerArmeLeft[0].color = Color.blue;
                            
                        }
                    }
                    textMeshProPlayerStuff[6].color = Color.blue; //Burden stat refresh
                }
                else if(PlayerLV.instance.GetStats(4) == 0)
                {
                    // Mirrors the strength branch: swords, burden and, with endurance at zero,
                    // physical defence go white only if strength is also zero.
                    if(PlayerLV.instance.GetStats(3) == 0)
                    {
                        textMeshProPlayerStuff[6].color = Color.white;//Burden stat refresh
                        if(PlayerLV.instance.weapon[1] != null)
                        {
                            if(PlayerLV.instance.weapon[1].Type == WeaponType.Sword)
                            {
                                textMeshProPlayerArmeRight[0].color = Color.white;
                                
                            }
                        }
                        if(PlayerLV.instance.weapon[0] != null)
                        {
                            if(PlayerLV.instance.weapon[0].Type == WeaponType.Sword)
                            {
                                textMeshProPlayerArmeLeft[0].color = Color.white;
                                
                            }
                        }
                        if(PlayerLV.instance.GetStats(2) == 0)
                        {
                            textMeshProPlayerDefence[0].color = Color.white;//physical defence
                        }
                        
                    }
                    // Revolvers are whitened only when intelligence is zero too.
                    if(PlayerLV.instance.GetStats(5) == 0)
                    {
                        if(PlayerLV.instance.weapon[1] != null)
                        {
                            if(PlayerLV.instance.weapon[1].Type == WeaponType.Revolver)
                            {
                                textMeshProPlayerArmeRight[0].color = Color.white;
                            }
                        }
                        if(PlayerLV.instance.weapon[0] != null)
                        {
                            if(PlayerLV.instance.weapon[0].Type == WeaponType.Revolver)
                            {
                                textMeshProPlayerArmeLeft[0].color = Color.white;
                            }
                        }
                    }
                    
                }
                break;
            
            //intelligence's components
            case 5:
                // Intelligence feeds revolvers and the three elemental defences.
                if(PlayerLV.instance.GetStats(5) > 0)
                {
                    if(PlayerLV.instance.weapon[1] != null)
                    {
                        if(PlayerLV.instance.weapon[1].Type == WeaponType.Revolver)
                        {
                            textMeshProPlayerArmeRight[0].color = Color.blue;
                        }
                    }
                    if(PlayerLV.instance.weapon[0] != null)
                    {
                        if(PlayerLV.instance.weapon[0].Type == WeaponType.Revolver)
                        {
                            textMeshProPlayerArmeLeft[0].color = Color.blue;
                        }
                    }
                    textMeshProPlayerDefence[1].color = Color.blue; //fire defence
                    textMeshProPlayerDefence[2].color = Color.blue; //lightning bolt defence
                    textMeshProPlayerDefence[3].color = Color.blue; //magic defence
                }
                else if(PlayerLV.instance.GetStats(5) == 0)
                {
                    // Revolvers stay blue while dexterity still has points.
                    if(PlayerLV.instance.GetStats(4) == 0)
                    {
                        if(PlayerLV.instance.weapon[1] != null)
                        {
                            if(PlayerLV.instance.weapon[1].Type == WeaponType.Revolver)
                            {
                                textMeshProPlayerArmeRight[0].color = Color.white;
                            }
                        }
                        if(PlayerLV.instance.weapon[0] != null)
                        {
                            if(PlayerLV.instance.weapon[0].Type == WeaponType.Revolver)
                            {
                                textMeshProPlayerArmeLeft[0].color = Color.white;
                            }
                        }
                    }
                    // The elemental defences are shared with spirit (power 1).
                    if(PlayerLV.instance.GetStats(1) == 0)
                    {
                        textMeshProPlayerDefence[1].color = Color.white;
                        textMeshProPlayerDefence[2].color = Color.white;
                        textMeshProPlayerDefence[3].color = Color.white;
                    }
                    
                }
                break;
            default:
                break;
        }
        
    }

    /// <summary>
    /// Calls SetLv(power, true) before anything reads GetStats, so the recoloring and the checks
    /// below see the new count. While the count is above zero, it shows the row's remove button,
    /// marks the power and stuff[0] blue, and shows Valide. The raised refresh flag makes Update
    /// rewrite the texts next frame.
    /// </summary>
    public void SetStatsPlayer(int power)
    {

        PlayerLV.instance.SetLv(power, true);
        SetColorUpgrade(power);
        
        if(PlayerLV.instance.GetStats(power) > 0)
        {
            buttonsRemove[power].SetActive(true);
            textMeshProPower[power].color = Color.blue;
            textMeshProPlayerStuff[0].color = Color.blue;
            Valide.SetActive(true);
            // Entry 1 turns red whenever basic stat 1 is below basic stat 2, and white otherwise.
            if(PlayerLV.instance.GetBasicStatsPlayer(1) < PlayerLV.instance.GetBasicStatsPlayer(2))
            {
                textMeshProPlayerStuff[1].color = Color.red;
            }
            else
            {
                textMeshProPlayerStuff[1].color = Color.white;
            }
            
        }
        PlayerLV.instance.refresh = true;
    }
    /// <summary>
    /// Counterpart of SetStatsPlayer that lowers a power through GiveMoney(power), then recounts
    /// every row to decide the shared labels and Valide. For example, if only vitality had one
    /// point and it is removed, the count falls to 0, so stuff[0] and stuff[1] turn white and
    /// Valide hides.
    /// </summary>
    public void SetGiveStatsPlayer(int power)
    {
        
        PlayerLV.instance.GiveMoney(power);
        SetColorUpgrade(power);
        if(PlayerLV.instance.GetStats(power) == 0)
        {
            buttonsRemove[power].SetActive(false);
            textMeshProPower[power].color = Color.white;
        }
        // Held as a float, though it only counts whole rows and is compared with zero.
        float nb_power_no_null = 0;
        // Counts powers 0..nb_stats, the same rows the selection reaches.
        for(int x = 0; x <= nb_stats; x++)
        {
            
            if(PlayerLV.instance.GetStats(x) > 0)
            {
                nb_power_no_null++;
            }
        }
            

        if(nb_power_no_null == 0)
        {
            textMeshProPlayerStuff[0].color = Color.white;
            textMeshProPlayerStuff[1].color = Color.white;
            Valide.SetActive(false);
        }
        else
        {
            // While any power still has points, it applies the same blue and red rule as
            // SetStatsPlayer.
            textMeshProPlayerStuff[0].color = Color.blue;
            if(PlayerLV.instance.GetBasicStatsPlayer(1) < PlayerLV.instance.GetBasicStatsPlayer(2))
            {
                textMeshProPlayerStuff[1].color = Color.red;
            }
            else
            {
                textMeshProPlayerStuff[1].color = Color.white;
            }
            Valide.SetActive(true);
        }
        PlayerLV.instance.refresh = true;
    }

    /// <summary>
    /// Cycles indexValid inside 0..1, with true going 0→1→0 and false 1→0→1; with two values both
    /// directions simply toggle.
    /// </summary>
    public void ConfirmationStatsChoose(bool more)
    {
        if(more == true)
        {
            indexValid++;
            if(indexValid == 2)
            {
                indexValid = 0;
            }
        }
        else
        {
            indexValid--;
            if(indexValid == -1)
            {
                indexValid = 1;
            }
        }
    }

    /// <summary>
    /// Opens the prompt only if some power has a non-zero count, and never closes it itself. It
    /// counts textMeshProPower.Length rows rather than 0..nb_stats, so the two agree only when
    /// there are nb_stats + 1 labels.
    /// </summary>
    public void IsYourChoiceFonction()
    {
        float nb_power_no_null = 0;
        for(int i = 0; i < textMeshProPower.Length; i++)
        {
            
            if(PlayerLV.instance.GetStats(i) > 0)
            {
                nb_power_no_null++;
            }
        }

        if(nb_power_no_null > 0)
        {
            isValide = true;
        }
    }

    /// <summary>
    /// Either answer closes the prompt; refusing leaves the counts untouched, so the player returns
    /// to editing them.
    /// </summary>
    public void ChoiceAccept(bool choice)
    {
        if(choice == true)
        {
            ValidStats();
        }
        isValide= false;
    }

    /// <summary>
    /// Commits through ValidUpgrade, whitens every tinted label, hides Valide and calls Save. It
    /// then raises refresh so Update rewrites the texts with the committed values, and closes the
    /// prompt.
    /// </summary>
    public void ValidStats()
    {
        PlayerLV.instance.ValidUpgrade();
            for(int i = 0; i < textMeshProPower.Length; i++)
            {
                textMeshProPower[i].color = Color.white;
            }
            for(int j = 0; j < textMeshProPlayerStuff.Length; j++)
            {
                textMeshProPlayerStuff[j].color = Color.white;
            }
            for(int k = 0; k < textMeshProPlayerArmeRight.Length; k++)
            {
                textMeshProPlayerArmeRight[k].color = Color.white;
            }
            for(int f = 0; f < textMeshProPlayerArmeLeft.Length; f++)
            {
                textMeshProPlayerArmeLeft[f].color = Color.white;
            }

            for(int g = 0; g < textMeshProPlayerDefence.Length; g++)
            {
                textMeshProPlayerDefence[g].color = Color.white;
            }
            for(int h = 0; h < textMeshProPlayerBody.Length; h++)
            {
                textMeshProPlayerBody[h].color = Color.white;
            }
            Valide.SetActive(false);
            PlayerLV.instance.Save();
            PlayerLV.instance.refresh = true;
            isValide = false;
    }

    /// <summary>
    /// Acts only in the Performed phase and compares the axis with exactly -1 or 1, so partial
    /// values do nothing. -1 lowers the selected power or calls ConfirmationStatsChoose(true); 1
    /// raises it or calls ConfirmationStatsChoose(false).
    /// </summary>
    public void Horizontal(InputAction.CallbackContext _context)
    {
        if(_context.phase == InputActionPhase.Performed)
        {
            if(_context.ReadValue<float>() == -1)
            {
                if(!isValide)
                {
                    SetGiveStatsPlayer(index);
                }
                else
                {
                    ConfirmationStatsChoose(true);
                }
            }
            else if(_context.ReadValue<float>() == 1)
            {
                if(!isValide)
                {
                    SetStatsPlayer(index);
                }
                else
                {
                    ConfirmationStatsChoose(false);
                }
            }
        }
    }
    /// <summary>
    /// Row movement is ignored while the prompt is open; for example, at index 5 a value of 1 gives
    /// 6, which wraps back to 0.
    /// </summary>
    public void Vertical(InputAction.CallbackContext _context)
    {
        if(_context.phase == InputActionPhase.Performed)
        {
            if(!isValide)
            {
                if(_context.ReadValue<float>() == -1)
                {
                    index--;
                    if(index < 0)
                    {
                        // Wraps to nb_stats, not nb_stats - 1: the rows run 0..nb_stats.
                        index = nb_stats;
                    }
                }
                else if(_context.ReadValue<float>() == 1)
                {
                    index++;
                    if(index > nb_stats)
                    {
                        index = 0;
                    }
                }
            }
            
        }
    }
    /// <summary>
    /// Outside the prompt it opens it only when some count is non-zero. Inside, indexValid 0
    /// refuses and 1 accepts.
    /// </summary>
    public void Enter(InputAction.CallbackContext _context)
    {
        if(_context.phase == InputActionPhase.Performed)
        {
            if(!isValide)
            {
                float nb_power_no_null = 0;
                for(int i = 0; i <= nb_stats; i++)
                {
                    
                    if(PlayerLV.instance.GetStats(i) > 0)
                    {
                        nb_power_no_null++;
                    }
                }

                if(nb_power_no_null > 0)
                {
                    IsYourChoiceFonction();
                }
            }
            else
            {
                if(indexValid == 0)
                {
                    ChoiceAccept(false);
                }
                else if(indexValid == 1)
                {
                    ChoiceAccept(true);
                }
            }
            
        }
    }
    /// <summary>
    /// Leaves only when the prompt is closed and all six counts are zero, so points not yet
    /// accepted block leaving. GetComponentInParent searches this object and its parents for
    /// UICampFire.
    /// </summary>
    public void Quit(InputAction.CallbackContext _context)
    {
        
        if(_context.phase == InputActionPhase.Performed)
        {
            int nb_power_no_null = 0;
            if(!isValide)
            {
                for(int i = 0; i <= nb_stats; i++)
                {
                    
                    if(PlayerLV.instance.GetStats(i) > 0)
                    {
                        nb_power_no_null++;
                    }
                }
                if(nb_power_no_null == 0)
                {
                    GetComponentInParent<UICampFire>().UpgradeQuit();
                }
            }
        }
    }
    /// <summary>
    /// Same leave rule as Quit for a UI button, without an input phase check.
    /// </summary>
    public void ButtonReturn()
    {
        if(!isValide)
        {
            int nb_power_no_null = 0;
            for(int i = 0; i <= nb_stats; i++)
            {
                
                if(PlayerLV.instance.GetStats(i) > 0)
                {
                    nb_power_no_null++;
                }
            }
            if(nb_power_no_null == 0)
            {
                GetComponentInParent<UICampFire>().UpgradeQuit();
            }
        }
    }

    /// <summary>
    /// Polled d-pad version of the callbacks, active only in the Stats state with a gamepad
    /// connected. It uses wasPressedThisFrame, so a press is seen only if this runs in that frame.
    /// Up/down and right/left are else-if pairs, so one of each acts per frame, and down raises
    /// index like Vertical with 1. South calls IsYourChoiceFonction directly, which does its own
    /// count.
    /// </summary>
    public void SelectControllerChoose()
    {
        if(PlayerLV.instance.playerStats == PlayerLV.StatsPlayer.Stats)
        {
            if(Gamepad.current != null)
            {
                if(Gamepad.current.dpad.down.wasPressedThisFrame)
                {
                    if(!isValide)
                    {
                        index++;
                        if(index > nb_stats)
                        {
                            index = 0;
                        }
                    }
                }
                else if(Gamepad.current.dpad.up.wasPressedThisFrame)
                {
                    if(!isValide)
                    {
                        index--;
                        if(index < 0)

                        {
                            index = nb_stats;
                        }
                    }
                }
                if(Gamepad.current.dpad.right.wasPressedThisFrame)
                {
                    if(!isValide)
                    {
                        SetStatsPlayer(index);
                    }
                    else
                    {
                        ConfirmationStatsChoose(false);
                    }
                }
                else if(Gamepad.current.dpad.left.wasPressedThisFrame)
                {
                    if(!isValide)
                    {

                        SetGiveStatsPlayer(index);
                    }
                    else
                    {
                        ConfirmationStatsChoose(true);
                    }
                }
                if(Gamepad.current.buttonSouth.wasPressedThisFrame)
                {
                    if(!isValide)
                    {
                        IsYourChoiceFonction();
                    }
                    else if(isValide == true)
                    {
                        if(indexValid == 0)
                        {
                            ChoiceAccept(false);
                        }
                        else if(indexValid == 1)
                        {
                            ChoiceAccept(true);
                        }
                    }
                }
            }
        }
        
        
    }

    /// <summary>
    /// Acts once per changeState: it shows the panels for Stats, hides them for None and always
    /// closes the prompt. It then clears the flag so Update's repeated calls do nothing until the
    /// state changes again.
    /// </summary>
    public void SpawnUpgradeMenu()
    {
        if(PlayerLV.instance.changeState)
        {
            if(PlayerLV.instance.playerStats == PlayerLV.StatsPlayer.Stats)
            {
            UI[0].SetActive(true);
            UI[1].SetActive(true);
            }
            else if(PlayerLV.instance.playerStats == PlayerLV.StatsPlayer.None)
            {
                UI[0].SetActive(false);
                UI[1].SetActive(false);
            }
            isValide = false;
            PlayerLV.instance.changeState = false;
        }
    }
    /// <summary>
    /// Same leave rule as Quit, but only while the state is Stats and without checking whether the
    /// prompt is open.
    /// </summary>
    public void SelectChooseQuit(InputAction.CallbackContext _context)
    {
        if(PlayerLV.instance.playerStats == PlayerLV.StatsPlayer.Stats)
        {
            if(_context.phase == InputActionPhase.Performed)
            {
                float nb_power_no_null = 0;
                for(int i = 0; i <= nb_stats; i++)
                {
                    
                    if(PlayerLV.instance.GetStats(i) > 0)
                    {
                        nb_power_no_null++;
                    }
                }
                if(nb_power_no_null == 0)
                {
                    GetComponentInParent<UICampFire>().UpgradeQuit();
                }
            
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Order matters: texts are rebuilt before the flag is cleared, and SpawnUpgradeMenu runs
        // before the row and prompt visuals are set for this frame.
        if(PlayerLV.instance.playerStats == PlayerLV.StatsPlayer.Stats)
        {
            if(PlayerLV.instance.refresh == true)
            {
                SetTextStats();
                PlayerLV.instance.refresh = false;
            }
            SpawnUpgradeMenu();
                
            // Editing mode: every untouched row is hidden, a touched row becomes index (the last
            // touched one wins), and then the selected row is shown again. For example, with index
            // 2 and nothing touched, all rows hide and row 2 reappears.
            if(isValide == false)
            {
                for(int i = 0; i < textMeshProPower.Length; i++)
                {
                    if(statB[i].GetComponent<CollidingButton>().isTouch == false)
                    {
                        buttonsAdd[i].SetActive(false);
                        buttonsRemove[i].SetActive(false);
                        statB[i].GetComponent<Image>().enabled = false;
                    }
                    if(statB[i].GetComponent<CollidingButton>().isTouch == true)
                    {
                        index = i;
                    }
                    
                }
                statB[index].GetComponent<Image>().enabled = true;
                buttonsAdd[index].SetActive(true);
                buttonsRemove[index].SetActive(true);

                UIIsValid.SetActive(false);
                // Fixed at four, matching the two choices and two markers in UIValid.
                for(int i = 0; i < 4; i++)
                {
                    UIValid[i].SetActive(false);
                }
            }
            else if(isValide == true)
            {
                
                    // Prompt mode: both choices are shown with highlights cleared, and a touched
                    // choice overrides indexValid. Markers 2 and 3 are then hidden so only
                    // indexValid + 2 reappears; choice 0 shows UIValid[2] and choice 1 shows
                    // UIValid[3].
                    for(int j = 0; j < 2; j++)
                    {
                        UIIsValid.SetActive(true);
                        UIValid[j].SetActive(true);
                        SelectUI[j].enabled = false;
                        if(UIValid[j].GetComponent<CollidingButtonValid>().isTouch == true)
                        {
                            indexValid = j;
                        }
                    }
                    for(int j = 2; j < 4; j++)
                    {
                        UIValid[j].SetActive(false);
                    }

                    UIValid[indexValid].GetComponentInChildren<Image>().enabled = true;
                    SelectUI[indexValid].enabled = true;
                    UIValid[indexValid + 2].SetActive(true);
            }
        }
        else
        {
            // Panels and prompt are hidden only for None; any other non-Stats state leaves them as
            // they are.
            if(PlayerLV.instance.playerStats == PlayerLV.StatsPlayer.None)
            {
                UI[0].SetActive(false);
                UI[1].SetActive(false);
                UIValid[0].SetActive(false);
                UIValid[1].SetActive(false);
                UIIsValid.SetActive(false);
            }
        }
        
    }
}
