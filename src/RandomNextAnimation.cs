/*
 * Picks a weighted random transition each time its animator state is entered. Awake turns the
 * probabilities list into running totals. On entry it draws a number up to the last total and
 * writes the chosen index, counted from 1, to transitionIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomNextAnimation : StateMachineBehaviour {

  private float[] probabilitiesSum;
  private int count;
  public List<float> probabilities = new List<float>();

	void Awake(){
    count = probabilities.Count;
    if (count <= 0){
      return;
    }

    probabilitiesSum = new float[count];
    probabilitiesSum[0] = probabilities[0];
    for (int i = 1; i < count; i++){
      probabilitiesSum[i] = probabilitiesSum[i-1] + probabilities[i];
    }
  }

	override public void OnStateEnter(Animator animator,
                                    AnimatorStateInfo stateInfo,
                                    int layerIndex) {
    OnState(animator);
	}

  private void OnState(Animator animator){
    if (count <= 0){
      return;
    }
    float random = Random.Range(0.0f, probabilitiesSum[count-1]);
    int index = 0;
    for (int i = 0; i < count; i++){
      // For example, weights 1 and 3 give totals 1 and 4, so a draw of 2.5 picks index 1 and sets
      // transitionIndex to 2.
      if (random < probabilitiesSum[i]) {
        index = i;
        break;
      }
    }
    animator.SetInteger("transitionIndex", index + 1);
  }
}
