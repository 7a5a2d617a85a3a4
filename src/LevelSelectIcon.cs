/*
 * A level tile that is either locked, showing its price of levelNum*1000, or open. Clicking a
 * locked tile buys it when the balance covers the price, then asks the menu to refresh. Clicking
 * an open tile stores levelNum and loads the Game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectIcon : MonoBehaviour {
	public LevelSelect levelSelectMenu;
	public Sprite openSprite, closeSprite;
	public Text lblCost;
	public int levelNum;

	public Image img;

	bool opened;

	/// <summary>
	/// Every tile starts locked; LevelSelect.OpenLevels later opens the ones that are unlocked.
	/// </summary>
	void Awake () {
		Close();
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void Open() {
		lblCost.gameObject.SetActive(false);
		img.sprite = openSprite;
		opened = true;
	}

	public void Close() {
		img.sprite = closeSprite;
		opened = false;
		lblCost.gameObject.SetActive(true);
		lblCost.text = levelNum*1000 + "$";
	}

	public void Click() {
		Debug.Log("Clicked " + opened + " " + levelNum);
		if (!opened) {
			int balance = PlayerPrefs.GetInt("balance", 0);
			if (balance >= levelNum*1000) {
				balance -= levelNum*1000;
				PlayerPrefs.SetInt("balance", balance);
				// The flag is keyed by levelNum, and OpenLevels reads it back by the icon's list
				// index.
				PlayerPrefs.SetInt("levelOpened" + levelNum, 1);
				levelSelectMenu.OpenLevels();
			}
		}
		else {
			PlayerPrefs.SetInt("levelNum", levelNum);
			SceneLoader.SLoadScene("Game");
		}
	}
}
