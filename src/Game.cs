/*
 * Runs one round: Update turns playerTransform at a speed easing toward an idle, throttle or brake
 * target, AddLoop counts laps and spawns enemies at set loop counts from a pool built in Awake,
 * and Crash spends lives until the last ends the round on the result screen. Arrow keys and the
 * public click methods switch the target, each resetting time and startSpeed so easing restarts
 * from the current speed. Enemies lower enemyDistance while updating; Update turns it into volume
 * and pitch for audio sources 1 and 2, then resets it to 1000. setShipStats supplies lives and
 * both speed coefficients.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class Game : MonoBehaviour, IScreen {
    public Transform playerTransform;
    public Transform enemyOrbit;
    public Player player;
    public List<GameObject> enemies = new List<GameObject>();
    public GameObject[] enemiesPrefabs;
    public GameObject[] planets;

    private bool throttle;
    private bool brake;
    public int loops;
    private float playerSpeed = 30;
    /// <summary>
    /// Idle target is defaultSpeed; throttle aims at defaultSpeed*(1+maxSpeedCoef) and brake at
    /// defaultSpeed*minSpeedCoef, so coefficients 1 and 0.5 give 144 and 36.
    /// </summary>
    private float defaultSpeed = 72;
    private float maxSpeed = 190;
    private float minSpeed = 20;
    public GameObject scoreObj;
    private tk2dTextMesh scoreMesh;
    public GameObject menu;
    private MenuScript menuScript;
    public bool paused;
    private bool immune;

    public AudioClip sndCrash;
    public AudioClip sndLoop;
    public AudioClip sndEnemySpawn;
    public AudioClip sndLoopIdle;
    public AudioClip sndLoopThrottle;
    public AudioClip sndLoopbrake;

    public tk2dTextMesh livesTxt;

    /// <summary>
    /// Seconds the speed takes to reach a new target after any throttle or brake change.
    /// </summary>
    float targetTime = 0.2f;
    int throttleLaps = 0;
    int brakeLaps = 0;
    int brakeCount = 0;


    /// <summary>
    /// Update indexes entries 0 to 2: 0 plays the engine loop, 1 and 2 carry proximity volume.
    /// </summary>
    private AudioSource[] audioSource;
    /// <summary>
    /// Smallest enemy-to-player distance reported since the last reset; 1000 is above
    /// soundDistance, so it silences the proximity sources.
    /// </summary>
    public float enemyDistance;
    private float soundDistance = 300;
    public float lastDistance;

    public GameObject objThrtottle;
    public GameObject objBrake;
    public GameObject objScore;
    public GameObject objAvoid;

    public tk2dAlphaControl alphaTutTxt1;
    public tk2dAlphaControl alphaTutTxt2;

    public tk2dTextMesh txtBestScore;
    
    tk2dAlphaControl alphaThrottle;
    tk2dAlphaControl alphaBrake;
    tk2dAlphaControl alphaScore;
    tk2dAlphaControl alphaAvoid;

    private float time;
    private float startSpeed;

	// Use this for initialization
	void Awake () {
        scoreMesh = scoreObj.GetComponent<tk2dTextMesh>();
        menuScript = menu.GetComponent<MenuScript>();

        // Builds the enemy pool first so ResetGame in OnEnable has enemies to shuffle.
        initEnemies();
        checkLoopsAchievements();
        audioSource = gameObject.GetComponents<AudioSource>();

       
        alphaThrottle = objThrtottle.GetComponent<tk2dAlphaControl>();
        alphaBrake = objBrake.GetComponent<tk2dAlphaControl>();
        alphaScore = objScore.GetComponent<tk2dAlphaControl>();
        alphaAvoid = objAvoid.GetComponent<tk2dAlphaControl>();
        alphaThrottle.initLists();
        alphaBrake.initLists();
        alphaScore.initLists();
        alphaTutTxt1.initLists();
        alphaTutTxt2.initLists();
        alphaAvoid.initLists();

        objAvoid.SetActive(false);


    }

    /// <summary>
    /// Runs only when X.sounds is true; stopping before swapping the clip restarts source 0 with
    /// the new loop.
    /// </summary>
    private void playEngineSound(AudioClip clip) {
        if (X.sounds) {
            audioSource[0].Stop();
            audioSource[0].clip = clip;
            audioSource[0].Play();
        }
    }
    
    /// <summary>
    /// Accumulated throttle and brake times; Tutorial waits for each to reach 0.7 s.
    /// </summary>
    float throttleDuration;
    float brakeDuration;

    void OnEnable(){
        enemyDistance = 1000;
        X.mode = X.MODE_GAME;
        ResetGame();
        X.i.coinsObj.SetActive(true);
        StartCoroutine(showScreen());
        playEngineSound(sndLoopIdle);
        // In the tutorial all hints start hidden and Tutorial spawns the first enemy later;
        // otherwise one enemy spawns at once.
        if (X.i.showTutorial) {
            objBrake.SetActive(false);
            objThrtottle.SetActive(false);
            objScore.SetActive(false);
            objAvoid.SetActive(false);
            StartCoroutine(Tutorial());
        } else {
            alphaTutTxt1.gameObject.SetActive(false);
            alphaTutTxt2.gameObject.SetActive(false);
            AddEnemy();
        }

        Color col = txtBestScore.color;
        txtBestScore.text = LocalizationManager.i.GetText(LString.BEST_SCORE) + ": " + X.i.record;
        col.a = 0.5f;
        txtBestScore.color = col;
    }

    /// <summary>
    /// pauseStatus is not read: any call while unpaused opens the pause menu.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus) {
        if (!paused) {
            PauseClick();
        }
    }

    // Update is called once per frame
    void Update () {
        if (throttle){
            throttleDuration += Time.deltaTime;
        }

        if (brake){
            brakeDuration += Time.deltaTime;
        }

        // objAvoid follows enemies[0] because after ResetGame deactivates every enemy, AddEnemy
        // enables the first inactive entry, which is enemies[0].
        if (X.i.showTutorial && objAvoid.activeInHierarchy) {
            objAvoid.transform.position = enemies[0].transform.position;
        }

        // Undoes the 1.2 pulse set in AddLoop, closing Time.deltaTime * 5 of the gap to 1 each
        // frame.
        float scale = Mathf.Lerp(scoreMesh.transform.localScale.x, 1, Time.deltaTime * 5);
        scoreMesh.transform.localScale = new Vector3(scale, scale, 1);
        if (Input.GetKeyDown(KeyCode.Escape)){
            if (!paused)
                PauseClick();
        }

        // Pitch follows Time.timeScale, so it drops to 0 while PauseClick holds timeScale at 0.
        audioSource[0].pitch = Time.timeScale;
        audioSource[1].pitch = Time.timeScale;
        audioSource[2].pitch = Time.timeScale;

        if (enemyDistance <= soundDistance && X.sounds) {
            // Volume rises as an enemy nears: at distance 150, val is (300-150)/300*2 = 1 and both
            // sources get 0.7; at 300 they get 0.
            float val = (soundDistance - enemyDistance) / soundDistance * 2;
            audioSource[1].volume = val * 0.7f;
            audioSource[2].volume = val * 0.7f;
            // A growing distance lowers source 1's pitch and a shrinking one raises it: at volume
            // 0.7 that is 1.04 versus 1.24, replacing the timeScale pitch set above.
            if (lastDistance < enemyDistance) {
                audioSource[1].pitch = 0.9f + 0.2f * audioSource[1].volume;
            } else {
                audioSource[1].pitch = 1.1f + 0.2f * audioSource[1].volume;
            }
            
        } else {
            audioSource[1].volume = 0;
            audioSource[2].volume = 0;
        }
        // Keeps this frame's value for the direction test, then resets so the next value comes
        // only from enemies updating after this point.
        lastDistance = enemyDistance;
        enemyDistance = 1000;

        if (!paused){
            if (throttle) {
                // Mathf.SmoothStep clamps its fraction, so after targetTime the speed holds the
                // target; easing from 72 toward 144, 0.1 s in gives 108.
                playerSpeed = Mathf.SmoothStep(startSpeed, defaultSpeed + defaultSpeed * maxSpeedCoef, time / targetTime);
            } else if (brake) {
                playerSpeed = Mathf.SmoothStep(startSpeed, defaultSpeed * minSpeedCoef, time / targetTime);
            } else {
                playerSpeed = Mathf.SmoothStep(startSpeed, defaultSpeed, time / targetTime);
            }

            playerTransform.Rotate(0, 0, -playerSpeed * Time.smoothDeltaTime);
        }

        // Counts from the last click, which resets it to 0.
        time += Time.smoothDeltaTime;

        if (Input.GetKeyDown(KeyCode.UpArrow)){
            ThrottleClick();
        }

        if (Input.GetKeyUp(KeyCode.UpArrow)){
            ThrottleRelease();
        }

        if (Input.GetKeyDown(KeyCode.DownArrow)) {
            BrakeClick();
        }

        if (Input.GetKeyUp(KeyCode.DownArrow)) {
            BrakeRelease();
        }

    }

    /// <summary>
    /// Instantiates 15, 10, 7 and 5 copies of prefabs 0 to 3, 37 in all, under enemyOrbit, then
    /// adds every child of enemyOrbit to enemies.
    /// </summary>
    void initEnemies(){
        GameObject enemyObject;

        for (int i = 0; i < 15; i++){
            enemyObject = Instantiate(enemiesPrefabs[0], enemyOrbit.position, Quaternion.identity) as GameObject;
            enemyObject.transform.parent = enemyOrbit;
        }

        for (int i = 0; i < 10; i++) {
            enemyObject = Instantiate(enemiesPrefabs[1], enemyOrbit.position, Quaternion.identity) as GameObject;
            enemyObject.transform.parent = enemyOrbit;
        }

        for (int i = 0; i < 7; i++) {
            enemyObject = Instantiate(enemiesPrefabs[2], enemyOrbit.position, Quaternion.identity) as GameObject;
            enemyObject.transform.parent = enemyOrbit;
        }

        for (int i = 0; i < 5; i++) {
            enemyObject = Instantiate(enemiesPrefabs[3], enemyOrbit.position, Quaternion.identity) as GameObject;
            enemyObject.transform.parent = enemyOrbit;
        }

        foreach (Transform child in enemyOrbit) {
            enemies.Add(child.gameObject);
        }
    }

    /// <summary>
    /// Swaps each index with a random index anywhere in the list, then deactivates every enemy so
    /// the round starts empty.
    /// </summary>
    void ShuffleEnemies(){
        GameObject temp;
        for (int i = 0; i < enemies.Count; i++){
            int rnd = Random.Range(0, enemies.Count);
            temp = enemies[i];
            enemies[i] = enemies[rnd];
            enemies[rnd] = temp;
        }

        for (int i = 0; i < enemies.Count; i++) {
            enemies[i].SetActive(false);
        }
    }

    void ResetGame(){
        paused = false;
        brake = false;
        throttle = false;

        // A revived run keeps loops and the enemies still active and grants immunity, which
        // AddLoop clears on the next lap.
        if (!X.i.revived){
            loops = 0;
            ShuffleEnemies();

            for (int i = 0; i < enemies.Count; i++) {
                enemies[i].SetActive(false);
            }
        }else{
            immune = true;
        }

        scoreMesh.text = loops.ToString();

        for (int i = 0; i < planets.Length; i++){
            planets[i].SetActive(false);
        }

        // Exactly one random planet is shown per reset.
        int rndPlanet = Random.Range(0, planets.Length);
        planets[rndPlanet].SetActive(true);
    }

    public void ThrottleClick(){
        // Releasing brake first keeps the two modes exclusive; the values BrakeRelease sets are
        // then overwritten for throttle.
        if (brake){
            BrakeRelease();
        }

        brakeDuration = 0;
        playEngineSound(sndLoopThrottle);
        brakeLaps = 0;
        time = 0;
        startSpeed = playerSpeed;
        throttle = true;
        player.setWarp(true);
    }

    public void ThrottleRelease(){
        // Guarded so a key-up without a press does nothing.
        if (throttle){
            throttleDuration = 0;
            playEngineSound(sndLoopIdle);
            time = 0;
            startSpeed = playerSpeed;
            throttle = false;
            player.setWarp(false);
            throttleLaps = 0;
        }
    }

    public void BrakeClick(){
        if (throttle){
            ThrottleRelease();
        }
        playEngineSound(sndLoopbrake);
        throttleLaps = 0;
        time = 0;
        startSpeed = playerSpeed;
        brake = true;
        brakeCount++;
    }

    public void BrakeRelease() {
        if (brake){
            playEngineSound(sndLoopIdle);
            time = 0;
            startSpeed = playerSpeed;
            brake = false;
            brakeLaps = 0;
        }
    }

    /// <summary>
    /// Time.timeScale 0 freezes the round; GameMenu's continueClick or menuClick sets it back to 1.
    /// </summary>
    public void PauseClick(){
        paused = true;
        Time.timeScale = 0;
        X.i.gameMenuObj.SetActive(true);
        audioSource[1].volume = 0;
        audioSource[2].volume = 0;

    }

    public void AddLoop(){
        // During the tutorial laps are not counted, scored or rewarded.
        if (X.i.showTutorial) return;

        brakeCount = 0;
        if (throttle) {
            throttleLaps ++;
        }
        if (brake){
            brakeLaps++;
        }
        
        updateThrottleBrakeAchievements();
        X.i.totalLoops ++;
        updateLoopsAchievements();
        X.i.coins += X.i.GetCoinIncrement();
        immune = false;

        loops++;
        Color col = txtBestScore.color;
        // Once loops passes the record the label shows the current loops at full alpha: with
        // record 10 and loops 11 it shows 11 at alpha 1.
        if (X.i.record >= loops) {
            txtBestScore.text = LocalizationManager.i.GetText(LString.BEST_SCORE) + ": " + X.i.record;
            col.a = 0.5f;
        } else {
            txtBestScore.text = LocalizationManager.i.GetText(LString.BEST_SCORE) + ": " + loops;
            col.a = 1f;
        }
        txtBestScore.color = col;
        scoreMesh.transform.localScale = new Vector3(1.2f, 1.2f, 1);
        // Smaller text scale from three digits on.
        if (loops < 100) {
            scoreMesh.scale = new Vector3(0.5f, 0.5f, 1f);
        }else{
            scoreMesh.scale = new Vector3(0.35f, 0.35f, 1f);
        }
        scoreMesh.text = loops.ToString();

        // Spawns one more pooled enemy at each of these fifteen loop counts.
        if (loops == 5 || loops == 9 || loops == 17 || loops == 35 || loops == 44 || loops == 55 || loops == 77 || loops == 88 || loops == 110 || loops == 122 || loops == 144 || loops == 155 || loops == 177 || loops == 188 || loops == 200) {
            AddEnemy();
        }
        X.i.playSound(sndLoop, 0.3f);
    }

    /// <summary>
    /// Enables the first inactive pooled enemy and plays the spawn sound; does nothing when all are
    /// active.
    /// </summary>
    void AddEnemy(){
        for (int i = 0; i < enemies.Count; i++){
            if (!enemies[i].activeInHierarchy){
                enemies[i].SetActive(true);
                X.i.playSound(sndEnemySpawn, 1f);
                break;
            }
        }
    }



    void updateThrottleBrakeAchievements(){
        
    }

    void updateLoopsAchievements(){
    }

    void checkLoopsAchievements(){

    }

    public void Crash(Vector3 pos){
        objAvoid.SetActive(false);
        // While immune, crashes are ignored apart from hiding objAvoid. With 3 lives, the first
        // two crashes leave 2 and 1; the third ends the round.
        if (!immune) {
            X.i.playSound(sndCrash, 1f);
            if (lives > 1) {
                lives--;
                livesTxt.text = lives.ToString();
            } else {
                X.i.explode(player.currentPlayer.transform.position);
                player.currentPlayer.SetActive(false);
                lives = 0;
                livesTxt.text = lives.ToString();
                // Passes loops to X.i.setScore before hideScreen switches to X.i.resultObj.
                X.i.setScore(loops);
                StartCoroutine(hideScreen(X.i.resultObj));
            }
            X.i.explode(pos);
        }
    }

    /// <summary>
    /// Walks through the throttle, brake and avoid hints in order: it waits until throttleDuration
    /// and then brakeDuration reach 0.7 s, keeps the avoid hint 5 s after the first enemy spawns,
    /// then shows the score and clears showTutorial so AddLoop counts laps.
    /// </summary>
    public IEnumerator Tutorial() {
        yield return new WaitForSeconds(1f);

        objThrtottle.SetActive(true);
        objThrtottle.GetComponent<Animation>().Play();
        yield return StartCoroutine(alphaThrottle.Fade(0, 1, 1));

        while (throttleDuration < 0.7f) {
            yield return new WaitForSeconds(0.05f);
        }

        StartCoroutine(alphaTutTxt1.Fade(1, 0, 0.5f));

        objThrtottle.GetComponent<Animation>().Stop();
        objBrake.SetActive(true);
        objBrake.GetComponent<Animation>().Play();
        yield return StartCoroutine(alphaBrake.Fade(0, 1, 1));
        while (brakeDuration < 0.7f) {
            yield return new WaitForSeconds(0.05f);
        }

        objBrake.GetComponent<Animation>().Stop();
        yield return StartCoroutine(alphaTutTxt2.Fade(1, 0, 0.5f));

        alphaAvoid.setAlpha(1f);
        AddEnemy();

        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(alphaAvoid.Fade(1, 0, 2));

        objScore.SetActive(true);
        yield return StartCoroutine(alphaScore.Fade(0, 1, 0.5f));

        X.i.showTutorial = false;
    }

    public IEnumerator showScreen() {
        yield return StartCoroutine(X.i.foregroundFadeOut(true, 0.4f));
    }

    /// <summary>
    /// Waits a second, sets paused to stop the player's turning, fades out, restores timeScale and
    /// swaps this screen for activate.
    /// </summary>
    public IEnumerator hideScreen(GameObject activate) {
        yield return new WaitForSeconds(1f);
        paused = true;
        yield return StartCoroutine(X.i.foregroundFadeOut(false, 0.4f));
        Time.timeScale = 1f;
        gameObject.SetActive(false);
        activate.SetActive(true);
    }

    private float maxSpeedCoef;
    private float minSpeedCoef;

    private int lives;
    /// <summary>
    /// Must run before play: until it does, lives is 0 and both coefficients are 0, so throttle
    /// aims at 72 and brake at 0. id indexes X.i.shipStat.
    /// </summary>
    public void setShipStats(int id) {
        lives = X.i.shipStat[id].lives;
        livesTxt.text = lives.ToString();
        maxSpeedCoef = X.i.shipStat[id].maxSpeed;
        minSpeedCoef = X.i.shipStat[id].minSpeed;
    }

}
