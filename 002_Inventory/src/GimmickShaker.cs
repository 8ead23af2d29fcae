/*
 * Bumps this object up and forward in one short iTween move, then returns it to its start y and z,
 * with the collider enabled only while the bump runs. isShaking blocks any new bump until
 * ShakeDownEnd clears it after the return move. Shake scales the height by itemValue percent,
 * while BigCoinShake uses the full height.
 */
using UnityEngine;

public class GimmickShaker : MonoBehaviour
{
    #region Field
    /// <summary>
    /// This is a target y, not an offset from the start position.
    /// </summary>
    private const float m_bigCoinShakeHeight = -0.8f;
    private Vector3 m_OriginPos;
    private bool isShaking = false;
    #endregion

    #region Other Method
    private void Awake()
    {
        this.gameObject.collider.enabled = false;
        m_OriginPos = this.gameObject.transform.position;
    }


    private void ShakeUpEnd()
    {
        // oncomplete has no target, so iTween sends ShakeDownEnd to this object.
        iTween.MoveTo(this.gameObject, iTween.Hash(
            "y", m_OriginPos.y, "z", m_OriginPos.z,
            "time", 0.2f, "easetype", iTween.EaseType.easeInQuad,
            "oncomplete", "ShakeDownEnd"));
    }

    private void ShakeDownEnd()
    {
        this.gameObject.collider.enabled = false;
        this.isShaking = false;
    }

    public void Shake(float itemValue)
    {
        if (this.isShaking) return;

        this.isShaking = true;
        this.gameObject.collider.enabled = true;
        SoundDefine.Play(SoundDefine.SoundId.UI_PlateUp, 1.0f);
        // itemValue is a percentage: 50 gives y = −0.8 × 0.5 = −0.4.
        float val = itemValue * 0.01f;

        iTween.MoveTo(this.gameObject, iTween.Hash(
            "y", m_bigCoinShakeHeight * val, "z", 0.83f,
            "time", 0.2f, "easetype", iTween.EaseType.easeOutQuart,
            "oncomplete", "ShakeUpEnd"));
    }

    public void BigCoinShake()
    {
        if (this.isShaking) return;

        this.isShaking = true;
        this.gameObject.collider.enabled = true;
        SoundDefine.Play(SoundDefine.SoundId.UI_PlateUp, 1.0f);

        iTween.MoveTo(this.gameObject, iTween.Hash(
            "y", m_bigCoinShakeHeight, "z", 0.83f,
            "time", 0.2f, "easetype", iTween.EaseType.easeOutQuart,
            "oncomplete", "ShakeUpEnd"));
    }

    /// <summary>
    /// ゲーム一時停止中に呼ばれるFixedUpdate
    /// </summary>
    public void Pause()
    {
        iTween.Pause(this.gameObject);
    }

    /// <summary>
    /// ゲーム再開時に呼ばれるFixedUpdate
    /// </summary>
    public void Resume()
    {
        iTween.Resume(this.gameObject);
    }
    #endregion
}
