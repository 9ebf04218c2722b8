using UnityEngine;

public class MainArrowIcon : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Activates the arrow and restarts its position tween, with Reset called after Play.
    /// </summary>
    public void play()
    {
        gameObject.SetActive(true);
        TweenPosition tw = GetComponent<TweenPosition>();
        tw.Play(true);
        tw.Reset();
    }

    public void stop()
    {
        // The tween is disabled before the object is hidden, so it stays stopped after a later
        // SetActive(true) until play is called.
        this.GetComponent<TweenPosition>().enabled = false;
        gameObject.SetActive(false);
    }
}
