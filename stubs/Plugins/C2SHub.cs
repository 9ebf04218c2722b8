// Stand-in for the hub plug-in (namespace C2SHub2Plugin): the platform's account service, which
// signs the player in as a guest of the device or with an account, gives the uid, binds a guest to
// an account, shows its own dialogs and answers the hub's web API ("user/me"). No hub is reached:
// the identity is made from this device (machine and user name), so the same device always gets the
// same guest uid and the same account uid. Each request is answered, as the plug-in does, by sending
// a JSON text by name to the GameObject given with it; error_code 0 means success.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace C2SHub2Plugin
{
    public class C2SHub
    {
        public const string APP_ID = "app.local";
        public const string OLD_APP_ID = "app.local.old";
        public const string GAME_INDEX = "1";
        public const string BUNDLE_VERSION = "1.0.0";

        public static readonly C2SHub plugin = new C2SHub();

        /// <summary>Errors the hub answers with: an unknown request, a bind without a uid acquired.</summary>
        public const int ERROR_UNKNOWN_REQUEST = 1001, ERROR_NO_CANDIDATE = 1002;

        readonly string m_Device = Environment.MachineName + "/" + Environment.UserName;
        string m_Uid, m_Candidate;

        /// <summary>A 15-digit id, the same for the same device and kind.</summary>
        string Uid(string kind) { return (BitConverter.ToUInt64(SHA256.HashData(Encoding.UTF8.GetBytes(m_Device + "/" + kind)), 0) % 1000000000000000UL).ToString("D15"); }

        public void AsyncRequest(string path, string body, GameObject receiver, string callback)
        {
            receiver.SendMessage(callback, Answer(path, body));
        }

        string Answer(string path, string body)
        {
            switch (path)
            {
                case "hub/init":
                    string mac = NetworkInterface.GetAllNetworkInterfaces().Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                        .Select(n => n.GetPhysicalAddress().ToString()).FirstOrDefault(a => a.Length > 0) ?? string.Empty;
                    return Ok("\"did\":\"" + Uid("device") + "\",\"mac\":\"" + mac + "\"");
                case "guest/login": return SignIn(Uid("guest"));
                case "auth/login": return SignIn(Uid("account"));
                case "guest/acquire_uid":
                    m_Candidate = Uid("account");
                    return Ok("\"uid\":\"" + m_Candidate + "\"");
                case "guest/bind":
                    if (m_Candidate == null) return Error(ERROR_NO_CANDIDATE);
                    m_Uid = m_Candidate;
                    m_Candidate = null;
                    return Ok("\"uid\":\"" + m_Uid + "\"");
                case "user/me":
                    // The user's country: the device's region, none where the device names none (NetworkManager.Country reads it).
                    string country = System.Globalization.CultureInfo.CurrentCulture.Name.Length == 0 ? "" : System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
                    return Ok("\"id\":\"" + m_Uid + "\",\"email\":\"\",\"country\":\"" + country + "\"");
                case "facebook/invitation_list": return Ok("\"users\":[]");
                case "facebook/invite":
                case "dialog/home":
                case "dialog/moregame":
                case "dialog/terms":
                    Debug.Log("hub: " + path + " " + body);
                    return Ok(null);
                default: return Error(ERROR_UNKNOWN_REQUEST);
            }
        }

        string SignIn(string uid)
        {
            m_Uid = uid;
            return Ok("\"uid\":\"" + uid + "\",\"session_key\":\"" + Guid.NewGuid().ToString("N").Substring(0, 30) + "\"");
        }
        static string Ok(string fields) { return "{\"error_code\":0" + (fields == null ? "" : "," + fields) + "}"; }
        static string Error(int code) { return "{\"error_code\":" + code + "}"; }
    }
}
