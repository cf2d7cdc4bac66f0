/*
 * Runs the character selection screen. Four players each cycle through skins, pick an input device
 * and type a name. Skin steps come from UI buttons or, in Update, from horizontal axes and the
 * first InControl device's left stick, each edge-triggered by a per-player flag. Every skin change
 * updates the preview meshes, the skin label and which spell effect child is shown. StartGame
 * copies all choices into the shared Static fields and fades either to the tutorial scene or to
 * the regular start scene, and Start fills the arena dropdown from the Arenas list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using InControl;
using UnityEngine.UI;
using CompleteProject;
using TMPro;

public class colorchoser : MonoBehaviour
{

    public LevelChanger levelchanger;

    [SerializeField]
    private List<string> Arenas = new List<string>();

    public Dropdown ArenaDropdown;

    //vars for selection of the player skins
    public List<int> currentskin = new List<int>()
    {
        0,
        1,
        2,
        3
    };
    /// <summary>
    /// skinName needs an entry, and each PlayerVFX object a child, for every skin here, because
    /// both are indexed by the same skin number.
    /// </summary>
    public List<Material> availableSkins = new List<Material>();
    /// <summary>
    /// Indexed by player slot 0..3. Children 0 and 1 of each preview hold the two
    /// SkinnedMeshRenderers that receive the skin.
    /// </summary>
    public List<GameObject> Avatardisplay = new List<GameObject>();
    public List<string> skinName = new List<string>();
    public List<TMP_Text> skinText = new List<TMP_Text>();

    //the names, which input, the input method, and spell vfx
    public List<TMP_Dropdown> controllDropdown = new List<TMP_Dropdown>();
    public List<TMP_InputField> inputfields = new List<TMP_InputField>();
    public List<GameObject> PlayerVFX = new List<GameObject>();

    /// <summary>
    /// There is one flag per player. It is set when a step is taken and cleared only when the axis
    /// reads exactly 0, so holding the stick over steps just one skin.
    /// </summary>
    bool buttonpressed1;
    bool buttonpressed2;
    bool buttonpressed3;
    bool buttonpressed4;


    //method for changing a player skin
    public void ColorPlayerLeftBtn(int PlayerNumber)
    {
    
        // Wraps below zero to the last skin. For example, with 4 skins, 0 steps to 3.
        currentskin[PlayerNumber]--;
        if (currentskin[PlayerNumber] < 0)
        {
            currentskin[PlayerNumber] = availableSkins.Count-1;
        }


        Avatardisplay[PlayerNumber].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material = availableSkins[currentskin[PlayerNumber]];
        Avatardisplay[PlayerNumber].transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().material = availableSkins[currentskin[PlayerNumber]];
        skinText[PlayerNumber].text = (skinName[currentskin[PlayerNumber]]);

        //changes a fire vfx for the players spells
        for (int i = 0; i < availableSkins.Count; i++)
        {
            if (currentskin[PlayerNumber] == i)
            {
                PlayerVFX[PlayerNumber].transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                PlayerVFX[PlayerNumber].transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }


    public void ColorPlayerRightBtn(int PlayerNumber)
    {
        
        currentskin[PlayerNumber]++;
        // Wraps past the end back to 0. For example, with 4 skins, 3 steps to 0.
        if (currentskin[PlayerNumber] >= availableSkins.Count)
        {
            currentskin[PlayerNumber] = 0;
        }



        Avatardisplay[PlayerNumber].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material = availableSkins[currentskin[PlayerNumber]];
        Avatardisplay[PlayerNumber].transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().material = availableSkins[currentskin[PlayerNumber]];
        skinText[PlayerNumber].text = (skinName[currentskin[PlayerNumber]]);

        //changes a fire vfx for the players spells
        for (int i = 0; i < availableSkins.Count; i++)
        {
            if (currentskin[PlayerNumber] == i)
            {
                PlayerVFX[PlayerNumber].transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                PlayerVFX[PlayerNumber].transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }


        //starts a game with all the selected settings also displayed before pressing start game
        public void StartGame(int ScenetoLoad)
        {
            // Copies all four slots whatever Static.Players is, so every per-player list here
            // needs four entries.
            for (int i = 0; i < 4; i++)
            {
                Static.ColorPlayer[i] = availableSkins[currentskin[i]];
                // The skin index also serves as the index into PlayerSpawner's Player prefab list.
                Static.PlayerPrefab[i] = currentskin[i];
                Static.ColorName[i] = skinName[currentskin[i]];
                Debug.Log(controllDropdown[i].value);
                // The dropdown's option index becomes the input number that PlayerSpawner passes
                // to each player's movement, health and shooting.
                Static.usingInput[i] = controllDropdown[i].value;

            }
            // Tutorial is cleared before the fade, so only one start goes to scene 10 and later
            // starts go to scene 7, unless something sets the flag again.
            if (Static.Tutorial == true)
            {
                Static.Tutorial = false;
                levelchanger.FadeToLevel(10);
            }
            else
            {
                levelchanger.FadeToLevel(7);
            }

        }

        public void Start()
        {
            ArenaDropdown.ClearOptions();

            List<string> Options= new List<string>();

            // The names are copied in order, so dropdown option i is Arenas[i].
            for (int i = 0; i < Arenas.Count; i++)
            {
                string Dropdown = Arenas[i];
                Options.Add(Dropdown);
            }
            ArenaDropdown.AddOptions(Options);
            ArenaDropdown.RefreshShownValue();

        }

        public void UsingInput(int PlayerNumber)
        {

            Static.usingInput[PlayerNumber] = controllDropdown[PlayerNumber].value;
        }



        public void setPlayerName(int PlayerNumber)
        {
            // The text is stored as typed, so an empty field yields an empty name that
            // PlayerSpawner hands on to PlayerHealth.
            Static.PlayerNames[PlayerNumber] = inputfields[PlayerNumber].text;
            Debug.Log(Static.PlayerNames[PlayerNumber]);
        }

    //for selecting in the character selection screen using the controller
    private void Update()
    {

        // Action2 converts to true while the button is held, so FadeToLevel(0) is called on every
        // frame it stays down.
        if (InputManager.ActiveDevice.Action2)
        {
            levelchanger.FadeToLevel(0);
        }

        // Slot 0 reads the "Horizontal1" axis, and the right and left checks share one flag, so a
        // single tilt gives a single step.
        if ((Input.GetAxis("Horizontal1") > 0) && !buttonpressed1)
        {
                ColorPlayerRightBtn(0);
                buttonpressed1 = true;
        }

        if ((Input.GetAxis("Horizontal1") < 0) && !buttonpressed1)
        {
            ColorPlayerLeftBtn(0);
            buttonpressed1 = true;
        }

        if (buttonpressed1 && (Input.GetAxis("Horizontal1")== 0))
        {
            buttonpressed1 = false;
        }

        // Slot 1 follows the first InControl device, and this check keeps an empty device list
        // from being indexed.
        if (InputManager.Devices.Count >= 1)
        {

        if ((InputManager.Devices[0].LeftStickX > 0) && !buttonpressed2)
        {
            ColorPlayerRightBtn(1);
            buttonpressed2 = true;
        }
        if ((InputManager.Devices[0].LeftStickX < 0) && !buttonpressed2)
        {
            ColorPlayerLeftBtn(1);
            buttonpressed2 = true;
        }

        if (buttonpressed2 && (InputManager.Devices[0].LeftStickX == 0))
        {
            buttonpressed2 = false;
        }
       }

        // Slots 2 and 3 read "Horizontal3" and "Horizontal4"; no "Horizontal2" axis is read here.
        if ((Input.GetAxis("Horizontal3") > 0) && !buttonpressed3)
        {
            ColorPlayerRightBtn(2);
            buttonpressed3 = true;
        }
        if ((Input.GetAxis("Horizontal3") < 0) && !buttonpressed3)
        {

            ColorPlayerLeftBtn(2);
            buttonpressed3 = true;
        }
        if (buttonpressed3 && (Input.GetAxis("Horizontal3") == 0))
        {
            buttonpressed3 = false;
        }

        if ((Input.GetAxis("Horizontal4") > 0) && !buttonpressed4)
        {
            ColorPlayerRightBtn(3);
            buttonpressed4 = true;
        }
        if ((Input.GetAxis("Horizontal4") < 0) && !buttonpressed4)
        {
            ColorPlayerLeftBtn(3);
            buttonpressed4 = true;
        }
        if (buttonpressed4 && (Input.GetAxis("Horizontal4") == 0))
        {
            buttonpressed4 = false;
        }

    }
}
