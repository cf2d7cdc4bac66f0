/*
 * Alternates forever between a cooldown phase lasting cooldown seconds and an active phase lasting
 * timeactive seconds, calling the overridable hooks at each switch. TimerImage is filled and
 * circleparticle is spun only during the cooldown phase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CooldownTimer : MonoBehaviour
{
    public Image TimerImage;

    float timer;
    public GameObject circleparticle;
	public float timeactive;
    public float cooldown;
   bool cooldownactive = false;

    // Update is called once per frame
    void Update()
    {
        if (cooldownactive)
        {
            UpdateTimerImage();
        }

        timer -= Time.deltaTime;

       
            // Because timer starts at zero, the first frame calls OnEventElapsed and enters
            // cooldown at once.
            if (timer <= 0.0f)
            {
                if (cooldownactive)
                {
                    OnCooldownElapsed();
				timer = timeactive;

			}
                else
                {
				OnEventElapsed();
                timer = cooldown;
			 }  
           cooldownactive = !cooldownactive;
        }
       
    }

    void UpdateTimerImage()
    {
        if(SceneManager.GetActiveScene().buildIndex != 4)
        {
		  circleparticle.transform.Rotate(new Vector3(0, -1 * (Time.deltaTime * 23.9f), 0));
        }
        else
        {
		  circleparticle.transform.Rotate(new Vector3(0, -1 * (Time.deltaTime * 14.3f), 0));

        }
		// The fill rises as the cooldown runs out: with cooldown 10 and 4 seconds left, aPercent
		// is 0.4 and the fill is 0.6.
		float aPercent = Mathf.Clamp01(timer / cooldown);
       TimerImage.fillAmount = 1 - aPercent;

  }



    public virtual void OnEventElapsed()
    {
    }

    public virtual void OnCooldownElapsed()
    {
       // called when the event is ready.
    }
}
