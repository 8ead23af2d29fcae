/*
 * Supplies a default Show that sets the camera background to the serialized color, and an empty
 * Hide, both virtual for loading tips to override.
 */
using UnityEngine;

public class BaseLoadingTipController : MonoBehaviour
{
    [SerializeField]
    private Color32 backgroundColor = new Color32(0xF1, 0x6E, 0x21, 0xFF);

    /// <summary>
    /// 表示
    /// </summary>
    /// <param name="camera">カメラ</param>
    public virtual void Show(Camera camera)
    {
        camera.backgroundColor = backgroundColor;
    }

    /// <summary>
    /// 非表示
    /// </summary>
    public virtual void Hide()
    {
    }
}
