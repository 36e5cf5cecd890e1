/*
 * Fits the main orthographic camera to the current board, sizing by height when the screen is at
 * least as wide as the target ratio and otherwise scaling up so the target width stays visible.
 */
using UnityEngine;

public class ScalableCamera : MonoBehaviour
{
    private BoardSpawn boardSpawn;

    public float target_Width = 540;
    public float target_Height = 740;

    public float target_Wc_Width;
    public float target_Wc_Height;
    // Start is called before the first frame update
    void Start()
    {
        boardSpawn = FindObjectOfType<BoardSpawn>();
        SetScreenSize();
    }

    public void SetScreenSize()
    {
        // ExtraLarge boards overwrite the target fields with the Wc values, and the overwrite
        // persists for later calls.
        if (boardSpawn.currentBoard.tag == "ExtraLarge")
        {
            target_Width = target_Wc_Width;
            target_Height = target_Wc_Height;
        }

        int unitsPerPixel = 30;
        float desired_ratio = target_Width / target_Height;
        float current_ratio = (float)Screen.width / (float)Screen.height;
        if(current_ratio >= desired_ratio)
        {
            Camera.main.orthographicSize = (target_Height / 4) / unitsPerPixel;
        }
        else
        {
            // For 540x740 on a 1080x2340 screen, 0.46 is below 0.73, so the size is 4.5 times
            // 1.58, about 7.12.
            float differenceInSize = desired_ratio / current_ratio;
            Camera.main.orthographicSize = (target_Width / 4 / unitsPerPixel) * differenceInSize;
        }
    }
}
