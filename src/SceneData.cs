/// <summary>
/// Pairs a scene enum value with its scene name, as stored in LoadSceneManager's SceneDataDic.
/// </summary>
public class SceneData
{
	public eSCENE	eScene;
	public string	Name;
    
	public SceneData(eSCENE scene, string name)
	{
		eScene = scene;
		Name   = name;
	}
};
