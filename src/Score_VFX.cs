/*
 * Turns on the first two children when this object's playernumber equals Static.LastWin.
 */
using UnityEngine;

public class Score_VFX : MonoBehaviour {

	public int playernumber;
	// Use this for initialization
	void Start () {
		if(playernumber == Static.LastWin)
		{
			transform.GetChild(0).gameObject.SetActive(true);
			transform.GetChild(1).gameObject.SetActive(true);
		}
	}
}
