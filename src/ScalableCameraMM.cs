/*
 * Sets the main camera's orthographic size at start for a fixed target ratio, by height on wide
 * screens and by scaled width on narrower ones.
 */
using UnityEngine;

public class ScalableCameraMM : MonoBehaviour
{
    public float target_Width = 524;
    public float target_Height = 544;


    // Start is called before the first frame update
    void Start()
    {
        SetScreenSize();
    }

    public void SetScreenSize()
    {
        int unitsPerPixel = 30;
        float desired_ratio = target_Width / target_Height;
        float current_ratio = (float)Screen.width / (float)Screen.height;
        if(current_ratio >= desired_ratio)
        {
            // With the default 544 height this gives 544/4/30, about 4.53.
            Camera.main.orthographicSize = (target_Height / 4) / unitsPerPixel;
        }
        else
        {
            float differenceInSize = desired_ratio / current_ratio;
            Camera.main.orthographicSize = (target_Width / 4 / unitsPerPixel) * differenceInSize;
        }
    }
}
