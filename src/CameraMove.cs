/*
 * Each LateUpdate, places the main camera on the target's x and y, at z -10.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    public Transform targetObject;
    private Camera camara;

    private void Start()
    {
        camara = Camera.main; 
    }

    private void LateUpdate()
    {
        camara.transform.position = new Vector3(targetObject.position.x, targetObject.position.y, -10);
    }

}
