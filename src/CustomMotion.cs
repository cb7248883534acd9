/*
 * Drives an obstacle from level data: the setters scale raw integers into a speed vector, drag, an
 * oscillation rate, spin and a delay. Awake then disables Update and starts ApplyMotion. Once the
 * object is below the camera's top offset and the delay has passed, the body goes non-kinematic
 * and either oscillates in Update around its start position or moves at a constant velocity. Its
 * first non-floor collision after that hands it to plain physics.
 */
using UnityEngine;
using System.Collections;

public class CustomMotion : MonoBehaviour {
	public float delay = 0;		//Custom layers: Time
	public float bmrg;			//Custom layers: Direction; Boomerang is used as a constant factor
	public float startingTime;

	public Vector3 spdVec;		//Custom layers: Direction
	public Vector3 cntrVec;		//Custom layers: Direction
	public Vector3 startPos;	//Custom layers: Movement
	public Vector3 rot;			//Custom layers: Movement

	public int pattern;			//Custom layers: Movement

	public Rigidbody rigid;

	void Awake() {
		rigid = GetComponent<Rigidbody>();
		// Update stays off until ApplyMotion finds a nonzero bmrg, so MovePosition never runs
		// before startPos is set.
		this.enabled = false;
		StartCoroutine("ApplyMotion");
	}

	void Update(){
		switch(pattern){
			case 1:
				// Pattern 1 subtracts cntrVec times a cosine and then adds cntrVec back, so the
				// offset is zero at the start and the path loops around startPos plus cntrVec.
				rigid.MovePosition(startPos + spdVec * Mathf.Sin((Time.time - startingTime) * (bmrg)) - cntrVec * Mathf.Cos((Time.time - startingTime) * (bmrg)) + cntrVec);
			break;
			case 2:
				// Pattern 2 adds a sideways wobble at twice the frequency, scaled by bmrg, which
				// traces a figure-eight.
				rigid.MovePosition(startPos + spdVec * Mathf.Sin((Time.time - startingTime) * (bmrg)) + cntrVec * (bmrg) * 0.4f * Mathf.Sin((Time.time - startingTime) * (bmrg) * 2));
			break;
			default:
				rigid.MovePosition(startPos + spdVec * Mathf.Sin((Time.time - startingTime) * (bmrg)));
			break;
		}
	}

	IEnumerator ApplyMotion(){
		yield return new WaitUntil(() => transform.position.y < GameManager.instance.cameraController.transform.position.y + GameManager.instance.cameraController.mostTop); 
		yield return new WaitForSeconds(delay);
		
		rigid.isKinematic = false;
		startPos = rigid.position;
		this.gameObject.SetLayer("Obstacle");
		rigid.angularVelocity = rot;
		if(!Mathf.Approximately(bmrg, 0)){
			startingTime = Time.time;
			this.enabled = true;
		} else {
			rigid.velocity = spdVec;
		}
	}

	protected void OnCollisionEnter(Collision other) {
		if(other.gameObject.CompareTag("Floor")) {
			return;
		}

		if(other.gameObject == null) {
			return;
		}

		if(rigid.isKinematic) {
			return;
		}
		
		StopCoroutine("ApplyMotion");
		GetComponent<Collider>().material = GameManager.instance.levelGenerator.physMats[1];
		rigid.drag = 0.8f;
		rigid.angularDrag = 0.8f;
		Destroy(this);
	}

	//Custom layers functions

	public void setSpeedVector(int speed, int directionXY, int directionZ){
		// Speed 12 at 0° and 0° gives 12 × 0.083 ≈ 1 unit along +x, and a nonzero directionZ tilts
		// the vector toward −z.
		spdVec = speed * Mathf.Cos(Mathf.Deg2Rad * directionXY) * Vector3.right * 0.083f * Mathf.Cos(Mathf.Deg2Rad * directionZ) +
				 speed * Mathf.Sin(Mathf.Deg2Rad * directionXY) * Vector3.up    * 0.083f * Mathf.Cos(Mathf.Deg2Rad * directionZ) +
				 speed * Mathf.Sin(Mathf.Deg2Rad * directionZ)  * Vector3.back  * 0.083f;
	}

	#region Friction

	public void setBoomerangOrFriction(int boomerang, int frictionOrPattern){
		if(boomerang == 0){
			rigid.angularDrag = (float)frictionOrPattern/10;
			rigid.drag = (float)frictionOrPattern/10;
			if(frictionOrPattern == 0){
				GetComponent<Collider>().material = GameManager.instance.levelGenerator.physMats[0];
			}
		} else {
			pattern = frictionOrPattern;
			cntrVec = new Vector3(spdVec.y, -spdVec.x, 0);
			rigid.angularDrag = 0;
			rigid.drag = 0;
			GetComponent<Collider>().material = GameManager.instance.levelGenerator.physMats[0];
		}

		if(boomerang == 0){
			bmrg = 0;
		} else {
			// A boomerang of 20 gives 1 rad/s, which is one full oscillation about every 6.3
			// seconds.
			bmrg = (float) boomerang/20;
		}
	}

	public void setAngularVelocity(Vector3 angularVelocity){
		rot = angularVelocity/6;
	}

	public void setDelay(float entryTime){
		delay = entryTime/10;
	}

	#endregion
}
