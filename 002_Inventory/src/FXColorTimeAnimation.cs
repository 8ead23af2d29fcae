/*
 * Tints a renderer's _TintColor through a list of keyframes and then destroys the object. Each
 * unit fades from the color present when it starts to its own color over frame/30 seconds. Update
 * moves to the next unit when one finishes, restarts from unit 0 for each further loop cycle, and
 * destroys the object after m_nLoopCycle cycles.
 */
using UnityEngine;

[System.Serializable]
public class ColorTimeAnimationUnit
{
    public int frame;
    public Color color = Color.white;

    public float GetTimeFromFrame()
    {
        // At 30 frames per second, frame 15 lasts 0.5 seconds, while frame 0 gives 0 so the color
        // is set at once.
        if(frame == 0)
        {
            return 0;
        }
        return (float)frame / 30;
    }
}

public class FXColorTimeAnimation : MonoBehaviour
{
    public ColorTimeAnimationUnit[] m_arrUnits;

    public int m_nLoopCycle = 1;
    private int m_nCurrLoopCycle = 0;

    private int m_nCurrUnitIndex = -1;
	public string DoNotChangeShader = "Mobile/Particles/Additive Culled";
    private float m_fUnitStartTime;
    private Color m_colUnitStartColor;

    private void Awake()
    {
        NextUnit();
    }

    private bool NextUnit()
    {
        m_nCurrUnitIndex++;
        if (m_nCurrUnitIndex >= m_arrUnits.Length)
        {
            return false;
        }

        m_fUnitStartTime = Time.time;
        m_colUnitStartColor = renderer.material.GetColor("_TintColor");

        return true;
    }

    private bool NextCycle()
    {
        m_nCurrLoopCycle++;
        if (m_nCurrLoopCycle == m_nLoopCycle)
        {
            return false;
        }

        m_nCurrUnitIndex = 0;
        m_fUnitStartTime = Time.time;
        m_colUnitStartColor = renderer.material.GetColor("_TintColor");

        return true;
    }

    private void Update()
    {
        // Short-circuit order: it advances a unit only when the current one is done, and a cycle
        // only when the units run out.
        if (UpdateColor() == false && NextUnit() == false && NextCycle() == false)
        {
            // 애니메이션이 모두 종료되면 오브젝트 제거
            GameObject.Destroy(gameObject);
        }
    }

    private bool UpdateColor()
    {
        float fElaspedTime = Time.time - m_fUnitStartTime;
        if (fElaspedTime >= m_arrUnits[m_nCurrUnitIndex].GetTimeFromFrame())
        {
            renderer.material.SetColor("_TintColor", m_arrUnits[m_nCurrUnitIndex].color);
            return false;
        }
        // Linear blend: going from white toward black, 0.25 s into a 0.5 s unit gives factor 0.5
        // and a gray of 0.5.
        Color addColor = (m_arrUnits[m_nCurrUnitIndex].color - m_colUnitStartColor) * (fElaspedTime / m_arrUnits[m_nCurrUnitIndex].GetTimeFromFrame());
		
        Color color = new Color(
            m_colUnitStartColor.r + addColor.r,
            m_colUnitStartColor.g + addColor.g,
            m_colUnitStartColor.b + addColor.b,
            m_colUnitStartColor.a + addColor.a);

        renderer.material.SetColor("_TintColor", color);

        return true;
    }

}
