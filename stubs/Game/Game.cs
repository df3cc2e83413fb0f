// Stand-in for the game's own types (VRC, VRC.Core, VRC.UI and the global namespace), under the
// unhollowed names the toolkit calls. Components that hold what the game shows; not the game.
using Il2CppSystem.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VRC;
using VRC.Core;

namespace VRC
{
    public class Player : Component
    {
        // The local player is the first one in the world
        public static Player Method_Internal_Static_get_Player_0() => Object.FindObjectOfType<Player>();

        public VRCPlayer Method_Internal_get_VRCPlayer_0() => GetComponent<VRCPlayer>();
    }
}

namespace VRC.Core
{
    public class APIUser : Il2CppSystem.Object { }
}

namespace VRC.UI
{
    // The user shown on the user info page
    public class PageUserInfo : Component
    {
        public APIUser field_Public_APIUser_0;
    }

    public class PageAvatar : Component { }
}

public class VRCPlayer : Component { }

public class UiTooltip : Component
{
    public string field_Public_String_0;
    public string field_Public_String_1;
}

public class ImageThreeSlice : Component
{
    public Color color;
}

// The quick menu, with the player the user has selected in it
public class QuickMenu : Component
{
    public Player field_Private_Player_0;
}

public class VRCUiPopup : Component { }

// Keeps the open input popup; the user confirms what was typed or cancels
public class VRCUiPopupManager : Component
{
    public string title;
    public string confirmText;
    public string placeholder;
    private Il2CppSystem.Action<string, List<KeyCode>, Text> accept;
    private Il2CppSystem.Action cancel;

    public static VRCUiPopupManager Method_Public_Static_get_VRCUiPopupManager_PDM_0() => Object.FindObjectOfType<VRCUiPopupManager>();

    public void Method_Public_Void_String_String_InputType_Boolean_String_Action_3_String_List_1_KeyCode_Text_Action_String_Boolean_Action_1_VRCUiPopup_Boolean_Int32_0(
        string title, string text, InputField.InputType inputType, bool numpad, string confirm,
        Il2CppSystem.Action<string, List<KeyCode>, Text> onAccept, Il2CppSystem.Action onCancel,
        string placeholder, bool flag, Il2CppSystem.Action<VRCUiPopup> onPopup, bool secondFlag, int number)
    {
        (this.title, confirmText, this.placeholder, accept, cancel) = (title, confirm, placeholder, onAccept, onCancel);
    }

    // Host side: the user types and confirms, or cancels
    public void Confirm(string typed) => accept.Invoke(typed, new(), null);
    public void Cancel() => cancel?.Invoke();
}
