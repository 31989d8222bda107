// Stand-in for the UnityEngine.SceneManagement namespace (Unity engine): TutorialUI names the
// namespace and calls nothing in it; scenes load through Application.LoadLevel.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
