/*
 * Lays out the victory screen from each player's round wins and colour. Start first hides the
 * loser rigs and banners the player count doesn't need, then gives the player with exactly three
 * round wins the winner rig and banner, and fills the loser slots in player order with everyone
 * else.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class VictorySetup : MonoBehaviour {

	public TMP_Text WinnerText;
	public GameObject Winner;
	public GameObject WinnerBanner;
	public List<GameObject> Loserrigs= new List<GameObject>();
	public List<GameObject> Banner= new List<GameObject>();
	public List<Material> BannerMaterials= new List<Material>();
	
	// Use this for initialization
	void Start () {
		// Two players leave only loser slot 0 visible and three leave slots 0 and 1; any other
		// count keeps all slots.
		switch (Static.Players){
			case 2:
				Loserrigs[1].SetActive(false);
				Loserrigs[2].SetActive(false);
				Banner[1].SetActive(false);
				Banner[2].SetActive(false);
				break;
			case 3:
				Loserrigs[2].SetActive(false);
				Banner[2].SetActive(false);
				break;

			default:
				break;
		}
		// Next free loser slot; it advances only when a loser is placed. With three players where
		// player 2 won, player 1 takes slot 0 and player 3 slot 1.
		int loair = 0;
		for (int i = 0; i < Static.Players; i++)
		{
			if(CompleteProject.RoundOver.roundswon[i] == 3){
				switch (Static.ColorName[i])
				{
					case "Sapphire":
					WinnerBanner.GetComponent<MeshRenderer>().material = BannerMaterials[0];
						break;
					case "Emerald":
					WinnerBanner.GetComponent<MeshRenderer>().material = BannerMaterials[1];
						break;
					case "Citrine":
					WinnerBanner.GetComponent<MeshRenderer>().material = BannerMaterials[2];
						break;
					case "Amethyst":
					WinnerBanner.GetComponent<MeshRenderer>().material = BannerMaterials[3];
						break;
					case "Ruby":
					WinnerBanner.GetComponent<MeshRenderer>().material = BannerMaterials[4];
						break;
					default:
						break;
				}
				Winner.transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material = Static.ColorPlayer[i];
				Winner.transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().material = Static.ColorPlayer[i];
			}else{
				switch (Static.ColorName[i])
				{
					case "Sapphire":
					Banner[loair].GetComponent<MeshRenderer>().material = BannerMaterials[0];
						break;
					case "Emerald":
					Banner[loair].GetComponent<MeshRenderer>().material = BannerMaterials[1];
						break;
					case "Citrine":
					Banner[loair].GetComponent<MeshRenderer>().material = BannerMaterials[2];
						break;
					case "Amethyst":
					Banner[loair].GetComponent<MeshRenderer>().material = BannerMaterials[3];
						break;
					case "Ruby":
					Banner[loair].GetComponent<MeshRenderer>().material = BannerMaterials[4];
						break;
					default:
						break;
				}
				Loserrigs[loair].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material = Static.ColorPlayer[i];
				Loserrigs[loair].transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().material = Static.ColorPlayer[i];
				loair++;
			}
		}
	}

}
