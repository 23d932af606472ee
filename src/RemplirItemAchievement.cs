/*
 * Fills one achievement list entry from a LocalAchievement. Remplir first resets Icon1's size and
 * position and hides NoAdsBanner, then switches on the achievement type to set the background
 * color, icon, check mark, "x"+count text and description. A final check on the achievement id can
 * then override the description and show the banner.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemplirItemAchievement : MonoBehaviour {

	public Image bg;
	public Image Icon1;
	public GameObject Icon2;
	public GameObject checkMark;
	public Text NbrField;
	public Text description;
	public Color[] colorList;
	public Sprite[] imagesList;
	public GameObject NoAdsBanner;

	/// <summary>
	/// Any type without a case keeps the colors, icons and texts of the previous fill.
	/// </summary>
	public void Remplir(LocalAchievement actual){
		// Resetting here stops the 93x117 robber sizing from one call staying on the next fill.
		Icon1.rectTransform.sizeDelta = new Vector2(90,90);
		Icon1.rectTransform.localPosition = new Vector3(0,0,0);
		NoAdsBanner.SetActive (false);
		// The cases index colorList up to 4 and imagesList up to 2, so these arrays need at least
		// five and three entries.
		switch(actual.type){
		case enumAchievmeent.KillRobber:
			bg.color = colorList[0];
			Icon1.gameObject.SetActive(true);
			Icon1.sprite = imagesList[0];
			Icon1.rectTransform.sizeDelta = new Vector2(93,117);
			Icon1.rectTransform.localPosition = new Vector3(0,-9,0);
			Icon1.rectTransform.localEulerAngles = Vector3.zero;
			Icon2.SetActive(false);
			checkMark.SetActive(actual.done);
			NbrField.text = "x" + actual.nbr;
			description.text = "Robbers Killed";
			break;
		case enumAchievmeent.KillHostage:
			bg.color = colorList[1];
			Icon1.gameObject.SetActive(true);
			Icon1.sprite = imagesList[1];
			Icon1.rectTransform.localEulerAngles = Vector3.zero;
			Icon2.SetActive(false);
			checkMark.SetActive(actual.done);
			NbrField.text = "x" + actual.nbr;
			description.text = "Hostages Killed";
			break;
		case enumAchievmeent.KillPolice:
			bg.color = colorList[2];
			Icon1.gameObject.SetActive(true);
			Icon1.sprite = imagesList[2];
			Icon1.rectTransform.localEulerAngles = Vector3.zero;
			Icon2.SetActive(false);
			checkMark.SetActive(actual.done);
			NbrField.text = "x" + actual.nbr;
			description.text = "Deaths";
			break;
		case enumAchievmeent.PartyPlayed:
			bg.color = colorList[3];
			// Games Played uses the Icon2 object in place of Icon1's sprite.
			Icon1.gameObject.SetActive(false);
			Icon2.SetActive(true);
			checkMark.SetActive(actual.done);
			NbrField.text = "x" + actual.nbr;
			description.text = "Games Played";
			break;
		// Reuses the robber sprite and sizing, but with background color 4.
		case enumAchievmeent.KillRobber_Game:
			bg.color = colorList[4];
			Icon1.gameObject.SetActive(true);
			Icon1.sprite = imagesList[0];
			Icon1.rectTransform.sizeDelta = new Vector2(93,117);
			Icon1.rectTransform.localPosition = new Vector3(0,-9,0);
			Icon1.rectTransform.localEulerAngles = Vector3.zero;
			Icon2.SetActive(false);
			checkMark.SetActive(actual.done);
			NbrField.text = "x" + actual.nbr;
			description.text = "High Score";
			break;
		}
		// This runs after the switch, so its text replaces whatever description the type set.
		if(actual.id == 10){
			NoAdsBanner.SetActive (true);
			description.text = "High score 50 = Ad free";
		}
	}
}
