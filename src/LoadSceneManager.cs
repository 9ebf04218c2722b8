/*
 * Sends every scene change through a scene named "loading" and stores the requested target in
 * eLoadScene. SceneDataDic maps scene enums to scene names. Before the level switch, LoadScene
 * hides any active tutorial objects and detaches singleton children.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadSceneManager : SingletonBehaviour<LoadSceneManager>
{
    public Dictionary<eSCENE, SceneData>    SceneDataDic;
    public eSCENE							eLoadScene = eSCENE.LOGIN;
	public eLanguage						lang = eLanguage.xu;

	public LoadSceneManager()
    {
        SceneDataDic = new Dictionary<eSCENE, SceneData>();
        SceneDataDic.Add( eSCENE.LOGIN,		new SceneData( eSCENE.LOGIN,	"Login" )    );
        SceneDataDic.Add( eSCENE.MAIN,		new SceneData( eSCENE.MAIN,	    "main" )    );
        SceneDataDic.Add( eSCENE.BATTLE,	new SceneData( eSCENE.BATTLE,	"Battle" )   );
    }
           
    void Update()
    {
    }
    public void LoadScene( eSCENE Scene)
	{
        // Stored before the switch so GetCurLoadSceneName reports this target afterwards.
        eLoadScene = Scene;
        
        // Runs only when a TutorialManager instance exists and the tutorial has not ended.
        if (TutorialManager.CreateInstance && false == TutorialManager.EndTutorial)
        { 
            SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(false);
            SingletonBehaviour<TutorialManager>.Instance.SetActiveCurrentObject(false);
            SingletonBehaviour<TutorialManager>.Instance.DetachNGUIAnchor();
        }
        SingletonBehaviourChildList.DetachParent();
        Application.LoadLevel("loading");
    }

    public string GetCurLoadSceneName()
    {
        SceneData data = null;
        if(SceneDataDic.TryGetValue(eLoadScene, out data))
        {
            return data.Name;
        }
        // A scene missing from SceneDataDic yields an empty name.
        return string.Empty;
    }

    public string GetLoadSceneName(eSCENE Scene)
    {
        SceneData data = null;
        if (SceneDataDic.TryGetValue(Scene, out data))
        {
            return data.Name;
        }
        return string.Empty;
    }
}
