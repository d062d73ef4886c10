using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the image out over showTime seconds after Show is called.
/// </summary>
public class CDisappear : MonoBehaviour {
    public Image image;
    public float showTime = 3;
    float timeToEnd = -1;

    // Use this for initialization
    void Start () {
	
	}
    
    public void Show(Vector2 position)
    {
        transform.position = position;
        timeToEnd = showTime;
    }

	// Update is called once per frame
	void Update () {
        if(timeToEnd>0)
        {
            timeToEnd -= Time.deltaTime;
            // The alpha is the share of showTime left, so the image fades over the whole showTime.
            image.color = new Color(1,1,1,timeToEnd/showTime);
        }
	}
}
