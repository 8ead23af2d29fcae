/*
 * Removes one list entry: deactivating it and repositioning at once keeps it out of the layout
 * before Destroy takes effect later in the frame.
 */
using UnityEngine;

public class MessageListGrid : MonoBehaviour
{
    public void DestroyListPrefab(GameObject destroyObject)
    {
        destroyObject.SetActive(false);
        gameObject.GetComponent<UIGrid>().repositionNow = true;
        gameObject.GetComponent<UIGrid>().Reposition();
        Destroy(destroyObject);
    }
}
