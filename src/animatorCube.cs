using UnityEngine;

public class animatorCube : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Turns 0.25 degrees per physics step, so the speed follows the fixed timestep, not the
        // frame rate.
        transform.Rotate(0,0,0.25f);
    }
}
