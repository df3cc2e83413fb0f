// Stand-in for the game as a host program: lays out, in code, the named UI objects and players that
// the toolkit looks up, and makes a user's actions and the passing of a frame. Not the game.
using System.Linq;
using MelonLoader;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VRC;
using VRC.UI;

public static class GameHost
{
    // The game's UI, afresh, as it stands when a mod's UI init runs
    public static void LayOutUserInterface()
    {
        Transform.roots.Clear();
        Transform ui = new GameObject("UserInterface").transform;
        ui.gameObject.AddComponent<VRCUiPopupManager>();
        Add<QuickMenu>(ui, "QuickMenu");
        AddButton(ui, "QuickMenu/ShortcutMenu/WorldsButton");
        AddButton(ui, "QuickMenu/UserInteractMenu/BlockButton");
        foreach (string state in new[] { "ON", "OFF" })
        {
            Add<Text>(ui, $"QuickMenu/UserInteractMenu/BlockButton/Toggle_States_Visible/{state}/On Text");
            Add<Text>(ui, $"QuickMenu/UserInteractMenu/BlockButton/Toggle_States_Visible/{state}/Off Text");
        }
        Add<Slider>(ui, "QuickMenu/UserInteractMenu/User Volume/VolumeSlider");
        Add<Text>(ui, "QuickMenu/UserInteractMenu/User Volume/VolumeSlider/Fill Area/VolumeNumberText");
        AddButton(ui, "QuickMenu/EmojiMenu/PageUp");
        AddButton(ui, "QuickMenu/EmojiMenu/PageDown");
        Add<PageAvatar>(ui, "MenuContent/Screens/Avatar");
        AddButton(ui, "MenuContent/Screens/Avatar/Change Button");
        Add<PageUserInfo>(ui, "MenuContent/Screens/UserInfo");
        AddButton(ui, "MenuContent/Screens/UserInfo/Buttons/RightSideButtons/RightUpperButtonColumn/PlaylistsButton");
        Make(ui, "UnscaledUI/HudContent/Hud");
    }

    // A player with its nameplate; the first one added is the local player
    public static Player AddPlayer(string name)
    {
        Transform player = new GameObject(name).transform;
        player.gameObject.AddComponent<VRCPlayer>();
        Add<ImageThreeSlice>(player, "Player Nameplate/Canvas/Nameplate/Contents/Quick Stats");
        Add<TextMeshProUGUI>(player, "Player Nameplate/Canvas/Nameplate/Contents/Quick Stats/Rank Text");
        Add<TextMeshProUGUI>(player, "Player Nameplate/Canvas/Nameplate/Contents/Quick Stats/Trust Text");
        return player.gameObject.AddComponent<Player>();
    }

    public static void SelectPlayer(Player player) => Object.FindObjectOfType<QuickMenu>().field_Private_Player_0 = player;

    // A click reaches only an interactable button that is shown
    public static void Click(Button button)
    {
        if (button.interactable && button.gameObject.activeInHierarchy) button.onClick.Invoke();
    }

    // One frame: coroutines go on, then what was destroyed leaves the tree
    public static void StepFrame()
    {
        MelonCoroutines.Resume();
        Object.DestroyDoomed();
    }

    private static Transform Make(Transform parent, string path) =>
        path.Split('/').Aggregate(parent, (at, name) => at.Find(name) ?? new GameObject(name) { transform = { parent = at } }.transform);

    private static T Add<T>(Transform parent, string path) where T : Component, new() => Make(parent, path).gameObject.AddComponent<T>();

    private static void AddButton(Transform ui, string path)
    {
        Add<Button>(ui, path);
        Add<UiTooltip>(ui, path);
        Add<Text>(ui, path + "/Text");
    }
}
