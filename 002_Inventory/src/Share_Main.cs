/*
 * Component holding only a public SceneManager reference, with no behavior.
 */
using UnityEngine;

public class Share_Main: MonoBehaviour
{
	public SceneManager sceneManager;
}
