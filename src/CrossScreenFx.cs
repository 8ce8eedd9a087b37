/*
 * Moves this object from a source point to a destination over timeToHit seconds, along an eased
 * straight line bent sideways in x. Fire sets up one flight, and Update advances it each frame
 * until the timer passes timeToHit.
 */
using UnityEngine;

public class CrossScreenFx : MonoBehaviour {
	
	public float timeToHit = 2;
	public float curveAmt = 0.1f;
	public float fudgeStartDist;
	
	public AnimationCurve easing;
	AnimationCurve curveCtrl;
	public AnimationCurve[] curveCtrls;
	
	float timer = 0;
	bool firing;
	
	ParticleSystem pSys;
	
	Vector3 sourcePt;
	Vector3 destPt;
	
	Vector3 linearPath;
	
	float curveExtent;
	float curveProgress;
	
	void Update() {
		if (firing) {
			if (timer <= timeToHit) {
				timer += Time.deltaTime;
				linearPath = Vector3.Lerp(sourcePt, destPt, easing.Evaluate(timer/timeToHit));
				curveProgress = curveExtent * curveCtrl.Evaluate(timer/timeToHit);
				
				transform.position = new Vector3(linearPath.x + curveProgress, linearPath.y, linearPath.z);
			} else {
				firing=false;
			}
		}
	}
	
	public void Fire(Vector3 source, Vector3 destination) {
		
		sourcePt = source;
		destPt = destination;
		
		sourcePt.z = 0;
		
		firing = true;
		timer = 0;
		
		int n = Random.Range(0, curveCtrls.Length);
		curveCtrl = curveCtrls[n];
		
		// The bend scales with distance: points 10 apart with curveAmt 0.1 give a peak x offset of
		// 1, times the chosen curve, with a random sign.
		curveExtent = Vector3.Distance(sourcePt, destPt) * curveAmt;
		
		if (Random.value > 0.5f) { curveExtent *= -1; }
	}
	
}
