/*
 * Static helpers for a Unity game: ordering and toggling a transform's direct children, UTF-8 byte
 * and string conversion, date strings to DateTime, random success rolls, writing files under the
 * persistent data folder, unpacking zip archives, and calls into the Android activity. Each
 * Android helper fetches the current activity from UnityPlayer again and invokes a method of the
 * same name on it, so nothing is cached between calls. SaveOBB and GetOBBFilePath build the
 * expansion file path from the same pieces, and IsDownloadOBBFile relies on the two agreeing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;
using ICSharpCode.SharpZipLib.Zip;
using C2SHub2Plugin;

public class Util : MonoBehaviour {

    /// <summary>
    /// 게임에 사용하는 레이어
    /// </summary>
    /// 
    public const int c_n2DGUILayer = 8;					// 8 Layer 2D Background / UI to use GeneralCamera
    public const int c_nTemporaryLayer = 11;				// 11 Layer use being loaded bundle temporarily


    /// <summary>
    /// 디폴트 네트워크 불안정 상태의 기준값
    /// 와이파이 (RSSI) Dbm
    /// </summary>
    public const int c_nWeakWifiSignal = -80;				// 네트워크 신호 약함

    /// <summary>
    /// 디폴트 네트워크 불안정 상태의 기준값
    /// 모바일 Dbm
    /// </summary>
    public const int c_nWeakMobileSignal = -105;

    public static string ADX_CLIENT_ID = "YOUR_ADX_CLIENT_ID";
    public static string ADX_ITUNESID = "YOUR_ITUNES_APP_ID";

    public static void Call_Log(string msg) {
        UnityEngine.Debug.Log(msg);
    }

    /// <summary>
    /// alpha 값으로 정렬된 childs를 얻는다
    /// </summary>
    /// <param name="Parent"></param>
    /// <returns></returns>
    public static List<Transform> GetAlphaOrderChilds(Transform Parent) {
        // Only direct children are collected, so grandchildren are not included.
        List<Transform> list = new List<Transform>();

        for (int i = 0; i < Parent.childCount; i++) {
            list.Add(Parent.GetChild(i));
        }

        // SortByName uses culture-aware string.Compare, not numeric order, so Item10 sorts before
        // Item2. Children with equal names may come back in any order, because List.Sort is not
        // stable.
        list.Sort(SortByName);

        return list;
    }
    /// <summary>
    /// Comparer for List.Sort that returns negative, zero or positive as a's name sorts before,
    /// equal to, or after b's under the current culture.
    /// </summary>
    public static int SortByName(Transform a, Transform b) {
        return string.Compare(a.name, b.name);
    }

    /// <summary>
    /// 현재 활성화 되어 있는 child 갯수를 얻는다
    /// </summary>
    /// <param name="Parent"></param>
    /// <returns></returns>
    public static int GetActiveChildCount(Transform Parent) {
        int count = 0;

        // Counts direct children whose own flag is set, via activeSelf, so a child still counts
        // when an inactive ancestor hides it in the scene.
        for (int i = 0; i < Parent.GetChildCount(); i++) {
            Transform childTransform = Parent.GetChild(i);

            if (childTransform.gameObject.activeSelf) {
                ++count;
            }
        }

        return count;
    }
    /// <summary>
    /// 모든 Child object SetActive 처리
    /// </summary>
    /// <param name="Parent"></param>
    /// <param name="bActive"></param>
    public static void AllActiveChildObject(Transform Parent, bool bActive) {
        // Only direct children change; each grandchild keeps its own flag, although its visibility
        // follows its parent.
        for (int i = 0; i < Parent.GetChildCount(); i++) {
            Transform childTransform = Parent.GetChild(i);

            childTransform.gameObject.SetActive(bActive);
        }
    }

    public static string GetString(byte[] szStr, int index = 0, int count = 0) {
        // Index and count both zero means decode the whole array. A nonzero index with a count of
        // zero decodes nothing and yields an empty string.
        if (index == 0 && count == 0) {
            return Encoding.UTF8.GetString(szStr);
        }
        else {
            return Encoding.UTF8.GetString(szStr, index, count);
        }
    }
    public static string GetStringTrimNull(byte[] szStr, int index = 0, int count = 0) {
        string Result = GetString(szStr, index, count);

        // Cuts the text at the first NUL, so a fixed-size, zero-padded byte field becomes just its
        // text; for example, the bytes for AB followed by six zero bytes give AB.
        int iIndex = Result.IndexOf('\0');
        if (iIndex > -1) {
            Result = Result.Substring(0, iIndex);
        }

        return Result;
    }

    /// <summary>
    /// 문자열 자르기
    /// </summary>
    /// <param name="str"></param>
    /// <param name="trimChar"></param>
    /// <returns></returns>
    public static string StringTrim(string str, char trimChar) {
        // Keeps only the part before the first trimChar, so StringTrim("abc#def", '#') gives
        // "abc"; a string without trimChar comes back unchanged. Unlike string.Trim, this drops
        // everything after the match, not just characters at the edges.
        int iIndex = str.IndexOf(trimChar);
        if (iIndex > -1) {
            str = str.Substring(0, iIndex);
        }

        return str;
    }


    /// <summary>
    /// 문자열을 바이트배열로 변환하기 ( null 값 처리 안함 )
    /// </summary>
    /// <param name="strString"></param>
    /// <returns></returns>
    public static byte[] GetBytes(string strString) {
        return Encoding.UTF8.GetBytes(strString);
    }

    /// <summary>
    ///  분류날짜(20120131)을 지정한 문자열 포멧으로 변경하기
    /// </summary>
    /// <param name="nDate"> 20120131 </param>
    /// <param name="strAttach"> / </param>
    /// <returns></returns>
    public static string GetDateByInt(int nDate, string strAttach = "/") {
        StringBuilder Result = new StringBuilder();

        // Splits the yyyymmdd integer by division and modulo; no zero padding is added, so a month
        // or day stored as 01 is written as 1.
        int year = (int)(nDate / 10000);
        Result.Append(year);
        Result.Append(strAttach);

        int month = (int)(nDate / 100) % 100;
        Result.Append(month);
        Result.Append(strAttach);

        int day = (int)(nDate % 100);
        Result.Append(day);

        return Result.ToString();
    }

    /// <summary>
    /// 엔진에서 사용하는 SystemLanguage 를 수정하려면,
    /// ../unity_4.2_full/Editor/Data/Tools/model/CodeExport/ResourceManager.cs 파일을 찾아 편집
    /// </summary>
    /// <param name="lang"></param>
    /// <returns></returns>
    /// 
    public static string GetISO639_2LangCode(SystemLanguage lang) {
        // Returns the three-letter bibliographic ISO 639-2 form, such as ger, fre or chi.
        // SerboCroatian, ChineseSimplified and any language without a case return an empty string,
        // so callers must handle an empty result.
        switch (lang) {
            case SystemLanguage.Afrikaans: {
                return "afr";
            }
            case SystemLanguage.Arabic: {
                return "ara";
            }
            case SystemLanguage.Basque: {
                return "baq";
            }
            case SystemLanguage.Belarusian: {
                return "bel";
            }
            case SystemLanguage.Bulgarian: {
                return "bul";
            }
            case SystemLanguage.Catalan: {
                return "cat";
            }
            case SystemLanguage.Chinese: {
                return "chi";
            }
            case SystemLanguage.Czech: {
                return "cze";
            }
            case SystemLanguage.Danish: {
                return "dan";
            }
            case SystemLanguage.Dutch: {
                return "dut";
            }
            case SystemLanguage.English: {
                return "eng";
            }
            case SystemLanguage.Estonian: {
                return "est";
            }
            case SystemLanguage.Faroese: {
                return "fao";
            }
            case SystemLanguage.Finnish: {
                return "fin";
            }
            case SystemLanguage.French: {
                return "fre";
            }
            case SystemLanguage.German: {
                return "ger";
            }
            case SystemLanguage.Greek: {
                return "gre";
            }
            case SystemLanguage.Hebrew: {
                return "heb";
            }
            case SystemLanguage.Icelandic: {
                return "ice";
            }
            case SystemLanguage.Indonesian: {
                return "ind";
            }
            case SystemLanguage.Italian: {
                return "ita";
            }
            case SystemLanguage.Japanese: {
                return "jpn";
            }
            case SystemLanguage.Korean: {
                return "kor";
            }
            case SystemLanguage.Latvian: {
                return "lav";
            }
            case SystemLanguage.Lithuanian: {
                return "lit";
            }
            case SystemLanguage.Norwegian: {
                return "nor";
            }
            case SystemLanguage.Polish: {
                return "pol";
            }
            case SystemLanguage.Portuguese: {
                return "por";
            }
            case SystemLanguage.Romanian: {
                return "rum";
            }
            case SystemLanguage.Russian: {
                return "rus";
            }
            case SystemLanguage.SerboCroatian: {
                return string.Empty;
            }
            case SystemLanguage.Slovak: {
                return "slo";
            }
            case SystemLanguage.Slovenian: {
                return "slv";
            }
            case SystemLanguage.Spanish: {
                return "spa";
            }
            case SystemLanguage.Swedish: {
                return "swe";
            }
            case SystemLanguage.Thai: {
                return "tha";
            }
            case SystemLanguage.Turkish: {
                return "tur";
            }
            case SystemLanguage.Ukrainian: {
                return "ukr";
            }
            case SystemLanguage.Vietnamese: {
                return "vie";
            }
            case SystemLanguage.ChineseSimplified: {
                return string.Empty;
            }

            case SystemLanguage.Hungarian: {
                return "hun";
            }
            default: {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// 확률 계산 (max보다 낮으면 true를 반환해 줍니다)
    /// </summary>
    /// <param name="Max">최고확률</param>
    /// <param name="SuccessRate">성공확률(Max보다 낮아야 합니다.)</param>
    /// <returns></returns>
    public static bool IsSuccessProbability(int Max, int SuccessRate) {
        // Random.Range with int arguments excludes Max, so Number runs from 0 to Max-1 and the
        // chance of success is SuccessRate/Max. For example, Max 100 and SuccessRate 30 succeed on
        // 0..29, a 30% chance. A SuccessRate at or above Max always succeeds, and one of zero or
        // below never does.
        int Number = UnityEngine.Random.Range(0, Max);
        if (Number < SuccessRate) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 확률 계산 (max보다 낮으면 true를 반환해 줍니다)
    /// </summary>
    /// <param name="Min">최저확률</param>
    /// <param name="Max">최고확률</param>
    /// <param name="SuccessRate">성공확률(Max보다 높다면 무조건 true)</param>
    /// <returns></returns>
    public static bool IsSuccessProbabilityMinMax(int Min, int Max, int SuccessRate) {
        // Number lies in Min..Max-1; for example, Min 10, Max 20 and SuccessRate 15 succeed on
        // 10..14, a 50% chance. A SuccessRate at or below Min never succeeds.
        int Number = UnityEngine.Random.Range(Min, Max);
        if (Number < SuccessRate) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 파일이름을 넣으면 PP폴더에 저장합니다
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="bytes"></param>
    /// <returns></returns>
    public static bool Save(string fileName, byte[] bytes, System.Action ActionFail=null) {
        // The file name is joined to Application.persistentDataPath with a forward slash, the same
        // way IsFileExists and the zip overload build their paths.
        string path = Application.persistentDataPath + "/" + fileName;

        // A null array means remove: an existing file is deleted and true is returned, and a file
        // that is already missing also counts as success.
        if(bytes == null) {
            if(File.Exists(path) == true) {
                File.Delete(path);
            }

            return true;
        }

        FileStream fs = null;

        // Only the create step is inside the try. When the file cannot be created, the error is
        // logged, ActionFail runs and false is returned; an existing file is overwritten.
        try {
            fs = File.Create(path);
        } catch (Exception e) {
            UnityEngine.Debug.Log( e.Message );
            if (ActionFail != null)
                ActionFail();
            return false;
        }
        
        fs.Write(bytes, 0, bytes.Length);

        fs.Close();

        return true;
    }

    /// <summary>
    /// Copies the zip stream's current entry to a file. On any failure it logs the error, runs
    /// ActionFail and sets bStopSave to true, so a caller looping over entries can stop; this
    /// method never resets bStopSave to false.
    /// </summary>
    public static bool Save(string fileName, ZipInputStream zipStream, ref bool bStopSave, System.Action ActionFail = null) {
        string path = Application.persistentDataPath + "/" + fileName;

        FileStream fs = null;

        try {
            fs = File.Create(path);

            int size = 0;

            byte[] data = new byte[ 1024 * 64]; // 64K

            while (true) {
                // Read returns 0 at the end of the current entry, which ends the loop; the 64 KB
                // buffer bounds each block that is copied.
                size = zipStream.Read(data, 0, data.Length);     // block
                if (size > 0) {
                    fs.Write(data, 0, size);
                }
                else {
                    break;
                }
            }

            data = null;
            fs.Close();
            fs.Dispose();
            fs = null;
        } catch (Exception e) {
            UnityEngine.Debug.Log( e.Message );
            if (ActionFail != null)
                ActionFail();

            bStopSave = true;
            return false;
        }

        return true;
    }

    /// <summary>
    /// OBB 파일을 저장
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="bytes"></param>
    /// <returns></returns>
    public static bool SaveOBB(byte[] bytes, System.Action ActionFail = null) {
        DirectoryInfo obbDir = null;
        // Builds the Android root plus /obb and then the app-name folder, creating each level;
        // CreateDirectory does nothing when a folder already exists.
        string obbPath = Util.GetAndroidPath() + "/obb";

        if(!File.Exists(obbPath)) {
            obbDir = Directory.CreateDirectory(obbPath);
        }

        string appObbPath = obbPath + "/" + Util.GetAppName();

        if(!File.Exists(appObbPath)) {
            Directory.CreateDirectory(appObbPath);
        }
        // The file is named main.<version code>.<app name>.obb, the same name GetOBBFilePath
        // builds; for version code 12 this gives main.12.<app name>.obb. Changing one builder
        // without the other makes IsDownloadOBBFile report the file as missing.
        string FileName = string.Format("main.{0}.", Util.GetAppVersionCode());

        string path = appObbPath + "/" + FileName + Util.GetAppName() + ".obb";

        UnityEngine.Debug.Log(path);

        FileStream fs = null;

        try {
            fs = File.Create(path);
        } catch (Exception e) {
            UnityEngine.Debug.Log(e.Message);
            if (ActionFail != null)
                ActionFail();
            return false;
        }

        fs.Write(bytes, 0, bytes.Length);

        fs.Close();

        return true;
    }

    //OBB file Path
    public static string GetOBBPath() {
        // This is the same folder SaveOBB writes into; IsDownloadOBBFile checks whether it exists
        // and whether it is empty.
        return Util.GetAndroidPath() + "/obb/" + Util.GetAppName();
    }

    /// <summary>
    /// OBB 파일 path 
    /// </summary>
    /// <returns></returns>
    public static string GetOBBFilePath() {
        string appObbPath = GetOBBPath();
        string FileName = string.Format("main.{0}.", Util.GetAppVersionCode());
        string path = appObbPath + "/" + FileName + Util.GetAppName() + ".obb";

        return path;
    }

    /// <summary>
    /// 앱 이름 (app.xml의 id 값 과 같아야 obb 를 참조할 수 있음)
    /// </summary>
    /// <returns></returns>
    public static string GetAppName() {
        // Used both as the OBB folder name and as the last part of the OBB file name.
        return "com.example.soccerspirits";
    }

    public static bool IsEncAsset(byte[] XmlAssetBytes) {
        // Reads the first 8 bytes as a header, and an array shorter than 8 bytes makes BlockCopy
        // throw. If the header, cut at its first NUL, equals UnityWeb, the method returns false
        // (not encrypted); any other header returns true.
        byte[] AssetNameByte = new byte[8];
        System.Buffer.BlockCopy(XmlAssetBytes, 0, AssetNameByte, 0, AssetNameByte.Length);

        string AssetName = Util.GetStringTrimNull(AssetNameByte);
        if (AssetName.Equals("UnityWeb")) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 파일을 삭제한다.
    /// </summary>
    /// <param name="Path"></param>
    public static void DeleteFile(string Path) {
        if (File.Exists(Path)) {
            File.Delete(Path);
        }
    }

    /// <summary>
    /// 파일이 존재하는지 체크
    /// </summary>
    /// <param name="FileName"></param>
    /// <returns></returns>
    public static bool IsFileExists(string FileName) {
        // Joins the name to persistentDataPath the same way Save does, so a file saved under that
        // name is found here.
        string path = Application.persistentDataPath + "/" + FileName;

        return File.Exists(path);
    }

    /// <summary>
    /// Android Path 를 얻는다
    /// </summary>
    public static string GetAndroidPath() {
        // Climbs three levels above persistentDataPath (GetParent, then two Parent steps) and
        // returns the full path of that folder, which the OBB paths build on.
        DirectoryInfo directoryInfo = System.IO.Directory.GetParent(Application.persistentDataPath).Parent.Parent;
        return directoryInfo.FullName;
    }

    /// <summary>
    /// Returns the absolute folder that extracted paths must stay inside, always ending in a
    /// separator so that a sibling such as data2 does not pass a prefix check for data. If
    /// UnZipPath does not end in a separator, it is treated as a file-name prefix and its parent is
    /// used, because UnZip joins it to entry names by plain concatenation: out/pre plus a.txt gives
    /// out/prea.txt, which is checked against out/. An empty path means the current folder.
    /// </summary>
    private static string GetUnZipBaseFolder(string UnZipPath) {
        char sep = Path.DirectorySeparatorChar;
        char alt = Path.AltDirectorySeparatorChar;

        if (string.IsNullOrEmpty(UnZipPath)) {
            return Path.GetFullPath(".").TrimEnd(sep, alt) + sep;
        }

        string full = Path.GetFullPath(UnZipPath);
        char last = UnZipPath[UnZipPath.Length - 1];
        if (last != sep && last != alt) {
            string dir = Path.GetDirectoryName(full);
            if (dir != null) {
                full = dir;
            }
        }

        return full.TrimEnd(sep, alt) + sep;
    }

    public static void UnZip(string strZipFilePath, string UnZipPath) {
        ZipInputStream s = new ZipInputStream(File.OpenRead(strZipFilePath));

        string baseFolder = GetUnZipBaseFolder(UnZipPath);

        ZipEntry Entry;
        while ((Entry = s.GetNextEntry()) != null) {
            string strPath = UnZipPath + Entry.Name;
            // An entry whose resolved path leaves the base folder, such as a name with ..
            // segments, is logged and skipped, and extraction goes on with the next entry.
            if (!Path.GetFullPath(strPath).StartsWith(baseFolder, StringComparison.Ordinal)) {
                UnityEngine.Debug.Log(string.Format("UnZip skipped entry outside target folder : {0}", Entry.Name));
                continue;
            }
            string filePath = Path.GetDirectoryName(strPath);
            string fileName = Path.GetFileName(strPath);

            if (Directory.Exists(filePath) == false) {
                Directory.CreateDirectory(filePath);
            }
            // Directory entries have an empty file name, so only their folder is created.
            if (fileName != String.Empty) {
                FileStream streamWriter = File.Create(strPath);

                int size = 2048;
                byte[] data = new byte[2048];

                while (true) {
                    // Read returns data from the current entry only and returns 0 at its end;
                    // GetNextEntry in the outer loop then moves on to the next entry.
                    size = s.Read(data, 0, data.Length);
                    if (size > 0) {
                        streamWriter.Write(data, 0, size);
                    }
                    else {
                        break;
                    }
                }
                data = null;
                streamWriter.Close();

            }


        }
        s.Close();
    }


    /************* [ Android Platform IO Util ] **************/

    ///
    /// Android Platform IO Util
    ///
    /// <summary>
    /// [android]
    /// Wifi connections state check
    /// Android Only - Available java plugin
    /// java util function gets the method since the return value.
    /// </summary>
    /// <returns></returns>
    public static bool IsWifiConnect() {
        // The result comes from WifiManager.isWifiEnabled, which reports whether the Wi-Fi radio
        // is switched on, not whether a network is joined.
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ActivityObject = ajc.GetStatic < AndroidJavaObject > ("currentActivity");
        AndroidJavaObject ContextObject = ActivityObject.Call < AndroidJavaObject >("getSystemService", "wifi");
        bool bIsWifiState = ContextObject.Call < bool > ("isWifiEnabled");
        return bIsWifiState;
    }

    /// <summary>
    /// send Kakao AppLink
    /// </summary>
    /// <returns></returns>
    public static bool SendKakaoAppLink() {
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ActivityObject = ajc.GetStatic<AndroidJavaObject>("currentActivity");

        // Returns the activity method's bool. The arguments are the resource manager's invite
        // message, the localized text for app_connect, an image address and two fixed integers.
        return ActivityObject.Call <bool>("SendKakaoAppLink"
            , Singleton<ResourceManager>.Instance.GetAppInviteMsg()
            , SingletonBehaviour<DBManager>.Instance.GetText("app_connect")
            , "http://cdn.example/game/kakao_img.png"
            , 246
            , 286
            );
    }

    public static void PlayPromoMovie() {
        // Opens whatever address the DB text key option_movie_link holds, using the platform's
        // default handler.
        Application.OpenURL(SingletonBehaviour<DBManager>.Instance.GetText("option_movie_link"));
    }


    #region CrossPromotion
    /// <summary>
    /// 앱 설치 여부 확인 : 패키지 명으로 체크
    /// </summary>
    /// <param name="packageName"></param>
    /// <returns></returns>
    public static bool IsAppInstalled(string appID) {
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ActivityObject = ajc.GetStatic<AndroidJavaObject>("currentActivity");

        // Passes the package identifier to the activity method of the same name and returns its
        // bool.
        return ActivityObject.Call<bool>("IsAppInstalled", appID);
    }

    /// <summary>
    /// Fake CDN App Install Check
    /// </summary>
    /// <returns></returns>
    public static bool IsFakeCDNAppInstalled() {
        return IsAppInstalled("com.example.soccerspiritssub.fake");
    }

    /// <summary>
    /// 정식 출시 이전 앱이 설치 되어 있는지 체크
    /// </summary>
    /// <returns></returns>
    public static bool IsOldAppInstalled() {
        return IsAppInstalled(C2SHub2Plugin.C2SHub.OLD_APP_ID);
    }

    /// <summary>
    /// 앱 삭제
    /// </summary>
    public static void RemoveOldApp() {
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ActivityObject = ajc.GetStatic<AndroidJavaObject>("currentActivity");

        // Asks the activity to remove the package named by C2SHub.OLD_APP_ID, which is the same id
        // IsOldAppInstalled checks.
        ActivityObject.Call("RemoveApp", C2SHub2Plugin.C2SHub.OLD_APP_ID);
    }

    #endregion

    #region Xigncode
    public static void XigncodeSetUserInfo(string uid) {
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ActivityObject = ajc.GetStatic<AndroidJavaObject>("currentActivity");
        
        // Sends the hub manager's current UID to the activity method.
        ActivityObject.Call("XigncodeSetUserInfo", SingletonBehaviour<C2SHubManager>.Instance.UID);
    }

    public static string XigncodeGetCookie() {
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ActivityObject = ajc.GetStatic<AndroidJavaObject>("currentActivity");
        // Each call goes to Java again, since nothing here caches the returned string.
        return ActivityObject.Call <string>("XigncodeGetCookie");
    }

    #endregion

    #region APP 버전 체크
    /// <summary>
    /// 설치된 앱 버전을 얻어온다.
    /// </summary>
    /// <returns></returns>
    public static string GetAppVersion() {
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ActivityObject = ajc.GetStatic<AndroidJavaObject>("currentActivity");
        // The activity object is passed as an argument to its own method.
        return ActivityObject.Call<string>("GetAppVersion", ActivityObject);
    }

    /// <summary>
    /// 설치된 앱 버전 코드를 얻어온다.
    /// </summary>
    /// <returns></returns>
    public static string GetAppVersionCode() {
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ActivityObject = ajc.GetStatic<AndroidJavaObject>("currentActivity");
        // The code is returned as a string and inserted into the OBB file name by SaveOBB and
        // GetOBBFilePath, so the expected file changes with every new version code.
        return ActivityObject.Call<string>("GetAppVersionCode", ActivityObject);
    }
    #endregion

    public static bool CheckPercent(int percent) {
        // Per runs from 0 to 99, so percent is the chance in whole percent: 30 succeeds on 0..29,
        // 100 or more always succeeds, and 0 or less never does.
        int Per = UnityEngine.Random.Range(0, 100);

        if (percent > Per)
            return true;
        else
            return false;
    }

    public static bool IsInAppRestricted() {
        return false;
    }

    /// <summary>
    /// Android Platform IO Util
    /// </summary>

    #region Hub KR

    /// <summary>
    /// 허브에서 가격설정
    /// 22,000원 => \22,000
    /// ₩22,000
    /// </summary>
    /// <param name="formatString"></param>
    /// <returns></returns>
    public static string GetCurrencySymbolPrice(string formatString) {
        // A null input, or one shorter than 4 characters, is replaced by a placeholder, and the
        // result is then only spaces.
        if (formatString == null || formatString.Length < 4) {
            formatString = "   |    ";
        }

        // The first three characters are the symbol, the fourth is dropped as a separator, and the
        // rest is the price; for example, KRW|22,000 gives KRW 22,000.
        string strSymbol = formatString.Substring(0, 3);
        string strPrice = formatString.Substring(4);

        return string.Format("{0} {1}", strSymbol, strPrice);
    }

    #endregion




    //네트워크 신호가 안좋다.
    public static bool IsWeakNetworkSignal() {
        return false;
    }

    /// <summary>
    /// 와이파이 신호가 약하다.
    /// </summary>
    /// <returns></returns>
    public static bool IsWeakWifiSignal() {
        // A reading at or below -80 dBm counts as weak, so -85 is weak and -70 is not.
        if (GetWifiRssi() <= c_nWeakWifiSignal) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// WCDMA 신호가 약하다.
    /// </summary>
    /// <returns></returns>
    public static bool IsWeakMobileSignal() {
        int nDbm = GetMobileDbm();

        // A reading strictly below -105 dBm counts as weak, and so does any reading of 0 or above.
        // For example, -110 and 0 are weak, while -90 is not.
        if (nDbm < c_nWeakMobileSignal || nDbm >= 0 ) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 현재 연결된 Wifi의 Rssi값을 얻어온다.
    /// </summary>
    /// <returns></returns>
    public static int GetWifiRssi() {
        int nRssi = 0;

        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ActivityObject = ajc.GetStatic<AndroidJavaObject>("currentActivity");
        // Every reading is written to the log before it is returned.
        nRssi = ActivityObject.Call<int>("GetWifiRssi", ActivityObject);

        UnityEngine.Debug.Log(string.Format("Wifi Rssi : {0}", nRssi));

        return nRssi;
    }

    public static int GetMobileDbm() {
        int nDbm = -1;
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ActivityObject = ajc.GetStatic<AndroidJavaObject>("currentActivity");
        nDbm = ActivityObject.Call<int>("GetMobileDbm", ActivityObject);
        UnityEngine.Debug.Log(string.Format("MobileDbm : {0}", nDbm));

        return nDbm;
    }

    /// <summary>
    /// OBB 파일을 다운받아야 되는 지 체크
    /// </summary>
    /// <param name="ClientOBBVersion"></param>
    /// <param name="ServerOBBVersion"></param>
    /// <returns></returns>
    public static bool IsDownloadOBBFile(int ClientOBBVersion, int ServerOBBVersion) {
        // Any one of these conditions triggers a download: the OBB folder is missing, the client
        // version is behind the server's, the folder is empty, or no file exists at the versioned
        // name from GetOBBFilePath. The method returns false only when every check passes.
        if (!Directory.Exists(Util.GetOBBPath())) {
            return true;
        }
        if (ClientOBBVersion < ServerOBBVersion) {
            return true;
        }

        if (Directory.Exists(Util.GetOBBPath())) {
            if (Directory.GetFiles(GetOBBPath()).Length == 0) {//폴더는 있지만 폴더에 파일이 없을경우
                return true;
            }
        }

        if (!System.IO.File.Exists(GetOBBFilePath())) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// CRY maps to CASH, and any value without a case maps to NONE. GetMissionRewardType is the
    /// inverse for these same fifteen values, so a new reward kind must be added to both mappings.
    /// </summary>
    public static eRewardType GetRewardType(eMissionRewardType missionrewardtype) {
        switch (missionrewardtype) {
            case eMissionRewardType.GOLD: return eRewardType.GOLD;
            case eMissionRewardType.BP: return eRewardType.BP;
            case eMissionRewardType.CRY: return eRewardType.CASH;
            case eMissionRewardType.CARD: return eRewardType.CARD;
            case eMissionRewardType.EXP: return eRewardType.EXP;
            case eMissionRewardType.GP: return eRewardType.GP;
            case eMissionRewardType.FP: return eRewardType.FP;
            case eMissionRewardType.TICKET: return eRewardType.TICKET;
            case eMissionRewardType.ITEM: return eRewardType.ITEM;
            case eMissionRewardType.CARDBOX: return eRewardType.CARDBOX;
            case eMissionRewardType.ITEMBOX: return eRewardType.ITEMBOX;
            case eMissionRewardType.BUFF: return eRewardType.BUFF;
            case eMissionRewardType.EVENTBOX: return eRewardType.EVENTBOX;
            case eMissionRewardType.ST: return eRewardType.ST;
            case eMissionRewardType.VSTONE: return eRewardType.VSTONE;
            default: return eRewardType.NONE;
        }
    }

    public static eMissionRewardType GetMissionRewardType(eRewardType rewardtype) {
        switch (rewardtype) {
            case eRewardType.GOLD: return eMissionRewardType.GOLD;
            case eRewardType.CASH: return eMissionRewardType.CRY;
            case eRewardType.CARD: return eMissionRewardType.CARD;
            case eRewardType.FP: return eMissionRewardType.FP;
            case eRewardType.ST: return eMissionRewardType.ST;
            case eRewardType.GP: return eMissionRewardType.GP;
            case eRewardType.EXP: return eMissionRewardType.EXP;
            case eRewardType.BP: return eMissionRewardType.BP;
            case eRewardType.TICKET: return eMissionRewardType.TICKET;
            case eRewardType.ITEM: return eMissionRewardType.ITEM;
            case eRewardType.CARDBOX: return eMissionRewardType.CARDBOX;
            case eRewardType.ITEMBOX: return eMissionRewardType.ITEMBOX;
            case eRewardType.BUFF: return eMissionRewardType.BUFF;
            case eRewardType.EVENTBOX: return eMissionRewardType.EVENTBOX;
            case eRewardType.VSTONE: return eMissionRewardType.VSTONE;
            default: return eMissionRewardType.NONE;
        }
    }
    public static DateTime GetDateTime(string strDate) {
        // Expects the year in characters 0-3, the month in 4-5 and the day in 6-7, and gives
        // midnight of that day. A shorter string throws from Substring, and an impossible date
        // throws from the DateTime constructor.
        DateTime Result = new DateTime(Int32.Parse(strDate.Substring(0, 4)), Int32.Parse(strDate.Substring(4, 2)), Int32.Parse(strDate.Substring(6, 2)), 0, 0, 0);
        return Result;
    }

    public static DateTime GetDateTime(string strDate, int nHour) {
        DateTime Result;
        // Hour 24 is taken as midnight of the next day, because DateTime accepts only hours 0 to
        // 23; AddDays carries the change across month and year ends.
        if (nHour == 24) {
            Result = new DateTime(Int32.Parse(strDate.Substring(0, 4)), Int32.Parse(strDate.Substring(4, 2)), Int32.Parse(strDate.Substring(6, 2)), 0, 0, 0);
            Result = Result.AddDays(1);
        }
        else {
            Result = new DateTime(Int32.Parse(strDate.Substring(0, 4)), Int32.Parse(strDate.Substring(4, 2)), Int32.Parse(strDate.Substring(6, 2)), nHour, 0, 0);
        }
        return Result;
    }

    /// <summary>
    /// YYYY-MM-DD HH:mm:SS
    /// </summary>
    /// <param name="strDate"></param>
    /// <returns></returns>
    public static DateTime GetDateTimeByServer(string strDate) {
        // Fixed offsets skip the separators at positions 4, 7, 10, 13 and 16. Those separator
        // characters are not checked, so any single character works in their place.
        int year = Int32.Parse(strDate.Substring(0, 4));
        int month = Int32.Parse(strDate.Substring(5, 2));
        int day = Int32.Parse(strDate.Substring(8, 2));
        int hour = Int32.Parse(strDate.Substring(11, 2));
        int minute = Int32.Parse(strDate.Substring(14, 2));
        int second = Int32.Parse(strDate.Substring(17, 2));

        DateTime Result = new DateTime(year, month, day, hour, minute, second);
        return Result;
    }

    /// <summary>
    /// Members start at 1, so the default value 0 is not a named member.
    /// </summary>
    public enum NumberAlign {
        left=1,
        center=2,
        right=3,
    }

    public static string GetAppendString(params string[] arStr) {
        StringBuilder stringBuilder = new StringBuilder();

        // A null element adds nothing, but a null array throws.
        for (int nIndex = 0; nIndex < arStr.Length; ++nIndex) {

            stringBuilder.Append(arStr[nIndex]);
        }

        return stringBuilder.ToString();
    }

    public static void BuyItem(int crystal_id, int selection_id=0) {
        // The selection is recorded before the purchase starts, whichever path follows.
        Singleton<CashPriceManager>.Instance.SetSelectionID(crystal_id, selection_id);

        var buyProductInfo = SingletonBehaviour<DBManager>.Instance.GetPurchaseCash(crystal_id);
        string pid = buyProductInfo.product_id;

        UnityEngine.Debug.Log(string.Format("Buy Item PID - {0}", pid));

        // Guests get the hub login dialog, with the purchase as its first callback and
        // HubGuestBind as its second; signed-in players buy directly.
        if (SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.IsGuest) {
            MsgBoxManager.Instance.MsgBox2Btn_hub.OpenHubLogin(new System.Action(() => {
                SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.BuyItem(pid);
            }), new System.Action(() => {
                SingletonBehaviour<NetworkManager>.Instance.HubGuestBind();
            }), null);
        }
        else {
            SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.BuyItem(pid);
        }
    }

    /// <summary>
    /// iOS Device Network Wifi 값 읽어오기
    /// </summary>
    public enum eWifiStatusIOS {
        no_connect=0,
        cellular_connect=1,
        wifi_connect=2,
    };
}
