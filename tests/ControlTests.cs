using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ItemOrbitStandalone;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VRC;
using VRC.Core;
using VRC.UI;
using Xunit;
using Slider = TelroRa.Slider;

// The stand-in world is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelroRa.Tests;

public class ControlTests
{
    private readonly Transform ui;

    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from a newly laid-out UI with
    /// the previous roots cleared, and with the user back at the User level that an earlier test
    /// may have raised.
    /// </summary>
    public ControlTests()
    {
        GameHost.LayOutUserInterface();
        UserVerificationManager.currentUserTrustLevel = (int)TrustLevel.User;
        ui = GameObject.Find("/UserInterface").transform;
    }

    /// <summary>
    /// Positions are floats such as 631.6f, which differ from the double 631.6 in the low digits,
    /// so both coordinates are compared rounded to two decimal places; z is not checked.
    /// </summary>
    private static void AssertAt(Transform transform, double x, double y)
    {
        Assert.Equal(x, transform.localPosition.x, 2);
        Assert.Equal(y, transform.localPosition.y, 2);
    }

    /// <summary>
    /// Instantiate appends "(Clone)" to every copy's name, so controls are looked up by that name.
    /// Transform.Find gives null for a wrong path, which then fails here with a null reference
    /// rather than an assertion.
    /// </summary>
    private static Button Control(Transform elements, string name) => elements.Find(name + "(Clone)").GetComponent<Button>();

    /// <summary>
    /// The line logged before InitNormal must not reach the normal HUD text, and a 0.5 s line must
    /// clear while a 10 s debug line stays.
    /// </summary>
    [Fact]
    public void LogShowsEachLineForItsRealTimeAndDropsWhatCameBeforeInit()
    {
        Logger.Log("too early", 10);
        Logger.InitNormal();
        Text[] texts = ui.Find("UnscaledUI/HudContent/Hud").gameObject.GetComponentsInChildren<Text>(); // debug, then normal

        Logger.Log("hello", 0.5f);
        Logger.Log("details", 10, debug: true);
        GameHost.StepFrame();
        Assert.Equal("hello", texts[1].text);
        Assert.Equal("details", texts[0].text);

        // The wait is real time, so the test sleeps 600 ms. That is past the 0.5 s of hello but
        // well short of the 10 s of details, and one frame is then stepped for the expiry to show.
        Thread.Sleep(600);
        GameHost.StepFrame();
        Assert.Equal("", texts[1].text);
        Assert.Equal("details", texts[0].text);
    }

    [Fact]
    public void MenuButtonsAreMadeWhereAskedAndRunTheirActions()
    {
        int clicks = 0;
        Player selected = null;
        // A listener on the template WorldsButton adds 100, so a total of 2 below proves the
        // copies start with an empty onClick; the stub's Button.Copy would otherwise carry this
        // listener into every copy.
        ui.Find("QuickMenu/ShortcutMenu/WorldsButton").GetComponent<Button>().onClick.AddListener(new Action(() => clicks += 100));
        var onShortcut = new MenuButton(MenuType.ShortcutMenu, TrustLevel.User, "Hi", "Says hi", false, 1, 2, () => clicks++);
        // MenuType.None still places the button on the UserInteractMenu, as asserted below, and
        // its action takes the player selected in the quick menu.
        var onUser = new MenuButton(MenuType.None, TrustLevel.User, "Who", "", false, 0, 0, player => selected = player);
        var custom = new MenuButton(ui.Find("QuickMenu/EmojiMenu"), TrustLevel.User, "E", "", true, 1, 1, () => clicks++);

        Assert.Same(ButtonManager.ShortcutMenu, onShortcut.buttonObject.transform.parent);
        Assert.Same(ButtonManager.UserInteractMenu, onUser.buttonObject.transform.parent);
        Assert.Equal("Hi", onShortcut.buttonObject.GetComponentInChildren<Text>().text);
        Assert.Equal("Says hi", onShortcut.buttonObject.GetComponent<UiTooltip>().field_Public_String_1);
        // Column 1, row 2 at the full 420 step gives x = -630 + 420 = -210 and y = 1471.6 - 2 *
        // 420 = 631.6. The halfed custom button at (1, 1) steps by 210: -630 + 210 = -420 and
        // 1471.6 - 210 = 1261.6.
        AssertAt(onShortcut.buttonObject.transform, -210, 631.6);
        AssertAt(custom.buttonObject.transform, -420, 1261.6);

        GameHost.Click(onShortcut.buttonComponent);
        GameHost.Click(custom.buttonComponent);
        Assert.Equal(2, clicks);
        // The player is selected only after the buttons exist. This works because the Player
        // action reads QuickMenu.field_Private_Player_0 at the time of the click.
        Player player = GameHost.AddPlayer("Local");
        GameHost.SelectPlayer(player);
        GameHost.Click(onUser.buttonComponent);
        Assert.Same(player, selected);
    }

    [Fact]
    public void CategoryOpensItsPageWithItsButtonsFourToARowAndBackReturns()
    {
        var category = new NestedMenuButton(MenuType.ShortcutMenu, TrustLevel.User, "Cat", "", false, 0, 0);
        MenuButton[] listed = Enumerable.Range(0, 5).Select(i => new MenuButton(category, $"B{i}", "", false, () => { })).ToArray();
        // include: false keeps this button out of the category's list, so opening the category
        // leaves it at (0, 0). Offset, made with its own x and y, is likewise left where it was
        // put.
        var kept = new MenuButton(category, "Kept", "", false, () => { }, include: false);
        var offset = new MenuButton(category, "Offset", "", false, 2, 1, () => { });
        Assert.False(category.currentPage.gameObject.activeSelf);

        GameHost.Click(category.buttonComponent);
        Assert.False(ButtonManager.ShortcutMenu.gameObject.activeSelf);
        Assert.True(listed[4].buttonObject.activeInHierarchy);
        // Opening the category places list entry i at (i % 4, i / 4). B3 lands in column 3 of row
        // 0: x = -630 + 3 * 420 = 630. B4 wraps to column 0 of row 1: y = 1471.6 - 420 = 1051.6.
        // Offset at (2, 1) gives x = -630 + 840 = 210.
        AssertAt(listed[3].buttonObject.transform, 630, 1471.6);
        AssertAt(listed[4].buttonObject.transform, -630, 1051.6);
        AssertAt(kept.buttonObject.transform, -630, 1471.6);
        AssertAt(offset.buttonObject.transform, 210, 1051.6);

        GameHost.Click(category.backButton);
        Assert.True(ButtonManager.ShortcutMenu.gameObject.activeSelf);
        Assert.False(category.currentPage.gameObject.activeSelf);
    }

    [Fact]
    public void PagesShowOneAtATimeAndHideTheirControlsWhileAButtonIsOpen()
    {
        var category = new NestedMenuButton(MenuType.ShortcutMenu, TrustLevel.User, "Pages", "", false, 0, 0);
        var system = new PageSystem(category);
        Page first = new(system, category.currentPage), second = new(system, category.currentPage);
        // Each page gets two category buttons made at (3, 3), and the first page also gets a plain
        // button, so it holds three buttons when SortButtons runs.
        foreach (Page page in system.pages)
            for (int i = 0; i < 2; i++) page.Add(new NestedMenuButton(page.page, TrustLevel.User, "N", "", false, 3, 3));
        var plain = new MenuButton(first.page, TrustLevel.User, "M", "", false, 0, 0, () => { });
        first.Add(plain);
        first.SortButtons();
        system.Finish();
        // After SortButtons, the first page's second button sits at column 1 of row 0, x = -630 +
        // 420 = -210, not at the (3, 3) it was made at.
        AssertAt(first.buttons[1].buttonObject.transform, -210, 1471.6);

        GameHost.Click(category.buttonComponent);
        Assert.True(first.page.gameObject.activeInHierarchy);
        Assert.False(second.page.gameObject.activeInHierarchy);
        // A button that opens no page leaves the page controls shown.
        GameHost.Click(plain.buttonComponent);
        Assert.True(system.elements.gameObject.activeSelf);
        GameHost.Click(Control(system.elements, "PageUp"));
        Assert.False(first.page.gameObject.activeInHierarchy);
        Assert.True(second.page.gameObject.activeInHierarchy);

        // Opening a category button that lives on a page hides the page controls, and its Back
        // brings back both them and that page.
        ButtonBase opened = second.buttons[0];
        GameHost.Click(opened.buttonComponent);
        Assert.False(system.elements.gameObject.activeSelf);
        Assert.True(opened.currentPage.gameObject.activeInHierarchy);
        GameHost.Click(opened.backButton);
        Assert.True(system.elements.gameObject.activeSelf);
        Assert.True(second.page.gameObject.activeInHierarchy);

        // Destroy only queues an object until GameHost.StepFrame takes it out of the tree, so a
        // frame is stepped before Find is expected to miss the removed page copy.
        system.Reset();
        GameHost.StepFrame();
        Assert.Empty(system.pages);
        Assert.Null(category.currentPage.Find("ShortcutMenu(Clone)"));
        // GameHost.Click ignores buttons that are not shown, so Back first returns to the
        // ShortcutMenu. The category must still open its page after the reset.
        GameHost.Click(category.backButton);
        GameHost.Click(category.buttonComponent);
        Assert.True(category.currentPage.gameObject.activeSelf);
    }

    [Fact]
    public void PageUpWrapsFromTheLastPageAndPageDownFromTheFirst()
    {
        var category = new NestedMenuButton(MenuType.ShortcutMenu, TrustLevel.User, "Pages", "", false, 0, 0);
        var system = new PageSystem(category);
        Page[] pages = Enumerable.Range(0, 3).Select(_ => new Page(system, category.currentPage)).ToArray();
        system.Finish();
        GameHost.Click(category.buttonComponent);

        // Three PageUp clicks from index 0 go to 1, then 2, then wrap to 0. PageDown from 0 then
        // wraps to the last index, 2. Only the current page's own object is active.
        for (int i = 0; i < 3; i++) GameHost.Click(Control(system.elements, "PageUp"));
        Assert.Equal(0, system.currentIndex);
        Assert.Equal(new[] { true, false, false }, pages.Select(page => page.page.gameObject.activeSelf));
        GameHost.Click(Control(system.elements, "PageDown"));
        Assert.Equal(2, system.currentIndex);
        Assert.Equal(new[] { false, false, true }, pages.Select(page => page.page.gameObject.activeSelf));
    }

    [Fact]
    public void SliderLabelFollowsTheUserAndTheActionGetsTheValue()
    {
        float received = -1;
        // The label reads "name | value": 10 at first. With showPercent, a value of 2.5 shows as
        // 25.0, while the action receives the raw 2.5.
        var onMenu = new Slider(MenuType.ShortcutMenu, TrustLevel.User, "Volume", showPercent: true, wholeNumbers: false, onValueChanged: value => received = value);
        Text label = onMenu.slider.transform.Find("Fill Area/VolumeNumberText").GetComponent<Text>();
        Assert.Equal("Volume | 10", label.text);
        onMenu.sliderComp.value = 2.5f;
        Assert.Equal("Volume | 25.0", label.text);
        Assert.Equal(2.5f, received);

        var category = new NestedMenuButton(MenuType.ShortcutMenu, TrustLevel.User, "Cat", "", false, 0, 0);
        var inCategory = new Slider(category, "Speed", xPos: 1, yPos: 1);
        Assert.Same(category.currentPage, inCategory.slider.transform.parent);
        AssertAt(inCategory.slider.transform, 0, 1370);
        // Speed, made without showPercent, labels 3.4 as 3.
        inCategory.sliderComp.value = 3.4f;
        Assert.Equal("Speed | 3", inCategory.slider.transform.Find("Fill Area/VolumeNumberText").GetComponent<Text>().text);
    }

    [Fact]
    public void SocialButtonsRunTheirActionsWithThePageShownAndNotTheVanillaOne()
    {
        int clicks = 0;
        APIUser shownUser = null;
        PageAvatar shownAvatar = null;
        // A vanilla listener on the template adds 100. Clicks staying at 1 shows that no copy
        // keeps it and that only the plain action counts.
        ui.Find("MenuContent/Screens/UserInfo/Buttons/RightSideButtons/RightUpperButtonColumn/PlaylistsButton")
            .GetComponent<Button>().onClick.AddListener(new Action(() => clicks += 100));
        var plain = new SocialButton("Plain", TrustLevel.User, () => clicks++);
        var forUser = new SocialButton("User", TrustLevel.User, (APIUser user) => shownUser = user);
        var forAvatar = new SocialButton("Avatar", TrustLevel.User, 2, avatar => shownAvatar = avatar);
        var user = new APIUser();
        // The user info page's APIUser is set only after the buttons exist, so the user action
        // must read it at click time; the avatar action gets the Avatar screen's PageAvatar.
        ui.Find("MenuContent/Screens/UserInfo").GetComponent<PageUserInfo>().field_Public_APIUser_0 = user;

        foreach (var button in new SocialInteractBase[] { plain, forUser, forAvatar }) GameHost.Click(button.button.GetComponent<Button>());
        Assert.Equal(1, clicks);
        Assert.Same(user, shownUser);
        Assert.Same(ui.Find("MenuContent/Screens/Avatar").GetComponent<PageAvatar>(), shownAvatar);
        Assert.Equal("Plain", plain.button.GetComponentInChildren<Text>().text);
        AssertAt(forAvatar.button.transform, -930, -312);
        // A button given only a number and no action must take a click without throwing.
        GameHost.Click(new SocialButton("Bare", TrustLevel.User, 0).button.GetComponent<Button>());
    }

    [Fact]
    public void NameplateTagKeepsOnlyTheTrustTextWithTheGivenTextAndColours()
    {
        // Player's local lookup returns the first Player among the roots, so adding Local first
        // keeps Other from being the local player.
        GameHost.AddPlayer("Local");
        Player other = GameHost.AddPlayer("Other");
        var red = new Color(1, 0, 0);
        var tag = new NameplateTag(other, "Friend", 2, red);
        // Destroy takes objects out of the tree only on a frame step, so the frame runs before
        // Rank Text is expected to be missing.
        GameHost.StepFrame();

        Transform stats = tag.tag.transform;
        // The tag's object sits under Contents and keeps Trust Text but not Rank Text. It carries
        // the given text and colour on that text, has a white background, and sits at (0, 120).
        Assert.Same(other.transform.Find("Player Nameplate/Canvas/Nameplate/Contents"), stats.parent);
        Assert.Null(stats.Find("Rank Text"));
        TextMeshProUGUI trust = stats.Find("Trust Text").GetComponent<TextMeshProUGUI>();
        Assert.Equal("Friend", trust.text);
        Assert.Equal(red, trust.color);
        Assert.Equal(Color.white, tag.tag.GetComponent<ImageThreeSlice>().color);
        AssertAt(stats, 0, 120);
    }

    [Fact]
    public void PopupHandsTheTypedTextToAcceptAndCancelToCancel()
    {
        string accepted = null;
        bool cancelled = false;
        Popups.PopupCall("Name", "Save", "Type a name", false, text => accepted = text, () => cancelled = true);
        VRCUiPopupManager popup = VRCUiPopupManager.Method_Public_Static_get_VRCUiPopupManager_PDM_0();
        Assert.Equal(("Name", "Save", "Type a name"), (popup.title, popup.confirmText, popup.placeholder));
        popup.Confirm("Ann");
        Assert.Equal("Ann", accepted);
        popup.Cancel();
        Assert.True(cancelled);

        // Neither action is needed
        Popups.PopupCall("Name", "Save", "", false, null);
        // The stub's Confirm calls the accept delegate without a null check, so this line passes
        // only if the popup was given a callable accept delegate despite the null action.
        popup.Confirm("ignored");
        popup.Cancel();
    }

    [Fact]
    public void ToggleFlipsOnClickAndOnRequestAndIgnoresClicksWhileNotInteractive()
    {
        var states = new List<bool>();
        // The first toggle starts on, so ON is shown and OFF hidden; the UserSelect one starts off
        // on the UserInteractMenu.
        var toggle = new ToggleButton(MenuType.ShortcutMenu, TrustLevel.User, "On", "Off", "Flips", false, 1, 0, true, states.Add);
        new ToggleButton(MenuType.UserSelect, TrustLevel.User, "A", "B", "", false, 0, 0, false, states.Add);
        Transform button = ButtonManager.ShortcutMenu.Find("BlockButton(Clone)");
        GameObject on = button.Find("Toggle_States_Visible/ON").gameObject, off = button.Find("Toggle_States_Visible/OFF").gameObject;
        Assert.True(toggle.isToggled && on.activeSelf && !off.activeSelf);
        // Each state object carries both labels: OFF's On Text and Off Text read On and Off.
        Assert.Equal(new[] { "On", "Off" }, off.GetComponentsInChildren<Text>().Select(text => text.text));
        Assert.True(ButtonManager.UserInteractMenu.Find("BlockButton(Clone)/Toggle_States_Visible/OFF").gameObject.activeSelf);

        GameHost.Click(button.GetComponent<Button>());
        Assert.False(toggle.isToggled || on.activeSelf || !off.activeSelf);
        // Across construction, the click and these three calls, the action sees only false and
        // then true, and the toggle still ends off.
        toggle.SetState(false);
        toggle.SetState(true);
        toggle.Toggle(false);
        Assert.Equal(new[] { false, true }, states);
        Assert.False(toggle.isToggled);

        // While not interactive, a click leaves the toggle off, and the reason given becomes
        // tooltip String_0.
        toggle.SetInteractive(false, "Not now");
        GameHost.Click(button.GetComponent<Button>());
        Assert.False(toggle.isToggled);
        Assert.Equal("Not now", button.GetComponent<UiTooltip>().field_Public_String_0);
    }

    [Fact]
    public void ControlsAboveTheUsersLevelAreNotCreatedAndCategoriesPassTheirLevelOn()
    {
        // Each control needing Trusted from a User-level user gives no object. For the toggle, the
        // absence is checked by finding no BlockButton copy.
        Assert.Null(new MenuButton(MenuType.ShortcutMenu, TrustLevel.Trusted, "", "", false, 0, 0, () => { }).buttonObject);
        Assert.Null(new Slider(MenuType.ShortcutMenu, TrustLevel.Trusted, "").slider);
        Assert.Null(new SocialButton("", TrustLevel.Trusted, () => { }).button);
        new ToggleButton(MenuType.ShortcutMenu, TrustLevel.Trusted, "", "", "", false, 0, 0, true, _ => { });
        Assert.Null(ButtonManager.ShortcutMenu.Find("BlockButton(Clone)"));

        // A category refused at the gate still keeps Trusted, so controls made in it without their
        // own level are refused too, and none is listed.
        var hidden = new NestedMenuButton(MenuType.ShortcutMenu, TrustLevel.Trusted, "", "", false, 0, 0);
        Assert.Null(hidden.buttonObject);
        Assert.Null(new MenuButton(hidden, "", "", false, () => { }).buttonObject);
        Assert.Null(new Slider(hidden, "").slider);
        Assert.Empty(hidden.buttonUnderCategory);

        // The level is raised to Dev only while the category is made, so the category exists. Its
        // children, made back at User, fall back on Trusted and are refused unless given User
        // themselves.
        UserVerificationManager.currentUserTrustLevel = (int)TrustLevel.Dev;
        var category = new NestedMenuButton(MenuType.ShortcutMenu, TrustLevel.Trusted, "", "", false, 0, 0);
        UserVerificationManager.currentUserTrustLevel = (int)TrustLevel.User;
        Assert.Null(new MenuButton(category, "", "", false, () => { }).buttonObject);
        Assert.Null(new Slider(category, "").slider);
        Assert.NotNull(new MenuButton(category, "", "", false, () => { }, neededLevel: TrustLevel.User).buttonObject);
    }
}
