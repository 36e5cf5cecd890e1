/*
 * Rotates a tapped or clicked object tagged Spinner a quarter turn clockwise. Update polls input
 * every frame, and isMobile chooses touch or mouse input. A zero-direction raycast from the
 * pointer's world position finds the collider under it.
 */
using UnityEngine;

public class SpinnerController : MonoBehaviour
{
    RaycastHit2D hit;

    public bool isMobile = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        CheckForTouch();
    }

    public void CheckForTouch()
    {
        if (isMobile)
        {
            if (Input.touchCount > 0)
            {
                // Only the first finger counts, and only on the frame it touches down, so holding
                // a finger does not keep spinning.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(
                    Input.GetTouch(0).position),
                    Vector2.zero);
                    if (hit.collider != null)
                    {
                        if (hit.transform.gameObject.tag == "Spinner")
                        {
                            GameObject currentSpinner = hit.transform.gameObject;
                            Debug.Log("Worked");
                            // Subtracts 90 degrees on z: a spinner at 90 goes to 0, and one at 0
                            // goes to -90, which Unity stores as 270.
                            currentSpinner.transform.eulerAngles = new Vector3(0f, 0f, currentSpinner.transform.eulerAngles.z - 90f);
                        }

                    }
                }
            }
        }

        else
        {
            // The mouse path mirrors the touch path and fires once per left-button press.
            if (Input.GetMouseButtonDown(0))
            {
                hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider != null)
                {
                    if (hit.transform.gameObject.tag == "Spinner")
                    {
                        GameObject currentSpinner = hit.transform.gameObject;
                        Debug.Log("Worked");
                        currentSpinner.transform.eulerAngles = new Vector3(0f, 0f, currentSpinner.transform.eulerAngles.z - 90f);
                    }
                }
            }
        }
    }
}
