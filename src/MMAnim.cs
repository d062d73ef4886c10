/*
 * Plays small one-off animations on GameObjects passed in by callers: a vertical bob of the
 * position, a squash of the local scale, an easing of an Animator's speed, and a blink state. Each
 * timed effect is a coroutine behind its own bool. A repeat call while that effect runs is
 * dropped, even when it targets a different object. The flag clears only after the final frame.
 */
using UnityEngine;
using System.Collections;

public class MMAnim : MonoBehaviour {

	/// <summary>
	/// Ignored while a bob is already running on any object, because this component has a single
	/// guard flag for it.
	/// </summary>
	public void airshipAnim( GameObject obj ) { 
		if( airshipC_start == false ) {
			StartCoroutine( airshipC( obj ) );
		}
	}

	private bool airshipC_start = false;
	/// <summary>
	/// Rises 0.2 units over 0.5 s, then returns to the position it had at the start. Lerp clamps
	/// its fraction at 1, so each half ends exactly on its target even when elapsed_time overshoots
	/// the timer.
	/// </summary>
	private IEnumerator airshipC( GameObject obj ) {
		airshipC_start = true;

		float elapsed_time = 0.0f;
		float _timer = 0.5f;
		Vector3 from_pos = obj.transform.position;
		Vector3 to_pos = from_pos + new Vector3( 0, 0.2f, 0 );
		
		// move up
		while (elapsed_time < _timer) {
			elapsed_time += Time.deltaTime;
			obj.transform.position = Vector3.Lerp ( from_pos, to_pos, elapsed_time / _timer );
			yield return new WaitForEndOfFrame();
		}
		elapsed_time = 0.0f;
		while (elapsed_time < _timer) {
			elapsed_time += Time.deltaTime;
			obj.transform.position = Vector3.Lerp ( to_pos, from_pos, elapsed_time / _timer );
			yield return new WaitForEndOfFrame();
		}
		
		airshipC_start = false;

		yield break;
	}

	public void slowLeg( GameObject leg ) {
		if( slowLegC_start == false ) {
			StartCoroutine( slowLegC( leg ) );
		}
	}

	private bool slowLegC_start = false;
	/// <summary>
	/// Eases the Animator speed from 3.5 down to 1 over one second. The speed is left at 1 when the
	/// coroutine ends.
	/// </summary>
	private IEnumerator slowLegC( GameObject leg ) {
		slowLegC_start = true;

		Animator anim = leg.GetComponent< Animator >();
		float elapsed_time = 0.0f;
		float _timer = 1.0f;
		// from 3.5 to 1
		while (elapsed_time < _timer) {
			elapsed_time += Time.deltaTime;
			anim.speed = Mathf.Lerp( 3.5f,1,elapsed_time/_timer );
			yield return new WaitForEndOfFrame();
		}

		slowLegC_start = false;

		yield break;
	}

	/// <summary>
	/// Restarts the named Animator state on every call; unlike the other effects it has no guard.
	/// </summary>
	public void girlEye( GameObject eye ) {
		eye.GetComponent<Animator>().Play("blinck");
	}

	public void tailScale( GameObject tail ) {
		if( tailC_start == false ) {
			StartCoroutine( tailC( tail ) );
		}
	}
	
	private bool tailC_start = false;
	/// <summary>
	/// Squashes the Y scale to 0.8 and back, taking 0.3 s each way. The scale is set as an absolute
	/// value, so it always ends at (1,1,1), whatever it was before the call.
	/// </summary>
	private IEnumerator tailC( GameObject tail ) {
		tailC_start = true;
		
		float elapsed_time = 0.0f;
		float _timer = 0.3f;
		Vector3 from_scale = new Vector3( 1, 1, 1 );
		Vector3 to_scale = new Vector3( 1, 0.8f, 1 );
		
		// move scale
		while (elapsed_time < _timer) {
			elapsed_time += Time.deltaTime;
			tail.transform.localScale = Vector3.Lerp ( from_scale, to_scale, elapsed_time / _timer ); 
			
			yield return new WaitForEndOfFrame();
		}
		elapsed_time = 0.0f;
		while (elapsed_time < _timer) {
			elapsed_time += Time.deltaTime;
			tail.transform.localScale = Vector3.Lerp ( to_scale, from_scale, elapsed_time / _timer );

			yield return new WaitForEndOfFrame();
		}
		
		tailC_start = false;
		
		yield break;
	}

	public void featherAnim( GameObject obj ) { 
		if( featherC_start == false ) {
			StartCoroutine( featherC( obj ) );
		}
	}
	
	private bool featherC_start = false;
	/// <summary>
	/// Same shape as the airship bob but downward: 0.14 units over 0.2 s each way.
	/// </summary>
	private IEnumerator featherC( GameObject obj ) {
		featherC_start = true;
		
		float elapsed_time = 0.0f;
		float _timer = 0.2f;
		Vector3 from_pos = obj.transform.position;
		Vector3 to_pos = from_pos - new Vector3( 0, 0.14f, 0 );
		
		// move down
		while (elapsed_time < _timer) {
			elapsed_time += Time.deltaTime;
			obj.transform.position = Vector3.Lerp ( from_pos, to_pos, elapsed_time / _timer );
			yield return new WaitForEndOfFrame();
		}
		elapsed_time = 0.0f;
		while (elapsed_time < _timer) {
			elapsed_time += Time.deltaTime;
			obj.transform.position = Vector3.Lerp ( to_pos, from_pos, elapsed_time / _timer );
			yield return new WaitForEndOfFrame();
		}
		
		featherC_start = false;
		
		yield break;
	}

}
