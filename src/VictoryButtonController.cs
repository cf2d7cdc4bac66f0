/*
 * Both buttons clear the round wins of all four slots before changing scene: restart fades to
 * level 7, while mainmenu also restores the default player names and fades to level 0.
 */
using UnityEngine;

public class VictoryButtonController : MonoBehaviour {
	

	public LevelChanger levelchanger;


	public void restart () {
		CompleteProject.RoundOver.roundswon[0] = 0;
    	CompleteProject.RoundOver.roundswon[1] = 0;
    	CompleteProject.RoundOver.roundswon[2] = 0;
    	CompleteProject.RoundOver.roundswon[3] = 0;
		levelchanger.FadeToLevel(7, false);
	}
	
	public void mainmenu () {
		CompleteProject.RoundOver.roundswon[0] = 0;
    	CompleteProject.RoundOver.roundswon[1] = 0;
    	CompleteProject.RoundOver.roundswon[2] = 0;
    	CompleteProject.RoundOver.roundswon[3] = 0;
		Static.PlayerNames[0] = "Player 1";
        Static.PlayerNames[1] = "Player 2";
        Static.PlayerNames[2] = "Player 3";
        Static.PlayerNames[3] = "Player 4";
        levelchanger.FadeToLevel(0, false);
	}
}
