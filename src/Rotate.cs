using UnityEngine;

/// <summary>
/// Spins this object about Z at rotateSpeed * 100 degrees per second.
/// </summary>
public class Rotate : MonoBehaviour
{
    public float rotateSpeed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate Time.deltaTime gives the fixed step, so the speed stays steady
        // whatever the frame rate.
        transform.Rotate(0f, 0f, rotateSpeed * 100f * Time.deltaTime);
    }
}
