/*
 * Shows _score as text that stays hidden for about 0.4 s, fades in over 0.7 s, then fades out,
 * drifting up at 0.5 units per second, and finally deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class ScoreText : TimedMonoBehaviour {

	public string _score;
	
	private float _timer;

	private MeshRenderer _renderer;
	private Color _solidColor;
	private Color _fadedColor;
	private bool _fading;
	private bool _faded;
	private float _fadeTime;
	
	// Use this for initialization
	void Start () {
	
		_timer = 1.4f;
		_fadeTime = 0.7f;
		_fading = false;
		// _faded true means currently invisible; together with _fading it lets each fade start
		// only once.
		_faded = true;
		
		_renderer = GetComponent<MeshRenderer> ();
		_solidColor = _renderer.material.color;
		_fadedColor = new Color (_solidColor.r, _solidColor.g, _solidColor.b, 0.0f);
		_renderer.material.color = _fadedColor;
		GetComponent<TextMesh> ().text = _score;
	}
	
	IEnumerator FadeIn(){
		_fading = true;
		float t = 0.0f;
		
		while (t < _fadeTime) {
			_renderer.material.color = Color.Lerp(_fadedColor, _solidColor, t / _fadeTime);
			// Time is added after the wait, so the first frame shows the starting color.
			yield return 0;
			t += Time.deltaTime;
		}
		
		_fading = false;
		_faded = false;
	}
	
	IEnumerator FadeOut(){
		_fading = true;
		
		Debug.Log ("fade out");
		
		float t = 0.0f;
		while (t < _fadeTime) {
			_renderer.material.color = Color.Lerp(_solidColor, _fadedColor, t / _fadeTime);
			yield return 0;
			t += Time.deltaTime;
		}
		
		_fading = false;
		_faded = true;
		gameObject.SetActive (false);
	}
	
	protected override void TimedUpdate () {
		if (_timer >= 1.0f){
			_timer -= Time.deltaTime;
			return;
		}
		else if (!_fading && _faded){
			// Starts at timer 1.0, about 0.4 s in; the return below keeps the text still until the
			// timer goes negative.
			StartCoroutine (FadeIn());
		}
		
		if (_timer >= 0.0f){
			_timer -= Time.deltaTime;
			return;
		}
		else if (!_fading && !_faded){
			// If the fade-in is still running when the timer runs out, the fade-out waits for it
			// to finish.
			StartCoroutine (FadeOut());
		}
		
		transform.position += Vector3.up * 0.5f * Time.deltaTime;
	}
}
