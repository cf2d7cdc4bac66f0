/*
 * Public hook that asks levelchanger to fade to level 0.
 */
using UnityEngine;

public class backtomainmenu : MonoBehaviour
{
    public LevelChanger levelchanger;

    public void backtomain()
    {
        levelchanger.FadeToLevel(0);
    }
}
