/*
 * Builds a runtime UI atlas for battle by rendering the card thumbnails, rarity stars and
 * character images laid out under this object into one square RenderTexture. It then copies the
 * result into a Texture2D and records each drawn widget's rectangle as a sprite. Make lays out the
 * thumbnails and starts MakeRoutine, which renders thumbnails and stars once, then loads and
 * renders character images in batches onto the same texture. Shaders are switched to their
 * ColorMask RGBA variants only while rendering. The finished atlas goes to ThumbnailAtlasManager,
 * Atlas and a one-shot callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 전투용 아틀라스 생성
/// - 전투 진입시 캐릭터 정보 및 보상 획득 캐릭터 정보를 얻어옴
/// - UISprite만 먼저 캡쳐하고, 동적 텍스처로 생성된 UITexture는 그후 캡쳐 하도록 코루틴 동작을 분리한다.
/// - 모든 캡쳐는 한 RenderTexture에 그려지며, RenderTexture는 모든 캡쳐가 끝나면 삭제된다.
/// </summary>
public class BattleAtlasMaker : MonoBehaviour
{
    // RGBA 문자
    public const string ColorMaskRGBAStr = " (ColorMask RGBA)";
    /// <summary>
    /// Example: 14 image slots render in three passes of 6, 6 and 2.
    /// </summary>
    public const int ImgCntPerRender = 6;   //한번에 많은 이미지를 그리면 GPU제한 에러가 날 수 있어 6개씩 나뉘어 그림
    
    #region Public Data

    public UIRoot m_Root;

    /// <summary>
    /// RenderTexture를 활용하기 때문에 해당 카메라에 Render를 변경해 준다.
    /// </summary>
    public Camera m_CameraForRenderTexture;

    public Transform m_ThumbnailsParent;
    public Transform m_StarsParent;
    public Transform m_ImgsParent;

    /// <summary>
    /// Side length in pixels of the square render and atlas textures. It is also the layout space
    /// that SetSpriteInfo maps positions into.
    /// </summary>
    public int m_Size = 1024;
    
    public UIAtlas Atlas { get; private set; }

    /// <summary>
    /// Becomes true only after MakeRoutine assigns Atlas; each Make call resets it to false.
    /// </summary>
    public bool IsMakeCompleted
    {
        get { return ( null != Atlas ); }
    }

    #endregion

    #region Private Data

    /// <summary>
    /// 레어도별 왼쪽 상단 테두리 이미지 출력 부분, 스타 개수등 변화
    /// </summary>
    private List<UISprite> m_ThumbnailSpriteList;
    private List<Transform> m_StarTransList;

    /// <summary>
    /// 캐릭터 이미지 출력 부분, 일부 셰이더 변경등 변화
    /// </summary>
    private List<UITexture> m_ImgTextureList;

    private System.Action<UIAtlas> m_OnMakeCompletedFunc;
    
    /// <summary>
    /// UITexture에 출력할 카드 목록
    /// </summary>
    private List<InvenCard> m_Cards;
    /// <summary>
    /// Holds the cards followed by the rewards, indexed in parallel with the thumbnail and star
    /// lists.
    /// </summary>
    private List<InvenCard> m_AllCards;
    private List<UIAtlas.Sprite> m_SpriteInfos;
    /// <summary>
    /// Texture names that already have a sprite rectangle. Later widgets with the same name are
    /// still drawn but add no entry.
    /// </summary>
    private HashSet<string> m_SpriteNames;
    private RenderTexture RenderTex;

    #endregion

    #region Private Methods

    /// <summary>
    /// 모든 텍스처가 로딩되는지 체크
    /// </summary>
    private bool CheckTextureLoaded( int startIdx, int endIdx )
    {
        // The range end is exclusive and capped at the list size. Inactive widgets count as
        // loaded, and active ones count as loaded once they are enabled again.
        for ( int i = startIdx; i < endIdx && i < m_ImgTextureList.Count; i++ )
        {
            UITexture tex = m_ImgTextureList[i];
            if ( tex.gameObject.activeSelf && !tex.enabled )
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// UIWidget의 RGBA를 가져오기 위해 셰이더를 변경
    /// </summary>
    private void ChangeShader( UIWidget widget )
    {
        string shdName = widget.material.shader.name;

        // Skips widgets already using the variant, and keeps the current shader when no variant
        // with that name exists.
        if ( false == shdName.Contains( ColorMaskRGBAStr ) )
        {
            Shader newShader = Shader.Find( shdName + ColorMaskRGBAStr );

            if ( null != newShader )
            {
                widget.material.shader = newShader;
            }
        }
    }

    /// <summary>
    /// 변경한 UIWidget의 셰이더를 다시 되돌림
    /// </summary>
    private void RestoreShader( UIWidget widget )
    {
        if(widget == null)
        {
            return;
        }

        if(widget.material == null)
        {
            return;
        }
        if(widget.material.shader == null)
        {
            return;
        }
        
        string shdName = widget.material.shader.name;

        if ( shdName.Contains( ColorMaskRGBAStr ))
        {
            // Finds the base shader by stripping the suffix; widgets that were never switched keep
            // their shader.
            widget.material.shader = Shader.Find( shdName.Replace( ColorMaskRGBAStr, string.Empty ) );
        }
    }
    
    private void ChangeShaders(List<Transform> trs)
    {
        foreach (Transform tr in trs)
        {
            var widgets = tr.GetComponentsInChildren<UIWidget>(true);
            foreach (UIWidget widget in widgets )
            {
                ChangeShader( widget );   
            }
        }
    }

    private void RestoreShaders(List<Transform> trs)
    {
        foreach (Transform tr in trs)
        {
            var widgets = tr.GetComponentsInChildren<UIWidget>(true);
            foreach (UIWidget widget in widgets)
            {
                RestoreShader(widget);
            }
        }
    }

    private void ChangeShaders<T>( List<T> widgets ) where T : UIWidget
    {
        foreach( T widget in widgets)
        {
            ChangeShader( widget );
        }
    }

    private void RestoreShaders<T>(List<T> widgets) where T : UIWidget
    {
        foreach (T widget in widgets)
        {
            RestoreShader( widget );
        }
    }

    private void SetSpriteInfo<T>( T widget, InvenCard card ) where T : UIWidget
    {
        // Inactive widgets and empty slots get neither a shader change nor a rectangle.
        if ( false == widget.gameObject.activeSelf
            || null == card )
        {
            return;
        }

        string texName = null;
        Material mat = null;
        UISprite sprite = widget as UISprite;

        if ( null != sprite )
        {
            // Sprite entries are named by the battle thumbnail sprite name for this card and
            // upgrade count.
            texName = Singleton<ResourceManager>.Instance.GetBattleCharThumbnailImgSprName( card.CharInfo, card.UpgradedValueCnt);
            mat = sprite.material;
        }
        else
        {
            UITexture tex = widget as UITexture;

            if ( null != tex )
            {
                // Texture entries take the loaded texture's own name.
                texName = tex.mainTexture.name;
                mat = tex.material;
            }
        }

        if (texName == null || mat == null)
        {
            return;
        }

        // The shader is switched before the duplicate check, so duplicate widgets are still
        // rendered with alpha.
        ChangeShader( widget );

        if (m_SpriteNames.Contains(texName))
        {
            return;
        }

        m_SpriteNames.Add(texName);

        Transform t = widget.transform;
        // Converts centre-origin, y-up layout positions into top-left, y-down pixel rectangles.
        // For example, with m_Size 1024 the offset is 512, and a 100 by 100 widget at (0,0) gets
        // outer (462, 461, 100, 100).
        float offset = m_Size / 2.0f;

        UIAtlas.Sprite spriteInfo = new UIAtlas.Sprite();
        spriteInfo.name = texName;
        // The position sums only the widget's and its parent's local positions, so just one level
        // of parent offset is counted.
        Vector3 pos = t.localPosition + t.parent.localPosition;
        Vector3 scale = t.localScale;
        spriteInfo.outer = new Rect( pos.x - scale.x * 0.5f + offset, (pos.y + scale.y * 0.5f ) * -1f + offset -1, scale.x, scale.y );
        spriteInfo.inner = spriteInfo.outer;
        m_SpriteInfos.Add(spriteInfo);
    }

    private void RenderCurrent()
    {
        // The camera is enabled and pointed at the texture only for this manual Render, then
        // detached so it stops drawing between captures.
        m_CameraForRenderTexture.enabled = true;
        m_CameraForRenderTexture.targetTexture = RenderTex;
        m_CameraForRenderTexture.Render();
        m_CameraForRenderTexture.enabled = false;
        m_CameraForRenderTexture.targetTexture = null;
    }

    /// <summary>
    ///    ChangeShader -> SetSpriteInfo(UISprite) -> RenderCurrent -> RestoreShader -> SetSpriteInfo(UITexture 로드완료) -> ChangeShader -> RenderCurrent -> RestoreShader 
    /// 처럼 코루틴 처리해주고 UITexture는 한번에 ImgCntPerRender장씩 처리하도록 한다.
    /// </summary>
    private IEnumerator MakeRoutine( List<string> dontDestroyBundleNames )
    {
        // Waits one frame so the layout set up in Make is applied first.
        yield return null;

        bool bCheck = false;
        // Re-checks once per frame until every star holder with a RarityStarsHelper has its Stars
        // set.
        while (!bCheck)
        {
            bCheck = true;
            foreach (Transform t in m_StarTransList)
            {
                RarityStarsHelper rsh = t.GetComponent<RarityStarsHelper>();
                if (rsh != null && rsh.Stars == null)
                {
                    bCheck = false;
                    break;
                }
            }
            yield return null;
        }

        if (RenderTex == null)
        {
            // Square ARGB32 texture with a 24-bit depth buffer; it is reused if a previous run
            // left one.
            RenderTex = new RenderTexture(m_Size, m_Size, 24, RenderTextureFormat.ARGB32);
            RenderTex.Create();
        }
        
        ChangeShaders(m_StarTransList);

        for ( int i = 0; i < m_ThumbnailSpriteList.Count; i++ )
        {
            SetSpriteInfo( m_ThumbnailSpriteList[i], i < m_AllCards.Count ? m_AllCards[i] : null );
        }

        //너무 바로 렌더하면 이전 이미지를 캡쳐 했거나 제외된 이미지가 발생 할 경우가 있으므로 프레임 끝까지 대기
        yield return new WaitForEndOfFrame();

        Debug.Log("Name: " + RenderTex.name);
        Debug.Log("Texture created...? " + RenderTex.IsCreated());
        // Recreates the texture if its contents were lost before this first render.
        if (!RenderTex.IsCreated())
        {
            RenderTex.Create();
        }
        Debug.Log("a Name: " + RenderTex.name);
        Debug.Log("a Texture created...? " + RenderTex.IsCreated());

        RenderCurrent();
        RestoreShaders(m_StarTransList);
        RestoreShaders(m_ThumbnailSpriteList);

        // The stars are hidden after their capture, so the image passes that follow do not draw
        // them.
        m_StarsParent.gameObject.SetActive( false );

        SingletonBehaviour<ThumbnailAtlasManager>.Instance.DestroyThumbnailAtlas();

        CameraClearFlags prevClearFlags = m_CameraForRenderTexture.clearFlags;
        // With clearing off, each batch draws over what is already in the texture instead of
        // wiping the thumbnails.
        m_CameraForRenderTexture.clearFlags = CameraClearFlags.Nothing;

        for ( int idx = 0; idx < m_ImgTextureList.Count; idx += ImgCntPerRender )
        {
            // 텍스쳐 로딩
            for ( int i = idx; i < idx + ImgCntPerRender; i++ )
            {
                if ( m_ImgTextureList.Count <= i ) { break; }

                UITexture tex = m_ImgTextureList[i];
                // Images exist only for m_Cards, not for rewards, so any extra slots are hidden.
                if (i >= m_Cards.Count || m_Cards[i] == null)
                {
                    tex.gameObject.SetActive(false);
                }
                else
                {
                    tex.gameObject.SetActive(true);
                    // Each texture stays disabled until its asset load finishes, because
                    // CheckTextureLoaded treats an enabled texture as loaded.
                    tex.enabled = false;

                    string name = Singleton<ResourceManager>.Instance.GetCardImageCSName(m_Cards[i].CharInfo);

                    SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad( tex.gameObject, name, typeof(UITexture), eASSETSHADER.NONE );
                }
            }
            
            {
                // Holds this batch, one frame at a time, until every active image in it is
                // enabled.
                while (false == CheckTextureLoaded( idx, idx + ImgCntPerRender ) )
                {
                    yield return null;
                }
                
                {
                    //위치 정보 생성
                    for (int i = idx; i < idx + ImgCntPerRender; i++)
                    {
                        if (m_ImgTextureList.Count <= i) { break; }

                        UITexture tex = m_ImgTextureList[i];
                        if (tex.gameObject.activeSelf)
                        {
                            SetSpriteInfo(tex, i < m_Cards.Count ? m_Cards[i] : null);
                        }
                    }

                    // Waits for the end of the frame so the newly loaded images are in place
                    // before capture.
                    yield return new WaitForEndOfFrame();
                    
                    RenderCurrent();
                    
                    for (int i = idx; i < idx + ImgCntPerRender; i++)
                    {
                        if (m_ImgTextureList.Count <= i) { break; }

                        UITexture tex = m_ImgTextureList[i];
                        if (tex.gameObject.activeSelf)
                        {
                            RestoreShader(tex);
                        }
                    }

                    // After each batch, frees asset bundles except those named in
                    // dontDestroyBundleNames, then unloads unused assets.
                    SingletonBehaviour<AssetBundleManager>.Instance.DestroyBundlesExceptSome(dontDestroyBundleNames);
                    Resources.UnloadUnusedAssets();
                }
            }
        }
                
        // Restores the camera's clear flags once all batches are drawn.
        m_CameraForRenderTexture.clearFlags = prevClearFlags;

        // 배틀용 아틀라스 생성
        GameObject obj = new GameObject( "BattleAtlas" );
        UIAtlas atlas = obj.AddComponent<UIAtlas>();
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        //descriptor

        Shader shader = Shader.Find( "Unlit/Transparent Colored" );
        // The atlas material uses the Unlit/Transparent Colored shader with the copied texture as
        // its main texture.
        Material atlasMat = new Material( shader );
        atlas.spriteMaterial = atlasMat;

        //FillTexture
        Texture2D tex2d = new Texture2D ( m_Size, m_Size, TextureFormat.ARGB32, false );
        RenderTexture.active = RenderTex;
        // Copies the whole render into a CPU-side texture, which outlives the RenderTexture
        // destroyed below.
        tex2d.ReadPixels( new Rect( 0, 0, m_Size, m_Size ), 0, 0 );
        tex2d.Apply();
        RenderTexture.active = null;

        atlas.spriteMaterial.mainTexture = tex2d;
        atlas.spriteMaterial.mainTexture.filterMode = FilterMode.Trilinear;

        //Fill Sprites
        atlas.spriteList = m_SpriteInfos;
        
        SingletonBehaviour<ThumbnailAtlasManager>.Instance.SetBattleAtlas( atlas );
                
        Destroy( RenderTex );
        RenderTex = null;

        Atlas = atlas;

        // The callback is cleared before it runs, so each completion calls it at most once.
        Action<UIAtlas> tempFunc = m_OnMakeCompletedFunc;
        if (null != tempFunc)
        {
            m_OnMakeCompletedFunc = null;
            tempFunc( atlas );
        }
    }
    
    #endregion

    #region Public Methodss

    /// <summary>
    /// UIRoot Update 시점이후인 초기화에서 Start보다 후에 Make를 호출하여 처리 필요
    /// </summary>
    public void Make( User user, User rival, List<int> rewardIDs, List<string> dontDestroyBundleNames = null, Action<UIAtlas> onMakeCompletedFunc = null )
    {
        // Collects both sides' card data, user cards first, builds one InvenCard per reward id,
        // and then defers to the list overload.
        var allCards = new List<InvenCard>();
        foreach( Card card in user.m_CardList )
        {
            allCards.Add(card.data);
        }
        foreach( Card card in rival.m_CardList )
        {
            allCards.Add(card.data);
        }

        var rewards = new List<InvenCard>();
        foreach (int id in rewardIDs)
        {
            // Only the second argument, the reward id, and the third, 1, are nonzero here.
            rewards.Add(new InvenCard( 0, id, 1, 0, 0, 0, 0, 0, 0, 0, null, null, 0, 0, 0, false ) );
        }

        Make( allCards, rewards, dontDestroyBundleNames, onMakeCompletedFunc );
    }

    public void Make(List<InvenCard> cards, List<InvenCard> rewards, List<string> dontDestroyBundleNames = null, Action<UIAtlas> onMakeCompletedFunc = null)
    {
        // Clearing Atlas makes IsMakeCompleted false until this run finishes.
        Atlas = null;
        m_Cards = cards;
        
        m_SpriteInfos = new List<UIAtlas.Sprite>();
        m_SpriteNames = new HashSet<string>();
        
        // The child lists are built once, in the order Util.GetAlphaOrderChilds returns, and
        // reused by later calls.
        if (null == m_StarTransList)
        {
            m_StarTransList = new List<Transform>();
            var list = Util.GetAlphaOrderChilds(m_StarsParent);
            for (int i = 0; i < m_StarsParent.childCount; ++i)
            {
                m_StarTransList.Add(list[i]);
            }
        }

        if ( null == m_ThumbnailSpriteList )
        {
            m_ThumbnailSpriteList = new List<UISprite>();
            var list = Util.GetAlphaOrderChilds(m_ThumbnailsParent);
            for (int i = 0; i < m_ThumbnailsParent.childCount; ++i)
            {
                UISprite sprite = list[i].GetComponent<UISprite>();
                if( sprite != null)
                {
                    m_ThumbnailSpriteList.Add( sprite );
                }
            }
        }

        if ( null == m_ImgTextureList )
        {
            m_ImgTextureList = new List<UITexture>();
            var texList = Util.GetAlphaOrderChilds(m_ImgsParent);
            for (int i = 0; i < m_ImgsParent.childCount; ++i)
            {
                UITexture texture = texList[i].GetComponent<UITexture>();
                if ( texture != null )
                {
                    m_ImgTextureList.Add( texture ); 
                }
            }
        }
        
        // 높이만 지정한 이유는 화면비에 따라 높이가 1080 또는 1136 등에 따라 다른 비율을 갖기 때문에 너비를 사용하게 되면 이미지가 짤릴 수 있기 때문
        float viewPortSize = m_Root.activeHeight / m_Root.HeightRate; 
        // Example: if activeHeight divided by HeightRate is 768 and m_Size is 1024, this object is
        // scaled to 0.75.
        float resizeRateFixedHeight = viewPortSize / m_Size;
        transform.localScale = new Vector3( resizeRateFixedHeight, resizeRateFixedHeight, 1 );

        m_AllCards = new List<InvenCard>( cards );
        m_AllCards.AddRange( rewards );

        m_StarsParent.gameObject.SetActive( true );

        // 테두리 이미지 변환 하여 얻어오기
        for ( int i = 0; i < m_ThumbnailSpriteList.Count; i++ )
        {
            UISprite sprite = m_ThumbnailSpriteList[i];

            // Thumbnail i shows m_AllCards[i] with star holder m_StarTransList[i]. Slots beyond
            // the cards, or holding null, are hidden.
            if ( i >= m_AllCards.Count || null == m_AllCards[i] )
            {
                sprite.gameObject.SetActive( false );
            }
            else
            {
                sprite.gameObject.SetActive( true );
                Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr( sprite, m_AllCards[i], true, m_StarTransList[i] );
            }
        }
        
        m_OnMakeCompletedFunc = onMakeCompletedFunc;

        // A null list becomes empty so MakeRoutine can pass it straight to
        // DestroyBundlesExceptSome.
        if (dontDestroyBundleNames == null)
        {
            dontDestroyBundleNames = new List<string>();
        }

        // 코루틴을 통해 아틀라스 생성
        StartCoroutine( MakeRoutine( dontDestroyBundleNames ) );
    }
    #endregion
}
