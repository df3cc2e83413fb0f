using System;
using ItemOrbitStandalone;
using UnityEngine;
using VRC;

namespace TelroRa;

/// <summary>
/// Chooses the menu a button is created on. Any value other than ShortcutMenu, None included, puts
/// the button on UserInteractMenu.
/// </summary>
public enum MenuType { ShortcutMenu, UserSelect, None }

#region MenuButton

/// <summary>
/// A class that instantiates a MenuButton, and creates a button on the main menu.
/// Will not create the button if the user's trust level is not high enough.
/// </summary>
public class MenuButton: ButtonBase
{
    // Normal MenuButton with onClick
    public MenuButton(MenuType type, TrustLevel neededLevel, string text, string tooltip, bool halfed, int x, int y, System.Action onClick)
    {
        // A user below the required level still gets a MenuButton object, but no button is created
        // and no action is set.
        if (UserVerificationManager.currentUserTrustLevel < (int)neededLevel)
            return;

        // Every type except ShortcutMenu resolves to UserInteractMenu.
        Transform currentPage = type == MenuType.ShortcutMenu ? ButtonManager.ShortcutMenu : ButtonManager.UserInteractMenu;
        ButtonCreation(false, halfed, currentPage, x, y, text, tooltip);
        SetAction(onClick);
    }
    
    // For the MenuButton in page category
    public MenuButton(ButtonBase parent, string text, string tooltip, bool halfed, System.Action onClick, bool include = true, TrustLevel? neededLevel = null)
    {
        // Without an explicit level, the parent's neededTrust applies.
        if(UserVerificationManager.currentUserTrustLevel < (int)(neededLevel ?? parent.neededTrust))
            return;
        // Pass include = false to keep the button out of the parent's buttonUnderCategory list
        // while still creating it on the parent's page.
        if(include) parent.buttonUnderCategory.Add(this);
        // Created at offset 0,0 on the parent's page.
        ButtonCreation(false, halfed, parent.currentPage, 0, 0, text, tooltip); 
        SetAction(onClick);
    }
    
    // For buttons with custom offsets
    public MenuButton(ButtonBase parent, string text, string tooltip, bool halfed, int x, int y, System.Action onClick, TrustLevel? neededLevel = null)
    {
        // Same trust fallback, but the button is not added to buttonUnderCategory, so it keeps the
        // given x and y.
        if(UserVerificationManager.currentUserTrustLevel < (int)(neededLevel ?? parent.neededTrust)) 
            return;
        ButtonCreation(false, halfed, parent.currentPage, x, y, text, tooltip);
        SetAction(onClick);
    }
    
    // Custom parent
    public MenuButton(Transform parent, TrustLevel neededLevel, string text, string tooltip, bool halfed, int x, int y, System.Action onClick)
    {
        if (UserVerificationManager.currentUserTrustLevel < (int)neededLevel)
            return;

        ButtonCreation(false, halfed, parent, x, y, text, tooltip);
        SetAction(onClick);
    }
    
    // Player Select Button (ShortcutMenu or UserInteracMenu)
    public MenuButton(MenuType type, TrustLevel neededLevel, string text, string tooltip, bool halfed, int x, int y, System.Action<Player> onClick)
    {
        if (UserVerificationManager.currentUserTrustLevel < (int)neededLevel)
            return;

        Transform currentPage = type == MenuType.ShortcutMenu ? ButtonManager.ShortcutMenu : ButtonManager.UserInteractMenu;
        ButtonCreation(false, halfed, currentPage, x, y, text, tooltip);
        // The Action<Player> overload of SetAction is used here, so the handler receives a Player.
        SetAction(onClick);
    }
    
    // Player Select Button in page category
    public MenuButton(ButtonBase parent, string text, string tooltip, bool halfed, System.Action<Player> onClick, TrustLevel? neededLevel = null)
    {
        if(UserVerificationManager.currentUserTrustLevel < (int)(neededLevel ?? parent.neededTrust))
            return;
        parent.buttonUnderCategory.Add(this);
        ButtonCreation(false, halfed, parent.currentPage, 0, 0, text, tooltip);
        SetAction(onClick);
    }
    
    // Player Select Button in page category with custom offset
    public MenuButton(Transform parent, TrustLevel neededLevel, string text, string tooltip, bool halfed, int x, int y, System.Action<Player> onClick)
    {
        if (UserVerificationManager.currentUserTrustLevel < (int)neededLevel)
            return;

        ButtonCreation(false, halfed, parent, x, y, text, tooltip);
        SetAction(onClick);
    }
}

#endregion
