/*
 * Makes the sprite blink without end. It turns fully transparent, then opaque, each for a random
 * wait of 0 to 1 second, and then the coroutine starts a new copy of itself.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class BlinkEffect : MonoBehaviour
{
    private float time;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(blinkEffect());
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    IEnumerator blinkEffect()
    {
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        time = UnityEngine.Random.Range(0f, 1f);
        yield return new WaitForSeconds(time);

        gameObject.GetComponent<SpriteRenderer>().color = new Color(1,1,1, 1);

        time = UnityEngine.Random.Range(0f, 1f);
        yield return new WaitForSeconds(time);

        // Each cycle ends by starting a fresh coroutine instead of looping, so the blink goes on
        // until the component or object stops.
        StartCoroutine(blinkEffect());

    }
}
