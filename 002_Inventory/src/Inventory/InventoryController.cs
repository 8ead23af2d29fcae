/*
 * Builds and runs the in-game item bar. AddItemSlot clones a hidden row template into the grid
 * once per item type and keeps each slot component in a map keyed by type. UpdateItemSlot then
 * resizes the background and refreshes every slot. Other game code reaches the slots through this
 * map, and slots call ResetItemState back when their cooldown ends. Save collects each slot's
 * state object, and Load replays used slots through Use and then Load. The shop button is locked
 * or shown by player level, on Awake and after every level-up.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

namespace Inventory
{
    public class InventoryController : MonoBehaviour
    {
    #region Constants

        /// <summary> 아이템 샵을 열기 위해 필요한 레벨 </summary>
        public const int NormalItemShopOpenLevel = 3;
        
        /// <summary> 스페셜 아이템 샵을 열기 위해 필요한 레벨 </summary>
        public const int SpecialItemShopOpenLevel = 8;
        
    #endregion

        // Dictionary applyed generic class. 
        private Dictionary<SolreVel.ItemType, SlotBaseItem> _slotedItemMap = new Dictionary<SolreVel.ItemType, SlotBaseItem>();

    #region Unity Functions

        private void Awake()
        {
            this.UpdateOpenState();
            this.UpdateEvent();
        }

        private void Start()
        {
            GPBaseMain.Instance.gamePlay_LevelManager.RegisterAfterLevelUp(this.OnChangedLevel);
        }

    #endregion

        /// <summary>
        /// Dictionary.Add throws on a type that is already present, so each item type can be
        /// slotted only once. The template row is hidden afterwards so only the clones show.
        /// </summary>
        public void AddItemSlot<T>(SolreVel.ItemType itemType, SolreVel.EItemNum itemId) where T : SlotBaseItem
        {
            GameObject listItem = GameUtility.FindRecursively(transform, "ListView/Grid/ListItem");
            GameObject grid = GameUtility.FindRecursively(transform, "ListView/Grid");

            GameObject item = NGUITools.AddChild(grid, listItem);
            // The clone is active before AddComponent, so Unity runs the slot's Awake at once;
            // that creates slotState and caches the widgets SetType uses on the next lines.
            item.SetActive(true);
            var itemClass = item.AddComponent<T>() as SlotBaseItem;
            itemClass.SetType(this, itemType, itemId);
            _slotedItemMap.Add(itemType, itemClass);

            listItem.SetActive(false);
        }

        /// <summary>
        /// Call this after adding slots. The background grows 90 units per slot plus 60, so 3 slots
        /// give a Y scale of 330; then the grid lays out its children and every slot is refreshed.
        /// </summary>
        public void UpdateItemSlot()
        {
            // resize menu plane
            UISprite sprite = GameUtility.FindRecursively<UISprite>(transform, "ListView/Sprite (Background)");
            sprite.transform.SetLocalScaleY(_slotedItemMap.Count * 90 + 60);

            GameObject gridObj = GameUtility.FindRecursively(transform, "ListView/Grid");
            gridObj.GetComponent<UIGrid>().Reposition();

            this.ResetItem();
        }

        // return : is activated
        public bool UseItem(SolreVel.ItemType itemType)
        {
            // When you didn't hold the item you want
            if (!_slotedItemMap.ContainsKey(itemType))
            {
                return false;
            }

            // Only the slot's Use runs: it marks the slot used and shows the cooldown look, but
            // unlike a tap it takes no item from the player and starts no effect.
            return _slotedItemMap[itemType].Use();
        }

        public void SetLock(SolreVel.ItemType itemType, bool isLock)
        {
            // When you didn't hold the item you want
            if (!_slotedItemMap.ContainsKey(itemType))
            {
                return;
            }

            _slotedItemMap[itemType].SetLock(isLock);
        }

        public void Save(SaveGameState saveState)
        {
            saveState.InventSlots.Clear();

            foreach (var pair in _slotedItemMap)
            {
                saveState.InventSlots.Add(pair.Value.slotState);
            }
        }

        /// <summary>
        /// Only used entries with a real type are replayed, and each such type must already have a
        /// slot from AddItemSlot or the dictionary indexer throws. Use puts the slot in its used
        /// look, then Load hands the saved ratio to the slot's timer.
        /// </summary>
        public void Load(SaveGameState saveState)
        {
            for (int i = 0; i < saveState.InventSlots.Count; ++i)
            {
                InventSlotState state = saveState.InventSlots[i];

                if (!state.used)
                {
                    continue;
                }

                if (state.slotType != SolreVel.ItemType.Null)
                {
                    _slotedItemMap[state.slotType].Use();
                    _slotedItemMap[state.slotType].Load(state.ratio);
                }
            }
        }

        /// <summary>
        /// Both a Wall slot of type SlotWall and a LongPush slot of type SlotLongPush must be
        /// present.
        /// </summary>
        public void SetRareItemReady()
        {
            (_slotedItemMap[SolreVel.ItemType.Wall] as SlotWall).SetWallItemReady();
            (_slotedItemMap[SolreVel.ItemType.LongPush] as SlotLongPush).SetPushItemReady();
        }

        public void ResetItem()
        {
            // 아이템 개수 리셋
            this.ResetItemCount();

            // 기타 상태 리셋
            this.ResetItemState();
        }

        /// <summary>
        /// ResetAmount returns true only for an empty slot, so the flag is true when at least one
        /// slot still holds items, and the shop punch is then stopped. When every slot is empty, or
        /// no slot exists, it restarts at once and repeats every 5 seconds.
        /// </summary>
        private void ResetItemCount()
        {
            // 리셋해야 할 아이템들을 가지고 있는지 체크
            bool hasNotResetItem = false;
            foreach (var item in _slotedItemMap)
            {
                // 리셋하기
                hasNotResetItem |= !item.Value.ResetAmount();
            }

            // 리셋 해야할 아이템이 없으면 아이템 상점 버튼 트윈 해제
            if (hasNotResetItem)
            {
                this.CancelInvoke("RepeatingItemShopAnimation");
            }
            else
            {
                this.CancelInvoke("RepeatingItemShopAnimation");
                this.InvokeRepeating("RepeatingItemShopAnimation", 0.0f, 5.0f);
            }
        }

        /// <summary> 아이템 상점 버튼 반응 모션 </summary>
        private void RepeatingItemShopAnimation()
        {
            GameObject buttonObj = this.transform.FindChild("Button (ItemShop)/Background").gameObject;
            iTween.PunchScale(buttonObj, iTween.Hash("x", 20.0f, "y", 20.0f, "time", 2));
        }

        /// <summary>
        /// Slots call this when their cooldown ends, so one finished item refreshes the look of the
        /// whole bar.
        /// </summary>
        public void ResetItemState()
        {
            foreach (var item in _slotedItemMap)
            {
                item.Value.ResetState();
            }
        }

        public void ApplyJamesCollectionReward()
        {
            this.ResetItem();
        }
        
        /// <summary>
        /// Below level 3 the locked button replaces the real one; from level 3 the shop button
        /// shows and gets one punch.
        /// </summary>
        public void UpdateOpenState()
        {
            bool isLocked = GlobalService.Instance.Player.Level < NormalItemShopOpenLevel;
            
            var unlockObj = GameUtility.FindRecursively(transform, "Button (ItemShop)");
            var lockObj = GameUtility.FindRecursively(transform, "Button (LockedItemShop)");
            unlockObj.SetActive(!isLocked);
            lockObj.SetActive(isLocked);

            if (!isLocked)
            {
                RepeatingItemShopAnimation();
            }
        }

        private void UpdateEvent()
        {
            // The balloon shows when coin sale and coin bonus are both on, or when an item sale
            // runs for the current game. It then punches by 0.2 in a ping-pong loop after a 3
            // second delay; otherwise its active state is left as it is.
            bool isEventOn = GlobalService.Instance.SaleBonusMgr.IsCoinSale()
                        && GlobalService.Instance.SaleBonusMgr.IsCoinBonus();

            isEventOn |= GlobalService.Instance.SaleBonusMgr.IsItemSale(GlobalService.Instance.CurrentGameId);

            if (isEventOn)
            {
                GameObject shopEvent = GameUtility.FindRecursively(transform, "EventBalloon");
                shopEvent.SetActive(true);

                iTween.PunchScale(shopEvent, iTween.Hash(
                                                         "x", 0.2f,
                                                         "y", 0.2f,
                                                         "time", 2.0f,
                                                         "delay", 3.0f,
                                                         "looptype", iTween.LoopType.pingPong));
            }
        }

        private void OnChangedLevel()
        {
            this.UpdateOpenState();
        }

        public Vector3 GetSlotPosition(SolreVel.ItemType itemType)
        {
            if (_slotedItemMap.ContainsKey(itemType))
                return _slotedItemMap[itemType].transform.position;
            return Vector3.zero;
        }

        public Vector3 GetSlotPosition(int itemId)
        {
            foreach (var item in _slotedItemMap)
                if ((int)(item.Value.ItemId) == itemId)
                    return item.Value.transform.position;
            return Vector3.zero;
        }

        /// <summary>
        /// Any id not listed gives ItemType.Null, which Load skips.
        /// </summary>
        public static SolreVel.ItemType ConvertItemIdToType(SolreVel.EItemNum itemId)
        {
            switch (itemId)
            {
                case SolreVel.EItemNum.CancelSkill:
                    return SolreVel.ItemType.CancelSkill;
                case SolreVel.EItemNum.Wall15:
                    return SolreVel.ItemType.Wall;
                case SolreVel.EItemNum.LongPush1:
                    return SolreVel.ItemType.LongPush;
                case SolreVel.EItemNum.Choice:
                    return SolreVel.ItemType.Choice;
                case SolreVel.EItemNum.Basket:
                    return SolreVel.ItemType.BigBasket;
                case SolreVel.EItemNum.SlotGaugeFever:
                    return SolreVel.ItemType.SlotGaugeFever;
                case SolreVel.EItemNum.MagnetBigBasket:
                    return SolreVel.ItemType.MagnetBigBasket;
                case SolreVel.EItemNum.WallPush:
                    return SolreVel.ItemType.WallPush;
                case SolreVel.EItemNum.MagnetChoice:
                    return SolreVel.ItemType.MagnetChoice;
                case SolreVel.EItemNum.LazerGun:
                    return SolreVel.ItemType.LazerGun;
                default:
                    return SolreVel.ItemType.Null;
            }
        }
    }

    /// <summary>
    /// Per-slot save record. Use sets used and the cooldown end clears it; started marks a running
    /// timer. Ratio holds cooldown progress and becomes -1 once the cooldown ends.
    /// </summary>
    public class InventSlotState
    {
        public SolreVel.ItemType slotType;
        public bool used = false;
        public bool started = false;
        public float ratio;
    }
}
