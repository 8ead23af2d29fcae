/*
 * A fever slot for the Brown special stage. OnStart casts the stage's slot control to
 * BrownSpecialSlotMachine and registers UpdateChoice for its fever progress. A tap makes the slot
 * blink and plays a short effect before fever starts, and Load resumes fever at the saved ratio.
 */
using System.Collections;
using UnityEngine;

namespace Inventory
{
    public class SlotGaugeFever : SlotBaseItem
    {
        protected override void OnStart()
        {
            base.OnStart();

            BrownSpecialSlotMachine brownSlotMachine =
                BrownSpecialStageController.Instance.gamePlay_SlotControl as BrownSpecialSlotMachine;
            brownSlotMachine.RegisteFeverUpdate(UpdateChoice);
        }

        /// <summary>
        /// Follows the base cooldown rules but never changes the gauge fill. A ratio of 0 marks the
        /// start, later values are only stored for saving, and 1 or more frees the slot, refreshes
        /// the whole bar and stops the blink.
        /// </summary>
        private void UpdateChoice(float ratio)
        {
            if (!slotState.used)
                return;

            if (Mathf.Abs(ratio) < float.Epsilon)
            {
                slotState.started = true;
                slotState.ratio = 0.0f;
            }

            if (!slotState.started)
                return;

            if (ratio >= 1.0f)
            {
                slotState.started = false;
                iconGaugeSprite.fillAmount = 1.0f;
                slotState.ratio = -1.0f;
                slotState.used = false;
                inventory.ResetItemState();

                SetBlink(false);
            }
            else
            {
                slotState.ratio = ratio;
            }
        }

        public override bool Use()
        {
            this.SetBlink(true);

            return base.Use();
        }

        public override void StartAction()
        {
            StartCoroutine(StartEffectCoroutine());
        }

        public override void Load(float loadRatio)
        {
            base.Load(loadRatio);

            var slotMachine = (BrownSpecialSlotMachine) BrownSpecialStageController.Instance.gamePlay_SlotControl;
            slotMachine.LoadFever(GetCoolTime(itemType), loadRatio);
        }

        /// <summary>
        /// Pauses the game and flies a jackpot effect from the slot to the fever gauge in 0.5
        /// seconds. It then shows a coin effect at the gauge for another 0.5 seconds before
        /// resuming and starting fever, so fever begins about one second after the tap.
        /// </summary>
        IEnumerator StartEffectCoroutine()
        {
            var slotMachine = (BrownSpecialSlotMachine) BrownSpecialStageController.Instance.gamePlay_SlotControl;

            GPBaseGamePause.TryGamePause();
            GameObject effectObj = Instantiate(GameUtility.LoadResources("Prefabs/E_Effects/E_jackpot_get")) as GameObject;
            GPBaseMain.Instance.AttachEffectPanel(effectObj);
            effectObj.transform.position = transform.position;
            effectObj.SetActive(true);

            Vector3 position = GPBaseMain.Instance.Convert3Dto2D(slotMachine.GetGaugePosition());
            iTween.MoveTo(effectObj.gameObject,
                iTween.Hash("position", position, "time", 0.5f, "easetype", iTween.EaseType.linear));

            yield return new WaitForSeconds(0.5f);

            Destroy(effectObj);

            GameObject getEffect = GameUtility.InstantiateResources("Prefabs/E_Effects/E_itemcoin_01");
            GPBaseMain.Instance.AttachEffectPanel(getEffect);
            getEffect.transform.position = position;
            getEffect.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            Destroy(getEffect);
            GPBaseGamePause.TryGameResume();

            slotMachine.PlayFever(GetCoolTime(itemType));
        }
    }
}
