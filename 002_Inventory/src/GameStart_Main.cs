/*
 * Shows the splash set on a white camera background, waits the serialized time and then moves to
 * the game logo scene through SceneManager.
 */
using UnityEngine;
using System.Collections;

public class GameStart_Main : MonoBehaviour
{
    //--------------------------------------------------------------------------
    //  Member
    //--------------------------------------------------------------------------
    [SerializeField] GameObject splashSet;
    /// <summary>
    /// Delay in seconds before leaving the splash; it is 1.5 by default and can be changed in the
    /// inspector.
    /// </summary>
    [SerializeField] float time = 1.5f;

    //--------------------------------------------------------------------------
    //  Unity Event
    //--------------------------------------------------------------------------
    void Start()
    {
        splashSet.SetActive(true);
        Camera.main.backgroundColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        StartCoroutine(StartSplashCoroutine());
    }

    //--------------------------------------------------------------------------
    //  Coroutine
    //----------------------------------------------------------------------
    IEnumerator StartSplashCoroutine()
    {
        Debug.Log(" ### StartSplashCoroutine () ");
        yield return new WaitForSeconds(time);

        SceneManager.Instance.MoveToGameLogo();
    }
}
