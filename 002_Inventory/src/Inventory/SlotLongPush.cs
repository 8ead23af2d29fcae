/*
 * A long-push slot driven by the push bar's progress events through UpdatePull rather than the
 * base update. Use starts a blink that lasts until the bar reports a ratio of 0. SetPushItemReady
 * shows the same blinking using look without marking the slot used.
 */
using System;

namespace Inventory
{
    public class SlotLongPush : SlotBaseItem
    {
        protected override void OnStart()
        {
            base.OnStart();

            GPBaseMain.Instance.gamePlay_PushBar.AddEventItem(this.UpdatePull);
        }

        private void OnDestroy()
        {
            GPBaseMain.Instance.gamePlay_PushBar.RemoveEventItem(this.UpdatePull);
        }

        /// <summary>
        /// A ratio of 0 marks the start and ends the blink. The cooldown ends only when the ratio
        /// equals 1 within float epsilon, not at any value of 1 or more as in the base. Other
        /// values shrink the fill, so 0.4 leaves 0.6.
        /// </summary>
        private void UpdatePull(float ratio)
        {
            // if this item is not used yet, it will not be updated
            if (!this.slotState.used)
            {
                return;
            }

            if (Math.Abs(ratio) < float.Epsilon)
            {
                this.slotState.started = true;

                this.SetState_BlinkExit();
            }

            // until gauge is started
            if (!this.slotState.started)
            {
                return;
            }

            if (Math.Abs(ratio - 1.0f) < float.Epsilon)
            {
                this.slotState.started = false;
                this.slotState.ratio = -1.0f;
                this.iconGaugeSprite.fillAmount = 1.0f;
                this.slotState.used = false;

                this.inventory.ResetItemState();
            }
            else
            {
                this.slotState.ratio = ratio;
                this.iconGaugeSprite.fillAmount = 1.0f - ratio;
            }
        }

        public override bool Use()
        {
            this.SetBlink(true);

            return base.Use();
        }

        public override void StartAction()
        {
            GPBaseMain.Instance.gamePlay_PushBar.SetLongPush();
        }

        /// <summary>
        /// Restores the push bar at the saved ratio and ends the blink at once.
        /// </summary>
        public override void Load(float loadRatio)
        {
            base.Load(loadRatio);

            GPBaseMain.Instance.gamePlay_PushBar.SetLoadLongPush(loadRatio);

            this.SetState_BlinkExit();
        }

        protected override void SetState_BlinkExit()
        {
            this.SetBlink(false);
            base.SetState_BlinkExit();
        }

        public void SetPushItemReady()
        {
            this.SetState_UsingEnter();
            this.SetBlink(true);
        }
    }
}
