using UnityEngine;


public class AssetBundleBase
{

    //
    // 멤버변수
    //

    private AssetBundle thisAssetBundle;
    private string bundleName;
    
    //
    // 프로퍼티
    //

    public AssetBundle ThisAssetBundle { get { return thisAssetBundle; } set { thisAssetBundle = value; } }
    public string BundleName { get { return bundleName; } set { bundleName = value; } }
    
    /// <summary>
    /// 사용이 끝난 AssetBundle을 메모리 상에서 내려주기.
    /// </summary>
    public void Unload()
    {
        thisAssetBundle.Unload(true);
    }
}
