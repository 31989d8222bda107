/*
 * Singleton that finds a LoadingManager in the scene or, failing that, creates one from a
 * Resources prefab and keeps it across scene loads. LoadScene waits four seconds, then starts an
 * asynchronous scene load with activation held back. The coroutine ends once loading reaches 0.9
 * progress, without switching scenes.
 */
using UnityEngine;
using System.Collections;

public class LoadingManager : MonoBehaviour {

    /*********************************************************************************************************/
    // 필드
    private string _sceneName;
    private AsyncOperation _sceneLoadingOperation; // 비동기 로딩 전용
    /*********************************************************************************************************/

    /*********************************************************************************************************/
    // 싱글톤
    private static LoadingManager _instance = null;
    public static LoadingManager Instance {
        get {
            if (_instance == null) {
                // The scene search runs only while no instance is cached.
                _instance = FindObjectOfType(typeof(LoadingManager)) as LoadingManager;
            }
            if (_instance == null) {
                Debug.Log("Could not locate an LoadingManager object. LoadingManager will generated automaticly.");
                GameObject prefab = Resources.Load("Prefabs/LoadingManager") as GameObject;
                GameObject instance = Instantiate(prefab) as GameObject;
                // Only an instance created here survives scene loads. One found in the scene gets
                // no DontDestroyOnLoad call.
                DontDestroyOnLoad(instance);
                if (instance.GetComponent<LoadingManager>() != null) {
                    _instance = instance.GetComponent<LoadingManager>();
                }
                else {
                    Debug.Log("Error to get LoadingManager component.");
                }
            }
            return _instance;
        }
    }
    /*********************************************************************************************************/

    public void Init() {
    }

    // Use this for initialization
    void Start() {
    }

    private void LoadScene(string pSceneName) {
        _sceneName = pSceneName;
        // The coroutine reads _sceneName only after its four-second wait, so a second LoadScene
        // call during the wait changes the scene for both loads.
        StartCoroutine("LoadLevelAsync");
    }

    private IEnumerator LoadLevelAsync() {
        Debug.Log("4 sec wait.");
        yield return new WaitForSeconds(4);
        Debug.Log("4 sec gone.");
        _sceneLoadingOperation = Application.LoadLevelAsync(_sceneName);
        // With activation held back, Unity stops progress at 0.9 and isDone stays false until
        // activation is allowed.
        _sceneLoadingOperation.allowSceneActivation = false; // 씬 로딩 완료 되도 강제로 비활성
        // The loop exits when progress reaches 0.9, which is the point where the held-back load is
        // ready.
        while (!_sceneLoadingOperation.isDone && _sceneLoadingOperation.progress < 0.9f) { // 씬 다 로딩 될 때까지
            yield return 0;
        }
    }

    // Update is called once per frame
    void Update() {
    }
}
