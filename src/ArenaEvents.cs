/*
 * Shows a randomly chosen arena event as a material on the Symbol image, then alternates through
 * the overridden base hooks. When the cooldown elapses, it hides and straightens circleparticle
 * and spawns the matching event prefab. When the event elapses, it destroys that instance, picks
 * the next event and shows circleparticle again. The symbols and ArenaEvent lists share the index
 * EventNumber, so their entries must line up in the same order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArenaEvents : CooldownTimer
{
    #region Variables

    //public variables
    public Image Symbol;

    //Unity componenten
    [SerializeField]
    private List<Material> symbols;

    [SerializeField]
    private List<GameObject> ArenaEvent;

    //standaard variables
    private int EventNumber = 0;
    private GameObject activeEvent;

    #endregion

    #region Start

    //Start methode
    void Start ()
    {
        PickRandomEvent();
	}

    #endregion
    
    #region eventOverrides

    //Functions
    public override void OnCooldownElapsed()
    {
        circleparticle.SetActive(false);
        circleparticle.transform.eulerAngles = new Vector3(0, 0, 0);
        InstantiateActiveEvent();
    }

    public override void OnEventElapsed()
    {
        DestroyActiveEvent();
        PickRandomEvent();
        circleparticle.SetActive(true);
    }
    #endregion

    #region InstantiateEvents

    //vind een random materiaal
    void PickRandomEvent()
    {
        // The integer Random.Range excludes its upper bound, so with three symbols this yields 0,
        // 1 or 2.
        EventNumber = Random.Range(0, symbols.Count);
        Symbol.material = symbols[EventNumber];

    }

    void InstantiateActiveEvent()
    {
        // Uses the index chosen by the last PickRandomEvent, so the spawned event matches the
        // displayed symbol.
        activeEvent = (GameObject)Instantiate(ArenaEvent[EventNumber]);
        activeEvent.transform.position = new Vector3(0.5f, 0.2f, -3.5f);
    }

    void DestroyActiveEvent()
    {
        Destroy(activeEvent);
        activeEvent = null;
    }

    #endregion
}
