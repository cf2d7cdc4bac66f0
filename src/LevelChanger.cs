/*
 * Starts scene changes by firing animator triggers and loads scenes from animation callbacks. The
 * loading-screen path goes to build index 3, while the short path loads the stored level.
 * Static.sceneIndex keeps the target for later use.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelChanger : MonoBehaviour {

	public Animator animator;
    
	private int levelToLoad;

	public void FadeToLevel (int levelindex, bool useLoadingscreen = true)
    {
        Static.sceneIndex = levelindex;
		levelToLoad = levelindex;

        if (useLoadingscreen == true)
        {
            animator.SetTrigger("ChangeSceneWithLoadingscreen");
        }
		// Plays the ChangeScene animation
        else
        {
            animator.SetTrigger("ChangeScene");
        }
    }

	public void OnFadeComplete ()
    {
        // Skips the reload when build index 3 is already active, so re-entering this callback
        // there does nothing.
        if (SceneManager.GetActiveScene().buildIndex != 3)
        {
            SceneManager.LoadScene(3);
        }

	}

    public void OnShortFadeComplete()
    {
		SceneManager.LoadScene(levelToLoad);
    }

    public void NextSceneFromLoadingscreen()
    {
        animator.SetTrigger("ChangeScene");
    }
    
    public void disableBool()
    {

       animator.SetBool("changescene", false);
    }
}
