/*
 * Menu buttons: StartGame loads the TestRoom scene and EscapeGame quits the application; Start
 * shows the cursor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    private void Start()
    {
        Cursor.visible = true;
    }

    public void StartGame()
    {
        SceneManager.LoadScene("TestRoom");
    }

    public void EscapeGame()
    {
        Application.Quit();
    }
}
