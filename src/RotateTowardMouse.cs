/*
 * Aims the object at the mouse in world space; past ±90 degrees it is flipped around X so it
 * points left without being upside down.
 */
using UnityEngine;

public class RotateTowardMouse : MonoBehaviour
{
    void Update()
    {
        Vector3 fixMouse = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        fixMouse.Normalize();

        float rotZ = Mathf.Atan2(fixMouse.y, fixMouse.x) * Mathf.Rad2Deg;

        transform.rotation = Quaternion.Euler(0, 0, rotZ);

        if (rotZ < -90 || rotZ > 90)
        {
            transform.localRotation = Quaternion.Euler(180, 0, -rotZ);
        }
    }
}
