/*
 * Draws a dotted preview of a throw. DrawTrace removes the previous dots, then steps a simple
 * gravity simulation from pos0 with starting velocity dir and places alternating large and small
 * dot instances, which DeleteTrace later destroys.
 */
using UnityEngine;
using System.Collections;

public class Trace : MonoBehaviour {
	public GameObject trace;
	private ArrayList _trace;
	private const float _Force = 100.0f;
	private float _Gravity = 0;
	private float _DeltaT;
	// Use this for initialization
	void Start () {
		_trace = new ArrayList();
		_Gravity = -Physics.gravity.y;
		_DeltaT = 0.05f;
	}
	
	public void DrawTrace (Vector3 pos0, Vector3 dir) {
		DeleteTrace();
		Vector3 velocity = dir;
		Vector3 newPos = pos0;
		GameObject o;
		// Because of the post-increment test, the body runs with i from 1 to 10, giving ten dots.
		for (int i = 0; 10 > i++; ) {
		// increase amount of gravity being applied
			velocity += new Vector3 (0,-_Gravity) * _DeltaT;
			// Each step adds 0.05 s of gravity, then moves by half that interval. With a gravity
			// of -9.81, the vertical speed drops by about 0.49 per dot.
			newPos += velocity * (_DeltaT/2);
			newPos.z = 1;
			o = (GameObject) Instantiate(trace,
                                    newPos,
                                    this.gameObject.transform.rotation);

			if ((i%2) == 0) {
				o.renderer.material = Resources.Load("Materials/line_circle_b") as Material;
				o.transform.localScale = new Vector3(0.75f-(i/25.0f),0.75f-(i/25.0f),0.75f-(i/25.0f));
			} else {
				o.renderer.material = Resources.Load("Materials/line_circle_s") as Material;
				o.transform.localScale = new Vector3(0.5f-(i/25.0f),0.5f-(i/25.0f),0.5f-(i/25.0f));
			}		
			_trace.Add(o);
		}
	}
	
	public void DeleteTrace () {
		if (_trace.Count <= 0) return;
		foreach (GameObject o in _trace) {
			Destroy(o);
		}
		_trace.Clear();
	}
}
