/*
 * Counts down adTime seconds, then shows an ad: three mixed banners followed by one video,
 * repeating.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Ader : MonoBehaviour 
{
    float timer;
	public int point;
    public float adTime = 30;  
	

    void Start()
    {
        timer = adTime;
		point = PlayerPrefs.GetInt("point");
    }

    void Update()
    {
        if(timer <= 0){
			if(point < 3){
				AdsController.Instance().TryToShowMixedBanner();
				point++;
			}
			 else {
				 AdsController.Instance().TryToShowVideoBanner();
				 point = 0;
			 }
			// Saved each cycle so the banner-to-video sequence resumes where it stopped after a
			// restart.
			PlayerPrefs.SetInt("point", point);
            timer = adTime;
        } 
        else timer -= Time.deltaTime;
    }
}
