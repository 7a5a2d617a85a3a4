/*
 * Shows the saved balance, speed and health from PlayerPrefs and lets the player buy upgrades or
 * earn money by watching a video. Start collects the child level icons, then OpenLevels refreshes
 * every label and opens the icons already bought. Each purchase or reward writes PlayerPrefs first
 * and then calls OpenLevels again, so the labels always reflect the stored values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour {
	public Text lblBalance;
	public Text lblMaxSpeed;
	public Text lblUpgradeSpeedCost;
	public Text lblHealth;
	public Text lblUpgradeHealthCost;
	List<LevelSelectIcon> icons;

	// Use this for initialization
	void Start () {
		icons = new List<LevelSelectIcon>();
		icons.AddRange(GetComponentsInChildren<LevelSelectIcon>());
		OpenLevels();
	}
	
	public void OpenLevels() {
		lblBalance.text = "Balance:\n" + PlayerPrefs.GetInt("balance", 0) + "$";

		int speed = PlayerPrefs.GetInt("speed", 20);
		// Each speed point above the base of 20 adds 2000 to the price: speed 20 costs 2000 and
		// speed 22 costs 6000.
		int cost = 2000 + (speed - 20) * 2000;
		lblUpgradeSpeedCost.text = "Upgrade (" + cost + "$)";
		// Each speed point adds 5 mph to a shown base of 120, so speed 22 shows 130mph.
		lblMaxSpeed.text = "Max speed: " + (120 + 5 * (speed - 20)) + "mph";
		
		int health = PlayerPrefs.GetInt("health", 3);
		// Health 3 costs 1000 and health 5 costs 3000.
		cost = 1000 + (health - 3) * 1000;
		lblUpgradeHealthCost.text = "Upgrade (" + cost + "$)";
		lblHealth.text = "Health: " + health;

		// The first icon is always open. Any other icon opens only if the flag keyed by its list
		// index is 1, so that index must match the levelNum the icon stores when bought.
		if (icons.Count > 0) {
			icons[0].Open();
		}
		for (int i = 1; i < icons.Count; i++) {
			if (PlayerPrefs.GetInt("levelOpened" + i, 0) == 1) {
				icons[i].Open();
			}
		}
	}

	void Update() {
		//Back by Android button
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel ("FirstScene");
		}
	}

	public void UpgradeSpeed() {
		int speed = PlayerPrefs.GetInt("speed", 20);
		int cost = 2000 + (speed - 20) * 2000;
		int balance = PlayerPrefs.GetInt("balance");
		// With too little balance nothing is written and the labels stay unchanged.
		if (balance < cost) {
			return;
		}
		balance -= cost;
		PlayerPrefs.SetInt("balance", balance);
		speed += 1;
		PlayerPrefs.SetInt("speed", speed);
		OpenLevels();
	}

	public void UpgradeHealth() {
		int health = PlayerPrefs.GetInt("health", 3);
		int cost = 1000 + (health - 3) * 1000;
		int balance = PlayerPrefs.GetInt("balance");
		if (balance < cost) {
			return;
		}
		balance -= cost;
		PlayerPrefs.SetInt("balance", balance);
		health += 1;
		PlayerPrefs.SetInt("health", health);
		OpenLevels();
	}

	public void GetMoney() {
		// The callback is set before the video is requested, so a finished video credits 200
		// through VideoFinished.
		AdsController.Instance().onVideoFinished = VideoFinished;
		AdsController.Instance().TryToShowVideoBanner();
	}

	public void VideoFinished() {
		int balance = PlayerPrefs.GetInt("balance", 0);
		balance += 200;
		PlayerPrefs.SetInt("balance", balance);
		OpenLevels();
	}

}
