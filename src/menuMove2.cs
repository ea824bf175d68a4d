/*
 * Pressing X returns from the credits screen to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class menuMove2 : MonoBehaviour
{
    public GameObject creditsScreen;
    public GameObject mainMenuScreen;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.X))
        {
            mainMenuScreen.SetActive(true);
            creditsScreen.SetActive(false);
        }
    }
}
