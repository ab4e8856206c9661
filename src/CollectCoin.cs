/*
 * Shows a rising "+N" label each time its object is enabled: OnEnable sets the text and position
 * and starts showAnim, Update moves it up at 300 units per second, and showAnim fades the text out
 * and then disables the object, so re-enabling replays it.
 */
using System.Collections;
using UnityEngine;

public class CollectCoin : MonoBehaviour {
    private Transform _transform;
    public tk2dTextMesh text;
    private Color col;

    private float translateSpeed = 300;
    private float targetDuration = 0.5f;

    private void Awake() {
        _transform = transform;
        col = text.color;
    }

    private void OnEnable() {
        text.text = "+" + X.i.GetCoinIncrement();
        _transform.localPosition = Vector3.zero;
        StartCoroutine(showAnim());
    }
    void Update() {
        _transform.Translate(Vector3.up * translateSpeed * Time.deltaTime);
    }

    IEnumerator showAnim(){
        col.a = 1;
        text.color = col;
		// An increment of 5 gives scale 1.5.
		text.transform.localScale = new Vector3(1 + X.i.GetCoinIncrement() / 10f,1 + X.i.GetCoinIncrement() / 10f,1);
        float time = 0;
        yield return new WaitForSeconds(0.2f);
        while (time < targetDuration){
            col.a = 1 - time / targetDuration;
            text.color = col;
            time += 0.05f;
            yield return new WaitForSeconds(0.05f);    
        }

        gameObject.SetActive(false);
    }
}
