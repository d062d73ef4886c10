/*
 * Turns on the animators in Animators one at a time, one every ActivationDeltaTime seconds, then
 * removes this component after the last one.
 */
using UnityEngine;

public class AnimationActivator : MonoBehaviour {

    public Animator[] Animators;
    public float ActivationDeltaTime;
    private float curentTime;

    private int index;

    void Update()
    {
        curentTime += Time.deltaTime;
        if (curentTime < ActivationDeltaTime)
        {
            return;
        }
        curentTime = 0;

        if (Animators.Length <= index)
        {
            Destroy(this);
            return;
        }

        Animators[index].enabled = true;
        ++index;
    }
}
