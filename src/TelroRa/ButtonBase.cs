using System;
using System.Collections.Generic;
using ItemOrbitStandalone;
using UnityEngine;
using UnityEngine.UI;
using VRC;
using Object = UnityEngine.Object;

namespace TelroRa;

// The quick menu's pages that buttons are created on, and the category pages made so far
public static class ButtonManager
{
    public static Transform ShortcutMenu => GameObject.Find("/UserInterface").transform.Find("QuickMenu/ShortcutMenu");
    public static Transform UserInteractMenu => GameObject.Find("/UserInterface").transform.Find("QuickMenu/UserInteractMenu");

    public static List<GameObject> pages = new();
}

// A copy of a quick menu button; a category button also gets a page of its own
public class ButtonBase
{
    // Buttons and sliders in the category fall back on this level
    public TrustLevel neededTrust;

    // Placed four to a row, in order, when the category opens
    public List<ButtonBase> buttonUnderCategory = new();

    public Transform currentPage;
    public GameObject buttonObject;
    public Button buttonComponent;
    public Button backButton;

    private bool halfed;

    protected void ButtonCreation(bool opensMenu, bool halfed, Transform parent, int x, int y, string text, string tooltip)
    {
        buttonComponent = CopyButton(parent, text, tooltip);
        buttonObject = buttonComponent.gameObject;
        this.halfed = halfed;
        SetPosition(x, y);
        if (!opensMenu) return;

        // The category's page: an emptied copy of the ShortcutMenu, hidden until the button opens it
        currentPage = Object.Instantiate(ButtonManager.ShortcutMenu, ButtonManager.ShortcutMenu.parent);
        foreach (var child in currentPage) { Object.Destroy(child.Cast<Transform>().gameObject); }
        currentPage.gameObject.SetActive(false);

        // Back sits beside the four columns
        backButton = CopyButton(currentPage, "Back", "Back");
        backButton.transform.localPosition = new Vector3(1050f, 631.6f, 0f);

        buttonComponent.onClick.AddListener(new Action(() =>
        {
            parent.gameObject.SetActive(false);
            currentPage.gameObject.SetActive(true);
            for (var i = 0; i < buttonUnderCategory.Count; i++) buttonUnderCategory[i].SetPosition(i % 4, i / 4);
        }));
        backButton.onClick.AddListener(new Action(() =>
        {
            currentPage.gameObject.SetActive(false);
            parent.gameObject.SetActive(true);
        }));
    }

    // A copy of one of the quick menu's own buttons
    private static Button CopyButton(Transform parent, string text, string tooltip)
    {
        Transform template = GameObject.Find("/UserInterface").transform.Find("QuickMenu/ShortcutMenu/WorldsButton");
        Button button = Object.Instantiate(template.gameObject, parent).GetComponent<Button>();
        button.onClick = new Button.ButtonClickedEvent(); // remove the listeners copied from the original object
        button.gameObject.GetComponentInChildren<Text>().text = text;
        button.GetComponent<UiTooltip>().field_Public_String_1 = button.GetComponent<UiTooltip>().field_Public_String_0 = tooltip;
        return button;
    }

    public void SetAction(Action onClick) { buttonComponent.onClick.AddListener(onClick); }

    // The player selected in the quick menu at the time of the click
    public void SetAction(Action<Player> onClick)
    {
        buttonComponent.onClick.AddListener(new Action(() => onClick?.Invoke(Object.FindObjectOfType<QuickMenu>().field_Private_Player_0)));
    }

    public void SetPosition(int x, int y)
    {
        // The quick menu's four columns, with the finer steps of ToggleButtonBase.SetPosition when halfed
        buttonObject.transform.localPosition = new Vector3(-630 + (halfed ? 210 : 420) * x, 1471.6f - (halfed ? 210 : 420) * y, 0);
    }
}

/// <summary>
/// A category button: clicking it opens its own page, which holds the buttons made under it.
/// </summary>
public class NestedMenuButton : ButtonBase
{
    public NestedMenuButton(MenuType type, TrustLevel neededLevel, string text, string tooltip, bool halfed, int x, int y)
        : this(type == MenuType.ShortcutMenu ? ButtonManager.ShortcutMenu : ButtonManager.UserInteractMenu, neededLevel, text, tooltip, halfed, x, y) { }

    // Custom parent
    public NestedMenuButton(Transform parent, TrustLevel neededLevel, string text, string tooltip, bool halfed, int x, int y)
    {
        // The level is kept even when the gate stops here, so the category's buttons fall back on it
        if (UserVerificationManager.currentUserTrustLevel < (int)(neededTrust = neededLevel))
            return;

        ButtonCreation(true, halfed, parent, x, y, text, tooltip);
    }
}
