/*
 * Gives lazy access to one SoundManager_. The instance is found in this order: the cached one,
 * then any in the scene, then one instantiated from the Prefabs/SoundManager resource and kept
 * across scene loads. The getter returns null if that prefab lacks the component.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager_ : MonoBehaviour {

	public SoundManager_(){}
	
	private static SoundManager_ _instance = null;
	public static SoundManager_ Instance {
		get{
			if (_instance == null) {
				// A destroyed Unity object compares equal to null, so a cached instance that was
				// destroyed triggers a new search.
				_instance = FindObjectOfType(typeof(SoundManager_)) as SoundManager_;
			}    
			if(_instance == null)
			{
				Debug.Log("Could not locate an LoadingManager object. LoadingManager was Generated Automaticly.");
				
				// Get the prefab
				GameObject prefab = Resources.Load("Prefabs/SoundManager") as GameObject;
				// Instantiate the prefab
				GameObject instance = Instantiate(prefab) as GameObject;
				DontDestroyOnLoad (instance);
				
				if( instance.GetComponent<SoundManager_>() != null ){
					_instance = instance.GetComponent<SoundManager_>();
				}else{
					Debug.Log("Error to get SoundManager component.");
				}
			}
			
			return _instance;
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
