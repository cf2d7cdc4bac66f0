using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no fields or logic, so adding it to an object has no effect.
/// </summary>
public class addcontrols : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
