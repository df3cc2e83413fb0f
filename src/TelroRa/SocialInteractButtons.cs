using System;
using ItemOrbitStandalone;
using UnityEngine;
using UnityEngine.UI;
using VRC;
using VRC.Core;
using VRC.UI;
using Object = UnityEngine.Object;

namespace TelroRa;

// Creates a button next to the Playlists button on the user info page or the Change button on the avatar page
// Will only show up if the user has the correct trust level
// Does not require direct SocialMenu reference
public class SocialInteractBase
{
    public GameObject button;
    
    private Button buttonComponent;
    private Text textComponent;
    public bool isAvatarButton;
    
    protected void InstantiateNewButton(bool isAvatar = false)
    {
        // This decides which vanilla button is copied. Only avatar buttons get a position set.
        isAvatarButton = isAvatar;

        // The button we want to copy
        Transform original = isAvatarButton ?
            GameObject.Find("/UserInterface").transform.Find("MenuContent/Screens/Avatar/Change Button") :
            GameObject.Find("/UserInterface").transform.Find("MenuContent/Screens/UserInfo/Buttons/RightSideButtons/RightUpperButtonColumn/PlaylistsButton");

        // Instatntiate a copy so the original does not get changed
        button = Object.Instantiate(original.gameObject, original.parent);
        
        // Text shown on the button
        textComponent = button.GetComponentInChildren<Text>();

        // Trying to cut anything connecting to its original
        buttonComponent = button.GetComponent<Button>();
        // Replacing the event drops the listeners copied from the original, so clicking the copy
        // does not run the vanilla action.
        buttonComponent.onClick = new Button.ButtonClickedEvent();
    }
    
    // Change the text for the instantiated button
    public void SetText(string newText) { textComponent.text = newText; }
    
    // Do something with the shown user or avatar page
    protected void SetAction(Action<APIUser> newAction) { buttonComponent.onClick.AddListener(new Action(() => { newAction?.Invoke(Object.FindObjectOfType<PageUserInfo>().field_Public_APIUser_0); })); }
    /// <summary>
    /// The PageAvatar found at click time is passed in.
    /// </summary>
    protected void SetAction(Action<PageAvatar> newAction) { buttonComponent.onClick.AddListener(new Action(() => { newAction?.Invoke(Object.FindObjectOfType<PageAvatar>()); })); }

        
    // Move it around
    protected void SetPosition(int y) { button.transform.localPosition = new Vector3(-930, -472 + (80 * y), -2); }
    
    // Action to be added
    protected void SetAction(Action newAction)
    {
        buttonComponent.onClick.AddListener(newAction);
    }
}

public class SocialButton : SocialInteractBase
{
    public SocialButton(string text = "", TrustLevel neededLevel = TrustLevel.User, Action onClick = null)
    {
        // When the level is too low, button stays null. Calling SetText or SetPosition on such an
        // object would then throw.
        if (UserVerificationManager.currentUserTrustLevel < (int)neededLevel)
            return;

        // Copies the Playlists button on the user info page.
        InstantiateNewButton();
           
        SetText(text);
        SetAction(onClick);
    }
    
    public SocialButton(string text = "", TrustLevel neededLevel = TrustLevel.User, int y = 0, Action<PageAvatar> onClick = null)
    {
        if (UserVerificationManager.currentUserTrustLevel < (int)neededLevel)
            return;

        // Copies the avatar page's Change button and is the only overload that positions it.
        InstantiateNewButton(true);
           
        SetText(text);
        SetPosition(y);
        SetAction(onClick);
    }
    
    public SocialButton(string text = "", TrustLevel neededLevel = TrustLevel.User, Action<APIUser> onClick = null)
    {
        if (UserVerificationManager.currentUserTrustLevel < (int)neededLevel)
            return;

        InstantiateNewButton();
           
        SetText(text);
        SetAction(onClick);
    }
}
