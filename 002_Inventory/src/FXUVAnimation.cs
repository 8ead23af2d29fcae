/*
 * Scrolls the main texture offset of every material on the renderer for a set time, each time the
 * object is enabled. Awake picks a start offset for each material, OnEnable resets the materials
 * to it, and the coroutine adds that material's scroll speed times the elapsed time in 0.05 s
 * steps until mEffectTime passes.
 */
using UnityEngine;
using System.Collections;


public class FXUVAnimation : MonoBehaviour
{
    /// <summary>
    /// Scroll speed per material index; it needs at least as many entries as the renderer has
    /// materials, since Awake and the coroutine index it by material.
    /// </summary>
    public Vector2[] m_arrvTextureScroll;

    Vector2[] m_arrvTextureOffet;

    private float mStartTime;
    public float mEffectTime;

    void Awake()
    {
        m_arrvTextureOffet = new Vector2[renderer.materials.Length];

        for (int i = 0; i < renderer.materials.Length; i++)
        {
            // A positive y scroll starts at y -0.7 and anything else starts at +0.7, so the
            // texture starts offset opposite to the way it moves.
            if (m_arrvTextureScroll[i].y > 0.0f)
            {
                m_arrvTextureOffet[i] = new Vector2(0.0f, -0.7f);
            }
            else
            {
                m_arrvTextureOffet[i] = new Vector2(0.0f, 0.7f);
            }
        }

    }

    void OnEnable()
    {
        for (int i = 0; i < renderer.materials.Length; i++)
        {
            renderer.materials[i].mainTextureOffset = m_arrvTextureOffet[i];
        }
        StartCoroutine(EffectOffsetUpdate(mEffectTime));
    }

    IEnumerator EffectOffsetUpdate(float mEffectTime)
    {
        float elaspedTime = 0.0f;
        float currentTimePass = 0.0f;
        while (currentTimePass < mEffectTime)
        {
            yield return new WaitForSeconds(0.05f);
            // Time is counted in fixed 0.05 s steps rather than real frame time. For example, with
            // a scroll y of 2, after 0.25 s the offset y is -0.7 + 2 * 0.25 = -0.2.
            currentTimePass += 0.05f;
            elaspedTime = currentTimePass;
            for (int i = 0; i < renderer.materials.Length; i++)
            {
                renderer.materials[i].mainTextureOffset = m_arrvTextureOffet[i] + m_arrvTextureScroll[i] * elaspedTime;
            }

        }
    }
}
