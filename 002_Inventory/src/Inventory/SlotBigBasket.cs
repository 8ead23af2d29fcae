/*
 * A big-basket slot whose gauge follows the moving basket's progress events, subscribed in OnStart
 * and removed on destroy. StartAction starts the basket for the item's cooldown, and Load resumes
 * it at the saved ratio.
 */
namespace Inventory
{
    public class SlotBigBasket : SlotBaseItem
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
            GPBaseMain.Instance.gamePlayMovingBasket.Play(GetCoolTime(itemType));
        }

        public override void Load(float loadRatio)
        {
            base.Load(loadRatio);

            GPBaseMain.Instance.gamePlayMovingBasket.Load(GetCoolTime(itemType), loadRatio);
        }
    }
}
