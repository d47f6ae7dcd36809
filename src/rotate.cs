/*
 * Moves the object around a world-origin circle of radius k, advancing b degrees every 0.05
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class rotate : MonoBehaviour
{
    float Angle;
    public float k, b;

    void Start()
    {
        Angle = 0;
        StartCoroutine(Orbit());
    }
    IEnumerator Orbit()
    {
        while (true)
        {
            Angle = Angle + b;
            // Dividing by Rad2Deg turns degrees into radians; angle 0 sits at (0, k).
            transform.position = new Vector3(k * Mathf.Sin(Angle / Mathf.Rad2Deg), k * Mathf.Cos(Angle / Mathf.Rad2Deg), 0);
            yield return new WaitForSeconds(0.05f);
        }
    }
}
