/*
 * Runs an F12 developer panel for changing one player's spells and the arena event timing while
 * the game runs. Start fills activePlayers with Player1 to PlayerN, where N comes from
 * Static.Players. Opening the panel calls UpdateMenu, which copies the chosen player's
 * PlayerShooting values and the EventSpawner's ArenaEvents values into the fields. ApplySetting
 * writes the field values back to those components.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CompleteProject;

public class ingameDevTool : MonoBehaviour
{
    /// <summary>
    /// Zero-based index of the edited player, set only by UpdateMenu. ApplySetting writes to this
    /// player, so after the dropdown changes, UpdateMenu must run before ApplySetting.
    /// </summary>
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
        editingPlayer = activePlayers.value;
        // Dropdown index 0 maps to the object named Player1, so a value of 2 finds Player3. The
        // PlayerShooting component is taken from that object's second child.
        PlayerShooting shooting = GameObject.Find("Player" + (editingPlayer + 1)).transform.GetChild(1).GetComponent<PlayerShooting>();
        ArenaEvents events = GameObject.Find("EventSpawner").GetComponent<ArenaEvents>();
        CooldownSpell1.text = shooting.Spell1Cooldown.ToString();
        CooldownSpell2.text = shooting.Spell2Cooldown.ToString();
        CooldownSpell3.text = shooting.Spell3Cooldown.ToString();
        // IndexOf gives -1 when the current prefab is not in SpellList.
        Spell1.value = SpellList.IndexOf(shooting.Spell1Prefab);
        Spell2.value = SpellList.IndexOf(shooting.Spell2Prefab);
        Spell3.value = SpellList.IndexOf(shooting.Spell3Prefab);
        ArenaEventLengh.text = events.timeactive.ToString();
        ArenaEventCooldown.text = events.cooldown.ToString();
    }

    public void ApplySetting()
    {
        PlayerShooting shooting = GameObject.Find("Player" + (editingPlayer + 1)).transform.GetChild(1).GetComponent<PlayerShooting>();
        ArenaEvents events = GameObject.Find("EventSpawner").GetComponent<ArenaEvents>();
        // float.Parse throws on non-numeric text, and any fields assigned before that point keep
        // their new values.
        shooting.Spell1Cooldown = float.Parse(CooldownSpell1.text);
        shooting.Spell2Cooldown = float.Parse(CooldownSpell2.text);
        shooting.Spell3Cooldown = float.Parse(CooldownSpell3.text);
        shooting.Spell1Prefab = SpellList[Spell1.value];
        shooting.Spell2Prefab = SpellList[Spell2.value];
        shooting.Spell3Prefab = SpellList[Spell3.value];
        events.timeactive = float.Parse(ArenaEventLengh.text);
        events.cooldown = float.Parse(ArenaEventCooldown.text);
    }


    public void ShowandHideMenu()
    {
        bool state = true;

        if (Input.GetKeyDown(KeyCode.F12))
        {

            // Toggles the first child: it hides the panel if shown, and otherwise refreshes the
            // fields before showing it, so the panel opens with current values.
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
