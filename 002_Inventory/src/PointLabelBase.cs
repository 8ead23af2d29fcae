/*
 * Base for flying point-label effects. Each instance adds its GameObject to one static list in
 * Awake and removes it in OnDestroy. The static methods call the virtual Pause, Resume or
 * ForceGetPoint on each listed object.
 */
using System.Collections.Generic;
using UnityEngine;

public class PointLabelBase : StateMachineBehaviour
{
    static List<GameObject> mEffectObjectList = new List<GameObject>();

    public static void PauseAll()
    {
        foreach (GameObject go in mEffectObjectList)
        {
            PointLabelBase effectController = go.GetComponent<PointLabelBase>();
            effectController.Pause();
        }
    }

    public static void ResumeAll()
    {
        foreach (GameObject go in mEffectObjectList)
        {
            PointLabelBase effectController = go.GetComponent<PointLabelBase>();
            effectController.Resume();
        }
    }

    public static bool TryForceGetPoint()
    {
        if (!AppEnvironment.Instance.IsGameMode()) return false;
        if (null == mEffectObjectList && mEffectObjectList.Count == 0) return false;

        // Drains the list from the front. Each object taken is removed even when its ForceGetPoint
        // returns false, as the base version does, and the loop stops at the first true, leaving
        // the rest listed.
        while (mEffectObjectList.Count > 0)
        {
            GameObject mGo = mEffectObjectList[0];
            mEffectObjectList.RemoveAt(0);

            PointLabelBase mEffectController = mGo.GetComponent<PointLabelBase>();
            if (mEffectController.ForceGetPoint())
                return true;
        }

        return false;
    }

    protected virtual void Awake()
    {
        mEffectObjectList.Add(this.gameObject);
    }

    protected virtual bool ForceGetPoint() { return false; }

    protected virtual void Pause() { }
    protected virtual void Resume() { }

    void OnDestroy()
    {
        mEffectObjectList.Remove(this.gameObject);
    }
}
