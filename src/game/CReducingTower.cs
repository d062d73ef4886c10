/*
 * A cannon variant whose attack is a scripted laser sequence. Start caches the "sphere" child, its
 * "main_ray" and its "end" and "start_1" to "start_3" points, then hides them. onHeroCome shows or
 * hides the sphere. fireFly, run as a coroutine, turns the sphere toward the target, grows three
 * source beams and extends the main ray to the target. It then tints the target and scales it down
 * to 0.3, retracts everything and calls finishWorking on the target. Each timed step goes through
 * parametrsRange, which feeds per-frame values to a callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace game
{
public class CReducingTower : CCannon
{
    private delegate void changeParametr(float value);
    
    private GameObject reduser;
    private GameObject mainRay;
    private List<RectTransform> startLaserPoints = new List<RectTransform>();
    private float[] lazersSkale = new float[4];

    // Use this for initialization
    void Start ()
    {
        // A weather state already set is kept; only the null state is replaced with the reducer
        // state.
        if(weather == E_WEATHER_STATES.E_NULL_WEATHER)
            weather = E_WEATHER_STATES.E_REDUCER;
        audioSource = gameObject.AddComponent<AudioSource>();
        cannonObj = gameObject.GetComponent<CUniversalObject>();
        
        reduser = CommonIncludes.getChildGameObject(gameObject, "sphere");
        mainRay = CommonIncludes.getChildGameObject(reduser, "main_ray");

        // Index 0 is the end point and indices 1 to 3 are the sources, which is why the loops here
        // start at 1.
        startLaserPoints.Add(CommonIncludes.getChildGameObject(reduser, "end").GetComponent<RectTransform>());

        for (var  i = 1; i <= 3; i++)
        {
            startLaserPoints.Add(CommonIncludes.getChildGameObject(reduser, "start_" + i).GetComponent<RectTransform>());
            lazersSkale[i] = startLaserPoints[i].transform.localScale.x;
            startLaserPoints[i].gameObject.SetActive(false);
        }
        
        mainRay.SetActive(false);
        reduser.SetActive(false);
    }

    protected override void onHeroCome(bool isStartFire)
    {
        reduser.SetActive(isStartFire);
    }

    protected override IEnumerator fireFly(CUniversalObject target, bool isHeroFire)
    {
        float timePart = 0.3f;
        target.showMarker_V(true);

        // плавный поворот
        Vector3 delta = target.transform.position - reduser.transform.position;
        delta.z = 0f;
        Debug.Log($"delta: {delta}");
        Debug.Log($"delta norm: {delta.normalized}");
        Debug.Log($"delta magnitude: {delta.magnitude}");
        Debug.Log($"Acos X: {Mathf.Acos(delta.normalized.x)}");
        // Acos of the normalized x gives an unsigned angle from 0 to 180 degrees; the sign of y
        // makes targets below negative, so a delta of (0, -1) gives -90.
        float angleToTarget = Mathf.Rad2Deg * Mathf.Acos(delta.normalized.x) * Mathf.Sign(delta.y);
        // The turn always starts from 0 degrees and lasts one second.
        yield return parametrsRange(0f, angleToTarget, 1, angle => reduser.transform.rotation = Quaternion.Euler(0, 0f, angle));

        cannonObj.finishWorking();

        // Open the sources
        foreach (var laser in startLaserPoints)
        {
            laser.gameObject.SetActive(true);
        }
        yield return parametrsRange(0, 100, timePart, (t) =>
        {
            for (var i = 1; i <= 3; i++)
            {
                startLaserPoints[i].sizeDelta = new Vector2(t, 15);
            }
        });
        
        // It's time for reducing ray
        mainRay.SetActive(true);
        var startMainRayPosition = mainRay.transform.localPosition;
        var startYScale = startLaserPoints[2].transform.localScale.y;
        var mainRayTransform = mainRay.GetComponent<RectTransform>();
        mainRayTransform.sizeDelta = new Vector2(0f, 15f);
        // make ray bigger
        yield return parametrsRange(startYScale, 1f, timePart, (newYScale) => {mainRay.transform.localScale = new Vector3(1f, newYScale, 1f);});
        // Ray length is the distance to the target along the sphere's local x axis; at 1000 units
        // per second, 500 units take half a second.
        var maxWidth = Mathf.Abs(reduser.transform.InverseTransformVector(target.transform.position - mainRay.transform.position).x);
        var raySpeed = 1000;
        Debug.Log($"maxWidth: {maxWidth}");
        yield return parametrsRange(0, maxWidth, maxWidth/raySpeed, (w) => { mainRayTransform.sizeDelta = new Vector2(w, 15f); });

        // shrink the target
        yield return parametrsRange(0.5f, 1f, timePart, (c) => target.setTintColor(new Color(c, c, c)));
        yield return parametrsRange(1f, 0.3f, timePart, (t) => target.transform.localScale = new Vector3(t, t, t));
        
        // Turn off the sources
        yield return parametrsRange(15, 0, timePart, (t) =>
        {
            for (var i = 1; i <= 3; i++)
            {
                startLaserPoints[i].sizeDelta = new Vector2(100, t);
            }
        });
        for (var i = 1; i <= 3; i++) startLaserPoints[i].gameObject.SetActive(false);
        
        // make ray smaller
        var startPosition = mainRay.transform.localPosition;
        // The ray is moved to the target and rotated 180 degrees before it shrinks; its local
        // rotation and position are restored at the end.
        mainRay.transform.position = target.transform.position;
        mainRay.transform.localRotation = Quaternion.Euler(0, 0f, 180f);
        yield return parametrsRange(maxWidth, 0f, maxWidth/raySpeed, (w) => { mainRayTransform.sizeDelta = new Vector2(w, 15f); });
        mainRay.SetActive(false);
        yield return parametrsRange(1f, 0.5f, timePart, (c) => target.setTintColor(new Color(c, c, c)));
        
        // hit
        yield return null;
        target.finishWorking();
        
        // Off
        
        yield return new WaitForSeconds(0.1f);
        reduser.SetActive(false);
        mainRay.transform.localRotation = Quaternion.Euler(0, 0f, 0f);
        mainRay.transform.localPosition = startPosition;
    }
    
    /// <summary>
    /// Calls func with Lerp values once per frame while t, which grows by deltaTime/forTime, is
    /// below 1, then once with endValue so the end is always reached. forTime 0.3 at 60 fps gives
    /// about 18 frames; a forTime of 0 makes t infinite after one frame.
    /// </summary>
    private IEnumerator parametrsRange(float startValue, float endValue, float forTime, changeParametr func)
    {
        float t = 0;

        while (t < 1)
        {
            func(Mathf.Lerp(startValue, endValue, t));

            yield return null;
            t += Time.deltaTime/forTime;
        }
        func(endValue);
    }

    
}
}
