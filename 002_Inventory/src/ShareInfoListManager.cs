/*
 * Lists the player's friends on wake by instantiating a ShareInfo row prefab for each friend under
 * the share panel. Each row is placed in a column and filled through SetUserData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShareInfoListManager : MonoBehaviour
{	
    public GameObject m_GSharePanel;
    private List<FriendDataBase> ShareDataList;
    public GameObject ListPrepab;

    void Awake()
    {
        SetShareDataList(UserDataManager.MyFriendList);
        InfoLoad();
    }
    public void SetShareDataList(List<FriendDataBase> dataList)
    {
        ShareDataList = dataList;
    }

    /// <summary>
    /// Coroutine form of InfoLoad: for each friend it waits for that friend's image download before
    /// filling the row, so rows appear one at a time.
    /// </summary>
    IEnumerator ImageLoad(int time)
    {
        ShareInfo userShare = null;

        int searchcnt = ShareDataList.Count;
        for (int i = 0; i < searchcnt; i++)
        {
            Transform child = (Instantiate(ListPrepab) as GameObject).transform;
            child.parent = m_GSharePanel.transform;
            child.localScale = new Vector3(1, 1, 1);
            // Rows step down 124 units from y = 189, e.g. i = 2 sits at y = -59.
            child.transform.localPosition = new Vector3(-246, 189 + (-124 * i), 0);
            userShare = null;
            // Returns null when the prefab has no ShareInfo component.
            userShare = child.GetComponent("ShareInfo") as ShareInfo;
            WWW www = new WWW(ShareDataList[i].imageUrl);
            yield return www;
            userShare.SetUserData(ShareDataList[i]);
            m_GSharePanel.GetComponent<UIGrid>().Reposition();


        }
    }
	
	// 友達表示
	public void InfoLoad()
	{
		Transform child;
		ShareInfo userShare = null;

        int cnt = ShareDataList.Count;
        for (int i = 0; i < cnt; i++)
        {
            child = (Instantiate(ListPrepab) as GameObject).transform;
            child.parent = m_GSharePanel.transform;
            child.localScale = new Vector3(1, 1, 1);
            child.transform.localPosition = new Vector3(-246, 189 + (-124 * i), 0);
            userShare = null;
            userShare = child.GetComponent("ShareInfo") as ShareInfo;
            userShare.SetUserData(ShareDataList[i]);
            // Repositions the grid after each row is added.
            m_GSharePanel.GetComponent<UIGrid>().Reposition();
        }
	}
}
