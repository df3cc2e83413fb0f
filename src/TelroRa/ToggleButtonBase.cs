/*
 * Builds an on/off toggle button by cloning an existing button from the game's quick-menu UI, then
 * showing its ON or OFF child to match the state. ToggleButton's constructor sets it up in order:
 * clone it, position it, set the labels and tooltip, then register the click handler. If the
 * user's trust level is too low, the constructor returns early and every field stays unset. Each
 * click flips isToggled, swaps the visible child and passes the new state to the stored callback.
 */
using System;
using ItemOrbitStandalone;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using MelonLoader;

namespace TelroRa
{
	public class ToggleButtonBase
	{
		protected GameObject button;
		protected GameObject userInteractMenu;
		protected GameObject shortcutMenu;

		protected GameObject stateOnToggle;
		protected GameObject stateOffToggle;

		protected Button buttonComponent;

		protected Action<bool> mainAction;

		public bool isToggled;

		protected void InstantiateNewButton(MenuType typeOfMenu, bool defaultState)
		{
			var quickMenuOriginal = GameObject.Find("/UserInterface").transform.Find("QuickMenu/UserInteractMenu/BlockButton");
			shortcutMenu = GameObject.Find("/UserInterface").transform.Find("QuickMenu/ShortcutMenu").gameObject;
			userInteractMenu = quickMenuOriginal.parent.gameObject;
			var parent = typeOfMenu == MenuType.ShortcutMenu ? shortcutMenu.transform : userInteractMenu.transform;

			button = Object.Instantiate(quickMenuOriginal.gameObject, parent);
			var togglesObject = button.transform.Find("Toggle_States_Visible");

			buttonComponent = button.GetComponent<Button>();
			// Replacing the event drops any listeners copied from the cloned button, so only the
			// handler added in SetAction runs.
			buttonComponent.onClick = new Button.ButtonClickedEvent();

			stateOnToggle = togglesObject.Find("ON").gameObject;
			stateOnToggle.SetActive(defaultState);

			stateOffToggle = togglesObject.Find("OFF").gameObject;
			stateOffToggle.SetActive(!defaultState);
			
			isToggled = defaultState;
		}

		public void SetParent(Transform parentButton)
		{
			button.transform.parent = parentButton;
		}

		public void SetPosition(int x, int y, bool halfed)
		{
			// Example: x=2, y=1, full size gives (-630+840, 1471.6-420) = (210, 1051.6); halfed
			// uses a 210 step instead of 420.
			button.transform.localPosition = new Vector3(-630 + (halfed ? 210 : 420) * x, 1471.6f - (halfed ? 210 : 420) * y, 0);
		}

		public void SetText(string onText, string offText, string newTooltip)
		{
			var texts = stateOnToggle.GetComponentsInChildren<Text>();
			var textsOff = stateOffToggle.GetComponentsInChildren<Text>();
			// Both state objects get the same pair of labels, so each needs at least two Text
			// children: index 0 takes onText and index 1 takes offText.
			texts[0].text = textsOff[0].text = onText;
			texts[1].text = textsOff[1].text = offText;
			SetToolTip(newTooltip);
		}


		protected void SetToolTip(string newTooltip)
		{
			button.GetComponent<UiTooltip>().field_Public_String_0 = newTooltip;
			button.GetComponent<UiTooltip>().field_Public_String_1 = newTooltip;
		}

		public void SetAction(Action<bool> toggle)
		{
			mainAction = toggle;
			// The lambda reads mainAction at click time, so the callback must be assigned before
			// any click.
			buttonComponent.onClick.AddListener((Action)(() => { ToggleState(); }));
		}

		void ToggleState(bool withAction = true)
		{
			isToggled = !isToggled;
			stateOnToggle.SetActive(isToggled);
			stateOffToggle.SetActive(!isToggled);

			if (withAction)
				mainAction(isToggled);
		}

		public void SetState(bool state)
		{
			// Does nothing if the button is already in the requested state; otherwise it toggles
			// and also fires the callback.
			if (isToggled == state)
				return;

			ToggleState();
		}

		/// <summary>
		/// Passing false updates the state and visuals without calling mainAction.
		/// </summary>
		public void Toggle(bool withAction = true)
		{
			ToggleState(withAction);
		}

		public void SetInteractive(bool state, string tooltipWarning)
		{
			buttonComponent.interactable = state;
			// The tooltip is overwritten with the warning and is not restored when interactivity
			// is turned back on.
			SetToolTip(tooltipWarning);
		}
	}

	public class ToggleButton : ToggleButtonBase
	{
		public ToggleButton(MenuType type, TrustLevel neededLevel, string onText, string offText, string tooltip, bool halfed, int x, int y, bool defaultState, Action<bool> onToggle)
		{
			// Compares against the enum's integer value.
			if (UserVerificationManager.currentUserTrustLevel < (int)neededLevel)
				return;

			InstantiateNewButton(type, defaultState);
			SetPosition(x, y, halfed);
			SetText(onText, offText, tooltip);
			SetAction(onToggle);
		}
	}
}
