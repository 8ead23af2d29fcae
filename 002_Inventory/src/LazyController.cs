using UnityEngine;

#pragma warning disable 0219

public class LazyController : MonoBehaviour
{
    public enum LazyMode
    {
        None,
        Preload,
        Once,
        Always
    }

    public bool isLazy;

    public string Name;
    public string PrefabPath;
    public LazyMode Mode = LazyMode.Always;
    GameObject instance;
    GameObject myCamera;

    void Start()
    {

        if (Mode == LazyMode.Preload)
        {
            CreateInstance();
        }
    }

    public void OpenAndMoveEffect()
    {
        Open();

        GameObject obj = GameObject.Find("TransitionManager");
        if (null != obj)
        {
            obj.GetComponent<TransitionManager>().AutoEvent(this.gameObject, true, string.Empty);
        }

    }

    public void Open()
    {
        if (Mode == LazyMode.Always || Mode == LazyMode.Once)
        {
            CreateInstance();
        }

        GameObject cameraGo = GameUtility.FindRecursively(transform, "Camera", false);

        cameraGo.SetActive(true);

        SetUICameraEnable(true);
    }

    System.Collections.IEnumerator cameraActive()
    {
        yield return new WaitForSeconds(0.2f);

        GameObject myCamera = GameUtility.FindRecursively(transform, "Camera", false);
        myCamera.SetActive(true);
    }

    public void SetUICameraEnable(bool bValue)
    {
        GameObject cameraObj = GameUtility.FindRecursively(transform, "Camera", false);
        if (cameraObj != null)
        {
            cameraObj.GetComponent<UICamera>().enabled = bValue;
        }
    }

    public void CameraOff()
    {
        GameObject cameraGo = GameUtility.FindRecursively(transform, "Camera", false);

        if (null != cameraGo)
        {
            cameraGo.SetActive(false);
        }
        Close();
    }

    public void CloseAndMoveEffect()
    {
        GameObject obj = GameObject.Find("TransitionManager");
        if (null != obj)
        {
            obj.GetComponent<TransitionManager>().AutoEvent(this.gameObject, false, "CameraOff");
        }
    }

    public void Close()
    {
        if (Mode == LazyMode.Always)
        {
            DestroyInstance();
        }
    }

    void CreateInstance()
    {
        if (null != instance)
        {
            return;
        }

        instance = GameUtility.InstantiateResources(PrefabPath);
        instance.transform.parent = this.transform;
        instance.transform.localPosition = Vector3.zero;
        instance.name = Name;
        instance.SetActive(true);

        GameObject cameraGo = GameUtility.FindRecursively(transform, "Camera", false);
        cameraGo.SetActive(false);

    }

    void DestroyInstance()
    {
        if (null == instance)
        {
            return;
        }

        NGUITools.DestroyImmediate(instance);

#if !UNITY_EDITOR
        Resources.UnloadUnusedAssets();
#endif
    }
}
