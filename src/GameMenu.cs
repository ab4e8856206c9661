/*
 * Drives the pause menu: Escape while it is active runs menuClick to leave the round for the main
 * menu, and continueClick hides it and clears gameScript.paused; both set Time.timeScale back to 1
 * after Game.PauseClick set it to 0.
 */
using UnityEngine;

/// <summary>
/// pause button menu handler
/// </summary>
public class GameMenu : MonoBehaviour {
 

    Game gameScript;

    private void Awake() {
        gameScript = X.i.gameObj.GetComponent<Game>();
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            menuClick();
        }
    }

    void continueClick(){
        this.gameObject.SetActive(false);
        gameScript.paused = false;
        Time.timeScale = 1;
    }

    void menuClick() {
        Time.timeScale = 1;
        this.gameObject.SetActive(false);
        X.i.gameObj.SetActive(false);
        X.i.menuObj.SetActive(true);
    }
}
