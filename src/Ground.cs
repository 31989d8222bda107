using UnityEngine;

public class Ground : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Every rigidbody staying inside this trigger is pinned to the ground's x each physics step; y
	/// and z are left free. A collider without a rigidbody throws here.
	/// </summary>
	void OnTriggerStay(Collider other) {
		other.GetComponent<Rigidbody>().MovePosition (new Vector3 (transform.position.x, other.GetComponent<Rigidbody>().position.y, other.GetComponent<Rigidbody>().position.z));
	}
}
