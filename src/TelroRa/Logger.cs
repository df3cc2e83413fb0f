/*
 * Shows each logged message on a HUD text element for a set time, then removes it. InitNormal
 * builds both text objects under the HUD, creating the debug one first through InitDebug. Log
 * starts one MelonLoader coroutine per message. That coroutine adds the message to its list,
 * rebuilds the whole text from the list, waits, then removes the message and rebuilds again.
 * Messages logged before InitNormal runs are dropped, because the coroutine exits while either
 * Text is null.
 */
using System.Collections;
using System.Collections.Generic;
using MelonLoader;
using UnityEngine;
using UnityEngine.UI;

namespace TelroRa;

// Timed log lines shown on the HUD, with a separate debug area
public static class Logger
{
    // lines currently shown
    private static readonly List<string> lines = new();
    /// <summary>
    /// Lines for the debug area, joined into debugLog separately from lines.
    /// </summary>
    private static readonly List<string> debugLines = new();
        
    private static Text log;
    private static Text debugLog;

    private static GameObject newLogDebug;

    public static void InitNormal()
    {
        InitDebug();
        
        GameObject newLog                                       = new();

        log                                                     = newLog.AddComponent<Text>();
        // The HUD path must exist when this runs, or the lookup chain throws.
        newLog.transform.SetParent(GameObject.Find("/UserInterface").transform.Find("UnscaledUI/HudContent/Hud"), false);
        newLog.transform.localPosition                          = new Vector3(15, 300);

        newLog.GetComponent<RectTransform>().sizeDelta          = new Vector2(1000, 30);
        log.font                                                = Resources.GetBuiltinResource<Font>("Arial.ttf");
        log.horizontalOverflow                                  = HorizontalWrapMode.Wrap;
        // The rect is only 30 units tall, so Overflow lets extra lines draw below it instead of
        // being clipped.
        log.verticalOverflow                                    = VerticalWrapMode.Overflow;
        log.alignment                                           = TextAnchor.UpperLeft;
        log.fontStyle                                           = FontStyle.Bold;
        log.supportRichText                                     = true;
        log.fontSize                                            = 30;
    }
        
    private static void InitDebug()
    {

        GameObject newDebug                                     = new();

        debugLog                                                = newDebug.AddComponent<Text>();
        newDebug.transform.SetParent(GameObject.Find("/UserInterface").transform.Find("UnscaledUI/HudContent/Hud"), false);
        newDebug.transform.localPosition                        = new Vector3(0, 400);

        newDebug.GetComponent<RectTransform>().sizeDelta        = new Vector2(1000, 30);
        debugLog.font                                           = Resources.GetBuiltinResource<Font>("Arial.ttf");
        debugLog.horizontalOverflow                             = HorizontalWrapMode.Wrap;
        debugLog.verticalOverflow                               = VerticalWrapMode.Overflow;
        debugLog.alignment                                      = TextAnchor.UpperRight;
        debugLog.fontStyle                                      = FontStyle.Bold;
        debugLog.supportRichText                                = true;
        debugLog.fontSize                                       = 15;

        newLogDebug                                             = newDebug;
    }

    /// <summary>
    /// Returns at once, and several calls may be on screen together.
    /// </summary>
    public static void Log(string text, float duration, bool debug = false)
    {
        MelonCoroutines.Start(LogForTime(text, duration, debug));
    }
        
    private static IEnumerator LogForTime(string text, float duration, bool debug = false)
    {
        if (log == null || debugLog == null) yield break;

        // using a list for easier management instead of just editing
        // the text and having to compute the line counts
        if (debug)
        {
            debugLines.Add(text);
            debugLog.text = string.Join("\n", debugLines);
        }
        else
        {
            lines.Add(text);
            log.text = string.Join("\n", lines);
        }

        // Counts real seconds, so a changed Time.timeScale does not stretch the wait.
        yield return new WaitForSecondsRealtime(duration);

        if (debug)
        {
            // Remove drops the first equal string. If "A" is logged for 5 s and then again for 1
            // s, the earlier copy leaves after 1 s and one "A" stays until 5 s.
            debugLines.Remove(text);
            debugLog.text = string.Join("\n", debugLines);
        }
        else
        {
            lines.Remove(text);
            log.text = string.Join("\n", lines);
        }
    }
}
