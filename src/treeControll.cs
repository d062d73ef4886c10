/*
 * Each frame moves value toward newValue by at most changeSpeed per second and passes it to the
 * child animator's Blend parameter; Start sets newValue equal to value.
 */
using UnityEngine;

public class treeControll : MonoBehaviour {

	private Animator animator;
    public float value;
    public float newValue { get; private set; }
    public float changeSpeed = 0.1f;

	// Use this for initialization
	void Start () {
        animator = this.gameObject.GetComponentInChildren<Animator>();
        newValue = value;
	}

	// Update is called once per frame
	void Update () {
        float delta = newValue - value;
        float sign = (delta > 0) ? 1 : -1;
        float shift = changeSpeed * Time.deltaTime;

        // Snaps to the target once the remaining gap fits within one frame's step, so value never
        // overshoots.
        if ((delta * sign) > shift)
        {
            value += shift * sign;
        }
        else
        {
            value = newValue;
        }

        animator.SetFloat("Blend", value);
	}
}
