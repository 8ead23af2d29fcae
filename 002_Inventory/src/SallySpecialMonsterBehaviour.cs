/*
 * Base behaviour for the special-stage monsters. Awake caches the transform, the collider, the
 * child named "Character" with its Animation and rest position, and every child SpriteRenderer.
 * Regened readies a pooled instance by resetting hp, the character offset and the animation name
 * prefix, and ChangeAnimation relies on that prefix to play clips. The jump, side-move and shake
 * coroutines move the monster frame by frame and stall while the game is paused. TestFrustum
 * checks the collider against camera planes passed in through SetCameraPlanes, and SetDamage
 * spawns a hit effect that derived classes can extend.
 */
using UnityEngine;
using System;
using System.Collections;

public class SallySpecialMonsterBehaviour : StateMachineBehaviour
{
    /// <summary>
    /// The regen controller points this at its death handler, which puts a fresh monster in this
    /// one's list slot and returns this object to the pool.
    /// </summary>
    public Action<GameObject> onDie;

    protected enum AnimationName
    {
        Null,
        Idle,
        Jump,
        Hit
    }

    protected Transform cachedTrans;
    protected Animation cacheAnimation;
    protected GameObject characterSetObject;

    protected float jumpSpeed = 1.2f;
    protected float moveSpeed = 0.6f;

    protected bool isPause = false;
    protected int hpMax;
    protected int hp;

    protected bool isJumpping;

    /// <summary>
    /// Regened sets this to the object name plus an underscore, so a monster named Monster01
    /// playing Jump plays the clip Monster01_Jump.
    /// </summary>
    string animationNamePrefix;

    private Plane[] _cameraPlanes;
    private Collider _cachedCollider;
    private Vector3 _characterSetPosition;
    private SpriteRenderer[] _allSpriteRenderers;

    protected virtual void Awake()
    {
        cachedTrans = this.GetComponent<Transform>();
        _cachedCollider = this.GetComponent<Collider>();
        characterSetObject = GameUtility.FindRecursively(this.transform, "Character");
        cacheAnimation = characterSetObject.GetComponent<Animation>();
        // This is the rest offset of the character child, which shaking and Regened restore.
        _characterSetPosition = characterSetObject.transform.localPosition;
        _allSpriteRenderers = this.GetComponentsInChildren<SpriteRenderer>();
    }

    protected virtual void Start()
    {
        // empty
    }

    public void SetCameraPlanes(Plane[] planes)
    {
        _cameraPlanes = planes;
    }

    protected void ChangeAnimation(AnimationName name)
    {
        if (name == AnimationName.Null)
        {
            return;
        }
        cacheAnimation.Play(animationNamePrefix + name.ToString());
    }

    /// <summary>
    /// Rises from the current y to the target with a quartic ease-out, then falls back the same
    /// distance with an ease-in. Progress is time divided by distance, and time grows by jumpSpeed
    /// per second, so a 0.6 rise at speed 1.2 takes about 0.5 s per phase. A zero distance skips
    /// both phases.
    /// </summary>
    protected IEnumerator WaitForJump(float y)
    {
        this.isJumpping = true;

        float time = 0.0f;
        float delta = 0.0f;

        float originY = cachedTrans.localPosition.y;
        float distance = y - cachedTrans.localPosition.y;
        while (delta < 1.0f && distance != 0.0f)
        {
            yield return null;

            if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused == true)
            {
                // Skipping before time advances keeps the jump frozen in place during a pause.
                continue;
            }

            delta = Easing.EaseOut(time / distance, EasingType.Quartic);
            time += jumpSpeed * Time.deltaTime;

            cachedTrans.SetLocalPosY(originY + delta * distance);
        }

        delta = 0.0f;
        time = 0.0f;

        // This is read again so the fall starts from where the rise ended.
        originY = cachedTrans.localPosition.y;
        while (delta < 1.0f && distance != 0.0f)
        {
            yield return null;

            if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused == true)
            {
                continue;
            }

            delta = Easing.EaseIn(time / distance, EasingType.Quartic);
            time += jumpSpeed * Time.deltaTime;

            cachedTrans.SetLocalPosY(originY + delta * -distance);
        }

        this.isJumpping = false;
    }

    /// <summary>
    /// Eases x toward the target. Dividing by the absolute distance lets it move either way, so a
    /// 0.3 move at moveSpeed 0.6 takes about 0.5 s.
    /// </summary>
    protected IEnumerator WaitForSideMove(float x)
    {
        float elaspedTime = 0.0f;
        float delta = 0.0f;

        float distance = x - cachedTrans.localPosition.x;
        float originX = cachedTrans.localPosition.x;

        while (delta < 1.0f && distance != 0.0f)
        {
            yield return null;

            if (this.isPause == true)
            {
                // Do Nothing
            }
            else
            {
                if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused == true)
                {
                    continue;
                }

                delta = Easing.EaseIn(elaspedTime / Mathf.Abs(distance), EasingType.Quartic);
                elaspedTime += moveSpeed * Time.deltaTime;

                cachedTrans.SetLocalPosX(originX + delta * distance);
            }
        }

        yield break;
    }

    /// <summary>
    /// Flips the sign of the x offset on every unpaused frame, with an amplitude that shrinks
    /// linearly from 0.03 to zero, so halfway through it swings by 0.015. At the end it snaps back
    /// to the rest offset.
    /// </summary>
    protected IEnumerator WaitForShake(float time)
    {
        float elaspedTime = 0.0f;
        float shakeDistance = 0.03f;
        var trans = this.characterSetObject.transform;
        while (elaspedTime < time)
        {
            yield return null;

            if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused == true)
            {
                continue;
            }

            elaspedTime += Time.deltaTime;
            shakeDistance = -shakeDistance;

            var shakeDelta = shakeDistance * (1.0f - (elaspedTime / time));
            var shakePos = _characterSetPosition;
            shakePos.x += shakeDelta;

            trans.localPosition = shakePos;
        }
        trans.localPosition = _characterSetPosition;
    }

    /// <summary>
    /// Pooled objects are reused, so this clears any shake offset left mid-swing and rebuilds the
    /// clip prefix from the current name.
    /// </summary>
    public virtual void Regened(int hpPoint)
    {
        this.hp = this.hpMax = hpPoint;
        this.characterSetObject.transform.localPosition = _characterSetPosition;
        animationNamePrefix = this.gameObject.name + "_";
    }

    public virtual void IncreaseHp(int point)
    {
        // empty
    }

    public virtual void SetDamage(int damage, Vector3 hitPoint)
    {
        // Lazer mode swaps in a different hit effect, which is turned to match the monster's
        // rotation and played at the hit point.
        var effectType = SolreVel.EffectType.E_Monster_Hit;
        if (SallySpecialStageController.Instance.turretController.IsLazerMode)
        {
            effectType = SolreVel.EffectType.E_Monster_Hit_Lazer;
        }
        var trans = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(effectType, SolreVel.EffectParent.Parent3D).GetComponent<EffectRecycleController>();
        trans.transform.rotation = this.transform.rotation;
        trans.Play(hitPoint, 0.2f, 0.0f, false, 0.25f, 0.25f);
    }

    public virtual void SetFreezing(float duration)
    {
        // empty
    }

    public virtual void SetCancelSkill(bool active)
    {
        // empty
    }

    public bool TestFrustum()
    {
        if (_cachedCollider == null)
        {
            return false;
        }
        // Returns false when there is no collider. The planes must have been set through
        // SetCameraPlanes first.
        return GeometryUtility.TestPlanesAABB(_cameraPlanes, _cachedCollider.bounds);
    }

    protected void ChangeColor(Color color)
    {
        if (_allSpriteRenderers == null)
        {
            return;
        }
        for (int i = 0; i < _allSpriteRenderers.Length; ++i)
        {
            // Each renderer keeps its own alpha, so tinting does not undo a fade.
            color.a = _allSpriteRenderers[i].color.a;
            _allSpriteRenderers[i].color = color;
        }
    }
}
