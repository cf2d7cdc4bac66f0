/*
 * Plays the win or loss animation for one result-screen character and colours it for its player
 * slot. Slots above Static.Players are hidden; the others get their slot's Static.ColorPlayer
 * material on the first two children of Geo.
 */
using UnityEngine;

public class Scoresetup : MonoBehaviour {

	public Transform Geo;

	public int playernumber;

	// Use this for initialization
	void Start () {
		if(Static.LastWin == playernumber)
		{
			GetComponent<Animator>().SetTrigger("Win");
		}else{
			GetComponent<Animator>().SetTrigger("Loss");
		}

		if(playernumber <= Static.Players){

			for(int i = 0; i < 2; i++){
				// playernumber is 1-based, so slot 1 reads index 0. Each listed colour name gets
				// the same material; an unknown name leaves the mesh unchanged.
				switch (Static.ColorName[playernumber - 1])
				{
					case "Sapphire":
						Geo.GetChild(i).GetComponent<SkinnedMeshRenderer>().material = Static.ColorPlayer[playernumber - 1];
						break;
					case "Emerald":
						Geo.GetChild(i).GetComponent<SkinnedMeshRenderer>().material = Static.ColorPlayer[playernumber - 1];
						break;
					case "Citrine":
						Geo.GetChild(i).GetComponent<SkinnedMeshRenderer>().material = Static.ColorPlayer[playernumber - 1];
						break;
					case "Amethyst":
						Geo.GetChild(i).GetComponent<SkinnedMeshRenderer>().material = Static.ColorPlayer[playernumber - 1];
						break;
					case "Ruby":
						Geo.GetChild(i).GetComponent<SkinnedMeshRenderer>().material = Static.ColorPlayer[playernumber - 1];
						break;
					default:
						break;
				}
			}
		}else{
			gameObject.SetActive(false);
		}
	}
}
