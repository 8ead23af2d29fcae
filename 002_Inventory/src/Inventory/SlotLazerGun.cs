/*
 * A laser gun slot with its own GimmickCooltime timer, added in Awake, subscribed in OnStart and
 * unsubscribed on destroy. StartAction and Load start or resume the timer with the item's cooldown
 * and switch the turret's fever on; SetState_UsingUpdate switches it off once the ratio reaches 1.
 */
using UnityEngine;

namespace Inventory
{
    public class SlotLazerGun : SlotBaseItem
    {
        GimmickCooltime cooltime;

        protected override void Awake()
        {
            base.Awake();
            cooltime = gameObject.AddComponent<GimmickCooltime>();
        }

        protected override void OnStart()
        {
            base.OnStart();
            cooltime.AddEventItem(SetState_UsingUpdate);
        }

        private void OnDestroy()
        {
            cooltime.RemoveEventItem(SetState_UsingUpdate);
        }

        protected override void SetState_UsingUpdate(float ratio)
        {
            base.SetState_UsingUpdate(ratio);
            if (ratio >= 1)
                SallySpecialStageController.Instance.turretController.SetFever(false);
        }

        public override void StartAction()
        {
            int cool = GetCoolTime(itemType);
            cooltime.Play(cool);
            SallySpecialStageController.Instance.turretController.SetFever(true);
        }

        public override void Load(float loadRatio)
        {
            base.Load(loadRatio);

            int cool = GetCoolTime(itemType);
            cooltime.Load(cool, loadRatio);
            SallySpecialStageController.Instance.turretController.SetFever(true);
        }
    }
}
