/*
 * Moves one enemy around the orbit by rotating its own transform, which carries the offset model
 * child around the centre. OnEnable picks a random direction and speed and restarts the model's
 * slide-in. Update then fades the mirrorShadow sprite and bloom materials by rotation angle and
 * rotates unless game.paused is set. It also lowers X.i.gameScript.enemyDistance to this model's
 * distance from the player when that is smaller, so across all enemies it holds the nearest one.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : MonoBehaviour {
    public float defaultSpeed;
    public float altitude;
    public float random = 0.1f;
	public List<Material> bloom_1 = new List<Material>();
    public List<Material> bloom_2 = new List<Material>();
    

    private float speed;
    private Transform _transform;
    private Game game;
    private float targetX;
    private float startX;
    private Transform model;
    private float animDuration = 2;
    private float animTime = 0;
    private tk2dSprite mirrorShadow;
	private float maxAngle = 45f;
	private float alphaBloomValue = 0.7f;
	private float maxBloom = 0.4f;
    private int randDir;
    
    private bool hookAvoid;

	private void Awake () {
        _transform = transform;
        game = X.i.gameObj.GetComponent<Game>();
        model = _transform.FindChild("model");
        // Captured once from the prefab layout; each OnEnable starts the model 100 units left of
        // it so Update can slide it back.
        targetX = model.localPosition.x;
        mirrorShadow = _transform.FindChild("model/mirrorShadow").gameObject.GetComponent<tk2dSprite>();

		// Reading .material gives each renderer its own material instance, so the tint set in
		// Update changes only this enemy.
		foreach (Transform child in model) {
			if (child.name.Contains("bloom")){
				bloom_1.Add(child.gameObject.GetComponent<MeshRenderer>().material);
			}
		}

        foreach (Transform child in mirrorShadow.transform) {
            if (child.name.Contains("bloom")) {
                bloom_2.Add(child.gameObject.GetComponent<MeshRenderer>().material);
            }
        }
    }

    private void OnEnable(){
        // Range with int bounds excludes 2, so randDir is 0 or 1; direction 1 negates speed,
        // mirrors the model on y and turns the start angle from -90 to 90. With defaultSpeed 50
        // and random 0.1 the magnitude falls between 45 and 55.
        randDir = Random.Range(0, 2);
        speed = Random.Range(defaultSpeed * (1.0f - random), defaultSpeed * (1.0f + random)) * (randDir == 0 ? 1 : -1);

        if (randDir == 0) {
            model.localScale = new Vector3(1, 1, -1);
        } else {
            model.localScale = new Vector3(1, -1, -1);
        }
        _transform.rotation = Quaternion.Euler(0, 0, -90 + 180 * randDir);
        model.localPosition = new Vector3(targetX - 100, model.localPosition.y, -altitude);
        startX = model.localPosition.x;
        animTime = 0;

        if (X.i.showTutorial && !game.objAvoid.activeInHierarchy) {
            hookAvoid = true;
            game.objAvoid.transform.position = model.transform.position;
            game.objAvoid.transform.Translate(0, 0, -50);
            game.objAvoid.SetActive(true);
        }
    }
	
	private void Update () {
        if (hookAvoid) {
            game.objAvoid.transform.position = model.transform.position;
            game.objAvoid.transform.Translate(0, 0, -50);
        }

        float angle = _transform.eulerAngles.z;
        Color col = mirrorShadow.color;
        // Shadow alpha rises from 0 at 0 degrees to 1 at 180 and falls back to 0 at 360; both 90
        // and 270 give 0.5.
        if (angle >= 180){
            angle = angle % 180;
            col.a = 1 - angle / 180;
        }else{
            angle = angle % 180;
            col.a = angle / 180;
        }
        mirrorShadow.color = col;
        if (bloom_1.Count > 0) {
            Color tintColor_1 = bloom_1[0].GetColor("_TintColor");
            Color tintColor_2 = bloom_1[0].GetColor("_TintColor");

            // With alphaBloomValue 0.7 and maxBloom 0.4, a shadow alpha of 0.65 gives the model
            // bloom (0.65-0.3)/0.7*0.4 = 0.2 and the shadow bloom (0.7-0.65)/0.7*0.4, about 0.03.
            if (col.a > 1-alphaBloomValue) {
                tintColor_1.a = (mirrorShadow.color.a - (1 - alphaBloomValue)) / alphaBloomValue * maxBloom;
            }else{
                tintColor_1.a = 0;
            }

            if (col.a < alphaBloomValue) {
                tintColor_2.a = (alphaBloomValue - mirrorShadow.color.a) / alphaBloomValue * maxBloom;
            }else{
                tintColor_2.a = 0;
            }

            for (int i = 0; i < bloom_1.Count; i++) {
                bloom_1[i].SetColor("_TintColor", tintColor_1);
            }

            for (int i = 0; i < bloom_2.Count; i++) {
                bloom_2[i].SetColor("_TintColor", tintColor_2);
            }
        }
       

        // Eases the model from startX to targetX over 2 seconds; animTime is clamped so the last
        // step lands exactly on targetX and the block then stops running.
        if (animTime < animDuration){
            animTime += Time.deltaTime;

            if (animTime > animDuration){
                animTime = animDuration;
            }

            model.localPosition = new Vector3(Mathf.SmoothStep(startX, targetX, animTime / animDuration), 
                                              model.localPosition.y, model.localPosition.z);
        }
        if (!game.paused) {
            _transform.Rotate(0, 0, speed * Time.smoothDeltaTime);
        }
        float currentDistance = Vector3.Distance(model.transform.position, X.i.gameScript.player.currentPlayer.transform.position);

        if (X.i.gameScript.enemyDistance > currentDistance) {
            X.i.gameScript.enemyDistance = currentDistance;
        }
	}
}
