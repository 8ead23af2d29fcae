/*
 * Wraps the EltaTec SDK. InitLANSDK starts it with the app id, the player's member number and a
 * zone string, and the Show methods open SDK boards by name or by terms id.
 */
using EltaTec;
using UnityEngine;

public class LanService
{
    private readonly string appId = "LGDOZER";

    public LanService()
    {
    }

    public void InitLANSDK()
    {
        string realOrBeta = string.Empty;

        // REAL is sent only when the launching zone is HSPAuto and the controller reports the real
        // zone; every other case sends BETA.
        if (Prototype.Instance.GetDozerLaunchingZone() == Prototype.DozerLaunchingZone.HSPAuto)
        {
            bool zoneName = LD_HSPController.Instance.IsRealLaunchingZone();
            realOrBeta = zoneName ? "REAL" : "BETA";
        }
        else
        {
            realOrBeta = "BETA";
        }

        // MemberNo is read at the time of this call.
        EltaTecController.Instance.init(appId, GlobalService.Instance.Player.MemberNo.ToString(), realOrBeta);
    }

    public void ShowHelp()
    {
        EltaTecController.Instance.showBoard("help");
    }

    public void ShowNotice()
    {
        EltaTecController.Instance.showBoard("notice");
    }

    public void ShowTerms()
    {
        EltaTecController.Instance.showBoardWithTermsId("terms", "LGAPP_term", string.Empty);
    }

    public void ShowPrivacy()
    {
        EltaTecController.Instance.showBoardWithTermsId("terms", "LGAPP_privacy", string.Empty);
    }

    public void ShowEbizRule()
    {
        EltaTecController.Instance.showBoardWithTermsId("terms", "LGAPP_ebiz_rules", string.Empty);
    }

    public void ShowSikin()
    {
        EltaTecController.Instance.showBoardWithTermsId("terms", "LGDOZER_sikin", string.Empty);
    }

    public void ShowGotcha()
    {
        // Opens the same notice board as ShowNotice.
        EltaTecController.Instance.showBoard("notice");
    }
}
