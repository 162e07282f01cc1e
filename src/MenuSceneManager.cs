/*
 * Public handlers for UI buttons that load scenes by name and show or hide a control panel. Each
 * name must match a scene included in the build. LoadScene with no mode replaces the current
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuSceneManager : MonoBehaviour
{
    public void loadBattleField()
    {
        SceneManager.LoadScene("battleField");
    }

    public void loadPlayGround()
    {
        SceneManager.LoadScene("play_ground");
    }

    public void loadNoBorderPlayGround()
    {
        SceneManager.LoadScene("noBorders");
    }

    public void loadRocketField()
    {
        SceneManager.LoadScene("rocket_field");
    }

    /// <summary>
    /// Assigned in the inspector. It is null until then, and the open and close calls dereference
    /// it.
    /// </summary>
    public GameObject ControlWidget;

    public void OpenControlWidget()
    {
        ControlWidget.SetActive(true);
    }

    public void CloseControlWidget()
    {
        ControlWidget.SetActive(false);
    }
}
