/*
 * Component whose Start and Update callbacks have empty bodies.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour
{
    void Start()
    {
        
    }

   
    void Update()
    {
        
    }
}
