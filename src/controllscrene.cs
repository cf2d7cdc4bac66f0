/*
 * Loads scene build index 4 on a left mouse click or a Submit press, and clears doonce when it
 * does.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class controllscrene : MonoBehaviour
{
    bool doonce = true;
    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0) || Input.GetButtonDown("Submit") && doonce)
        {
            doonce = false;
            SceneManager.LoadScene(4); 
        }
    }
}
