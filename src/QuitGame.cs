/*
 * Exits the running application through Application.Quit when Quit is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitGame : MonoBehaviour {

	public void Quit()
    {
        Application.Quit();
    }
}
