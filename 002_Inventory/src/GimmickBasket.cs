/*
 * Controls a basket that sways left and right forever and can switch between a small and a big
 * model. The big model comes from two independent sources: the inherited cooltime run (Begin and
 * End) and a timed item (SetBasketItem). Each clears its own flag when it ends and goes back to
 * the small model only if the other is not still active. ChangeBasket plays a change effect, swaps
 * the model half a second in, keeps its position and rotation, and carries over a playing shine
 * animation. PlayEffect plays the shine together with a pooled drop effect.
 */
using UnityEngine;
using System.Collections;
 
public class GimmickBasket : GimmickCooltime
{
    public enum BasketType { Small, Big };
    
    protected GameObject rootBasket;
    protected GameObject[] basketChaingeEffect;
    protected GameObject[] basketObject;
    protected Animation[] basketAnim;
    
    protected BasketType currentType;
    protected GameObject currentBasket;
    protected Animation currentAnim;
    
    private float autoDisappearTime;    //department 바구니 소멸시간
    private float elapsedTime;
    
    protected string animName           = "Shine";
    protected float leftPos             = -0.3f;    //가로 무빙 위치값
    protected float rightPos            = 0.3f;
    protected float moveTime            = 4.0f;
    
    private bool bPause;
    private bool isBasketOn             = true;
    private bool timeItemActive;
    private bool cooltimeActive;

    private void Awake()
    {
        rootBasket = gameObject;

        // Array indexes match BasketType, 0 for Small and 1 for Big, so E_Basket_02 plays when
        // changing to Small.
        basketChaingeEffect = new GameObject[2];
        basketChaingeEffect[0] = GameUtility.FindRecursively(rootBasket, "E_Basket_02");
        basketChaingeEffect[1] = GameUtility.FindRecursively(rootBasket, "E_Basket_01");

        basketObject = new GameObject[2];
        basketObject[0] = rootBasket.transform.FindChild("Basket_Small").gameObject;
        basketObject[1] = rootBasket.transform.FindChild("Basket_Big").gameObject;
        
        basketAnim = new Animation[2];
        basketAnim[0] = basketObject[0].transform.FindChild("O_Coin_Basket").animation;
        basketAnim[1] = basketObject[1].transform.FindChild("O_Coin_Basket_Double").animation;
        
        // currentType defaults to Small (0), matching the shown model, so an early
        // ChangeBasket(Small) does nothing.
        basketObject[1].SetActive(false);
        currentBasket = basketObject[0];
        currentAnim = basketAnim[0];
    }

    private void Start()
    {
        // Starts the endless sway: each MoveTo calls the other one on completion.
        MoveLeft();
    }

    protected override void Begin(bool direction = true)
    {
        base.Begin(direction);
        cooltimeActive = true;
        ChangeBasket(BasketType.Big);
		
        SoundDefine.Play(SoundDefine.SoundId.UI_Item_BigBasket, 1.0f);
        
        GlobalService.Instance.GameStateLog.StartBigBasket();
    }

    protected override void End()
    {
        base.End();
        cooltimeActive = false;
        // While the timed item still holds the big basket, ending the cooltime keeps it big and
        // skips the end log.
        if (timeItemActive)
            return;
        ChangeBasket(BasketType.Small);
		
        SoundDefine.Play(SoundDefine.SoundId.UI_Item_SmallBasket, 1.0f);
        
        GlobalService.Instance.GameStateLog.EndBigBasket();
    }

    public override void Pause()
    {
        base.Pause();
        // The sway tween runs on this object, so pausing it freezes the basket in place.
        iTween.Pause(rootBasket);
    }

    public override void Resume()
    {
        base.Resume();
        iTween.Resume(rootBasket);
    }

    public void SetBasketEnable(bool enable)
    {
        isBasketOn = enable;

        rootBasket.SetActive(isBasketOn);
    }

    public void Toggle()
    {
        isBasketOn = !isBasketOn;

        rootBasket.SetActive(isBasketOn);
    }

    public void PlayEffect()
    {
        // Stop then Play restarts the shine from the start even if it is already playing.
        currentAnim.Stop();
        currentAnim.Play(animName);

        StartCoroutine(StartEffect());
    }

    private void MoveLeft()
    {
        iTween.MoveTo(rootBasket, iTween.Hash(
            "x", leftPos,
            "islocal", true,
            "time", moveTime,
            "easetype", iTween.EaseType.easeInOutSine,
            "oncomplete", "MoveRight",
            "oncompletetarget", gameObject));
    }

    private void MoveRight()
    {
        iTween.MoveTo(rootBasket, iTween.Hash(
            "x", rightPos,
            "islocal", true,
            "time", moveTime,
            "easetype", iTween.EaseType.easeInOutSine,
            "oncomplete", "MoveLeft",
            "oncompletetarget", gameObject));
    }

    private IEnumerator StartEffect()
    {
        // The effect is taken from the coin queue's pool and handed back after 1.5 seconds; each
        // child particle system is reset to time 0 and cleared so a reused effect starts fresh.
        GameObject currentEffect = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_Basket_Drop, SolreVel.EffectParent.Parent3D);
        currentEffect.transform.parent = rootBasket.transform;
        currentEffect.transform.localPosition = Vector3.zero;
        
        currentEffect.SetActive(true);
        for (int i = 0; i < currentEffect.transform.childCount; i++)
        {
            currentEffect.transform.GetChild(i).particleSystem.time = 0;
            currentEffect.transform.GetChild(i).particleSystem.Clear(true);
            currentEffect.transform.GetChild(i).particleSystem.Play();
        }

        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < currentEffect.transform.childCount; i++)
        {
            currentEffect.transform.GetChild(i).particleSystem.Stop();
        }

        GPBaseMain.Instance.gamePlay_CoinQueue.PushInEffectPool(currentEffect);
    }
    
    public void SetBasketItem(float itemTime)
    {
        StartCoroutine(BasketCoroutine(itemTime));
    }

    public IEnumerator BasketCoroutine(float itemTime)
    {
        timeItemActive = true;
        ChangeBasket(BasketType.Big);
        GlobalService.Instance.GameStateLog.StartBigBasket();

        // Time only runs down on frames when the game is not paused, so paused time does not use
        // up the item.
        while (itemTime > 0)
        {
            if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
            {
                yield return null;
                continue;
            }

            itemTime -= Time.deltaTime;
            
            yield return null;
        }

        timeItemActive = false;
        // If the cooltime still holds the big basket, the switch back and the end log are left to
        // its End.
        if (cooltimeActive)
            yield break;

        GlobalService.Instance.GameStateLog.EndBigBasket();
        ChangeBasket(BasketType.Small);
    }

    public void ChangeBasket(BasketType basketType)
    {
        // Repeated requests for the current type are ignored, so a second big-basket source
        // arriving during the first does not replay the effect.
        if (basketType == currentType)
            return;

        // currentType changes at once, while the visible model only swaps 0.5 seconds later in the
        // coroutine.
        currentType = basketType;
        StartCoroutine(BasketChangeEffectCoroutine(basketType));
    }

    private IEnumerator BasketChangeEffectCoroutine(BasketType basketType)
    {
        basketChaingeEffect[(int)basketType].SetActive(true);
        GameUtility.PlayParticleSystemRecursively(basketChaingeEffect[(int)basketType].transform);
        yield return new WaitForSeconds(0.5f);

        // Read before the swap so the new model resumes the shine only if the old one was showing
        // it.
        bool bAnim = currentAnim.isPlaying;

        // The new model takes the old one's world position and local rotation so the swap does not
        // jump while the root sways.
        basketObject[(int)basketType].transform.position = currentBasket.transform.position;
        basketObject[(int)basketType].transform.localRotation = currentBasket.transform.localRotation;

        currentBasket.SetActive(false);
        currentBasket = basketObject[(int)basketType];
        currentAnim = basketAnim[(int)basketType];
        currentBasket.SetActive(true);
        if (bAnim)
            currentAnim.Play(animName);

        // The change effect stays on for 0.5 + 1.3 = 1.8 seconds in total before being stopped and
        // hidden.
        yield return new WaitForSeconds(1.3f);
        GameUtility.StopParticleSystemRecursively(basketChaingeEffect[(int)basketType].transform);
        basketChaingeEffect[(int)basketType].SetActive(false);
    }

    public Vector3 GetBasketPosition()
    {
        return rootBasket.transform.position;
    }
}
