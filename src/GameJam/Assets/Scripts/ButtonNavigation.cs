/*
 * Maps a tree of UserButton entries onto four fixed UI buttons plus a back button. Initiate stores
 * the root list and shows it. A click on a UserActionButton runs its Action. A click on a
 * UserActionSetButton shows that set's children, with the set as their parent. Parent links are
 * written each time a list is shown, so BackClicked climbs the path the player actually took. The
 * sound manager is found in Start, so Start must run before any click arrives.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonNavigation : MonoBehaviour
{
	private UserButton[] buttons;
	private UserButton[] currentButtons;

	public Button
		BackButton,
		ButtonOne,
		ButtonTwo,
		ButtonThree,
		ButtonFour;
	public Text
		BackText,
		TextOne,
		TextTwo,
		TextThree,
		TextFour;
	private UserButton currentParentButton;

	private GameController soundManager;


	private void Start()
	{
		soundManager = GameObject.Find("gameController").GetComponent<GameController>();
	}


	/// <summary>
	/// Listeners are cleared before adding so that calling Initiate again does not stack a second
	/// BackClicked handler.
	/// </summary>
	public void Initiate(UserButton[] buttons)
	{
		this.buttons = buttons;
		ShowButtons(this.buttons, null);
		BackButton.onClick.RemoveAllListeners();
		BackButton.onClick.AddListener(BackClicked);
	}

	public void ShowButtons(UserButton[] buttonsToShow, UserButton parent)
	{
		currentButtons = buttonsToShow;
		int count = buttonsToShow.Length;
		Debug.Log("count: " + count);
		// Overwrites Parent on every shown entry; BackClicked relies on this chain to find the way
		// up.
		for (int i = 0; i < count; ++i) {
			buttonsToShow[i].Parent = parent;
		}

		// Slots fill in order. With count = 2, slots one and two show and slots three and four
		// hide; entries past index 3 never get a slot.
		if (count >= 1) {
			ButtonOne.gameObject.SetActive(true);
			ButtonOne.onClick.RemoveAllListeners();
			ButtonOne.onClick.AddListener(ButtonOneClicked);
			TextOne.text = buttonsToShow[0].Name;
		} else {
			ButtonOne.gameObject.SetActive(false);
		}

		if (count >= 2) {
			ButtonTwo.gameObject.SetActive(true);
			ButtonTwo.onClick.RemoveAllListeners();
			ButtonTwo.onClick.AddListener(ButtonTwoClicked);
			TextTwo.text = buttonsToShow[1].Name;
		} else {
			ButtonTwo.gameObject.SetActive(false);
		}

		if (count >= 3) {
			ButtonThree.gameObject.SetActive(true);
			ButtonThree.onClick.RemoveAllListeners();
			ButtonThree.onClick.AddListener(ButtonThreeClicked);
			TextThree.text = buttonsToShow[2].Name;
		} else {
			ButtonThree.gameObject.SetActive(false);
		}

		if (count >= 4) {
			ButtonFour.gameObject.SetActive(true);
			ButtonFour.onClick.RemoveAllListeners();
			ButtonFour.onClick.AddListener(ButtonFourClicked);
			TextFour.text = buttonsToShow[3].Name;
		} else {
			ButtonFour.gameObject.SetActive(false);
		}

		currentParentButton = parent;
		// The back button is visible only below the root list.
		BackButton.gameObject.SetActive(parent != null);
	}

	private void ButtonOneClicked()
	{
		ButtonIndexClicked(0);
	}

	private void ButtonTwoClicked()
	{
		ButtonIndexClicked(1);
	}

	private void ButtonThreeClicked()
	{
		ButtonIndexClicked(2);
	}

	private void ButtonFourClicked()
	{
		ButtonIndexClicked(3);
	}

	private void ButtonIndexClicked(int index)
	{
		soundManager.PlaySoundEffect(SoundEffects.Click);
		Debug.Log("button " + index);
		// An entry that is neither subtype only plays the click sound.
		if (currentButtons[index] is UserActionButton) {
			currentButtons[index].Action();
		} else if (currentButtons[index] is UserActionSetButton) {
			UserActionSetButton button = (UserActionSetButton) currentButtons[index];
			// The clicked set becomes the parent of its children, which is what BackClicked reads
			// later.
			ShowButtons(button.buttons, currentButtons[index]);
		}
	}

	private void BackClicked()
	{
		soundManager.PlaySoundEffect(SoundEffects.Click);
		if (currentParentButton == null) {
			//should never happen
			ShowButtons(buttons, null);
		} else {
			// Going back shows the list that contains the current parent. For root → A → B, while
			// showing B's children currentParentButton is B and B.Parent is A, so Back shows A's
			// buttons with A as their parent.
			if (currentParentButton.Parent == null) {
				ShowButtons(buttons, null);
			} else {
				if (currentParentButton.Parent is UserActionSetButton) {
					UserActionSetButton button = (UserActionSetButton) currentParentButton.Parent;
					ShowButtons(button.buttons, currentParentButton.Parent);
				} else {
					//Should never happen
					ShowButtons(buttons, null);
				}
			}
		}
	}
}
