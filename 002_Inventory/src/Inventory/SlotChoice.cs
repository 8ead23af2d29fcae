/*
 * A choice slot that blinks from its use until the choice timer reports completion.
 */
namespace Inventory
{
    public class SlotChoice : SlotBaseItem
    {
        protected override void OnStart()
        {
            base.OnStart();

            NormalStageController.ChildInstance.gamePlay_Choise.AddEventItem(UpdateChoice);
        }

        private void OnDestroy()
        {
            NormalStageController.ChildInstance.gamePlay_Choise.RemoveEventItem(UpdateChoice);
        }

        /// <summary>
        /// Ratios below 1 are ignored, so the gauge does not fill during use. At 1 or more the
        /// blink stops, and used and started are forced on so the base update gets past its early
        /// returns and ends the cooldown.
        /// </summary>
        private void UpdateChoice(float ratio)
        {
            if (ratio >= 1.0f)
            {
                SetState_BlinkExit();

                slotState.used = true;
                slotState.started = true;

                SetState_UsingUpdate(ratio);
            }
        }

        public override bool Use()
        {
            this.SetBlink(true);

            return base.Use();
        }

        public override void StartAction()
        {
            NormalStageController.ChildInstance.gamePlay_Choise.Play(GetCoolTime(itemType));
        }

        public override void Load(float loadRatio)
        {
            base.Load(loadRatio);

            NormalStageController.ChildInstance.gamePlay_Choise.Load(GetCoolTime(itemType), loadRatio);
        }

        /// <summary>
        /// Stops the blink before the base restores the using look.
        /// </summary>
        protected override void SetState_BlinkExit()
        {
            this.SetBlink(false);
            base.SetState_BlinkExit();
        }
    }
}
