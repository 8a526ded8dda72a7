/*
 * Each LateUpdate, moves the capture camera to the main camera's x and y snapped toward zero onto
 * a grid of 1/pixelSize world units, keeping the capture camera's own z. The whole-unit part and
 * the fraction are handled apart, so only the fraction is quantised.
 */
using UnityEngine;
using Unity.Mathematics;

public class CameraScript : MonoBehaviour
{
    private Camera mainCam;
    public Camera captureCam;

    private float offsetX;
    private float offsetY;
    private int pixelSize;
    // Start is called before the first frame update
    void Start()
    {
        mainCam = Camera.main;
    }

    void LateUpdate() {
        // Integer division: a 480-pixel-high view gives 12 steps per world unit.
        pixelSize = mainCam.pixelHeight / 40;

        // C# % keeps the sign of x, so -2.37 gives -0.37; ceil then truncates toward zero, and
        // with 12 steps x ends at -2 - 4/12 = -2.333.
        offsetX = mainCam.transform.position.x % 1;
        if(offsetX >= 0){
            offsetX = math.floor(offsetX * pixelSize) / pixelSize;
        }else{
            offsetX = math.ceil(offsetX * pixelSize) / pixelSize;
        }
            
        if(mainCam.transform.position.x >= 0){
            offsetX = offsetX + math.floor(mainCam.transform.position.x);
        }else{
            offsetX = offsetX + math.ceil(mainCam.transform.position.x);
        }

        offsetY = mainCam.transform.position.y % 1;
        if(offsetY >= 0){
            offsetY = math.floor(offsetY * pixelSize) / pixelSize;
        }else{
            offsetY = math.ceil(offsetY * pixelSize) / pixelSize;
        }

        if(mainCam.transform.position.y >= 0){
            offsetY = offsetY + math.floor(mainCam.transform.position.y);
        }else{
            offsetY = offsetY + math.ceil(mainCam.transform.position.y);
        }

        captureCam.transform.position = new Vector3(offsetX, offsetY, captureCam.transform.position.z);
    }
}
