/*
 * Opens a support email with a localized subject and a body filled with player ID, bundle version,
 * device model and OS, sending an analytics event first.
 */
using UnityEngine;

public class SendMailButton : MonoBehaviour {
    void OnClick()
    {
        string os = SystemInfo.operatingSystem;
        string deviceModel = SystemInfo.deviceModel;
        string playerId = DataModel.PlayerInfo.UID;
        string bundleVersion = BundleUtilities.BundleVersion;
        
        string subject = Localization.Get("EmailSubjectKey");
        
        //{0} - plr ID, {1} - game version, {2} - device name, {3} - OS
        string body1 = Localization.Get("EmailBodyKey1");
        body1 = string.Format(body1, playerId, bundleVersion, deviceModel, os);
        
        string body2 = Localization.Get("EmailBodyKey2");
        
        SendMail("support@studio.example", subject, body1+body2);
    }

    static public void SendMail(string email, string subject, string body)
    {
        string url = "mailto:" + email + "?subject=" + WWW.EscapeURL(subject) + "&body=" + WWW.EscapeURL(body);
        // EscapeURL writes spaces as '+', which mailto does not read as a space, so they become
        // %20; a literal '+' was already escaped.
        url = url.Replace("+", "%20");
        GameAnalyticsEvents.SendMail();
        Application.OpenURL(url);
    }
}
