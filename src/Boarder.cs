using UnityEngine;

/// <summary>
/// The class name differs from its file name Boarders.cs.
/// </summary>
public class Boarder : MonoBehaviour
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
