/*
 * Runs the result screen: OnEnable updates the record streak in setButtons, saves, resets every
 * element to its dim starting state and starts showScreen. That coroutine fades in, counts the
 * score up, reveals best score, record stamp, ranks and buttons, then pulses the hangar or retry
 * button. X.animating is set during showScreen and hideScreen, and the click handlers ignore input
 * while it is set. hideScreen fades out and swaps this screen for another screen object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// game over screen button menu handler
/// </summary>
public class GameResult : MonoBehaviour, IScreen {
    public GameObject record;
    public tk2dTextMesh scoreTxt;
    public tk2dTextMesh bestScore;
    public GameObject reviveButton;
    public GameObject leaderboardButton;
    public GameObject achievementButton;
    public ranks ranksScript;

    /// <summary>
    /// Set when the run before a revive already made a new record, so the revive branch of
    /// setButtons does not count that record twice.
    /// </summary>
    private bool recordBeforeRevive;
    tk2dAlphaControl rankAlphaControl;
    public tk2dAlphaControl buttonAlphaControl, bestScoreAlphaControl, recordAlphaControl;

    public ParticleSystem countParticles;

    public AudioClip clipRecord;
    public AudioClip clipCount;
    public AudioClip clipCountEnd;

    public GameObject btnHangar;
    public GameObject btnRetry;

    AudioSource countAudio;

    private void Awake() {
        buttonAlphaControl.initLists();

        reviveButton.SetActive(true);
        achievementButton.SetActive(false);
        leaderboardButton.SetActive(false);
        rankAlphaControl = ranksScript.gameObject.GetComponent<tk2dAlphaControl>();



        countAudio = this.GetComponent<AudioSource>();
    }

    void OnEnable() {
        X.mode = X.MODE_GAME_RESULT;

        recordAlphaControl.initLists();
        record.SetActive(false);

        setButtons();

        StartCoroutine(showScreen());
        X.i.saveData();

        setDefaultScreen();


        // These run after setButtons, so the screen opens with revive, achievement and leaderboard
        // buttons hidden.
        reviveButton.SetActive(false);
        achievementButton.SetActive(false);
        leaderboardButton.SetActive(false);

        btnHangar.GetComponent<Animation>().Stop();
        btnRetry.GetComponent<Animation>().Stop();
    }

    public void AnimateButtons() {
        // The hangar button pulses when any locked ship is affordable; otherwise retry does.
        if (CanBuyShip()) {
            btnHangar.GetComponent<Animation>().Play();
        } else {
            btnRetry.GetComponent<Animation>().Play();
        }
    }

    private bool CanBuyShip(){
        // hangarShip and X.i.shipStat are read with the same index, so shipStat needs at least as
        // many entries.
        for (int i = 0; i < X.i.hangarShip.Length; i++) {
            if (X.i.hangarShip[i] == shipStatus.LOCKED && X.i.coins >= X.i.shipStat[i].price) {
                return true;
            }
        }
        return false;
    }



    void Update() {
        // Eases the score text back from the 1.3 pulse set in AnimateScore toward 1.
        float scale = Mathf.Lerp(scoreTxt.transform.localScale.x, 1, Time.deltaTime * 4);
        scoreTxt.transform.localScale = new Vector3(scale, scale, 1);
    }

    void setDefaultScreen() {
        Color col = bestScore.color;
        if (X.i.newRecord) {
            col.a = 1f;
        }
        else {
            col.a = 0.45f;
        }
        bestScore.color = col;

        bestScoreAlphaControl.initLists();

        // Ranks and buttons start at 0.1 alpha and best score at 0, matching the starting values
        // of the fades in showScreen.
        rankAlphaControl.setAlpha(0.1f);
        buttonAlphaControl.setAlpha(0.1f);
        bestScoreAlphaControl.setAlpha(0f);
        scoreTxt.text = "0";
        bestScore.text = LocalizationManager.i.GetText(LString.BEST_SCORE) + ": " + X.i.record;
    }

    void setButtons() {
        // Example: a first run with a new record adds 1 and sets recordBeforeRevive; if the
        // revived run keeps newRecord, nothing more is added. A revived run that gets no new
        // record zeroes recordsInRow.
        if (X.i.revived) {
            if (!X.i.newRecord) {
                X.i.recordsInRow = 0;
            }
            if (X.i.newRecord && !recordBeforeRevive) {
                X.i.recordsInRow += 1;
            }
            reviveButton.SetActive(false);
            achievementButton.SetActive(true);
            leaderboardButton.SetActive(true);
        }
        else {
            if (X.i.newRecord) { X.i.recordsInRow += 1; recordBeforeRevive = true; }
            else recordBeforeRevive = false;
            reviveButton.SetActive(true);
            achievementButton.SetActive(false);
            leaderboardButton.SetActive(false);
        }
    }

    public void retryClick() {
        if (!X.animating) {
            // A retry without a new record breaks the streak; clearing revived makes
            // Game.ResetGame treat the next run as a fresh one.
            if (!X.i.newRecord) {
                X.i.recordsInRow = 0;
            }
            X.i.revived = false;
            StartCoroutine(hideScreen(X.i.gameObj));
        }
    }

    public void reviveClick(){
        if (!X.animating) {
            watchVideo();
        }
    }

    public void hangarClick() {
        if (!X.animating) {
            StartCoroutine(hideScreen(X.i.hangarObj));
        }
    }

    public void leaderboardClick() {
    }

    public void achievementClick() {
    }

    public void watchVideo() {
    }

    /// <summary>
    /// Order and timing: foreground fade 0.3 s, score count, best score fade, record stamp plus a
    /// 0.3 s wait on a new record, rank fade, 0.3 s, button fade, 0.15 s, save, 0.15 s, button
    /// pulse.
    /// </summary>
    public IEnumerator showScreen() {

        X.animating = true;

        yield return StartCoroutine(X.i.foregroundFadeOut(true, 0.3f));

        yield return StartCoroutine( AnimateScore());

        

        StartCoroutine(bestScoreAlphaControl.Fade(0,1,0.3f));

        if (X.i.newRecord) {
            X.i.playSound(clipRecord, 1f);
            StartCoroutine(recordAnimation());
            yield return new WaitForSeconds(0.3f);
        }

        StartCoroutine(rankAlphaControl.Fade(0.1f, 1, 0.3f));
        yield return new WaitForSeconds(0.3f);

        StartCoroutine(buttonAlphaControl.Fade(0.1f, 1, 0.3f));
        yield return new WaitForSeconds(0.15f);
        X.i.saveData();

        // While X.i.ranksScript.claiming is true, X.animating stays set after this sequence.
        if (!X.i.ranksScript.claiming)
            X.animating = false;

        yield return new WaitForSeconds(0.15f);
        AnimateButtons();

    }

    public IEnumerator AnimateScore() {
        int score = 0;
        countAudio.volume = 0;
        // Counts one point every 0.05 s, so a score of 40 takes 2 s; volume climbs toward 0.5 and
        // the last point silences it, emits 100 particles and pulses the text. A score of 0 skips
        // the loop and its end effects.
        while (score < X.i.score) {
            score++;
            scoreTxt.text = score + "";
            if (X.sounds) {
                countAudio.volume = score / (float)X.i.score * 0.5f;
            }
            if (score == X.i.score) {
                countAudio.volume = 0;
                countParticles.Emit(100);
                X.i.playSound(clipCountEnd, 1f);
                scoreTxt.transform.localScale = new Vector3(1.3f, 1.3f, 1);
            }
            yield return new WaitForSeconds(0.05f);

        }
    }

    public IEnumerator hideScreen(GameObject activate) {
        // Holds X.animating for the whole fade so no second click starts another transition.
        X.animating = true;
        yield return StartCoroutine(X.i.foregroundFadeOut(false, 0.5f));
        gameObject.SetActive(false);
        activate.SetActive(true);

        X.animating = false;
    }

    public IEnumerator recordAnimation() {
        float animTime = 0.3f;
        float time = 0;
        recordAlphaControl.setAlpha(0);
        // Scales the stamp from 20 toward 1 in 0.03 s steps over 0.3 s while fading it in, then
        // shakes X.i.resultObj.
        float startScale = 20f;
        float scale = 20f;
        record.transform.localScale = new Vector3(scale, scale, 1);
        record.SetActive(true);
        StartCoroutine(recordAlphaControl.Fade(0, 1, animTime));
        while (time < animTime) {
            scale = Mathf.SmoothStep(startScale, 1, time / animTime);
            record.transform.localScale = new Vector3(scale, scale, 1);
            time += 0.03f;
            yield return new WaitForSeconds(0.03f);

        }
        StartCoroutine(X.i.shake(X.i.resultObj.transform, 5, 0.15f));
    }
}
