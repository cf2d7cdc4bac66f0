using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hidden tuning menu toggled with F12; its panel is the first child of this object.
/// </summary>
public class ingameDevTool : MonoBehaviour
{
    int editingPlayer = 0;
	

	public Dropdown activePlayers;
    public Dropdown Spell1;
    public Dropdown Spell2;
    public Dropdown Spell3;
    public Dropdown ArenaEvent;
    public Dropdown Arena;
    
    public InputField CooldownSpell1;
    public InputField CooldownSpell2;
    public InputField CooldownSpell3;
    public InputField ArenaEventLengh;
    public InputField ArenaEventCooldown;

    [SerializeField]
    List<GameObject> SpellList;
    [SerializeField]
    public List<GameObject> ArenaEventList;

   

    // Start is called before the first frame update
    void Start()
    {
        activePlayers.ClearOptions();

         List<string> Players = new List<string>(); 
         // Options are named Player1 up to Static.Players; with zero or fewer players the list is
         // empty.
         for (int i = 1; i <= Static.Players; i++)
        {
            string FullName = "Player" + i;
			Players.Add(FullName);
        }

        activePlayers.AddOptions(Players);
        
        activePlayers.RefreshShownValue();
   
    }


        // Update is called once per frame
        void Update()
        {
        ShowandHideMenu();
    }

    public void UpdateMenu()
    {


    }

    public void ApplySetting()
    {
  	
    }


    public void ShowandHideMenu()
    {
        bool state = true;

        if (Input.GetKeyDown(KeyCode.F12))
        {

            // Needs at least one child; each F12 press flips the panel, and UpdateMenu runs only
            // before showing.
            if (transform.GetChild(0).gameObject.GetActive() == state)
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {

                UpdateMenu();
                transform.GetChild(0).gameObject.SetActive(true);

            }

        }
    }


}
