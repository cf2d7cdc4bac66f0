using UnityEngine;
using TMPro;
using CompleteProject;

public class displayPoints : MonoBehaviour
{
    public int playernumber;

    // Start is called before the first frame update
    void Start()
    {
        // Shows child roundswon minus one, so two rounds won activates the second child.
        if (RoundOver.roundswon[playernumber -1] != 0)
        {
            transform.GetChild(RoundOver.roundswon[playernumber - 1]-1).gameObject.SetActive(true);
        }     
    }
}
