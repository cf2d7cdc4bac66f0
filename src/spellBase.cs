using UnityEngine;

/// <summary>
/// Shared set of projectile settings; its Start and Update are empty.
/// </summary>
public class spellBase : MonoBehaviour
{
    public float TravelSpeed;
    public int knockbackforce;
    [HideInInspector()]
    public Transform source;
    public int Damage;
    public bool killOnWalls;

    public float TimeAlive;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
