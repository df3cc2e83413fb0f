using TMPro;
using UnityEngine;
using VRC;
using Object = UnityEngine.Object;

namespace TelroRa;

// This is a simple way to add a tag above a player's name
// A new tag is intantiated with our own values
// Contents are created on the player
public class TagBase
{
    public GameObject tag;
    private TextMeshProUGUI textComponent;

    /// <summary>
    /// Both the local player and the target need a loaded nameplate. The local player's Quick Stats
    /// serves as the template.
    /// </summary>
    protected void InstantiateNewTag(Player player)
    {
        // The local player's Quick Stats we copy from
        Transform original = Player.Method_Internal_Static_get_Player_0().Method_Internal_get_VRCPlayer_0().transform.Find("Player Nameplate/Canvas/Nameplate/Contents/Quick Stats");

        // Copy it onto the target player's nameplate
        (tag = Object.Instantiate(original.gameObject, player.Method_Internal_get_VRCPlayer_0().transform.Find("Player Nameplate/Canvas/Nameplate/Contents"))).SetActive(true);

        // We do not need everything that the normal Quick Stats displays, we just need the background and the trust text,
        // so Object.Destroy every other child
        foreach (var child in tag.transform)
        {
            // Only the child named "Trust Text" survives. Object.Destroy is deferred to the end of
            // the frame, so removing children during this loop does not disturb it.
            if ( child.Cast<Transform>().name != "Trust Text")
                Object.Destroy(child.Cast<Transform>().gameObject);
        }

        // The doomed children are still there until the frame ends, so the trust text is taken by name
        textComponent = tag.transform.Find("Trust Text").GetComponent<TextMeshProUGUI>();
    }
        
    // Move the tag around
    public void SetPosition(int y)
    {
        // Each step is 30 units above a base of 60. For example, y = 0 gives 60 and y = 2 gives
        // 120.
        tag.transform.localPosition = new Vector3(0, 60 + (30 * y), 0);
    }
        
    // Change the text & color
    public void SetText(string newText, Color? textColor = null, Color? backgroundColor = null)
    {
        textComponent.text = newText;
        // A missing text or background colour defaults to white.
        textColor ??= Color.white;
        backgroundColor ??= Color.white;
        textComponent.color = textColor.Value;
        tag.GetComponent<ImageThreeSlice>().color = backgroundColor.Value;
    }
}

public class NameplateTag : TagBase
{
    /// <summary>
    /// The tag must be instantiated before SetPosition and SetText, which both use tag.
    /// </summary>
    public NameplateTag(Player player, string text, int yPos, Color? textColor = null, Color? backgroundColor = null)
    {
        InstantiateNewTag(player);
            
        SetPosition(yPos);
        SetText(text, textColor, backgroundColor);
    }
}
