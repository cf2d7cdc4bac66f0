using UnityEngine;
using TMPro;
using CompleteProject;

public class displayScore : MonoBehaviour
{
    public int playernumber;
    // Start is called before the first frame update
    void Start()
    {
        if (playernumber > Static.Players)
            gameObject.SetActive(false);
        // playernumber is 1-based; two rounds won shows "2 / 3".
        GetComponent<TMP_Text>().text = RoundOver.roundswon[playernumber - 1] + " / 3";

    }


}
