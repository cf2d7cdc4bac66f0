/*
 * Loads the scene whose build index is in Static.sceneIndex in the background, showing progress on
 * a slider and a percentage text. It holds the finished scene back until a key is pressed. That
 * key starts the level changer's animation, and once the animation's "changescene" bool reads
 * false again, Update lets the loaded scene activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LoadingscreenScript : MonoBehaviour
{
    public Slider slider;
    public Text progresstext;
    AsyncOperation operation;

    public GameObject levelchanger;

    private bool allowanimation;

    private void Start()
    {
        Loadlevel();
    }

    public void Loadlevel()
    {
      int scenetoload=  Static.sceneIndex;
       StartCoroutine(LoadAsynchron(scenetoload));
    }

    IEnumerator LoadAsynchron(int LeveltoLoad)
    {
        operation = SceneManager.LoadSceneAsync(LeveltoLoad);
        // Activation is held back, so the loop keeps running after loading reaches 0.9 and isDone
        // stays false until Update allows activation.
        operation.allowSceneActivation = false;
        while (!operation.isDone)
        { 
            // While activation is held, progress stops at 0.9, so dividing by 0.9 maps it to 0..1.
            // For example, 0.45 shows as 50%.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
            slider.value = progress;
            progresstext.text = progress * 100 + "%";
            yield return null;
        }

    }

    private void Update()
    {
        if (Input.anyKeyDown && !allowanimation)
        {
            levelchanger.GetComponent<Animator>().SetTrigger("ChangeScene");
            if(!allowanimation)
            levelchanger.GetComponent<Animator>().SetBool("changescene", true);
            allowanimation = true;
        }

        // Relies on something outside this script, such as the animation, setting "changescene"
        // back to false once the transition finishes.
        if(levelchanger.GetComponent<Animator>().GetBool("changescene") == false && allowanimation==true)
        {
            operation.allowSceneActivation = true;
        }

    }
}
