/*
 * Intermediate loading scene. On Awake it registers itself and opens the loading view, collects
 * garbage after 0.5 s, and additively loads NextScene after 1 s. Clear unloads it once and drops
 * the static reference.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class EmptyScene : MonoBehaviour
{
	public static string NextScene;
	public static bool AsyncSwitch;
	public static EmptyScene Empty = null;

	public SceneLoadingView View;

	public EmptyScene()
	{
	}

	private void Awake()
	{
		Empty = this;
		View.Open();
		Invoke("ClearMemory", 0.5f);
		Invoke("SwitchNext", 1f);
	}

	public void ClearMemory()
	{
		System.GC.Collect();
	}

	public static void Clear()
	{
		if (Empty != null)
		{
			SceneManager.UnloadSceneAsync("EmptyScene");
			Empty = null;
		}
	}

	private void SwitchNext()
	{
		if (AsyncSwitch)
		{
			// AsyncSwitch is reset here, so it applies to one switch only; both branches load
			// NextScene additively.
			AsyncSwitch = false;
			SceneManager.LoadSceneAsync(NextScene, LoadSceneMode.Additive);
		}
		else
		{
			SceneManager.LoadSceneAsync(NextScene, LoadSceneMode.Additive);
		}
	}
}
