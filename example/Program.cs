// A mod's UI init, played on the stand-in game: it makes a few controls, uses them as a user would
// and prints what came of it.
using System;
using System.Threading;
using ItemOrbitStandalone;
using TelroRa;
using UnityEngine;
using UnityEngine.UI;
using Slider = TelroRa.Slider;

// The host's part: the game's UI as a mod finds it
GameHost.LayOutUserInterface();

// The mod's part
Logger.InitNormal();
var hello = new MenuButton(MenuType.ShortcutMenu, TrustLevel.User, "Hello", "Says hello", false, 0, 0, () => Logger.Log("Hello from the quick menu", 0.5f));
var settings = new NestedMenuButton(MenuType.ShortcutMenu, TrustLevel.User, "Settings", "Opens the settings", false, 1, 0);
var ping = new MenuButton(settings, "Ping", "Logs a ping", false, () => Logger.Log("Ping", 0.5f));
var volume = new Slider(settings, "Volume", showPercent: true, wholeNumbers: false, yPos: 2, onValueChanged: value => Logger.Log($"Volume set to {value}", 0.5f));

// The user's part
GameHost.Click(hello.buttonComponent);
GameHost.Click(settings.buttonComponent);
GameHost.Click(ping.buttonComponent);
volume.sliderComp.value = 7.5f;

Text hud = GameObject.Find("/UserInterface").transform.Find("UnscaledUI/HudContent/Hud").gameObject.GetComponentsInChildren<Text>()[1];
Console.WriteLine($"HUD log:\n{hud.text}");
Console.WriteLine($"Slider label: {volume.slider.transform.Find("Fill Area/VolumeNumberText").GetComponent<Text>().text}");
Console.WriteLine($"Shown: ShortcutMenu {ButtonManager.ShortcutMenu.gameObject.activeSelf}, Settings page {settings.currentPage.gameObject.activeSelf}");
GameHost.Click(settings.backButton);
Console.WriteLine($"After Back: ShortcutMenu {ButtonManager.ShortcutMenu.gameObject.activeSelf}, Settings page {settings.currentPage.gameObject.activeSelf}");

Thread.Sleep(600);
GameHost.StepFrame();
Console.WriteLine($"HUD log once its lines have expired: \"{hud.text}\"");
