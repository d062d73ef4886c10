/*
 * Makes a lamp and its aura pulse. Brightness moves linearly between 0.3 and 1 at a random speed
 * per lamp, reverses at each bound, and is written to the alpha of both sprites. Both sprites copy
 * the enabled state of the grandparent's SpriteRenderer once at Start.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class light : MonoBehaviour
{

    float britnes;
    float changeSpeed;
    SpriteRenderer aura;
    SpriteRenderer lamp;
    float sign = 1;
    static float maxBritnes = 1;
    static float minBritnes = 0.3f;

    // Use this for initialization
    void Start()
    {
        britnes = Random.Range(0.0f, 1);
        float time = Random.Range(1.5f, 2);
        // The speed covers the 0.7 range in 1.5 to 2 seconds. A start value below 0.3 simply rises
        // until it enters the band.
        changeSpeed = (maxBritnes - minBritnes) / time;
        bool isVisible = ((SpriteRenderer)transform.parent.parent.GetComponent(typeof(SpriteRenderer))).enabled;
        aura = gameObject.GetComponent<SpriteRenderer>();
        // Index 0 is this object's own renderer, the aura, so index 1 is the first child renderer
        // found.
        lamp = gameObject.GetComponentsInChildren<SpriteRenderer>()[1];
        aura.enabled = isVisible;
        lamp.enabled = isVisible;
    }

    // Update is called once per frame
    void Update()
    {
        britnes += sign * changeSpeed*Time.deltaTime;
        changeAlpha(aura, britnes);
        changeAlpha(lamp, britnes);
        if(britnes> maxBritnes)
        {
            sign = -1;
        }
        if(britnes < minBritnes)
        {
            sign = 1;
        }
    }

    void changeAlpha(SpriteRenderer SR,float alpha)
    {
        Color newColor = SR.color;
        newColor.a = alpha;
        SR.color = newColor;
    }
}
