/*
 * Offers one method that quits the running application when called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneControlls : MonoBehaviour
{
    public void ExitGame()
    {
        Application.Quit();
    }
}
