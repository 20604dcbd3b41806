/*
 * Endlessly fades a bulb's material colour, both emission and base, between random colours.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LightChanger : MonoBehaviour
{
    private Renderer R_bulb;
    private Light L_bulblight;
    private float duration = 5.0f;
    private float smoothness = 0.02f;

    [Range(1.0f, 5.0f)] public float valmul = 3f;

    public Color currentColor = Color.white;
    // Start is called before the first frame update
    void Start()
    {
        R_bulb = GetComponent<Renderer>();

        StartCoroutine("LerpColor");
    }

    IEnumerator LerpColor()
    {
        float progress = 0;
        // 0.02 / 5 = 0.004 per step, so each fade takes 250 steps of 0.02 s, about 5 s.
        float increment = smoothness / duration;

        // Channels range from 0 to valmul, so they can go above 1 and glow brighter than white as
        // emission.
        Color startcolor = new Color(Random.value * valmul, Random.value * valmul, Random.value * valmul);
        Color endcolor = new Color(Random.value * valmul, Random.value * valmul, Random.value * valmul);


        while (progress < 1)
        {
            currentColor = Color.Lerp(startcolor, endcolor, progress);
            R_bulb.material.SetColor("_EmissionColor", currentColor);
            R_bulb.material.SetColor("_Color", currentColor);

            progress += increment;
            yield return new WaitForSeconds(smoothness);
        }
        // Restarts with a new pair of random colours, so the next fade begins from a fresh colour
        // rather than the last one.
        StartCoroutine("LerpColor");
    }
}
