/*
 * Hooks the assigned button so that a click loads the scene at build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartButton : MonoBehaviour
{
    public Button startButton;

    private static UnityEngine.Events.UnityAction dt;

    void Start()
    {
        startButton.onClick.AddListener(delegate
        {
            SceneManager.LoadScene(0);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
