/*
 * Declares the coroutines a screen implements to show and hide itself.
 */
using System.Collections;
using UnityEngine;

internal interface IScreen
{
    IEnumerator showScreen();
    IEnumerator hideScreen(GameObject go);
}
