/*
 * Unity component that keeps its game object alive across scene loads and routes calls to the
 * EltaTecController singleton. Awake makes sure the Android plugin is set up, and the public
 * methods pass SDK init and board requests on unchanged.
 */
using UnityEngine;


public class EltaTecBehavior: MonoBehaviour
{
    public static readonly string gGameObjectName = "EltaTecGameObject";

    void Start()
    {
        Debug.Log ("EltaTecBehavior Start() called!!!!!!!!!!!!");
    }

    void Update()
    {
    }

    void Awake()
    {
        // Keeps this object, and with it these forwarding methods, alive through scene changes.
        DontDestroyOnLoad (transform.gameObject);
		EltaTec.EltaTecController.Instance.initialize();
        Debug.Log ("EltaTecBehavior Awake() called!!!!!!!!!!!!");
    }

    void OnDestroy()
    {
		EltaTec.EltaTecController.Instance.cleanObject();
        Debug.Log ("EltaTecBehavior OnDestroy() called!!!!!!!!!!!!");
    }

    public void initLANSDK(string appId, string userId, string phase)
    {
		EltaTec.EltaTecController.Instance.init(appId, userId, phase);
    }

    public void showBoard(string category)
    {
        EltaTec.EltaTecController.Instance.showBoard(category);
    }

    public void showBoardWithTermsId(string category, string termsId, string title)
    {
        EltaTec.EltaTecController.Instance.showBoardWithTermsId(category, termsId, title);
    }
}
