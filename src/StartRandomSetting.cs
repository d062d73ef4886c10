/*
 * Draws one speed between minSpeed and maxSpeed in Awake, writes it to the animator's speed
 * parameter on state entry, and sets transitionIndex to 1 on every state update.
 */
using UnityEngine;

public class StartRandomSetting : StateMachineBehaviour {
	public float minSpeed;
	public float maxSpeed;
	private float speed;

	void Awake(){
		speed = Random.Range (minSpeed, maxSpeed);
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		animator.SetFloat ("speed", speed);
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		animator.SetInteger ("transitionIndex", 1);
	}
}
