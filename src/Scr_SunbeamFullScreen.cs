/*
 * Scales the sunbeam against an 800 by 600 reference using the larger ratio; 1920x1080 gives 2.4
 * and 1.8, so 2.4.
 */
using UnityEngine;

public class Scr_SunbeamFullScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Smaller screens also yield ratios above 1: 400 wide gives 2.
        float ratioX = Screen.width > 800 ? (float)Screen.width/800 : 800f/Screen.width;
        float ratioY = Screen.height > 600 ? (float)Screen.height/600 : 600f/Screen.height;
    

        float ratio = ratioX > ratioY ? ratioX : ratioY;


        transform.localScale = new Vector3(ratio * transform.localScale.x, ratio * transform.localScale.y, 1);




    }
}
