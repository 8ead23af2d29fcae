/*
 * One row of the item bar and the state machine shared by every item subclass. Awake caches the
 * row's widgets, and SetType binds the slot to its controller and item. Start shows the reward
 * marker and then calls OnStart, where subclasses subscribe SetState_UsingUpdate or their own
 * handler to a game timer. A tap runs OnClickItemUse: Use marks the slot used, the count drops
 * locally, StartAction starts the effect and a server request syncs the count. Timer ratios drive
 * the gauge until EndCooltimeGauge frees the slot and the controller refreshes every slot through
 * ResetState.
 */
#region

using System.Collections;

#endregion

using UnityEngine;

namespace Inventory
{
    public class SlotBaseItem : MonoBehaviour
    {
        protected InventoryController inventory;
        protected SolreVel.ItemType itemType;
        protected SolreVel.EItemNum itemId;

        /// <summary>
        /// Set while a use request waits for the server so further taps are ignored.
        /// </summary>
        private bool lockedButton;

        // bar
        protected UISprite iconGaugeSprite;

        private UISprite buttonBgSprite;
        private UISprite iconGaugeBgSprite;

        // amount
        private UISprite amountBgSprite;
        private UILabel amountLabel;
        private GameObject useButtonObj;

        /// <summary>
        /// The count last read from the goods store. ResetState chooses the look from it, which is
        /// why ResetAmount must run first.
        /// </summary>
        private int amount;

        private GameObject lockObject;

        public SolreVel.EItemNum ItemId
        {
            get { return itemId; }
        }

        public Inventory.InventSlotState slotState;

        protected bool isBlink = false;

    #region Unity Functions

        protected virtual void Awake()
        {
            this.slotState = new Inventory.InventSlotState();

            this.iconGaugeSprite = GameUtility.FindRecursively<UISprite>(transform, "Sprite (Gauge)");
            this.iconGaugeSprite.gameObject.SetActive(false);
            this.iconGaugeBgSprite = GameUtility.FindRecursively<UISprite>(transform, "Sprite (GaugeBg)");
            this.iconGaugeBgSprite.gameObject.SetActive(false);

            this.amountBgSprite = GameUtility.FindRecursively<UISprite>(transform, "Sprite (AmountBackground)");
            this.amountBgSprite.gameObject.SetActive(true);
            this.amountLabel = GameUtility.FindRecursively<UILabel>(transform, "Label (Amount)");
            this.amountLabel.gameObject.SetActive(true);

            this.useButtonObj = GameUtility.FindRecursively(transform, "Button (Use)");
            this.useButtonObj.gameObject.SetActive(true);
            this.buttonBgSprite = GameUtility.FindRecursively<UISprite>(this.useButtonObj, "Background");

            // A full fill marks an idle gauge; SetState_Dim checks for exactly this value and
            // leaves a running gauge alone.
            this.iconGaugeSprite.fillAmount = 1.0f;

            this.lockObject = GameUtility.FindRecursively(transform, "Lock");
            this.lockObject.SetActive(false);
        }

        /// <summary>
        /// SetType runs right after AddComponent, before Start, so itemType is already bound when
        /// the reward marker and the subclass hook run.
        /// </summary>
        private void Start()
        {
            this.ApplyJamesCollectionReward();

            this.OnStart();
        }

        protected virtual void OnStart()
        {
        }

    #endregion

        // return : result 
        public virtual bool Use()
        {
            // A visible lock or a slot already in use refuses the call. Otherwise the slot enters
            // the using look with the ratio at 0 and waits for its timer.
            if (this.lockObject.activeSelf)
            {
                return false;
            }

            if (this.slotState.used)
            {
                return false;
            }

            this.SetState_UsingEnter();

            this.slotState.used = true;
            this.slotState.ratio = 0.0f;

            return true;
        }

        public virtual void SetLock(bool isLock)
        {
            this.lockObject.SetActive(isLock);
        }

        /// <summary>
        /// The use button is wired to OnClickItemUse here. With no items left, the row starts
        /// dimmed: the count and the use button are hidden and the gauge background is shown.
        /// </summary>
        public void SetType(InventoryController inventory, SolreVel.ItemType itemType, SolreVel.EItemNum itemId)
        {
            this.slotState.slotType = itemType;

            this.inventory = inventory;
            this.itemType = itemType;
            this.itemId = itemId;
            this.amount = GlobalService.Instance.Goods.GetItemAmountByPosIndex(itemType);

            string name = itemType.ToString();

            // set image
            GameUtility.SetSpriteProperty(this.buttonBgSprite, name);

            GameUtility.SetButtonMessageProperty(
                                                 this.useButtonObj.GetComponent<UIButtonMessage>(),
                                                 this.gameObject,
                                                 "OnClickItemUse");

            if (this.amount > 0)
            {
                // set amount
                this.amountLabel.text = this.amount.ToString();
            }
            else
            {
                // make dim
                this.amountBgSprite.gameObject.SetActive(false);
                this.amountLabel.gameObject.SetActive(false);
                this.useButtonObj.gameObject.SetActive(false);

                this.iconGaugeBgSprite.gameObject.SetActive(true);
                GameUtility.SetSpriteProperty(this.iconGaugeSprite, name + "_Bg");
            }
        }

        public virtual void StartAction()
        {
        }

        /// <summary>
        /// The base only marks the timer as started so later ratios move the gauge; subclasses also
        /// restore their game timer from loadRatio.
        /// </summary>
        public virtual void Load(float loadRatio)
        {
            this.slotState.started = true;
        }

        /// <summary>
        /// Returns to the using look after blinking, but only while the item is still in use.
        /// </summary>
        protected virtual void SetState_BlinkExit()
        {
            if (!this.slotState.used)
            {
                return;
            }

            this.SetState_UsingEnter();
        }

        private void SetState_Usable()
        {
            this.useButtonObj.SetActive(true);
            this.iconGaugeBgSprite.gameObject.SetActive(false);
            this.iconGaugeSprite.gameObject.SetActive(false);

            GameUtility.SetSpriteProperty(this.amountBgSprite, "item_count_bg");
            this.amountLabel.alpha = 1.0f;

            var name = this.itemType.ToString();
            GameUtility.SetSpriteProperty(this.buttonBgSprite, name);
        }

        /// <summary>
        /// Tapping the dimmed gauge background then opens the shop through OnClickItemShop.
        /// </summary>
        private void SetState_Dim()
        {
            // 사용중일때에는 실행하지 않는다
            if (Mathf.Abs(this.iconGaugeSprite.fillAmount - 1.0f) > float.Epsilon)
            {
                return;
            }

            this.useButtonObj.SetActive(false);

            this.iconGaugeBgSprite.gameObject.SetActive(true);
            this.iconGaugeSprite.gameObject.SetActive(false);

            string name = this.itemType.ToString();
            GameUtility.SetSpriteProperty(this.iconGaugeBgSprite, name + "_Bg");

            var gaugeBgObject = this.iconGaugeBgSprite.gameObject.GetComponent<UIButtonMessage>();
            GameUtility.SetButtonMessageProperty(gaugeBgObject, this.gameObject, "OnClickItemShop");
        }

        /// <summary>
        /// Clears the background's button message so a slot in use cannot open the shop;
        /// SetState_Dim binds it again.
        /// </summary>
        protected void SetState_UsingEnter()
        {
            this.useButtonObj.SetActive(false);
            this.iconGaugeBgSprite.gameObject.SetActive(true);
            this.iconGaugeSprite.gameObject.SetActive(true);

            var name = this.itemType.ToString();

            GameUtility.SetSpriteProperty(this.iconGaugeBgSprite, name + "_Bg");
            GameUtility.SetSpriteProperty(this.iconGaugeSprite, name);

            var bgObject = this.iconGaugeBgSprite.gameObject.GetComponent<UIButtonMessage>();

            if (GameUtility.IsNotNull(bgObject))
            {
                GameUtility.SetButtonMessageProperty(bgObject, null, string.Empty);
            }
        }

        /// <summary>
        /// A ratio of 0 starts the gauge, and values that come before that start are dropped. At 1
        /// or more the cooldown ends; otherwise the fill shrinks as the ratio grows, so 0.25 leaves
        /// 0.75 of the icon.
        /// </summary>
        protected virtual void SetState_UsingUpdate(float ratio)
        {
            if (!this.slotState.used)
            {
                return;
            }

            if (Mathf.Abs(ratio) < float.Epsilon)
            {
                this.StartCooltimeGauge();
            }

            if (!this.slotState.started)
            {
                return;
            }

            if (ratio >= 1.0f)
            {
                this.EndCooltimeGauge();
            }
            else
            {
                this.slotState.ratio = ratio;
                this.iconGaugeSprite.fillAmount = 1.0f - ratio;
            }
        }

        protected void StartCooltimeGauge()
        {
            this.slotState.started = true;
            this.slotState.ratio = 0.0f;

            this.SetState_BlinkExit();
        }

        /// <summary>
        /// The fill goes back to 1 before ResetItemState so SetState_Dim can act on this slot
        /// again; a ratio of -1 marks the cooldown as ended in the saved state.
        /// </summary>
        protected void EndCooltimeGauge()
        {
            this.slotState.started = false;
            this.iconGaugeSprite.fillAmount = 1.0f;
            this.slotState.ratio = -1.0f;
            this.slotState.used = false;

            this.inventory.ResetItemState();
        }

        private bool IsOpenedShop()
        {
            if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
            {
                return false;
            }

            if (GlobalService.Instance.Player.Level < InventoryController.NormalItemShopOpenLevel)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Taps are ignored while paused, while a request is pending, or when Use refuses. The
        /// count drops locally and the effect starts before the server answers.
        /// </summary>
        private void OnClickItemUse(GameObject go)
        {
            if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
            {
                return;
            }
            
            if (this.lockedButton)
            {
                return;
            }

            if (!Use())
            {
                return;
            }

            this.lockedButton = true;

            var itemId = GlobalService.Instance.Goods.GetItemIdByPosIndex(itemType);
            GlobalService.Instance.Goods.SubTractItem(new ItemData(itemId, 1));
            this.ResetAmount();

            this.ResetItemShopAllItemCount();

            this.StartAction();

            GlobalService.Instance.DailyMission.UseItem();
            GlobalService.Instance.GameStateLog.AddUseItem(itemType.ToString());
            // 아이템 개수 동기화
            DORTERIOUseItem.Request(itemId, res =>
                                       {
                                           // This is cleared before the error check so a failed
                                           // request does not leave the button locked; on error
                                           // the local decrement stays.
                                           this.lockedButton = false;
                                           if (res.dozerResult.IsError())
                                           {
                                               return;
                                           }
                                           for (int i = 0; i < res.itemList.Count; ++i)
                                           {
                                               var data = res.itemList[i];
                                               // Only the entry for the used item overwrites the
                                               // local count; if the reply has none, the local
                                               // count stands.
                                               if (data.itemId != itemId)
                                               {
                                                   continue;
                                               }

                                               GlobalService.Instance.Goods.SetItemAmount(data);
                                               this.ResetAmount();
                                               this.ResetItemShopAllItemCount();
                                               break;
                                           }
                                       });
        }

        /// <summary>
        /// Outside special mode, Wall and LongPush open page 1 and Choice and BigBasket open page
        /// 2, while any other type keeps the page already set. The sound plays only when the shop
        /// check passes.
        /// </summary>
        private void OnClickItemShop()
        {
            if (this.IsOpenedShop())
            {
                if (AppEnvironment.Instance.IsSpecialGameMode())
                {
                    GlobalBtnManager.Instance.TryMoveToSpecialItemShop();
                }
                else
                {
                    switch (this.itemType)
                    {
                        case SolreVel.ItemType.Wall:
                        case SolreVel.ItemType.LongPush:
                            GlobalBtnManager.Instance.itemShopPage = 1;
                            break;
                        case SolreVel.ItemType.Choice:
                        case SolreVel.ItemType.BigBasket:
                            GlobalBtnManager.Instance.itemShopPage = 2;
                            break;
                    }

                    GlobalBtnManager.Instance.TryMoveToItemShop();
                }
                SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
            }
        }

        /// <summary>
        /// The marker is only turned on here, for Wall and LongPush rows, once stamp card 0 of the
        /// James machine is rewarded.
        /// </summary>
        private void ApplyJamesCollectionReward()
        {
            if (!GlobalService.Instance.Collection.MachineDic[SolreVel.GameID.James].GetStampCard(0).IsRewarded)
            {
                return;
            }

            if (this.itemType == SolreVel.ItemType.LongPush || this.itemType == SolreVel.ItemType.Wall)
            {
                GameObject jamesRewardObj = GameUtility.FindRecursively(transform, "Sprite (JamesReward)");
                jamesRewardObj.SetActive(true);
            }
        }

        /// <summary>
        /// Does nothing when no object named ItemManager exists.
        /// </summary>
        private void ResetItemShopAllItemCount()
        {
            var itemMgr = GameObject.Find("ItemManager");

            if (null != itemMgr)
            {
                itemMgr.GetComponent<ItemListManager>().ResetAllItemCount();
            }
        }

        /// <summary>
        /// Returns true for an empty slot and false otherwise; InventoryController.ResetItemCount
        /// uses this to choose the shop-button animation.
        /// </summary>
        public bool ResetAmount()
        {
            bool result = true;
            this.amount = GlobalService.Instance.Goods.GetItemAmountByPosIndex(this.itemType);
            if (this.amount > 0)
            {
                // The int cast applies to the logarithm, so the badge widens 10 units per extra
                // digit: 5 gives 36, 42 gives 46 and 150 gives 56.
                int width = (int) Mathf.Log10(this.amount) * 10 + 36;
                this.amountBgSprite.transform.localScale = new Vector3(width, 37, 1);
                this.amountBgSprite.gameObject.SetActive(true);
                this.amountLabel.gameObject.SetActive(true);
                this.amountLabel.text = this.amount.ToString();
                result = false;
            }
            else
            {
                this.amountLabel.gameObject.SetActive(false);
                this.amountBgSprite.gameObject.SetActive(false);
            }

            return result;
        }

        /// <summary>
        /// A slot in use is left alone. A stocked slot is dimmed with a faded count below the shop
        /// level, or made usable otherwise, and an empty slot is dimmed.
        /// </summary>
        public void ResetState()
        {
            // Using 
            if (this.amount > 0)
            {
                // using now
                if (this.slotState.used)
                {
                    return;
                }

                // If the game level is not enough to use the item,
                // The Icon background will be diming out
                if (GlobalService.Instance.Player.Level < InventoryController.NormalItemShopOpenLevel)
                {
                    this.SetState_Dim();
                    GameUtility.SetSpriteProperty(this.amountBgSprite, "item_count_bg_Unable");
                    this.amountLabel.alpha = 0.7f;
                }
                else
                {
                    this.SetState_Usable();
                }
            }
            else
            {
                // item count is zero
                this.SetState_Dim();
            }

            this.ApplyJamesCollectionReward();
        }

        /// <summary> 쿨타임 가져오기 </summary>
        /// <param name="itemType"></param>
        public static int GetCoolTime(SolreVel.ItemType itemType)
        {
            // The ItemFunction table is read with the item type's number as the key. Once James
            // collection 0 is complete, Wall gets 5 more, so 10 becomes 15.
            int coolTime = DontDestroy_Set.GetDataMap().GetIntData("ItemFunction", "Function", (int) itemType);

            // '그림체스' - 벽 쿨타임 +5
            if (GlobalService.Instance.Collection.IsCompleteCollection(SolreVel.GameID.James, 0) &&
                itemType == SolreVel.ItemType.Wall)
            {
                coolTime += 5;
            }

            return coolTime;
        }

        /// <summary>
        /// Swaps the background and the gauge every 0.2 seconds until stopped.
        /// </summary>
        private IEnumerator BlinkAnimationCoroutine()
        {
            while (true)
            {
                this.iconGaugeBgSprite.gameObject.SetActive(true);
                this.iconGaugeSprite.gameObject.SetActive(false);

                yield return new WaitForSeconds(0.2f);

                this.iconGaugeBgSprite.gameObject.SetActive(false);
                this.iconGaugeSprite.gameObject.SetActive(true);

                yield return new WaitForSeconds(0.2f);
            }
        }

        /// <summary>
        /// The coroutine is started by name so it can be stopped by name, and stopping first keeps
        /// two blink loops from running. Stopping leaves whichever sprite was shown last, and
        /// SetState_BlinkExit restores the using look.
        /// </summary>
        protected void SetBlink(bool toggle)
        {
            this.isBlink = toggle;

            if (toggle)
            {
                this.StopCoroutine("BlinkAnimationCoroutine");
                this.StartCoroutine("BlinkAnimationCoroutine");
            }
            else
            {
                this.StopCoroutine("BlinkAnimationCoroutine");
            }
        }
    }
}
