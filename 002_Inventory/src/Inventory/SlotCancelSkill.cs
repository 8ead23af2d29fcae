/*
 * A cancel-skill slot with its own GimmickCooltime timer, added in Awake so it exists before
 * OnStart subscribes SetState_UsingUpdate to it. StartAction and Load start or resume that timer
 * with the item's cooldown and switch the cancel skill on.
 */
using UnityEngine;

namespace Inventory
{
    public class SlotCancelSkill : SlotBaseItem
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

        protected override void SetState_UsingUpdate(float ratio)
        {
            base.SetState_UsingUpdate(ratio);
            // The base update frees the slot first; at a ratio of 1 or more the cancel skill is
            // then switched off.
            if (ratio >= 1)
                SallySpecialStageController.Instance.railController.RegenController.SetCancelSkill(false);
        }

        public override void StartAction()
        {
            int cool = GetCoolTime(itemType);
            cooltime.Play(cool);
            SallySpecialStageController.Instance.railController.RegenController.SetCancelSkill(true);
        }

        public override void Load(float loadRatio)
        {
            base.Load(loadRatio);

            int cool = GetCoolTime(itemType);
            cooltime.Load(cool, loadRatio);
            SallySpecialStageController.Instance.railController.RegenController.SetCancelSkill(true);
        }
    }
}
