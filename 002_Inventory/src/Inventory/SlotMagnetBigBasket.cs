/*
 * A magnet big-basket slot whose gauge follows the moving basket's events through
 * SetState_UsingUpdate. StartAction plays a short effect, then starts the stage's second magnet
 * and the basket with one shared cooldown. Load resumes both at the saved ratio.
 */
using System.Collections;
using UnityEngine;

namespace Inventory
{
    public class SlotMagnetBigBasket : SlotBaseItem
    {
        protected override void OnStart()
        {
            base.OnStart();

            GPBaseMain.Instance.gamePlayMovingBasket.AddEventItem(SetState_UsingUpdate);
        }

        private void OnDestroy()
        {
            GPBaseMain.Instance.gamePlayMovingBasket.RemoveEventItem(SetState_UsingUpdate);
        }

        public override void StartAction()
        {
            StartCoroutine(StartEffectCoroutine());
        }

        public override void Load(float loadRatio)
        {
            base.Load(loadRatio);

            int time = GetCoolTime(itemType);
            BrownSpecialStageController.Instance.gamePlay_Magnet2.Load(time, loadRatio);
            GPBaseMain.Instance.gamePlayMovingBasket.Load(time, loadRatio);
        }

        /// <summary>
        /// Pauses the game while a jackpot effect flies from the slot to the basket's screen
        /// position in 0.5 seconds, then resumes, removes the effect and starts both timers.
        /// </summary>
        IEnumerator StartEffectCoroutine()
        {
            GPBaseGamePause.TryGamePause();
            GameObject effectObj = Instantiate(GameUtility.LoadResources("Prefabs/E_Effects/E_jackpot_get")) as GameObject;
            GPBaseMain.Instance.AttachEffectPanel(effectObj);
            effectObj.transform.position = transform.position;
            effectObj.SetActive(true);

            Vector3 position =
                GPBaseMain.Instance.Convert3Dto2D(GPBaseMain.Instance.gamePlayMovingBasket.transform.position);
            iTween.MoveTo(effectObj.gameObject,
                iTween.Hash("position", position, "time", 0.5f, "easetype", iTween.EaseType.linear));

            yield return new WaitForSeconds(0.5f);

            GPBaseGamePause.TryGameResume();
            Destroy(effectObj);

            int time = GetCoolTime(itemType);
            BrownSpecialStageController.Instance.gamePlay_Magnet2.Play(time);
            GPBaseMain.Instance.gamePlayMovingBasket.Play(time);
        }
    }
}
