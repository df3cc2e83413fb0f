/*
 * Opens the game's text input popup and passes the entered string to OnAccept. Both callbacks are
 * wrapped with DelegateSupport so the Il2Cpp method can hold them.
 */
using System;
using UnhollowerRuntimeLib;
using UnityEngine.UI;
using VRC.UI;

namespace TelroRa;

// Normal Input Popup
internal class Popups
{
    public static void PopupCall(string title, string confirm, string placeholder, bool IsNumpad, Action<string> OnAccept, Action OnCancel = null)
    {
        // The Il2Cpp callback also receives a key list and a Text, which are ignored here.
        VRCUiPopupManager.Method_Public_Static_get_VRCUiPopupManager_PDM_0().Method_Public_Void_String_String_InputType_Boolean_String_Action_3_String_List_1_KeyCode_Text_Action_String_Boolean_Action_1_VRCUiPopup_Boolean_Int32_0(title, "", InputField.InputType.Standard, IsNumpad, confirm, DelegateSupport.ConvertDelegate<Il2CppSystem.Action<string, Il2CppSystem.Collections.Generic.List<UnityEngine.KeyCode>, Text>>(new Action<string, Il2CppSystem.Collections.Generic.List<UnityEngine.KeyCode>, Text>((a, b, c) =>
        {
            // If no handler is given, confirming the popup does nothing.
            if (OnAccept != null)
            {
                OnAccept(a);
            }
        })), DelegateSupport.ConvertDelegate<Il2CppSystem.Action>(OnCancel), placeholder, true, null, false, 0);
    }
}
