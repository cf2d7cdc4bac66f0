/*
 * Pauses and resumes the match on the "Pause" button by switching Time.timeScale between 1 and 0.
 * It shows or hides the pause panel and lowers or restores the music volume to match. The restart
 * and main-menu handlers both clear the four round-win counters kept in RoundOver before fading
 * out. Other handlers toggle the spell-controls panel and swap between the options panel and the
 * controls image.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CompleteProject;
public class Pausemenu : MonoBehaviour
{
    public GameObject PausemenuUI;
    public GameObject spellcontrols;
    public LevelChanger levelchanger;
    public GameObject Options;
    public GameObject controllimage;

    public void Update()
    {
        // Only exact time scales of 1 and 0 respond, so during RoundOver's kill slow motion, when
        // the scale is between them, pressing Pause does nothing.
        if (Input.GetButtonDown("Pause") && Time.timeScale == 1)
        {

            Time.timeScale = 0;
            PausemenuUI.SetActive(true);
            GameObject.Find("Musicmanager").GetComponent<MusicManager>().lowerVolume();
        }
        else if (Input.GetButtonDown("Pause") && Time.timeScale == 0)
        {

            Time.timeScale = 1;
            PausemenuUI.SetActive(false);
            GameObject.Find("Musicmanager").GetComponent<MusicManager>().increaseVolume();
        }
    }

    public void restart()
    {
        Time.timeScale = 1;
        RoundOver.roundswon[0] = 0;
        RoundOver.roundswon[1] = 0;
        RoundOver.roundswon[2] = 0;
        RoundOver.roundswon[3] = 0;
        // Reloading the active scene's build index replays the same arena with every player back
        // at zero wins.
        levelchanger.FadeToLevel(SceneManager.GetActiveScene().buildIndex);
    }

    public void mainmenu()
    {
        RoundOver.roundswon[0] = 0;
        RoundOver.roundswon[1] = 0;
        RoundOver.roundswon[2] = 0;
        RoundOver.roundswon[3] = 0;
        // Unlike restart, this also puts the four player names back to their defaults.
        Static.PlayerNames[0] = "Player 1";
        Static.PlayerNames[1] = "Player 2";
        Static.PlayerNames[2] = "Player 3";
        Static.PlayerNames[3] = "Player 4";
        Time.timeScale = 1;
        GameObject.Find("Musicmanager").GetComponent<MusicManager>().FadeoutMusic();
        levelchanger.FadeToLevel(0);
    }

    public void Resume()
    {
        PausemenuUI.SetActive(false);
        GameObject.Find("Musicmanager").GetComponent<MusicManager>().increaseVolume();
        Time.timeScale = 1;
    }

    public void ToggleUI()
    {
        if (spellcontrols.activeInHierarchy == false)
        {
            spellcontrols.SetActive(true);
        }
        else
        {
            spellcontrols.SetActive(false);
        }
    }

    public void toggleOptions()
    {

        // Exactly one of the two is visible after each call: the options panel or the controls
        // image.
        if (Options.GetActive())
        {
            controllimage.SetActive(true);
            Options.SetActive(false);
        }
        else
        {
            Options.SetActive(true);
            controllimage.SetActive(false);
        }
    }
}
